/*
 * Awake picks one of startPoints, each equally likely, as startPoint.
 */
using UnityEngine;

public class FreeModeRandomPoint : MonoBehaviour {
	public GameObject[] startPoints;
	public GameObject startPoint;

	void Awake(){
		startPoint = startPoints[Random.Range(0, startPoints.Length)];
	}
}

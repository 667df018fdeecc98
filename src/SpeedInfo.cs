/*
 * Writes a speed into a UI text as a truncated whole number, so 57.9 shows as 57.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedInfo : MonoBehaviour {
	public Text speedText;

	public void SetSpeed(float speed){
		speedText.text = ((int)speed).ToString();
	}
}

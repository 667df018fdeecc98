using UnityEngine;
using ElviLio.MotorkBuslib;

public class PartyBus : MonoBehaviour {
	public GameObject FirstCamera;

	/// <summary>
	/// Turns the rider's first-person look on or off.
	/// </summary>
	public void SetFirstState(bool isFirst){
		GetComponentInChildren<MotorDriverFirstView>().enabled = isFirst;
	}
}

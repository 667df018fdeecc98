using UnityEngine;
using ElviLio.MotorkBuslib;

/// <summary>
/// A pickup: its passenger waits at passagerTargetTransform until the bike parks here.
/// </summary>
public class ParkingGetOnArea : MonoBehaviour {
	public Passager currentPasssager;
	public Transform passagerTargetTransform;

	void OnEnable(){
		// A pickup shown again (free mode) has its passenger waiting there once more.
		if (currentPasssager.transform.parent != passagerTargetTransform) {
			currentPasssager.transform.SetParent(passagerTargetTransform);
			currentPasssager.transform.localPosition = Vector3.zero;
		}
	}

	void OnTriggerEnter(Collider other){
		CarParkGameRule rule = CarParkGameRule.instanse;
		NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeGetInAreaPark");
		if (rule.userCar.GetRigid.velocity.magnitude >= rule.maxSpeedSkidInDoor / 3.6f) {
			NotificationCenter.DefaultCenter.PostNotification(this, "MotorSkid");
		}
	}
}

using UnityEngine;

/// <summary>
/// The final point: a bike coming in fast skids in to complete the level; a slower one wins once it stops.
/// </summary>
public class ParkArea : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		CarParkGameRule rule = CarParkGameRule.instanse;
		if (rule.userCar.GetRigid.velocity.magnitude >= rule.maxSpeedSkidInDoor / 3.6f) {
			NotificationCenter.DefaultCenter.PostNotification(this, "MotorCompleteLevelSkid");
		} else {
			rule.checkShowWin = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// A drop-off: the passenger walks to passagerTargetTransform once the bike parks here.
/// </summary>
public class ParkingGetOffArea : MonoBehaviour {
	public Transform passagerTargetTransform;

	void OnTriggerEnter(Collider other){
		NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeGetOffAreaPark");
	}
}

using UnityEngine;
using ElviLio.MotorkBuslib;

/// <summary>
/// When the bike comes near, the waiting passenger calls out and turns to the rider.
/// </summary>
public class PassagerSoundEffectTrigger : MonoBehaviour {
	public Passager passager;
	public string callSound = "PassagerCall";

	void OnTriggerEnter(Collider other){
		MasterAudio.PlaySound(callSound);
		NotificationCenter.DefaultCenter.PostNotification(this, "SetPassagerDirection");
	}

	public void SetFaceToMotorDriver(MotorDriverAnimator driver){
		Vector3 way = driver.transform.position - passager.transform.position;
		passager.transform.forward = new Vector3(way.x, 0, way.z);
	}
}

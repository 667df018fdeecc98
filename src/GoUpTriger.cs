/*
 * Counts colliders inside a trigger to know whether someone is present, and handles debug keys for
 * getting into and out of a car. V and C start a fade and play a sound, naming DoRide or DoUnRide
 * to FadeEffect.DoFade. Those methods set the car's usable flag and post a notification carrying
 * this trigger.
 */
using UnityEngine;
using System.Collections;

public class GoUpTriger : MonoBehaviour {
	public GameObject car;
	public bool havePeople;
	int insideCount;
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.V)){
			FadeEffect.DoFade(1,gameObject,"DoRide",0);
			MasterAudio.PlaySound("Ride");
		}
		if(Input.GetKeyDown(KeyCode.C)){
			FadeEffect.DoFade(1,gameObject,"DoUnRide",0);
			MasterAudio.PlaySound("Ride");
		}
	}
	void DoUnRide(){
		Hashtable hash = new Hashtable ();
		// The notification payload holds this trigger under the key "RideCar" for both ride and
		// unride.
		hash.Add ("RideCar", this);
		car.GetComponent<VehicleController>().isCanUse = false;
		NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar",hash);
	}
	void DoRide(){
		car.GetComponent<VehicleController>().isCanUse = true;
		Hashtable hash = new Hashtable ();
		hash.Add ("RideCar", this);
		NotificationCenter.DefaultCenter.PostNotification(this, "RideCar",hash);
	}
	
	void OnTriggerEnter(Collider other){
		// Each enter and exit changes a counter, so with two colliders inside and one leaving, the
		// count is 1 and havePeople stays true.
		insideCount++;
		havePeople = true;
	}
	void OnTriggerExit(Collider other){
		insideCount--;
		havePeople = insideCount > 0;
	}
}

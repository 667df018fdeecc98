// Stand-in for the motorcycle physics controller, plain: the speed is the Rigidbody's along the
// bike's facing, and the bike slows to a stop while it is out of the rider's control or braking.
using UnityEngine;

public class RMCRealisticMotorcycleController : MonoBehaviour {
	public bool canControl = true;
	public bool controlByOther;
	public float maxSpeed = 144;
	public float brakeForce = 10;
	bool braking;

	public Rigidbody GetRigid { get { return GetComponent<Rigidbody>(); } }

	/// <summary>
	/// In km/h.
	/// </summary>
	public float Speed {
		get { return GetRigid.velocity.magnitude * 3.6f; }
		set { GetRigid.velocity = transform.forward * (value / 3.6f); }
	}

	public void UpdateInputs(float steer, float throttle, bool brake){
		braking = brake;
	}

	public void stopEngineSound(){
		Debug.Log("sound: engine stopped");
	}

	void Update(){
		float speed = GetRigid.velocity.magnitude;
		if ((!canControl || braking) && speed > 0) {
			GetRigid.velocity = GetRigid.velocity.normalized * System.Math.Max(0, speed - brakeForce * Time.deltaTime);
		}
	}
}

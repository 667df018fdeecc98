/*
 * Makes a crowd figure dance and, on request, walk along a chain of points. Start plays the dance
 * from a random point in the clip, so figures don't move in step. WalkToTarget sets the path and
 * picks where to begin; Update then steers and moves toward each point in turn, switching to an
 * uphill walk on the last leg and disabling the object after reaching the end.
 */
using UnityEngine;

public class DancePeople : MonoBehaviour {
	public string[] danceArray;
	public Transform[] walkPoints;
	public int nowPoint;
	public bool walkToTarget;
	void Start () {
		PlayDance ();
	}
	
	void PlayDance(){
		GetComponent<Animator> ().Play ("dance",-1,Random.Range(0f,0.9f));
	}
	
	public void WalkToTarget(Transform[] points){
		walkPoints = points;
		walkToTarget = true;
		GetComponent<Animator> ().CrossFade ("IdleWalk",0.1f);
		// If the figure is on the positive local x side of the last point, the walk resumes from
		// the second-to-last point, which needs at least two points. Otherwise it is placed at the
		// first point's x and z and dropped onto whatever the downward ray hits, keeping its
		// current nowPoint.
		if (walkPoints [walkPoints.Length - 1].InverseTransformPoint (transform.position).x > 0) {
			nowPoint = walkPoints.Length-2;
		} else {
			transform.position = new Vector3 (walkPoints [0].position.x, transform.position.y, walkPoints [0].position.z); 
			RaycastHit hit;
			if (Physics.Raycast (transform.position, -transform.up, out hit)) {
				transform.position = hit.point;
			}
		}
	}
	
	void SetSpeed(){
		GetComponent<Animator> ().speed = 1f;
	}
	
	void Update(){
		if (walkToTarget) {
			Quaternion angle = transform.rotation;
			// Facing the target is used only to read the yaw; the rotation is then restored so the
			// turn is limited to 300 degrees per second and pitch is dropped.
			transform.forward = walkPoints [nowPoint].position - transform.position;
			Vector3 euleangle = new Vector3(0,transform.eulerAngles.y,0);
			transform.rotation = angle;
			transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.Euler(euleangle),300 * Time.deltaTime);
			transform.Translate(0,0,1 * Time.deltaTime);
			if(nowPoint == walkPoints.Length-1){
				// On the final leg the figure also climbs 0.5 units per second beside its forward
				// speed of 1.
				transform.Translate(0,0.5f * Time.deltaTime,0);
			}
			
			// Arrival is judged on the horizontal plane only, within 0.3 units, so the height
			// gained on the last leg doesn't stop it from counting.
			if(Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(walkPoints[nowPoint].position.x,walkPoints[nowPoint].position.z)) < 0.3f){
				nowPoint ++;
				if(nowPoint == walkPoints.Length-1){
					GetComponent<Animator> ().CrossFade ("UphillWalk",0.5f);
				}
				if(nowPoint == walkPoints.Length){
					walkToTarget = false;
					gameObject.SetActive(false);
				}
			}
		}
	}

	
}

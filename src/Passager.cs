using UnityEngine;

namespace ElviLio.MotorkBuslib {
	/// <summary>
	/// A passenger: after a delay walks a path's points (its children), then to the target if
	/// there is one, posting the begin and the end of the walk on or off the bike.
	/// </summary>
	public class Passager : MonoBehaviour {
		public bool isGettingOn;
		public bool isGettingOff;
		public GameObject getOnParkingArea;
		public float walkSpeed = 1.5f;
		Transform path;
		Transform target;
		float delay;
		int nowPoint;

		public void BeginGetOn(Transform path, Transform target, float delay){
			isGettingOn = true;
			BeginWalk(path, target, delay, "MotorBikeBeginGetOn");
		}

		public void BeginGetOff(Transform path, Transform target, float delay){
			isGettingOff = true;
			BeginWalk(path, target, delay, "MotorBikeBeginGetOff");
		}

		void BeginWalk(Transform path, Transform target, float delay, string notice){
			this.path = path;
			this.target = target;
			this.delay = delay;
			nowPoint = 0;
			NotificationCenter.DefaultCenter.PostNotification(this, notice);
		}

		void Update(){
			if (!isGettingOn && !isGettingOff) {
				return;
			}
			delay -= Time.deltaTime;
			if (delay > 0) {
				return;
			}
			Transform point = nowPoint < path.childCount ? path.GetChild(nowPoint) : nowPoint == path.childCount ? target : null;
			if (point == null) {
				EndWalk();
				return;
			}
			Vector3 way = point.position - transform.position;
			if (way.magnitude <= walkSpeed * Time.deltaTime) {
				transform.position = point.position;
				nowPoint++;
			} else {
				transform.position += way.normalized * walkSpeed * Time.deltaTime;
			}
		}

		void EndWalk(){
			if (isGettingOn) {
				isGettingOn = false;
				NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOn");
			} else {
				isGettingOff = false;
				NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOff");
			}
		}

		public void SkipWalkOn(){
			EndWalk();
		}

		public void SkipWalkOff(){
			EndWalk();
		}

		/// <summary>
		/// Stands where the walk ends: at the target, or else at the path's last point.
		/// </summary>
		public void SetToWalkOnTargetPosition(){
			transform.position = target != null ? target.position : path.GetChild(path.childCount - 1).position;
		}

		public void SetToWalkOffTargetPosition(){
			SetToWalkOnTargetPosition();
		}
	}
}

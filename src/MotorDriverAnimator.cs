using UnityEngine;

namespace ElviLio.MotorkBuslib {
	/// <summary>
	/// The rider on the bike: the passenger's seat, the paths to get on and off (0 left, 1 right)
	/// and the wheel skid effect.
	/// </summary>
	public class MotorDriverAnimator : MonoBehaviour {
		public Passager currentPassager;
		public Transform passagerTargetTransform;
		public Transform[] passagerGetOnPath;
		public Transform[] passagerGetOffPath;
		public GameObject wheelSkid;
		public float passagerIkWeight;

		public void SetPassagerIkControlWeight(float weight){
			passagerIkWeight = weight;
		}

		public void ToggleWheelSkidAnyway(bool isSkid){
			wheelSkid.SetActive(isSkid);
		}
	}
}

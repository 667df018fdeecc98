using UnityEngine;

namespace ElviLio.MotorkBuslib {
	/// <summary>
	/// The rider's first-person look, on the bike; enabled while the first-person view is on.
	/// </summary>
	public class MotorDriverFirstView : MonoBehaviour {
		public Transform currentTransform;

		public void FreshRotation(){
			currentTransform.localRotation = Quaternion.identity;
		}
	}
}

/*
 * Holds ordered skid path transforms; each level pickup gets three.
 */
using UnityEngine;

namespace ElviLio.MotorkBuslib {
	public class MotorSkidPath : MonoBehaviour {
		public Transform[] paths;
	}
}

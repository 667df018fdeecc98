/*
 * A component that holds the single public flag isCanUse and has no behaviour of its own.
 */
using UnityEngine;

public class VehicleController : MonoBehaviour {
	public bool isCanUse;
}

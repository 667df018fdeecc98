/*
 * Two transforms: the Lens child and the follow camera holding it.
 */
using UnityEngine;

public class FollowCameraRotation : MonoBehaviour {
	public Transform targetCamera;
	public Transform normalTargetCameraParent;
}

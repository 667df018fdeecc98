using UnityEngine;

/// <summary>
/// A named camera view: the camera's offset in the target's own axes.
/// </summary>
[System.Serializable]
public class FollowData {
	public string name;
	public Vector3 offset;
}

/// <summary>
/// The follow camera: keeps the current view's offset from its target each LateUpdate, eased or
/// at once; with no target it stays where it is.
/// </summary>
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public FollowData[] views;
	public FollowData nowFollowData;
	public float damping = 5;
	bool smooth;

	public void ChangeCameraByName(string viewName, bool smooth){
		foreach (FollowData view in views) {
			if (view.name == viewName) {
				nowFollowData = view;
			}
		}
		this.smooth = smooth;
	}

	public void UpdateCamera(bool now){
		if (!target || nowFollowData == null) {
			return;
		}
		Vector3 goal = target.position + target.rotation * nowFollowData.offset;
		transform.position = now ? goal : transform.position + (goal - transform.position) * System.Math.Min(1, damping * Time.deltaTime);
		transform.rotation = target.rotation;
	}

	void LateUpdate(){
		UpdateCamera(!smooth);
	}
}

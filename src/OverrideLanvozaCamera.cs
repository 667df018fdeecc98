using UnityEngine;

public class OverrideLanvozaCamera : MonoBehaviour {
	public FollowData firstView;

	/// <summary>
	/// Puts this bike's own first-person view in place of the follow camera's view of that name.
	/// </summary>
	public void OverrideTargetData(SmoothFollow follow){
		for (int i = 0; i < follow.views.Length; i++) {
			if (follow.views[i].name == firstView.name) {
				follow.views[i] = firstView;
			}
		}
	}
}

using UnityEngine;
using DG.Tweening;

public static class ChangeScene {
	/// <summary>
	/// Loads the scene once a fade of the given seconds is over.
	/// </summary>
	public static void StartChange(string scene, float time){
		DOVirtual.DelayedCall(time, () => { Application.LoadLevel(scene); });
	}
}

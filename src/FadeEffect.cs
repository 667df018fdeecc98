using UnityEngine;
using DG.Tweening;

public static class FadeEffect {
	/// <summary>
	/// Fades to black over time, then sends method to target (none when empty), holds and fades
	/// back; drawing the black screen is the renderer's part.
	/// </summary>
	public static void DoFade(float time, GameObject target, string method, float hold){
		DOVirtual.DelayedCall(time, () => {
			if (method != string.Empty) {
				target.SendMessage(method);
			}
		});
	}
}

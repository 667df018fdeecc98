using UnityEngine;

/// <summary>
/// A panel with a name: every panel of that name is shown or hidden together. Panels start hidden.
/// </summary>
public class UITween : MonoBehaviour {
	public string tweenName;

	public static void ShowTween(string name){
		SetShown(name, true);
	}

	public static void HideTween(string name){
		SetShown(name, false);
	}

	public static void SetTweenHide(string name){
		SetShown(name, false);
	}

	static void SetShown(string name, bool shown){
		foreach (UITween tween in Resources.FindObjectsOfTypeAll<UITween>()) {
			if (tween.tweenName == name) {
				tween.gameObject.SetActive(shown);
			}
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number shown in this object's Text to a new one over duration seconds of real time.
/// </summary>
public class TextChangeAnimation : MonoBehaviour {
	public float duration = 0.5f;
	Text text;
	int from;
	int to;
	float progress = 1;

	public void ChangeNum(int num){
		text = GetComponent<Text>();
		int.TryParse(text.text, out from);
		to = num;
		progress = 0;
	}

	void Update(){
		if (progress < 1) {
			progress = System.Math.Min(1, progress + Time.unscaledDeltaTime / duration);
			text.text = ((int)(from + (to - from) * progress)).ToString();
		}
	}
}

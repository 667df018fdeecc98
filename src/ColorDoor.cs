/*
 * Cycles the renderer's material through half-brightness red, green and yellow, 0.3 seconds each,
 * looping forever.
 */
using UnityEngine;
using DG.Tweening;
public class ColorDoor : MonoBehaviour {
	Material mat;
	void Start(){
		// Renderer.material gives this renderer its own material instance, so other objects
		// sharing the material keep their colour.
		mat = GetComponent<Renderer> ().material;

		Sequence sequence = DOTween.Sequence ();
		sequence.Append (mat.DOColor (Color.red * 0.5f, 0.3f));
		sequence.Append (mat.DOColor (Color.green * 0.5f, 0.3f));
		sequence.Append (mat.DOColor (Color.yellow * 0.5f, 0.3f));
		sequence.SetLoops (-1, LoopType.Restart);
		sequence.SetEase (Ease.Linear);
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// The reward pop-up: shown for animTime seconds each time it plays.
/// </summary>
public class GetRewardAnim : MonoBehaviour {
	public float animTime = 1f;

	public void PlayAnim(){
		gameObject.SetActive(true);
		DOVirtual.DelayedCall(animTime, () => { gameObject.SetActive(false); });
	}
}

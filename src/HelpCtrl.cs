/*
 * Animates in the help screen and returns to the cover scene.
 */
using UnityEngine;

public class HelpCtrl : MonoBehaviour {
	void OnEnable(){
		UITween.ShowTween ("Help");
	}
	public void OnBack(){
		ChangeScene.StartChange("Cover",2f);
	}
}

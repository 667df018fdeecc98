/*
 * Runs the title screen. In Awake it applies the mode's start settings, then Start animates the
 * cover, syncs the sound and music toggles with the saved volumes and shows the free-mode button
 * as locked or unlocked. The button handlers write mode flags to PlayerPrefs and load the matching
 * scene, and the settings panel is toggled through a local open flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cover : MonoBehaviour {
	public Toggle music;
	public Toggle sound;
	bool isSettingOpen=false;
	public GameObject LockFreemodeImage;
	public GameObject nomalFreemodeImage;

	void Awake()
	{
		ModeInfo.GetSington ().GameStartSet ();
	}
	void Start(){
		UITween.ShowTween ("Cover");

		float? sfx = PersistentAudioSettings.MixerVolume;
		// A missing saved volume leaves the toggle in its scene state; only an explicit zero
		// switches it off.
		if (sfx.HasValue && sfx == 0f)
			sound.isOn = false;
		float? musicVolume = PersistentAudioSettings.MusicVolume;
		if (musicVolume.HasValue && musicVolume == 0f)
			music.isOn = false;
		CheckFreeModeIsUnlock ();
	}

	public void CheckFreeModeIsUnlock(){
		if (ModeInfo.GetSington ().UnlockFreeMode ()) {
			LockFreemodeImage.SetActive (false);
			nomalFreemodeImage.SetActive (true);
		} else {
			LockFreemodeImage.SetActive (true);
			nomalFreemodeImage.SetActive (false);
		}
	}
	public void OnProMode(){
		PlayerPrefs.SetInt (ModeInfo.GetSington ().IsFreeMode, 0);
		// The first pro-mode entry goes straight to the "ingame" scene and records that; later
		// entries go to the garage.
		if (PlayerPrefs.GetInt ("isFirstEnterGame", 0) == 0) {
			Loading.LoadScene ("ingame");
			PlayerPrefs.SetInt ("isFirstEnterGame", 1);
		} else {
			Loading.LoadScene ("Garage");		
		}
	}	
	public void HideFreePanel(){
		UITween.HideTween ("FreeModePanel");
	}
	public void OnFreeMode(){
		// A locked free mode shows an explanatory panel instead of loading a scene.
		if(ModeInfo.GetSington().UnlockFreeMode()){
			Loading.LoadScene ("Garage");
			PlayerPrefs.SetInt (ModeInfo.GetSington ().IsFreeMode, 1);
			PlayerPrefs.SetInt (ModeInfo.GetSington ().HaveEnteredFreeMode, 1);
		}
		else{
		UITween.ShowTween ("FreeModePanel");
		}
	}

	public void OnSound(bool ison){
		if (ison) {
			// Volumes are stored as full on or muted, 1 or 0, with nothing in between.
			PersistentAudioSettings.MixerVolume = 1f;
		} else {
			PersistentAudioSettings.MixerVolume = 0f;
		}
	}

	public void OnMusic(bool ison){
		if (ison) {
			PersistentAudioSettings.MusicVolume = 1f;
		} else {
			PersistentAudioSettings.MusicVolume = 0f;
		}
	}

	/// <summary>
	/// Opens the setting UI
	/// </summary>
	public void OnSetting(){
		if (!isSettingOpen) {
			isSettingOpen = true;
			UITween.ShowTween("Setting");
		}
		else {
			isSettingOpen = false;
			UITween.HideTween("Setting");
		}
	}

	/// <summary>
	/// Closes the setting UI
	/// </summary>
	public void OnCloseSetting(){
		isSettingOpen = false;
		UITween.HideTween ("Setting");
	}

	/// <summary>
	/// Enter the Help.scene
	/// </summary>
	public void OnHelp(){
		ChangeScene.StartChange("Help",2f);
	}

	public void OnPlayer(){
		Loading.LoadScene("Garage");
	}
}

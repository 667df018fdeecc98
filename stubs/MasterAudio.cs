// Stand-in for the MasterAudio audio manager: there is no sound device here, so it prints what
// would play. PersistentAudioSettings keeps its volumes in PlayerPrefs, null until first set.
using UnityEngine;

public static class MasterAudio {
	public static void PlaySound(string soundName){
		Debug.Log("sound: " + soundName);
	}

	public static void StartPlaylist(string playlistName){
		Debug.Log("music: " + playlistName);
	}

	public static void StopAllPlaylists(){
		Debug.Log("music: stopped");
	}
}

public static class PersistentAudioSettings {
	public static float? MixerVolume { get { return Get("MixerVolume"); } set { PlayerPrefs.SetFloat("MixerVolume", value.Value); } }
	public static float? MusicVolume { get { return Get("MusicVolume"); } set { PlayerPrefs.SetFloat("MusicVolume", value.Value); } }

	static float? Get(string key){
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null;
	}
}

namespace DarkTonic.MasterAudioHelper { }

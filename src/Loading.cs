using UnityEngine;

/// <summary>
/// The loading scene's script: LoadScene shows the loading scene, which then loads the scene asked for.
/// </summary>
public class Loading : MonoBehaviour {
	static string nextScene;

	public static void LoadScene(string scene, string loadingScene = "Loading"){
		nextScene = scene;
		Application.LoadLevel(loadingScene);
	}

	void Start(){
		Application.LoadLevel(nextScene);
	}
}

using UnityEngine;

public static class TimeManager {
	/// <summary>
	/// The game's time scale: 0 freezes the game, 1 runs it.
	/// </summary>
	public static float scale {
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}
}

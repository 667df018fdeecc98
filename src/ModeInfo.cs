/*
 * A lazily created shared object sets each free-mode flag to 0 only when it is absent. It sums the
 * stars stored for every level in the table and compares the total with the user data's threshold.
 */
using UnityEngine;

/// <summary>
/// Free mode: the PlayerPrefs key names, and whether the stars earned unlock it.
/// </summary>
public class ModeInfo {
	static ModeInfo sington;
	public string IsFreeMode = "IsFreeMode";
	public string HaveEnteredFreeMode = "HaveEnteredFreeMode";

	public static ModeInfo GetSington(){
		if (sington == null) {
			sington = new ModeInfo();
		}
		return sington;
	}

	public void GameStartSet(){
		if (!PlayerPrefs.HasKey(IsFreeMode)) {
			PlayerPrefs.SetInt(IsFreeMode, 0);
		}
		if (!PlayerPrefs.HasKey(HaveEnteredFreeMode)) {
			PlayerPrefs.SetInt(HaveEnteredFreeMode, 0);
		}
	}

	public int NowStarNumber(){
		int stars = 0;
		// Each pass calls GetNowLevelData twice, building two LevelData objects for the same row.
		for (int level = 1; Main.Sington().GetNowLevelData(level) != null; level++) {
			stars += Main.Sington().GetNowLevelData(level).nowStars;
		}
		return stars;
	}

	public bool UnlockFreeMode(){
		return NowStarNumber() >= Main.Sington().GetUserData().unlockStarsNumber;
	}

	public bool ShowCanPlayFreeMode(){
		return UnlockFreeMode() && PlayerPrefs.GetInt(HaveEnteredFreeMode) == 0;
	}

	public bool IsInFreeMode(){
		return PlayerPrefs.GetInt(IsFreeMode) == 1;
	}
}

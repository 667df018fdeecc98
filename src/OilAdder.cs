using UnityEngine;

public class OilAdder {
	static OilAdder sington;

	public static OilAdder GetSington(){
		if (sington == null) {
			sington = new OilAdder();
		}
		return sington;
	}

	/// <summary>
	/// The fuel left in percent, saved; full at first.
	/// </summary>
	public float OilPesent(){
		return PlayerPrefs.GetFloat("Oil", 100f);
	}
}

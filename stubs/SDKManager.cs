// Stand-in for the ad service: no ad is shown here, it only prints that none was.
using UnityEngine;

public class SDKManager {
	static readonly SDKManager instance = new SDKManager();

	public enum InterstitialAdsType { InterstitialHouseAd }

	public static SDKManager Instance(){
		return instance;
	}

	public void ShowInterstitialAds(InterstitialAdsType type){
		Debug.Log("ad: none shown (" + type + ")");
	}
}

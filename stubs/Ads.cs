// Stand-ins for the ad service: each call prints that an ad was asked for, and nothing more.
using UnityEngine;

public static class AdsManager
{
	public static void ShowBanner()
	{
		Debug.Log("Ad stand-in: banner asked for");
	}

	public static void ShowAdmobInterstitial()
	{
		Debug.Log("Ad stand-in: interstitial asked for");
	}
}

public class CallUnityAd : MonoBehaviour
{
	void ShowUnityAd()
	{
		Debug.Log("Ad stand-in: video ad asked for");
	}
}

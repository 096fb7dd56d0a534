// Stand-in for the ads manager (AdMob, Chartboost and Unity Ads interstitials, and the store's rate
// page), ad services: each call logs what it would show or open.
using UnityEngine;

public static class TsAdsManager
{
    public static void InitializeAdmobInterstitial() => Debug.Log("ads: load the AdMob interstitial");
    public static void ShowAdmobInterstitial() => Debug.Log("ads: show the AdMob interstitial");
    public static void HideAdmob() => Debug.Log("ads: hide the AdMob banner");
    public static void VisibleAdmob() => Debug.Log("ads: show the AdMob banner");
    public static void ShowUnityAd() => Debug.Log("ads: show a Unity Ads interstitial");
    public static void ShowChartboost() => Debug.Log("ads: show a Chartboost interstitial");
    public static void RateUs() => Debug.Log("ads: open the store's rate page");
}

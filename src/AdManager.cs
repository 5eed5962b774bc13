using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Creates the interstitial ads that GameState shows at game over.
/// </summary>
public class AdManager : MonoBehaviour {

	//interstitial ad unit identifier from the AdMob console
	private string interstitialId = "YOUR_INTERSTITIAL_ID";

	//creates an interstitial and loads it
	public InterstitialAd RequestInterstitial () {
		InterstitialAd interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd ();
		return interstitial;
	}
}

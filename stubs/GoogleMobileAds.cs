// Stand-in for the Google Mobile Ads plug-in: an interstitial loads as soon as it is asked to,
// and showing it prints that it showed and uses it up. No ad is fetched or shown.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class InterstitialAd {
		string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd () { loaded = true; }
		public bool IsLoaded () { return loaded; }
		public void Show () {
			if (loaded) Debug.Log ("ad: interstitial " + adUnitId + " shown");
			loaded = false;
		}
	}

	public class BannerView { }
}

using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The ad-removal in-app purchase, bought through the app store.
/// </summary>
public class IAPManager : MonoBehaviour {

	//product identifier from the store console
	private string noAdsProduct = "YOUR_NO_ADS_PRODUCT_ID";

	public void BuyNoAds () {
		AppStore.Purchase (noAdsProduct);
	}

	//true only when the store says the product is owned
	public bool CheckNoAdsBought () {
		return AppStore.IsOwned (noAdsProduct);
	}
}

// Stand-in for the app store's billing service that IAPManager buys through. It takes no
// payment: every purchase answers unpaid, and a product is owned only when a test's own call
// (SetPaid, visible to the tests alone) says so.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public static class AppStore {
		internal static HashSet<string> owned = new HashSet<string> ();

		public static bool Purchase (string productId) {
			Debug.Log ("store: " + productId + " not bought, unpaid");
			return false;
		}
		public static bool IsOwned (string productId) { return owned.Contains (productId); }
		internal static void SetPaid (string productId) { owned.Add (productId); }
	}
}

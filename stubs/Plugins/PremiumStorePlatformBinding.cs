// Stand-in for the bridge to the platform's billing (Google Play in-app purchases through Ultimate Mobile).
// It initialises and loads the prices of UltimateMobileSettings.Instance.InAppProducts into the store.
// There is no billing here, so nothing is ever paid: EVERY purchase is answered through the game's own failure path
// (PremiumStoreManager.PurchaseFailed) and every restore finds nothing (UIOptionsManager.RestoreTransactionsFinishedEvent(false)).
// No setting, key, environment variable or start option can mark a purchase paid; only a test's own call to
// PremiumStoreManager.PurchaseSuccess can.
using UnityEngine;

public class PremiumStorePlatformBinding
{
	private static PremiumStorePlatformBinding _instance = new PremiumStorePlatformBinding();
	public static PremiumStorePlatformBinding Instance { get { return _instance; } }

	private bool m_Initialized;

	public bool IsStoreInitialized()
	{
		return m_Initialized;
	}

	public void Init()
	{
		m_Initialized = true;
		Debug.Log("[Billing] Store initialized: " + UltimateMobileSettings.Instance.InAppProducts.Count + " products");
		ReloadItemPrices();
	}

	public void ReloadItemPrices()
	{
		PremiumStoreManager.Instance.LoadItemPrices();
	}

	public void PurchaseProduct(string _productID)
	{
		Debug.Log("[Billing] Purchase of " + _productID + " not paid");
		PremiumStoreManager.Instance.PurchaseFailed(TacoBase.ErrorType.PurchaseError);
	}

	public void RestorePurchases()
	{
		Debug.Log("[Billing] No purchases to restore");
		UIOptionsManager.Instance.RestoreTransactionsFinishedEvent(false);
	}
}

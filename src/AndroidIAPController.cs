/*
 * Connects the game's shop to Google Play billing through the Prime31 GoogleIAB plugin and reports
 * results through the IIAPController events. The constructor subscribes to the plugin's events,
 * and Init starts billing with the product ids. When billing is supported, the inventory is
 * queried and each returned SKU becomes an IAPInfo, cached in _products by product id. Purchases
 * and restores report back through OnPurchaseEnded. The first inventory result detaches the
 * initial query handlers, so a later RestorePurchases query reaches only the restore handlers it
 * attaches.
 */
using Prime31;
using Shop.IAP;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidIAPController : IIAPController
{
	/// <summary>
	/// Filled only from inventory results; Purchase and OnPurchaseSucceededEvent ignore ids missing
	/// from it.
	/// </summary>
	private Dictionary<string, IAPInfo> _products;
	private string[] _iaps;

	/// <summary>
	/// Set once billing reports support; RestorePurchases fails at once while it is false.
	/// </summary>
	private bool isWork;

	// Constructor.
	public AndroidIAPController()
	{
		GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
		
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailedEvent;
		
		// Products init.
		_products = new Dictionary<string, IAPInfo>();
	}

	public event Action<List<IAPInfo>> OnIapFetched;
	public event Action<PurchaseStatus> OnPurchaseEnded;
	public event Action OnStartRestoring;

	public void Init(List<string> iaps)
	{
		// Kept as an array because both the first inventory query and RestorePurchases send the
		// same ids to queryInventory.
		_iaps = iaps.ToArray();

		// Base64
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init(key);
	}

	private void OnBillingSupportedEvent()
	{
		isWork = true;
		// Inventory is queried only after billing is confirmed, so OnIapFetched never fires before
		// this point unless billing fails.
		GoogleIAB.queryInventory(_iaps);
	}

	private void OnBillingNotSupportedEvent(string error)
	{
		Debug.Log(string.Format("OnBillingNotSupportedEvent: {0}", error));
		OnFailed();
	}

	private void OnQueryInventoryFailedEvent(string error)
	{
		Debug.Log(string.Format("OnQueryInventoryFailedEvent: {0}", error));
		OnFailed();
	}

	private void OnFailed()
	{
		// Unregister from events.
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
		// A null list tells listeners that fetching failed, as opposed to an empty list of
		// products.
		if (OnIapFetched != null)
			OnIapFetched(null);
	}

	private void OnQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		// Unregister from events.
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;

		List<IAPInfo> iaps = new List<IAPInfo>();
		// Create products
		foreach (GoogleSkuInfo product in products)
        {
			IAPInfo iap = new IAPInfo(product);

			iaps.Add(iap);
			// A repeated product id overwrites the earlier entry, while the returned list keeps
			// both.
			_products[iap.ProductIdentifier] = iap;
		}
		if (OnIapFetched != null)
			OnIapFetched(iaps);
	}

	public void Purchase(IAPInfo iap)
	{
		Debug.Log(string.Format("Start Purchase: {0}", iap.ProductIdentifier));

		if(_products.ContainsKey(iap.ProductIdentifier))
			GoogleIAB.purchaseProduct(iap.ProductIdentifier);
		else
			Debug.LogWarningFormat("Prevented attempt to buy unknown product with productid: {0}", iap.ProductIdentifier);
	}
	
	void OnPurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log(string.Format("OnPurchaseSucceededEvent: {0}", purchase.productId));
		IAPInfo iap;
		// Purchases of products not in the cache, including during a restore, raise no
		// OnPurchaseEnded.
		if (_products.TryGetValue(purchase.productId, out iap))
			PurchaseHandler(true, iap);
	}

	private void PurchaseHandler(bool success, IAPInfo iap)
	{
		if (OnPurchaseEnded != null)
			OnPurchaseEnded(new PurchaseStatus(success, iap));
	}
	
	void OnPurchaseFailedEvent(string error, int response)
	{
		Debug.LogWarningFormat("Purchase Failed Event: {0}", error);
		// The plugin's failure carries no product, so listeners get a status with a null IAPInfo.
		PurchaseHandler(false, null); // iap unknown
	}

	public void RestorePurchases()
	{
		// Without billing, the failure handler runs directly, so OnStartRestoring still fires.
		if (isWork)
		{
			// Add listeners
			GoogleIABManager.queryInventorySucceededEvent += OnRestoreEvent;
			GoogleIABManager.queryInventoryFailedEvent += OnRestoreEventFailed;
			GoogleIAB.queryInventory(_iaps);
		}
		else
			OnRestoreEventFailed("Billing is not supported");
	}

	private void OnRestoreEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		// Each owned purchase is replayed as a successful purchase, so OnPurchaseEnded fires once
		// for each known product before OnStartRestoring.
		for (int i = 0; i < purchases.Count; i++)
			OnPurchaseSucceededEvent(purchases[i]);

		// Unregister from events.
		GoogleIABManager.queryInventorySucceededEvent -= OnRestoreEvent;
		GoogleIABManager.queryInventoryFailedEvent -= OnRestoreEventFailed;
		if (OnStartRestoring != null)
			OnStartRestoring();
	}


	private void OnRestoreEventFailed(string error)
	{
		Debug.Log(string.Format("OnRestoreEventFailed: {0}", error));
		// Unregister from events.
		GoogleIABManager.queryInventorySucceededEvent -= OnRestoreEvent;
		GoogleIABManager.queryInventoryFailedEvent -= OnRestoreEventFailed;
		if (OnStartRestoring != null)
			OnStartRestoring();
	}
}

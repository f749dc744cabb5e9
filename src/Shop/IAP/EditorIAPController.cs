/*
 * Stands in for the store when running in the editor. Init builds fake products from the ids and
 * fires OnIapFetched right away, so listeners must subscribe before calling it. Purchase reports
 * success only for objects from that list, and RestorePurchases reports every product as bought
 * before firing OnStartRestoring.
 */
using System;
using System.Collections.Generic;

namespace Shop.IAP {
	/// <summary>
	/// Class for testing purchases in the editor
	/// </summary>
	public class EditorIAPController : IIAPController
	{

		private List<IAPInfo> _iaps;

		// Constructor.
		public EditorIAPController()
		{
			// Products init.
			_iaps = new List<IAPInfo>();
		}
		
		public event Action<List<IAPInfo>> OnIapFetched;
		public event Action<PurchaseStatus> OnPurchaseEnded;
		public event Action OnStartRestoring;

		public void Init(List<string> iaps) {
			_iaps = new List<IAPInfo>();
			// Create products
			foreach (string productId in iaps)
				_iaps.Add(new IAPInfo(productId, String.Format("EditorIAP: {0}", productId), "0", "$0.00"));
			
			// Fired synchronously inside Init, unlike the Android controller, which answers later
			// from plugin callbacks.
			if(OnIapFetched != null)
				OnIapFetched(_iaps);
		}

		public void Purchase(IAPInfo iap)
		{	
			// A null iap raises no event. Contains relies on IAPInfo's Equals, which it does not
			// override, so only the same instance from _iaps counts as a success.
			if(OnPurchaseEnded != null && iap != null)
				OnPurchaseEnded(new PurchaseStatus(_iaps.Contains(iap), iap));
		}

		public void RestorePurchases() {
			foreach (IAPInfo iap in _iaps)
				Purchase(iap);

			if (OnStartRestoring != null)
				OnStartRestoring();
		}
	}
}

using System;
using System.Collections.Generic;

namespace Shop.IAP
{
	/// <summary>
	/// A store's billing, used by IAPManager. Init fetches the given products (OnIapFetched, null
	/// when the store fails); a purchase or restored purchase ends with OnPurchaseEnded; a restore
	/// raises OnStartRestoring once its purchases are reported.
	/// </summary>
	public interface IIAPController
	{
		event Action<List<IAPInfo>> OnIapFetched;
		event Action<PurchaseStatus> OnPurchaseEnded;
		event Action OnStartRestoring;

		void Init(List<string> iaps);

		void Purchase(IAPInfo iap);

		void RestorePurchases();
	}
}

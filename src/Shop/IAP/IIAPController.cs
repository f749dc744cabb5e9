using System;

namespace Shop.IAP
{
	/// <summary>
	/// A store's billing, used by IAPManager: a purchase or restored purchase ends with
	/// OnPurchaseEnded; a restore raises OnStartRestoring once its purchases are reported.
	/// </summary>
	public interface IIAPController
	{
		event Action<PurchaseStatus> OnPurchaseEnded;
		event Action OnStartRestoring;

		void RestorePurchases();
	}
}

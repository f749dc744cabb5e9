/*
 * Static purchase hub for the shop. The static constructor creates the platform controller and
 * subscribes to its purchase-ended and restore-start events. Controller results and ad-driven
 * purchases both flow into PurchaseHandler, which raises either the success or the failure event
 * with the item's IAP info. Buy does not use the controller: it shows an ad and treats the ad
 * callback's result as the purchase outcome. Fetch raises OnItemsFetched synchronously with the
 * list it was given. Events with no subscribers are dropped, so listeners must subscribe before
 * calling Buy or Fetch.
 */
using System.Collections.Generic;
using System;
using ItemInfo = Shop.Shop.ItemInfo;

namespace Shop.IAP
{
	public static class IAPManager
	{	
		#region Static API
		public static event Action<List<ItemInfo>> OnItemsFetched;
		public static event Action<IAPInfo> OnPurchaseSuccesfull;
		public static event Action<IAPInfo> OnPurchaseFailed;
		public static event Action OnStartRestoring;
		#endregion

		#region Privates
		static IIAPController _delegate;
		#endregion

		/// <summary>
		/// Runs once, before the first use of any static member, so the controller is wired up
		/// before Buy, Fetch or RestorePurchaces can run.
		/// </summary>
		static IAPManager ()
		{
			_delegate = ChooseController();
			_delegate.OnPurchaseEnded += PurchaseHandler;
			_delegate.OnStartRestoring += NotifyOnStartRestoring;
		}
		private static void NotifyOnStartRestoring ()
		{
			if(OnStartRestoring != null)
				OnStartRestoring();
		}
		#region Delegate Static Methods
		static IIAPController ChooseController ()
		{
			return new AndroidIAPController();
		}

		public static void Fetch (List<ItemInfo> items)
		{
			Completed(items);
		}

		public static void Buy (IAPInfo iap)
		{
			// The purchase finishes later, inside the ad callback, and the callback's result
			// becomes PurchaseStatus.IsSuccesfull.
			MyAdsManager.Instance.ShowAds(0, (result) => {
				PurchaseHandler(new PurchaseStatus(result, iap));
			});
		}

		public static void RestorePurchaces ()
		{
			_delegate.RestorePurchases();
		}
		#endregion

		#region Notification
		/// <summary>
		/// Both controller purchases and ad purchases end here, so exactly one of the two events
		/// fires per completed purchase.
		/// </summary>
		private static void PurchaseHandler (PurchaseStatus status)
		{
			if (status.IsSuccesfull) {
				if (OnPurchaseSuccesfull != null) {

					OnPurchaseSuccesfull (status.IAP);
				}
			} else {
				if (OnPurchaseFailed != null) {
					OnPurchaseFailed (status.IAP);
				}
			}
		}
		private static void Completed (List<ItemInfo> items)
		{
			if (OnItemsFetched != null) {
				OnItemsFetched (items);	
			}
		}
		#endregion
		#region Helpers
		private static Dictionary<string, ItemInfo> Map (List<ItemInfo> items)
		{
			Dictionary<string, ItemInfo> itemsMap = new Dictionary<string, ItemInfo> ();
			foreach(ItemInfo item in items)
			{
				// Uses the indexer rather than Add, so a repeated IapID overwrites the earlier
				// entry instead of throwing.
				itemsMap[item.IapID] = item;
			}
			return itemsMap;
		}

		private static List<ItemInfo> Flat (Dictionary<string, ItemInfo> items)
		{
			List<ItemInfo> result = new List<ItemInfo>();
			foreach(ItemInfo item in items.Values)
			{
				result.Add(item);
			}
			return result;
		}
		#endregion

		public static void Purchase(string id)
		{
		}

	}

	/// <summary>
	/// Pairs an outcome with its item. The private setters keep it unchanged after construction.
	/// </summary>
	public class PurchaseStatus
	{
		public PurchaseStatus (bool isSuccesfull, IAPInfo iAP)
		{
			IsSuccesfull = isSuccesfull;
			IAP = iAP;
		}
		public bool IsSuccesfull {
			get;
			private set;
		}
		public IAPInfo IAP {
			get;
			private set;
		}
	}
}

// Stand-in for the Prime31 Android plug-ins: In-App Billing (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo) and Etcetera (native share intent, Play Store review page).
// Billing answers as an unpaid store: billing is there, it lists no products, nothing is owned and
// every purchase fails. The share hands the native side's result to the "CZShare" object.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// A purchase the store knows of.
	/// </summary>
	public class GooglePurchase
	{
		/// <summary>The product bought.</summary>
		public string productId;
	}

	/// <summary>
	/// A product the store lists, with its price.
	/// </summary>
	public class GoogleSkuInfo
	{
		/// <summary>The product's id.</summary>
		public string productId;

		/// <summary>The product's title.</summary>
		public string title;

		/// <summary>The price as the store prints it.</summary>
		public string price;

		/// <summary>The price in millionths of the currency.</summary>
		public long priceAmountMicros;

		/// <summary>The ISO code of the currency.</summary>
		public string priceCurrencyCode;
	}

	/// <summary>
	/// The billing results, raised by GoogleIAB.
	/// </summary>
	public static class GoogleIABManager
	{
		/// <summary>Billing works on this device.</summary>
		public static event Action billingSupportedEvent;

		/// <summary>Billing does not work, with the reason.</summary>
		public static event Action<string> billingNotSupportedEvent;

		/// <summary>The inventory: the purchases owned and the products listed.</summary>
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

		/// <summary>The inventory could not be read, with the reason.</summary>
		public static event Action<string> queryInventoryFailedEvent;

		/// <summary>A purchase went through.</summary>
		public static event Action<GooglePurchase> purchaseSucceededEvent;

		/// <summary>A purchase failed, with the reason and the billing response code.</summary>
		public static event Action<string, int> purchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
		{
			if (queryInventorySucceededEvent != null)
			{
				queryInventorySucceededEvent(purchases, products);
			}
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error, response);
			}
		}
	}

	/// <summary>
	/// The billing calls. This store is unpaid: it owns nothing and sells nothing.
	/// </summary>
	public static class GoogleIAB
	{
		/// <summary>Billing response code for a product the store does not sell.</summary>
		private const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;

		/// <summary>Starts billing; reports it as supported.</summary>
		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB: billing started");
			GoogleIABManager.RaiseBillingSupported();
		}

		/// <summary>Reads the inventory of these products: none owned, none listed.</summary>
		public static void queryInventory(string[] skus)
		{
			Debug.Log(string.Format("GoogleIAB: inventory of {0} products asked, none owned or listed", skus == null ? 0 : skus.Length));
			GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		}

		/// <summary>Buys a product; the purchase fails, nothing is paid.</summary>
		public static void purchaseProduct(string sku)
		{
			Debug.Log(string.Format("GoogleIAB: purchase of {0} failed, not paid", sku));
			GoogleIABManager.RaisePurchaseFailed(string.Format("Item unavailable: {0}", sku), BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE);
		}
	}

	/// <summary>
	/// Android extras: the native share chooser and the store's review page.
	/// </summary>
	public static class EtceteraAndroid
	{
		/// <summary>The object the native side sends the share result to.</summary>
		private const string SHARE_RECEIVER = "CZShare";

		/// <summary>The action of the send intent, the activity the share completes with.</summary>
		private const string SEND_ACTIVITY = "android.intent.action.SEND";

		/// <summary>
		/// Shares the text (and the image file when it exists) through the send intent, then sends
		/// the result to the CZShare object as the native side does: completed with the send
		/// activity.
		/// </summary>
		public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage)
		{
			bool hasImage = !string.IsNullOrEmpty(pathToImage) && File.Exists(pathToImage);
			Debug.Log(string.Format("EtceteraAndroid: share \"{0}\" (subject \"{1}\", chooser \"{2}\", image {3})",
				text, subject, chooserTitle, hasImage ? pathToImage : "none"));

			GameObject receiver = GameObject.Find(SHARE_RECEIVER);
			if (receiver == null)
			{
				Debug.LogWarning("EtceteraAndroid: no CZShare object to receive the share result");
				return;
			}
			receiver.SendMessage("activityWasCompleted", SEND_ACTIVITY);
		}

		/// <summary>Opens the game's review page in the Play Store (here: logs).</summary>
		public static void openReviewPageInPlayStore(bool forceBrowser)
		{
			Debug.Log(string.Format("EtceteraAndroid: open the Play Store review page (browser: {0})", forceBrowser));
		}
	}
}

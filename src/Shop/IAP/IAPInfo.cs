/*
 * Holds the data the shop shows for one in-app product. It is built either from explicit strings
 * or from a Google SKU, and in the second case a display price is derived from the micro-unit
 * amount.
 */
using Prime31;
using System;

namespace Shop.IAP {

	/// <summary>
	/// Model of IAP
	/// </summary>
	public class IAPInfo {
		
		// The product ID
		public string ProductIdentifier { get; set; }
		
		// Title of product
		public string Title { get; set; }
		
		public string Price { get; set; }

		public string FormattedPrice { get; set; }

		public IAPInfo(string productIdentifier, string title, string price, string formattedPrice) {
			ProductIdentifier = productIdentifier;
			Title = title;
			Price = price;
			FormattedPrice = formattedPrice;
		}

		/// <summary>
		/// The micro amount is divided by 10000 to get hundredths, rounded to two places, divided
		/// by 100 and followed by the currency code: 1990000 micros becomes 199, then 1.99, giving
		/// "1.99 USD".
		/// </summary>
		public IAPInfo(GoogleSkuInfo product)
			: this(product.productId, product.title, product.price, string.Format("{0} {1}", Math.Round((double)(product.priceAmountMicros / (10000)) , 2) / 100d, product.priceCurrencyCode))
        {  }

        public override string ToString () {
			return string.Format ("[IAPInfo: ProductIdentifier={0}, Title={1}, FormattedPrice={2}]", ProductIdentifier, Title, FormattedPrice);
		}

	}
}

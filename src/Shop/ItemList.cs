/*
 * Fixed catalog of shop items with coin prices, looked up by numeric id. Asking for an id that is
 * not in the list throws instead of returning null.
 */
using System.Collections.Generic;
using System;

namespace Shop
{
	public static class ItemList
	{

		private static List<ItemInfo> _items = new List<ItemInfo> {
			new ItemInfo(0, "wBeer", 500),
			new ItemInfo(1, "Beer", 500),
			new ItemInfo(2, "Fear", 100),
			new ItemInfo(3, "Speed", 500),
			new ItemInfo(4, "Sily", 220),
			new ItemInfo(5, "Man", 200),
			new ItemInfo(6, "Arch", 520),
			new ItemInfo(7, "Fish", 500),
			new ItemInfo(8, "Sly", 2500),
			new ItemInfo(9, "Tiny girl", 500),
			new ItemInfo(10, "Lift man", 500),
		};

		public static ItemInfo GetInfoForItemWithID (int itemID)
		{
			// Find returns the first match, so if two entries shared an id, the later one could
			// never be returned.
			ItemInfo info = _items.Find(i => i.ItemId == itemID);
			if (info == null)
				throw new Exception(String.Format("Can't find info for item with id {0}",itemID));
			return info;
		}

		public class ItemInfo
		{
			public ItemInfo (int itemId, string name, int coinsPrice)
			{
				ItemId = itemId;
				Name = name;
				CoinsPrice = coinsPrice;
			}

			public string Name {
				get;
				private set;
			}
			public int CoinsPrice {
				get;
				private set;
			}
			public int ItemId {
				get;
				private set;
			}
		}
	}
}

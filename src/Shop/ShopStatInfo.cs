/*
 * Simple count pair for the shop, giving how many items are available out of the total; both
 * values stay settable after construction.
 */
namespace Shop
{
    /// <summary>
    /// Состояния магазина
    /// </summary>
    public class ShopStatInfo
    {
        public ShopStatInfo(int availableItems, int totalItems)
        {
            AvailableItems = availableItems;
            TotalItems = totalItems;
        }

        public int AvailableItems { get; set; }
        public int TotalItems { get; set; }
    }
}

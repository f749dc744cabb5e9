/// <summary>
/// Messenger message names for shop events; listeners must use these constants, since some string
/// values differ from the names.
/// </summary>
public class ShopEvents
{
    public const string ItemPickedAndPlay = "ItemPicked";
    public const string HeroOpened = "HeroOpened";
    public const string HeroBought = "ItemBought";
}

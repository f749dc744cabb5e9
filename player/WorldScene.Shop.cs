// Part of the player: the World scene's hero shop.
public static partial class WorldScene
{
	public static void BuildShop()
	{
	}
}

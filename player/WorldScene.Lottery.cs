// Part of the player: the World scene's hero and gift lottery.
public static partial class WorldScene
{
	public static void BuildLottery()
	{
	}
}

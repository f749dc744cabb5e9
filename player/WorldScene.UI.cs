// Part of the player: the World scene's UI (screens, HUD, recorder).
public static partial class WorldScene
{
	public static void BuildUI()
	{
	}
}

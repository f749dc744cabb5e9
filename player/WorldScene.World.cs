// Part of the player: the World scene's world (level data, pools, spawner, hero, camera, colours).
public static partial class WorldScene
{
	public static void BuildWorld()
	{
	}
}

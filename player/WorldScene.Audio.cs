// Part of the player: the World scene's audio.
public static partial class WorldScene
{
	public static void BuildAudio()
	{
	}
}

// Part of the player: the project settings the code expects (tags, layers, collision matrix, screen).
public static class ProjectSettings
{
	public static void Apply()
	{
	}
}

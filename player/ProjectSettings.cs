// Part of the player: the project settings the code expects (tags, layers, collision matrix, screen).
using UnityEngine;

/// <summary>
/// What Unity keeps in the project's settings: the screen, the layers TagsAndLayers names and which of
/// them meet. Tags need no list here: an object carries its tag's name (TagsAndLayers, "MainCamera").
/// </summary>
public static class ProjectSettings
{
	public const int Hero3DLayer = 8;
	public const int Cube3DLayer = 9;
	public const int MiniCubes3DLayer = 10;
	public const int BreakBallLayer = 11;

	/// <summary>
	/// A landscape 1280x720 screen. Cubes (OnlyWithHero3D) meet only the hero's body and shield
	/// (Hero3D) and the fired projectiles (BreakBall); projectiles meet only cubes.
	/// </summary>
	public static void Apply()
	{
		Screen.width = 1280;
		Screen.height = 720;
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(Cube3DLayer, layer, layer != Hero3DLayer && layer != BreakBallLayer);
			Physics.IgnoreLayerCollision(BreakBallLayer, layer, layer != Cube3DLayer);
		}
	}
}

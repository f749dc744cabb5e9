/*
 * Holds the tag and layer names that identify scene objects. They must match the tags and layers
 * defined in Unity's project settings. Some values differ from their field names:
 * `ChangeCountRoads3DTag` is "Jump3D", and `Cube3DLayer` is "OnlyWithHero3D".
 */
using UnityEngine;

public class TagsAndLayers
{
	public const string Hero3DTag = "Hero3D";
	public const string Cube3DTag = "Cube3D";
	public const string Coin3DTag = "Coin3D";
	public const string Shield3DTag = "Shield3D";
	public const string Bullet3DTag = "Bullet3D";
	public const string ChangeCountRoads3DTag = "Jump3D";
	public const string MiniCubes3DTag = "MiniCubes3D";

	public const string Hero3DLayer = "Hero3D";
	public const string Cube3DLayer = "OnlyWithHero3D";
	public const string MiniCubes3DLayer = "MiniCubes3D";
	public const string BreakBallLayer = "BreakBall";

	public const string HeroLight = "HeroLight";
}

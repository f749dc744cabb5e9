// Part of the player: the segment-editor scene, built from a segment file as a designer would lay it
// out: a SegmentElement with its Start and Finish markers and one element per unit, aligned as the
// editor aligns them. Its SegmentElement.Start hands the segment to the World scene and loads it.
using System.IO;
using UnityEngine;

public static class SegmentScene
{
	public static void Build(string path)
	{
		SegmentData data = MainSerializator.Deserialize<SegmentData>(File.ReadAllText(path));
		SegmentElement segment = Kit.Make<SegmentElement>("Segment");
		segment.Mode = data.Segment.Mode;
		segment.Difficulty = data.Segment.Difficulty;
		segment.Length = data.Segment.Length;
		segment.CountRoads = data.Segment.CountRoads;
		Kit.Make("Start", segment.transform);
		Kit.Make("Finish", segment.transform);
		foreach (UnitSegmentInfo unit in data.Units)
		{
			GameObject go;
			switch (unit.UnitType)
			{
				case UnitSegmentInfo.UnitSegmentType.Cub:
					CubeElement cube = Kit.Make<CubeElement>("Cube");
					cube.Up = unit.IsUp;
					cube.Down = unit.IsDown;
					cube.Left = unit.IsLeft;
					cube.Right = unit.IsRight;
					go = cube.gameObject;
					go.transform.localEulerAngles = unit.Rotation;
					break;
				case UnitSegmentInfo.UnitSegmentType.ChangeRoads:
					JumpElement jump = Kit.Make<JumpElement>("Jump");
					jump.CountRoads = unit.CountRoads;
					Kit.Make("Jump", jump.transform);
					go = jump.gameObject;
					break;
				default:
					BonusElement bonus = Kit.Make<BonusElement>("Bonus");
					bonus.TypeBonus = unit.UnitType == UnitSegmentInfo.UnitSegmentType.Coin ? BonusElement.BonusSegmentType.Coin
						: unit.UnitType == UnitSegmentInfo.UnitSegmentType.Bullets ? BonusElement.BonusSegmentType.Bullets
						: BonusElement.BonusSegmentType.Shield;
					Kit.Make("Coin3D", bonus.transform);
					Kit.Make("Shield3D", bonus.transform);
					Kit.Make("Bullet3D", bonus.transform);
					go = bonus.gameObject;
					break;
			}
			go.transform.localPosition = unit.Position;
			go.GetComponent<IAlignElement>().AlignToGrid();
		}
		segment.Align();
	}
}

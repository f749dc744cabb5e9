/*
 * Reads editor objects from the currently loaded scene and packs them into segment data.
 * GetSegmentData combines the settings of one SegmentElement with a unit list built from every
 * CubeElement, BonusElement and JumpElement in the scene, each recorded by its local position.
 * Nothing is cached, so each call scans the scene again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class HierarchyController
{
    public TextAsset[] GetSegmentsFromCustomZone()
    {
       // FindObjectOfType returns null when no active CustomZone exists, so reading Segments
       // requires one in the scene.
       return GameObject.FindObjectOfType<CustomZone>().Segments;
    }

    public SegmentData GetSegmentData()
    {
      return  new SegmentData(GetSegment(), GetAllUnits());
    }

    public SegmentInfo GetSegment()
    {
        var segmentElement = GameObject.FindObjectOfType<SegmentElement>();
        SegmentInfo result=new SegmentInfo();
        // With no SegmentElement, the result is a default SegmentInfo with Length 0, which lets
        // callers detect an empty scene.
        if (segmentElement == null) 
        {
            result.Length = 0;
            return result;
        }
        result.CountRoads = segmentElement.CountRoads;
        result.Difficulty = segmentElement.Difficulty;
        result.Mode = segmentElement.Mode;
        result.Length = segmentElement.Length;
        return result;
    }

    List<UnitSegmentInfo> GetAllUnits()
    {
        var units=new List<UnitSegmentInfo>();
        // Cubes keep their rotation and four side flags, bonuses keep only their position, and
        // jumps also keep their road count.
        var cublets = GameObject.FindObjectsOfType<CubeElement>();
        foreach (var item in cublets)
        {
            UnitSegmentInfo data = new UnitSegmentInfo();
            data.UnitType = UnitSegmentInfo.UnitSegmentType.Cub;
            data.Position = item.gameObject.transform.localPosition;
            data.Rotation = item.gameObject.transform.localEulerAngles;
            data.IsUp = item.Up;
            data.IsDown = item.Down;
            data.IsLeft = item.Left;
            data.IsRight = item.Right;
            units.Add(data);
        }
        var bonuses = GameObject.FindObjectsOfType<BonusElement>();
        foreach (var item in bonuses)
        {
            UnitSegmentInfo data = new UnitSegmentInfo();
            // Any bonus type other than Bullets or Coin is saved as Shield.
            if (item.TypeBonus == BonusElement.BonusSegmentType.Bullets) data.UnitType = UnitSegmentInfo.UnitSegmentType.Bullets;
            else if (item.TypeBonus == BonusElement.BonusSegmentType.Coin) data.UnitType = UnitSegmentInfo.UnitSegmentType.Coin;
            else data.UnitType = UnitSegmentInfo.UnitSegmentType.Shield;
            data.Position = item.gameObject.transform.localPosition;
            units.Add(data);
        }
        var jumps = GameObject.FindObjectsOfType<JumpElement>();
        foreach (var item in jumps)
        {
            UnitSegmentInfo data = new UnitSegmentInfo();
            data.UnitType = UnitSegmentInfo.UnitSegmentType.ChangeRoads;
            data.Position = item.gameObject.transform.localPosition;
            data.CountRoads = item.CountRoads;
            units.Add(data);
        }
        // Sort with no comparer uses UnitSegmentInfo's own comparison, so the saved order comes
        // from that type and not from the order the scene lookups return.
        units.Sort();
        return units;
    }

}

/*
 * One object placed in a segment, with its type, position, rotation, side flags and road count.
 */
using System;
using UnityEngine;

public struct UnitSegmentInfo : IComparable<UnitSegmentInfo>
{
    public enum UnitSegmentType
    {
        Cub, Coin, Shield, Bullets, ChangeRoads
    }

    /// <summary>
    /// Orders units by Position.x only, so sorting a list arranges them along X; units with equal X
    /// compare as equal.
    /// </summary>
    public int CompareTo(UnitSegmentInfo unit)
    {
        return Position.x.CompareTo(unit.Position.x);
    }

    public UnitSegmentType UnitType;
    public Vector3 Position;
    public Vector3 Rotation;
    public bool IsLeft; // Left
    public bool IsUp; // Top
    public bool IsDown; // Bottom
    public bool IsRight; // Right
    public int CountRoads;
}

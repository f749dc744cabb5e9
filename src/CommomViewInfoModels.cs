/*
 * Immutable tuning bundles for the camera follower, the hero body and the input detector.
 * BalanceData builds one of each in its constructor and exposes them as readonly fields. All
 * fields are readonly and set only in the constructors, so values cannot change after
 * construction. The exception is the camera positions array, which is held by reference and whose
 * elements remain writable.
 */
using UnityEngine;

public struct CameraFollowerInfo
{
    public readonly float ShakeAmount;
    public readonly float ChangeViewJumpDuration;
    public readonly float ChangeViewDeadDuration;
    public readonly Vector3[] PositionsRelativeCountRoads;

    /// <summary>
    /// The changeViewDuration parameter fills ChangeViewJumpDuration, and positionsRelativeRoad
    /// fills PositionsRelativeCountRoads; the names differ.
    /// </summary>
    public CameraFollowerInfo(
float shakeAmount,
float changeViewDuration,
float changeViewDeadDuration,
Vector3[] positionsRelativeRoad)
    {
        this.ShakeAmount = shakeAmount;
        this.ChangeViewJumpDuration = changeViewDuration;
        this.ChangeViewDeadDuration = changeViewDeadDuration;
        PositionsRelativeCountRoads = positionsRelativeRoad;
    }
}

public struct HeroBodyInfo
{
    public readonly float DistanceWhenDrag;
    public readonly float DeflectionFromTargetRoad;
    public readonly Vector2 Speed;
    public readonly Vector2 QuickSpeed;
    public readonly float StartPositionX;
    public readonly int MaxBullets;
    public readonly float DragHeroWhenDead;

    public HeroBodyInfo(
float distanceWhenDrag,
float deflectionFromTargetRoad,
Vector2 speed,
Vector2 quickSpeed,
float startPositionX,
int maxBullets,
float dragHeroWhenDead)
    {
        this.DistanceWhenDrag = distanceWhenDrag;
        this.Speed = speed;
        this.QuickSpeed = quickSpeed;
        this.DeflectionFromTargetRoad = deflectionFromTargetRoad;
        this.StartPositionX = startPositionX;
        this.MaxBullets = maxBullets;
        this.DragHeroWhenDead = dragHeroWhenDead;
    }
}

public struct InputDetectorInfo
{
    public readonly float SwipeMinRadius;
    public readonly float TapMinRadius;

    public InputDetectorInfo(
float swipeMinRadius,
float tapMinRadius)
    {
        this.SwipeMinRadius = swipeMinRadius;
        this.TapMinRadius = tapMinRadius;
    }
}

/*
 * Snaps a spiked cube marker to half-unit cells and shows a spike object for each side flag that
 * is set. Start runs Init to find the child Cube3D and then View. Without that Init, View does
 * nothing.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[SelectionBase]
public class CubeElement : MonoBehaviour, IAlignElement
{
    public enum RotationCube
    {
        front,
        up,
        down,
        left,
        right,
        back,
    }

    public bool Up;
    public bool Down;
    public bool Left;
    public bool Right;
    public RotationCube Angle;

    /// <summary>
    /// One Euler angle per RotationCube value, in declaration order: front (0,0,0), up (0,90,0),
    /// down (0,-90,0), left (-90,0,0), right (90,0,0), back (180,0,0).
    /// </summary>
    public Vector3[] Rotations = new Vector3[]
    {
        Vector3.zero*90,
        Vector3.up*90,
        Vector3.down*90,
        Vector3.left*90,
        Vector3.right*90,
        Vector3.right*180
    };

    private Cube3D _cube3D;

    private void Start()
    {
        Init();
        View();
    }

    public void Init()
    {
        _cube3D = gameObject.GetComponentInChildren<Cube3D>();
    }
    public void AlignToGrid()
    {
        Vector3 v = gameObject.transform.localPosition;

        float x = Round(v.x);
        float y = Round(v.y);
        // Same clamp as the other grid elements: x at 0.5 or more, y from 0.5 to 4.5, z at 0. For
        // example, (-0.4, 3.7) becomes (0.5, 3.5).
        x = Math.Max(x, 0.5f);
        y = Math.Max(y, 0.5f);
        y = Math.Min(y, 4.5f);

        v.x = x;
        v.y = y;
        v.z = 0;

        transform.localPosition = v;
    }

    public void View()
    {
        if (_cube3D == null)
            return;

        // Each spike child follows its own flag, so any mix of sides, including none, can be
        // shown.
        _cube3D.SpikesUp.SetActive(this.Up);
        _cube3D.SpikesDown.SetActive(this.Down);
        _cube3D.SpikesLeft.SetActive(this.Left);
        _cube3D.SpikesRight.SetActive(this.Right);
    }

    float Round(float value)
    {
        return (float)Math.Floor(value) + 0.5f;
    }
}

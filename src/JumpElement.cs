/*
 * Places a jump marker whose height matches CountRoads and keeps it snapped on x. View rescales
 * the child "Jump" and then realigns, so changing the road count updates the size and the position
 * together.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[SelectionBase]
public class JumpElement : MonoBehaviour, IAlignElement
{
    public int CountRoads;

    private Transform _jumpTrans;

    private void Start ()
    {
        Init();
        View();
    }

    public void Init()
    {
        _jumpTrans = gameObject.transform.FindChild("Jump");
    }
	
    public void AlignToGrid()
    {
        Vector3 v = gameObject.transform.localPosition;
        
        float x = Round(v.x);
        // y ignores the current position and centres the jump over the roads. With 3 roads, y is
        // 1.5 and the height scale is 3.
        float y = CountRoads * 0.5f;
        x = Math.Max(x, 0.5f);

        v.x = x;
        v.y = y;
        v.z = 0;

        transform.localPosition = v;
    }

    public void View()
    {
        if (_jumpTrans == null)
            return;

        _jumpTrans.localScale = new Vector3(1, CountRoads, 1);
        AlignToGrid();
    }

    float Round(float value)
    {
        return (float)Math.Floor(value) + 0.5f;
    }
}

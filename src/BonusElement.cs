/*
 * Snaps a pickup marker to half-unit cell centres and shows one of three child models for it.
 * Start runs Init to find the Coin3D, Shield3D and Bullet3D children, then View to show the model
 * picked by TypeBonus. AlignToGrid can be called on its own at any time.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[SelectionBase]
public class BonusElement : MonoBehaviour, IAlignElement
{
	public enum BonusSegmentType
	{
		Bullets,
		Coin,
		Shield,
	}

	public BonusSegmentType TypeBonus;
	
	private GameObject _coin3D;
	private GameObject _shield3D;
	private GameObject _bullet3D;

    private void Start()
    {
        Init();
        View();
    }

	public void Init()
	{
        _coin3D = transform.FindChild("Coin3D").gameObject;
        _shield3D = transform.FindChild("Shield3D").gameObject;
        _bullet3D = transform.FindChild("Bullet3D").gameObject;
	}

    public void AlignToGrid()
    {
        Vector3 v = gameObject.transform.localPosition;

        // Snapping and clamping keep x at 0.5 or more, y between 0.5 and 4.5 (five rows), and z at
        // 0. For example, (2.9, 6.1) becomes (2.5, 4.5).
        float x = Round(v.x);
        float y = Round(v.y);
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
        // Init fills all three children together, so a null coin model means Init has not run yet
        // and there is nothing to toggle.
        if (_coin3D == null)
            return;

        if(TypeBonus == BonusSegmentType.Coin)
        {
            _coin3D.SetActive(true);
            _shield3D.SetActive(false);
            _bullet3D.SetActive(false);
        }
		else if (TypeBonus == BonusSegmentType.Shield)
		{
			_coin3D.SetActive (false);
			_shield3D.SetActive (true);
			_bullet3D.SetActive (false);
		}
		else if (TypeBonus == BonusSegmentType.Bullets)
		{
			_coin3D.SetActive (false);
			_shield3D.SetActive (false);
			_bullet3D.SetActive (true);
		} 
		else
		{
			Debug.LogWarning ("Unfined BonusSegmentType!!! in BonusElement.cs");
		}
    }

    float Round(float value)
    {
        // Taking the floor and adding 0.5 moves a value to the centre of its unit cell: 2.9 gives
        // 2.5 and -1.2 gives -1.5.
        return (float)Math.Floor(value) + 0.5f;
    }
}

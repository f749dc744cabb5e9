/*
 * One side's group of LittleSpikes3D, set up by a Spikes3D parent. Once all its spikes have left
 * view, it adds its spike count to the parent's counter.
 */
using UnityEngine;

public class DestroyedSpikes3D : MonoBehaviour 
{
	private int _count;
	private int _notViewcount;
	private LittleSpikes3D[] _spikes;

	private Spikes3D _parent;

	public void Init(Spikes3D parent)
	{
		_parent = parent;
		_spikes = gameObject.GetComponentsInChildren<LittleSpikes3D>();
		_count = _spikes.Length;
		for (int i = 0; i < _count; i++)
		{
			_spikes[i].Init(this);
		}
	}

	public void Disable()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public int NotViewCount
	{
		get
		{
			return _notViewcount;
		}
		set
		{
			_notViewcount = value;
			if (_notViewcount == _count)
			{
				_parent.NotViewCount += _count;
			}
		}
	}

	/// <summary>
	/// Returns the number of spikes it activated, or 0 for an absent side, so the parent can sum
	/// the total.
	/// </summary>
	public int Setup(bool isSetup, bool isExplosion)
	{
		if (isSetup)
		{
			_notViewcount = 0;
			for (int i = 0; i < _count; i++)
			{
				_spikes[i].Setup(isExplosion);
			}
			gameObject.SetActive(true);
			return _count;
		}
		else
		{
			return 0;
		}
	}
}

/*
 * Spike debris for a destroyed cube. Setup activates the DestroyedSpikes3D group of each side
 * present in the segment info and sums their spike counts. Each group adds its count to
 * NotViewCount once its spikes leave view. Reaching the total returns the unit to the pool.
 */
using UnityEngine;

public class Spikes3D : BasePoolUnit3D 
{
	public DestroyedSpikes3D SpikesUp;
	public DestroyedSpikes3D SpikesDown;
	public DestroyedSpikes3D SpikesLeft;
	public DestroyedSpikes3D SpikesRight;

	private int _count;
	private int _notViewcount;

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
				// Example: six spikes above and six on the left give 12; the first group brings
				// the count to 6, the second to 12.
				ReturnToPool();
			}
		}
	}

	protected override void InitInPool()
	{
		base.InitInPool();
		SpikesUp.Init(this);
		SpikesDown.Init(this);
		SpikesLeft.Init(this);
		SpikesRight.Init(this);
	}	

	protected override void DeinitInPool()
	{
		base.DeinitInPool();
		SpikesUp.Disable();
		SpikesDown.Disable();
		SpikesLeft.Disable();
		SpikesRight.Disable();
	}	

	public void Setup(UnitSegmentInfo info, bool isExplosion)
	{
		_count = 0;
		_notViewcount = 0;
		_count += SpikesUp.Setup(info.IsUp, isExplosion);
		_count += SpikesDown.Setup(info.IsDown, isExplosion);
		_count += SpikesLeft.Setup(info.IsLeft, isExplosion);
		_count += SpikesRight.Setup(info.IsRight, isExplosion);
	}
}

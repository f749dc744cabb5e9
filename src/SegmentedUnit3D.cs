/*
 * Pooled unit placed from a UnitSegmentInfo. Restarting stores the info, sets the local position
 * and re-enables the collider cached in InitInPool. Disapear returns it to the pool.
 */
using UnityEngine;

public class SegmentedUnit3D : BasePoolUnit3D
{
	protected UnitSegmentInfo _info;
	public UnitSegmentInfo Info
	{
		get
		{
			return _info;
		}
	}

    private Collider _collider;

	protected override void InitInPool()
	{
        _collider = gameObject.GetComponent<Collider>();
	}

	public virtual void Restarting(UnitSegmentInfo info)
	{
		_info = info;
		transform.localPosition = info.Position;		
        _collider.enabled = true;
	}

	public virtual void Disapear() {
		ReturnToPool();
	}

    public void EnableCollider(bool value = true) {
        _collider.enabled = value;
    }
}

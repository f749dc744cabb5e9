/*
 * Pooled bonus that links its child ReturnToPool component to itself.
 */
using UnityEngine;

public class Bonus3D : SegmentedUnit3D 
{	
	protected override void InitInPool()
	{
		base.InitInPool();
		gameObject.GetComponentInChildren<ReturnToPool>().Init(this);
	}	
}

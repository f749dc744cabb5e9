/*
 * Returns the linked pool unit to its pool when this child leaves camera view.
 */
using UnityEngine;

public class ReturnToPool : MonoBehaviour 
{
	private BasePoolUnit3D _parent;

	public void Init(BasePoolUnit3D parent)
	{
		_parent = parent;
	}

	private void OnBecameInvisible()
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}
		_parent.ReturnToPool();
	}
}

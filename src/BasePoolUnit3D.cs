/*
 * Base for pooled objects. StartSaveInPool parents the object under its pool and runs InitInPool.
 * It then waits until Unity's Start has run, and ReturnToPool deactivates the object, resets its
 * local position and calls DeinitInPool. Subclasses hook in through the virtual When, Init and
 * Deinit methods.
 */
using System.Collections;
using UnityEngine;

public class BasePoolUnit3D : MonoBehaviour 
{
	private Transform _pool;

	protected bool isNotStart = true;

	private void Start()
	{
		isNotStart = false;
		WhenStart();
	}

	protected virtual void WhenStart()
	{
	}

	private void OnEnable() 
	{
		WhenOnEnable();
	}

	protected virtual void WhenOnEnable()
	{	
	}

	public void StartSaveInPool(Transform pool)
	{
		StartCoroutine(SaveInPool(pool));
	}

	private IEnumerator SaveInPool(Transform pool)
	{
		_pool = pool;
		this.transform.SetParent(_pool);

		InitInPool();

		yield return null;
		// Start only runs on an active object, so the unit must be active for this wait to end.
		while (isNotStart)
		{
			yield return null;			
		}
		ReturnToPool();
	}

	protected virtual void InitInPool()
	{
	}

	public virtual void ReturnToPool()
	{
		this.gameObject.SetActive(false);
		this.transform.SetParent(_pool);
		this.transform.localPosition = Vector3.zero;

		DeinitInPool();
	}

	protected virtual void DeinitInPool()
	{	
	}
}

/*
 * Debris made of LittleCube3D children. It returns itself to the pool once every child has left
 * view, counted through NotViewCount. BreakTorque hands the cubes to physics over several frames
 * and returns the broken cube. After 0.4 seconds it stops the cubes' collisions.
 */
using System.Collections;
using UnityEngine;

public class DestroyedCubes3D : BasePoolUnit3D
{
	/// <summary>
	/// Cubes handled per frame. It must be positive, or the modulo throws. Example: 3 with 8 cubes
	/// yields after cubes 0, 3 and 6.
	/// </summary>
	public static int CountEnableMiniCubes = 3;

	private LittleCube3D[] _cubes;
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
				ReturnToPool();
			}
		}
	}

	private WaitForSeconds wait;
	private BasePoolUnit3D _cubWaitForReturn;

	protected override void InitInPool()
	{
		_cubes = this.gameObject.GetComponentsInChildren<LittleCube3D>();
		_count = _cubes.Length;
		for (int i = 0; i < _count; i++)
		{
			_cubes[i].Init(this);
		}

		wait = new WaitForSeconds(0.4f);
	}

	protected override void DeinitInPool()
	{
		StopAllCoroutines();

		for (int i = 0; i < _count; i++)
		{
			_cubes[i].Setup();
		}
		// Sets the field, not the property, so the reset cannot trigger ReturnToPool.
		_notViewcount = 0;
	}

	public void BreakTorque(BasePoolUnit3D cub)
	{
		StartCoroutine(EnableDynamic(cub));
	}

	private IEnumerator EnableDynamic(BasePoolUnit3D cub)
	{
		for (int i = 0; i < _count; i++)
		{
			_cubes[i].EnableDynamic();

			if (i % CountEnableMiniCubes == 0)
			{
				yield return null;
			}
		}
		cub.ReturnToPool();

		yield return wait;
		for (int i = 0; i < _count; i++)
		{
			_cubes[i].StopCollide();

			if (i % CountEnableMiniCubes == 0)
			{
				yield return null;
			}
		}
	}

	public void FireballExplosion()
	{
		for (var i = 0; i < _count; i++)
		{
			_cubes[i].FireballExplosion();
		}
	}

	public void ShieldExplosion(Vector3 shieldPosition)
	{
		var directionExplosion = transform.position - shieldPosition;
		directionExplosion.Normalize();
		// Unit direction from the shield to the debris, scaled to length 10.
		directionExplosion *= 10f;
		for (var i = 0; i < _count; i++)
		{
			_cubes[i].ShieldExplosion(directionExplosion);
		}
	}
}

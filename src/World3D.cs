/*
 * Builds and runs the playable level. Init prepares level data, hero, pools, spawner, camera and
 * colours; Setup creates a level and passes its road count to the spawner, hero and camera;
 * StartGame starts the hero and then enables the camera.
 */
using System.Collections;
using UnityEngine;

public class World3D : MonoBehaviour
{
	public IEnumerator Init()
	{
		// Marked disposed after Init so a Dispose before the first Setup does nothing; Setup
		// clears it and Dispose sets it, so each teardown runs once.
		_isDisposed = true;
		_baseDataLevel.Init();
		yield return null;
		_hero.Init();
		yield return null;
		_pools.Init();
		yield return null;
		_spawner.Init();
		_followerCamera.Init();
		_color.Init();
	}

	public IEnumerator Setup()
	{
		_isDisposed = false;
		int countRoads = _segmentMaker.CreateLevel();
		yield return StartCoroutine(_spawner.Setup(countRoads));
		yield return StartCoroutine(_hero.Setup(new HeroSetupInfo(countRoads)));
		yield return StartCoroutine(_followerCamera.Setup(countRoads));
		yield return StartCoroutine(_color.Setup());
		yield return StartCoroutine(_segmentMaker.Setup());
	}

	public void Dispose()
	{
		if (_isDisposed)
			return;
		_isDisposed = true;
		_hero.Dispose();
		_followerCamera.Dispose();
		_segmentMaker.Dispose();
		_spawner.Dispose();
	}

	public IEnumerator StartGame(bool isQuickStart)
	{
		yield return StartCoroutine(_hero.StartGame(isQuickStart));
		yield return StartCoroutine(_followerCamera.StartGame());
	}

	[SerializeField] private BaseDataLevel _baseDataLevel;
	[SerializeField] private Pools _pools;
	[SerializeField] private Spawner _spawner;
	[SerializeField] private SegmentMaker _segmentMaker;
	[SerializeField] private Hero _hero;
	[SerializeField] private FollowerCamera _followerCamera;
	[SerializeField] private ColorWorld _color;
	private bool _isDisposed;
}

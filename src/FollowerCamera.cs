/*
 * Keeps the camera at an offset from the hero body, picked from a table by road count, with its
 * height set separately. Init loads tuning and subscribes to road-count and shake messages, Setup
 * resets per-level state, and StartGame enables following; before that and after Dispose, Update
 * does nothing. Road-count changes trigger a timed glide rather than a jump, and shakes add random
 * jitter on top of whichever position was chosen.
 */
using System.Collections;
using UnityEngine;

public class FollowerCamera : MonoBehaviour
{
	private void Awake() => _isDisable = true;

	public void Init()
	{
		_shakeAmount = SimpleSingelton<BalanceData>.Instance.CameraFollower.ShakeAmount;
		_changeViewJumpDuration = SimpleSingelton<BalanceData>.Instance.CameraFollower.ChangeViewJumpDuration;
		_changeViewDeadDuration = SimpleSingelton<BalanceData>.Instance.CameraFollower.ChangeViewDeadDuration;
		_positionsRelativeCountRoads =
			SimpleSingelton<BalanceData>.Instance.CameraFollower.PositionsRelativeCountRoads;
		Messenger.AddListener<int, float>("OnChangeCountRoadsAndOffsetY", new Callback<int, float>(OnChangeCountRoads));
		Messenger.AddListener<float>("ShakeCamera", new Callback<float>(OnShake));
	}

	private void OnShake(float duration) => Shake(duration);

	public IEnumerator Setup(int countRoads)
	{
		_isShake = false;
		_isChangeViewRoads = false;
		_isHeroDied = false;
		// The offset table is indexed from two roads up, so countRoads must be at least 2; for
		// example 3 roads use entry 1 and a height of 1.5.
		_offsetRelativeHero = _positionsRelativeCountRoads[countRoads - 2];
		_offsetY = countRoads / 2f;
		yield return null;
	}

	public void Dispose() => _isDisable = true;

	public IEnumerator StartGame()
	{
		_isDisable = false;
		yield return null;
	}

	private void Update()
	{
		if (_isDisable)
			return;
		Follow(_heroBodyTransform.localPosition);
	}

	private void Shake(float duration)
	{
		// A new shake is dropped when its duration is not positive or when a running shake has
		// more time left; an equal or longer one restarts the envelope.
		if (duration <= 0.0f || _isShake && duration < _shakeDuration)
			return;
		_isShake = true;
		_shakeTotalDuration = duration;
		_shakeDuration = duration;
	}

	private void OnChangeCountRoads(int countRoads, float offsetY)
	{
		Vector3 localPosition = transform.localPosition;
		Vector3 position = transform.position - _offsetRelativeHero;
		_offsetRelativeHero = _positionsRelativeCountRoads[countRoads - 2];
		Vector3 targetPosition = position + _offsetRelativeHero;
		_offsetY = offsetY + countRoads / 2f;
		targetPosition.y = _offsetY;
		localPosition.x = targetPosition.x = 0.0f;
		// Speed is distance over the jump duration, so the glide in Follow takes about that long
		// whatever the distance.
		_changeViewSpeed = Vector3.Distance(localPosition, targetPosition) / _changeViewJumpDuration;
		_isChangeViewRoads = true;
	}

	private void OnHeroDied(Vector3 heroPosition)
	{
		_isHeroDied = true;
		Vector3 localPosition = transform.localPosition;
		float heroDeathFollowOffset = 3f;
		_targetPositionWhenHeroDied = heroPosition;
		_targetPositionWhenHeroDied.z -= heroDeathFollowOffset;
		_changeViewSpeed = Vector3.Distance(localPosition, _targetPositionWhenHeroDied) / _changeViewDeadDuration;
	}

	public void Follow(Vector3 heroPosition)
	{
		Vector3 newLocalPosition = transform.localPosition;
		Vector3 targetPosition = heroPosition + _offsetRelativeHero;
		targetPosition.y = _offsetY;
		if (_isChangeViewRoads)
		{
			// x is zeroed on both sides so the glide and its end test use only height and depth;
			// afterwards x snaps to the hero's x plus the offset.
			newLocalPosition.x = targetPosition.x = 0.0f;
			float step = _changeViewSpeed * Time.deltaTime;
			newLocalPosition = Vector3.MoveTowards(newLocalPosition, targetPosition, step);
			_isChangeViewRoads = newLocalPosition != targetPosition;
			newLocalPosition.x = heroPosition.x + _offsetRelativeHero.x;
		}
		else
			newLocalPosition = targetPosition;
		if (_isShake)
		{
			newLocalPosition =
				newLocalPosition + ShakeFactor * _shakeAmount * Random.insideUnitSphere;
			_shakeDuration -= Time.deltaTime;
			_isShake = _shakeDuration > 0.0f;
		}

		transform.localPosition = newLocalPosition;
	}

	private float ShakeFactor
	{
		get
		{
			// Rises from 0 to 1 and back over the shake: with a 0.3 s shake, 0.3 left gives 2,
			// folded to 0, 0.15 left gives 1 and 0.075 left gives 0.5.
			float shakeFactor = _shakeDuration / _shakeTotalDuration * 2f;
			if (shakeFactor > 1.0f)
				shakeFactor = 2f - shakeFactor;
			return shakeFactor;
		}
	}

	[SerializeField] private Transform _heroBodyTransform;
	private bool _isDisable;
	private bool _isShake;
	private float _shakeDuration;
	private float _shakeAmount;
	private float _shakeTotalDuration;
	private bool _isChangeViewRoads;
	private float _changeViewTime;
	private float _changeViewJumpDuration;
	private float _changeViewDeadDuration;
	private float _changeViewSpeed;
	private bool _isHeroDied;
	private Vector3 _targetPositionWhenHeroDied;
	private Vector3[] _positionsRelativeCountRoads;
	private Vector3 _offsetRelativeHero;
	private float _offsetY;
}

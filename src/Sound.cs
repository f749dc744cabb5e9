/*
 * Plays clips from an AudioSource on the same GameObject, choosing them in order or at random,
 * optionally with random pitch and a random start delay. Init must run first: it caches the source
 * and binds two delegates. One delegate picks the clip and the other starts playback, and Play and
 * the looping coroutine then call them.
 */
using UnityEngine;
using System;
using System.Collections;


public class Sound : MonoBehaviour, ILifeCycle
{
	#region variables
	// random
	public bool IsPlayRandom;
	public bool IsPitchRandom;
	[Range (0f, 1f)] public float PitchDelta;

	public AudioClip[] Sounds;
	[HideInInspector] public Vector2 Delay = Vector2.zero;
	private float _currDelay;
	private bool _isWaitingDelay;

	private AudioSource _soundSource;
	private Action PlayPitchOrNormal;
	private Action PlayNextOrRandom;
	private int _indexTrack;

	private float _soundSourcePitchMin;
	private float _soundSourcePitchMax;
	#endregion
	#region init
	public void Init()
	{
		_soundSource = gameObject.GetComponent<AudioSource>();
		_soundSource.playOnAwake = false;
		_soundSource.Stop();
		_soundSource.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

		_indexTrack = -1;

		if (IsPlayRandom)
			PlayNextOrRandom = PlayRandom;
		else
			PlayNextOrRandom = PlayNext;

		if (IsPitchRandom)
		{
			// The range is built around the pitch set on the source at Init time; for example,
			// pitch 1 and delta 0.2 give 0.8 to 1.2.
			_soundSourcePitchMin = _soundSource.pitch - PitchDelta;
			_soundSourcePitchMax = _soundSource.pitch + PitchDelta;
			PlayPitchOrNormal = PlayRandomPitch;
		}
		else
			PlayPitchOrNormal = PlayNormal;

		// With one clip, the clip is set once and selection is skipped, because PlayNextOrRandom
		// now calls the playback delegate directly.
		if (Sounds.Length == 1)
		{
			_soundSource.clip = Sounds[0];
			PlayNextOrRandom = PlayPitchOrNormal;
		}
	}

	#endregion
	#region public methods
	public void Play(bool isNotRestart = false)
	{
		// Lets callers avoid restarting a sound that is still playing.
		if (isNotRestart && _soundSource.isPlaying)
			return;

		_isWaitingDelay = false;
		// Stopping by name works because the coroutine is also started by name; it keeps two loops
		// from running at once.
		StopCoroutine("PlayInLoopSeveralClips");
		// Looping sources that change clips or use a delay are driven by the coroutine; a single
		// clip with no delay just plays.
		if (_soundSource.loop && (Sounds.Length > 1 || Delay.y > 0.01f))
			StartCoroutine("PlayInLoopSeveralClips");
		else
			PlayNextOrRandom();
	}

	public void Stop(bool pause = false)
	{
		if (!pause)
		{
			_soundSource.Stop();
			_isWaitingDelay = false;
		}
		else
			_soundSource.Pause();

		StopCoroutine("PlayInLoopSeveralClips");
	}

	#endregion
	#region private methods
	private void PlayNext()
	{
		// The index starts from -1, so the first call plays index 0; with three clips the order is
		// 0, 1, 2, 0.
		if (++_indexTrack >= Sounds.Length)
			_indexTrack = 0;

		_soundSource.clip = Sounds[_indexTrack];
		PlayPitchOrNormal();
	}

	private void PlayRandom()
	{
		_indexTrack = UnityEngine.Random.Range(0, Sounds.Length);
		_soundSource.clip = Sounds[_indexTrack];
		PlayPitchOrNormal();
	}

	private void PlayNormal()
	{
		// Delay.y is the upper bound of the random delay; a value of 0.01 or less means play
		// immediately.
		if (Delay.y > 0.01f)
		{
			_currDelay = UnityEngine.Random.Range(Delay.x, Delay.y);
			_soundSource.PlayDelayed(_currDelay);
		}
		else
		{
			_currDelay = 0f;
			_soundSource.Play();
		}
	}

	private void PlayRandomPitch()
	{
		_soundSource.pitch = UnityEngine.Random.Range(_soundSourcePitchMin, _soundSourcePitchMax);

		if (Delay.y > 0.01f)
		{
			_currDelay = UnityEngine.Random.Range(Delay.x, Delay.y);
			_soundSource.PlayDelayed(_currDelay);
		}
		else
		{
			_currDelay = 0f;
			_soundSource.Play();
		}
	}

	private IEnumerator PlayInLoopSeveralClips()
	{
		while (true)
		{
			PlayNextOrRandom();
			_isWaitingDelay = true;

			yield return new WaitForSeconds(_currDelay);
			_isWaitingDelay = false;

			// Waits out the rest of the current clip before the next pass.
			yield return new WaitForSeconds(_soundSource.clip.length - _soundSource.time);
		}
	}
	#endregion
	#region events
	public void WhenShowScreen()
	{
	}

	public void WhenCloseScreen()
	{
	}
	#endregion
	#region propeties
	public bool IsWaitingDelay
	{
		get { return _isWaitingDelay; }
	}

	public AudioSource soundSource
	{
		get { return _soundSource; }
	}
	#endregion
}

using UnityEngine;

/// <summary>
/// Plays one music track at a time: the menu loop, the run loop or the death music. The tracks are
/// Sound children, initialised by LifeCycleContainer.Init like the SoundsController's. Volume
/// scales all tracks; AudioManager drives it.
/// </summary>
public class MusicController : LifeCycleContainer
{
	#region variables
	public Sound MenuLoop;
	public Sound MainLoop;
	public Sound Dead;

	private Sound[] _tracks;
	private float[] _baseVolumes;
	private float _volume = 1f;
	#endregion
	#region init
	/// <summary>
	/// Initialises the child tracks, then keeps each track's own volume as its full volume.
	/// </summary>
	public override void Init()
	{
		base.Init();

		_tracks = new Sound[] { MenuLoop, MainLoop, Dead };
		_baseVolumes = new float[_tracks.Length];
		for (int i = 0; i < _tracks.Length; i++)
			_baseVolumes[i] = _tracks[i].soundSource.volume;

		Apply();
	}
	#endregion
	#region public methods
	/// <summary>
	/// A menu loop already playing goes on; any other track stops.
	/// </summary>
	public void PlayMenuLoop()
	{
		PlayOnly(MenuLoop, true);
	}

	/// <summary>
	/// A run loop already playing goes on; any other track stops.
	/// </summary>
	public void PlayMainLoop()
	{
		PlayOnly(MainLoop, true);
	}

	/// <summary>
	/// Stops the loops and plays the death music from its start.
	/// </summary>
	public void PlayDead()
	{
		PlayOnly(Dead, false);
	}

	public void Stop()
	{
		for (int i = 0; i < _tracks.Length; i++)
			_tracks[i].Stop();
	}
	#endregion
	#region private methods
	private void PlayOnly(Sound track, bool isNotRestart)
	{
		for (int i = 0; i < _tracks.Length; i++)
		{
			if (_tracks[i] != track)
				_tracks[i].Stop();
		}
		track.Play(isNotRestart);
	}

	private void Apply()
	{
		for (int i = 0; i < _tracks.Length; i++)
			_tracks[i].soundSource.volume = _baseVolumes[i] * _volume;
	}
	#endregion
	#region propeties
	/// <summary>
	/// 0 silences the music, 1 plays every track at its own volume.
	/// </summary>
	public float Volume
	{
		get { return _volume; }
		set
		{
			_volume = value;
			Apply();
		}
	}
	#endregion
}

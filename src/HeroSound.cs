using System;
using UnityEngine;

/// <summary>
/// The current hero's sounds: a hit, an idle sound and an idle variation, one set per hero picked
/// by the hero's name. The sets' Sound objects are children initialised by LifeCycleContainer.Init;
/// HeroSound itself sits under the SoundsController, which initialises it the same way. With no
/// set for the hero every call does nothing.
/// </summary>
public class HeroSound : LifeCycleContainer
{
	/// <summary>
	/// One hero's sounds. HeroName is the hero prefab's name; a hero WithoutMusic brings its own
	/// music, so the run loop is not played for it.
	/// </summary>
	[Serializable]
	public class HeroSoundSet
	{
		public string HeroName;
		public bool WithoutMusic;
		public Sound Hit;
		public Sound Idle;
		public Sound IdleVar;
	}

	#region variables
	private const string CloneSuffix = "(Clone)";

	public HeroSoundSet[] Heroes;

	private HeroSoundSet _current;
	#endregion
	#region public methods
	/// <summary>
	/// Stops the previous hero's sounds and picks the set whose HeroName matches; the "(Clone)"
	/// that Instantiate adds to an object's name is ignored.
	/// </summary>
	public void SwitchToHero(string heroName)
	{
		Stop();
		_current = null;

		string name = heroName.EndsWith(CloneSuffix) ? heroName.Substring(0, heroName.Length - CloneSuffix.Length).Trim() : heroName;
		for (int i = 0; i < Heroes.Length; i++)
		{
			if (Heroes[i].HeroName == name)
			{
				_current = Heroes[i];
				return;
			}
		}
		Debug.LogWarningFormat("HeroSound: no sounds for hero {0}", name);
	}

	public void PlayHit()
	{
		if (_current != null)
			_current.Hit.Play(false);
	}

	/// <summary>
	/// An idle sound still playing goes on rather than restarting at every idle animation.
	/// </summary>
	public void PlayIdle()
	{
		if (_current != null)
			_current.Idle.Play(true);
	}

	public void PlayIdleVar()
	{
		if (_current != null)
			_current.IdleVar.Play(false);
	}

	public void Stop()
	{
		if (_current == null)
			return;

		_current.Hit.Stop();
		_current.Idle.Stop();
		_current.IdleVar.Stop();
	}

	/// <summary>
	/// Pausing keeps each sound's place; resuming carries on from there.
	/// </summary>
	public void OnPauseGame(bool isPause)
	{
		if (_current == null)
			return;

		PauseSound(_current.Hit, isPause);
		PauseSound(_current.Idle, isPause);
		PauseSound(_current.IdleVar, isPause);
	}
	#endregion
	#region private methods
	private void PauseSound(Sound sound, bool isPause)
	{
		if (isPause)
			sound.Stop(true);
		else
			sound.soundSource.UnPause();
	}
	#endregion
	#region propeties
	public bool IsHeroWithoutMusic
	{
		get { return _current != null && _current.WithoutMusic; }
	}
	#endregion
}

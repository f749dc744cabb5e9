using System.Collections;
using UnityEngine;

/// <summary>
/// The game's audio: the one-shot and hero sounds (Sounds) and the music (Music). Init makes this
/// the Instance and initialises both. The music can be silenced with a fade that runs in unscaled
/// time, so it also works while the game is paused.
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Which of sounds and music are heard. SaveData keeps it as an int; 0, both on, is the value
	/// of a first start.
	/// </summary>
	public enum SoundsStatus
	{
		SoundsAndMusic = 0
	}

	#region variables
	private const float DefaultSilenceTime = 0.5f;

	public SoundsController Sounds;
	public MusicController Music;

	private Coroutine _fadeMusic;
	#endregion
	#region init
	public void Init()
	{
		Instance = this;
		Sounds.Init();
		Music.Init();
	}
	#endregion
	#region public methods
	/// <summary>
	/// Fades the music out (silence) or back to full volume over time seconds of unscaled time; a
	/// time of 0 sets it at once. A new call replaces a fade still running.
	/// </summary>
	public void SetMusicSilences(bool silence, float time = DefaultSilenceTime)
	{
		if (_fadeMusic != null)
		{
			StopCoroutine(_fadeMusic);
			_fadeMusic = null;
		}

		float target = silence ? 0f : 1f;
		if (time <= 0f)
			Music.Volume = target;
		else
			_fadeMusic = StartCoroutine(FadeMusic(target, time));
	}

	/// <summary>
	/// A full-screen ad or preview starts: every game sound and the music pause until FinishedADs.
	/// </summary>
	public void StartADs()
	{
		AudioListener.pause = true;
	}

	public void FinishedADs()
	{
		AudioListener.pause = false;
	}
	#endregion
	#region private methods
	private IEnumerator FadeMusic(float target, float time)
	{
		float start = Music.Volume;
		for (float t = 0f; t < time; t += Time.unscaledDeltaTime)
		{
			Music.Volume = Mathf.Lerp(start, target, t / time);
			yield return null;
		}
		Music.Volume = target;
		_fadeMusic = null;
	}
	#endregion
	#region propeties
	public static AudioManager Instance
	{
		get;
		private set;
	}
	#endregion
}

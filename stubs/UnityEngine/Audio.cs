// Stand-in for the Unity engine's audio: clips with a length and sources that play them over that
// length, in the frame's scaled time. Nothing is heard: there is no audio device.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public enum AudioVelocityUpdateMode
	{
		Auto,
		Fixed,
		Dynamic
	}

	/// <summary>
	/// Plays its clip from Play until the clip's end, or on and on when looping; playOnAwake starts it when enabled.
	/// </summary>
	public class AudioSource : Behaviour, ITick
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		public AudioVelocityUpdateMode velocityUpdateMode;
		private float _delay;
		private bool _paused;
		private bool _awakePlayed;

		public bool isPlaying { get; private set; }
		public float time { get; set; }

		public void Play()
		{
			isPlaying = clip != null;
			_paused = false;
			_delay = 0f;
			time = 0f;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			_delay = delay;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void Pause()
		{
			if (isPlaying)
				_paused = true;
			isPlaying = false;
		}

		public void UnPause()
		{
			if (_paused)
				isPlaying = true;
			_paused = false;
		}

		void ITick.Tick(float deltaTime)
		{
			if (!_awakePlayed)
			{
				_awakePlayed = true;
				if (playOnAwake && !isPlaying)
					Play();
			}
			if (!isPlaying)
				return;
			if (_delay > 0f)
			{
				_delay -= deltaTime;
				return;
			}
			time += deltaTime * pitch;
			if (time < clip.length)
				return;
			if (loop && clip.length > 0f)
				time %= clip.length;
			else
				Stop();
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}
}

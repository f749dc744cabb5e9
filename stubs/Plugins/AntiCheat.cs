// Stand-in for the anti-cheat plug-in (a paid asset), written from what src/ calls: ObscuredInt, an int
// kept with a check number so that a change made behind the game's back is seen; ObscuredPrefs,
// PlayerPrefs with the values kept in Base64; and ObscuredCheatingDetector, which tells the game once.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// An int and its check number (the int times an odd constant). Reading it while the two disagree,
	/// e.g. after the value was edited in a save file, reports cheating. Serializable.
	/// </summary>
	[Serializable]
	public struct ObscuredInt
	{
		private const int CheckFactor = 7919;

		[SerializeField] private int _value;
		[SerializeField] private int _check;

		private ObscuredInt(int value)
		{
			_value = value;
			_check = unchecked(value * CheckFactor);
		}

		private int Read()
		{
			if (unchecked(_value * CheckFactor) != _check)
				Detectors.ObscuredCheatingDetector.ReportCheating();
			return _value;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);

		public static implicit operator int(ObscuredInt value) => value.Read();

		public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.Read() + 1);

		public override string ToString() => Read().ToString();
	}

	public static class ObscuredPrefs
	{
		public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

		public static string GetString(string key) => Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(key)));

		public static void SetString(string key, string value) => PlayerPrefs.SetString(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));

		public static void Save() => PlayerPrefs.Save();
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// Once started, the first cheating reported calls the callback, once.
	/// </summary>
	public static class ObscuredCheatingDetector
	{
		private static Action _onDetection;

		public static void StartDetection(Action callback)
		{
			_onDetection = callback;
			Debug.Log("ObscuredCheatingDetector: detection started");
		}

		internal static void ReportCheating()
		{
			Action callback = _onDetection;
			_onDetection = null;
			if (callback == null)
				return;
			Debug.LogWarning("ObscuredCheatingDetector: an obscured value was changed from outside");
			callback();
		}
	}
}

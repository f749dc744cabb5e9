// Stand-in for CodeStage Anti-Cheat Toolkit (a paid asset): ObscuredInt, an int kept encrypted in
// memory with a plain decoy copy; ObscuredPrefs, PlayerPrefs with encrypted keys and values; and
// ObscuredCheatingDetector, which reports when a decoy was changed behind the toolkit's back.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// An int stored XOR-ed with a random key of its own. The plain decoy copy is what memory
	/// scanners find; when it no longer matches the real value while the cheating detector runs, the
	/// detector is told. Serializable (BinaryFormatter and the engine keep the key, the hidden value
	/// and the decoy).
	/// </summary>
	[Serializable]
	public struct ObscuredInt
	{
		private static readonly System.Random _keys = new System.Random();

		[SerializeField] private int _currentCryptoKey;
		[SerializeField] private int _hiddenValue;
		[SerializeField] private int _fakeValue;

		private ObscuredInt(int value)
		{
			lock (_keys)
			{
				_currentCryptoKey = _keys.Next(1, int.MaxValue);
			}
			_hiddenValue = value ^ _currentCryptoKey;
			_fakeValue = value;
		}

		private int Decrypt()
		{
			int value = _hiddenValue ^ _currentCryptoKey;
			if (value != _fakeValue)
			{
				Detectors.ObscuredCheatingDetector.ReportCheating();
			}
			return value;
		}

		/// <summary>Wraps a plain int under a new key.</summary>
		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		/// <summary>The real value.</summary>
		public static implicit operator int(ObscuredInt value)
		{
			return value.Decrypt();
		}

		/// <summary>The value plus one, under a new key.</summary>
		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.Decrypt() + 1);
		}

		/// <summary>The value minus one, under a new key.</summary>
		public static ObscuredInt operator --(ObscuredInt value)
		{
			return new ObscuredInt(value.Decrypt() - 1);
		}

		/// <summary>The real value as text.</summary>
		public override string ToString()
		{
			return Decrypt().ToString();
		}
	}

	/// <summary>
	/// PlayerPrefs with the key and the string value encrypted (XOR with a crypto key, then Base64),
	/// so the prefs file shows neither in plain text.
	/// </summary>
	public static class ObscuredPrefs
	{
		private const string CRYPTO_KEY = "cz-obscured-prefs";

		/// <summary>Whether a value was set under this key.</summary>
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(EncryptKey(key));
		}

		/// <summary>The value set under this key, or "" when there is none or it cannot be read.</summary>
		public static string GetString(string key)
		{
			string encrypted = PlayerPrefs.GetString(EncryptKey(key));
			if (encrypted.Length == 0)
			{
				return "";
			}

			try
			{
				return Xor(Encoding.UTF8.GetString(Convert.FromBase64String(encrypted)));
			}
			catch (FormatException)
			{
				Debug.LogWarning(string.Format("ObscuredPrefs: the value of {0} is not obscured data, ignored", key));
				return "";
			}
		}

		/// <summary>Sets the value under this key, encrypted.</summary>
		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(EncryptKey(key), Convert.ToBase64String(Encoding.UTF8.GetBytes(Xor(value ?? ""))));
		}

		/// <summary>Writes the prefs to disk.</summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}

		private static string EncryptKey(string key)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(Xor(key)));
		}

		private static string Xor(string text)
		{
			var result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				result.Append((char)(text[i] ^ CRYPTO_KEY[i % CRYPTO_KEY.Length]));
			}
			return result.ToString();
		}
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// Watches the obscured types: once started, the first read of an obscured value whose decoy was
	/// changed calls the callback, once, and detection stops.
	/// </summary>
	public static class ObscuredCheatingDetector
	{
		private static Action _onDetection;

		/// <summary>Starts watching; the callback runs on the first detected cheat.</summary>
		public static void StartDetection(Action callback)
		{
			_onDetection = callback;
			Debug.Log("ObscuredCheatingDetector: detection started");
		}

		internal static void ReportCheating()
		{
			if (_onDetection == null)
			{
				return;
			}

			Action callback = _onDetection;
			_onDetection = null;
			Debug.LogWarning("ObscuredCheatingDetector: an obscured value was changed from outside");
			callback();
		}
	}
}

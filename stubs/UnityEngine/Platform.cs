// Stand-in for the Unity engine's platform services: Debug to the console, PlayerPrefs kept in a file,
// Resources from the Resources folder of the game's code, TextAsset, SystemInfo from this machine, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// Logs to the console; errors and exceptions to standard error.
	/// </summary>
	public static class Debug
	{
		/// <summary>
		/// Every error logged since the last reset, for the host to report.
		/// </summary>
		public static readonly List<string> Errors = new List<string>();

		public static void Log(object message) => Console.WriteLine(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

		public static void LogError(object message)
		{
			Errors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => LogError(exception);
	}

	/// <summary>
	/// Small values kept across runs, in a file under the persistent data path.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;
		private static string _loadedFrom;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null && _loadedFrom == FilePath)
					return _values;
				_loadedFrom = FilePath;
				_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
							_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return _values;
			}
		}

		private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

		private static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value.ToString();
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => Values[key] = value;

		public static void Save() =>
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
	}

	/// <summary>
	/// Text or bytes shipped with the game.
	/// </summary>
	public class TextAsset : Object
	{
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
		}

		public byte[] bytes { get; }
		public string text => new StreamReader(new MemoryStream(bytes), true).ReadToEnd();
	}

	/// <summary>
	/// Loads from the game's Resources folder (copied beside the game's assembly) by path without extension.
	/// </summary>
	public static class Resources
	{
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(folder)
				? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault()
				: null;
			if (file == null || !typeof(TextAsset).IsAssignableFrom(type))
				return null;
			return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
		}
	}

	/// <summary>
	/// This machine's hardware and system.
	/// </summary>
	public static class SystemInfo
	{
		public static string deviceModel => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static int processorCount => Environment.ProcessorCount;
		public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static string graphicsDeviceName => "None";
		public static int graphicsDeviceVendorID => 0;
		public static int graphicsMemorySize => 0;
	}

	/// <summary>
	/// The quality level in force, by index into the project's levels.
	/// </summary>
	public static class QualitySettings
	{
		public static readonly string[] names = { "Low", "Medium", "High", "Ultra" };

		public static int GetQualityLevel() => _level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) =>
			_level = Mathf.Clamp(index, 0, names.Length - 1);

		private static int _level = 2;
	}
}

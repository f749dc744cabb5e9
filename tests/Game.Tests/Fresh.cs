using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A clean player for each test, as a new start of the app would be: the static state of the game, the
/// engine and the plug-ins back to what it was before the first test, and an empty data folder.
/// </summary>
public static class Fresh
{
	private static readonly List<(FieldInfo field, object value)> _statics = new List<(FieldInfo, object)>();
	private static readonly List<object> _emptyCollections = new List<object>();

	static Fresh()
	{
		Assembly[] assemblies = { typeof(RootLauncher).Assembly, typeof(GameObject).Assembly, typeof(ADManager).Assembly, typeof(WorldScene).Assembly };
		List<Type> types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters).ToList();
		types.AddRange(typeof(RootLauncher).Assembly.GetTypes()
			.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
			.Select(t => typeof(SimpleSingelton<>).MakeGenericType(t)));
		foreach (Type type in types)
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral)
					continue;
				object value = field.GetValue(null);
				if (!field.IsInitOnly)
					_statics.Add((field, value));
				else if (value is IEnumerable items && !(value is string) && !items.Cast<object>().Any())
					_emptyCollections.Add(value);
			}
		}
	}

	public static string Start()
	{
		Host.Reset();
		foreach ((FieldInfo field, object value) in _statics)
			field.SetValue(null, value);
		foreach (object collection in _emptyCollections)
			collection.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(collection, null);
		string folder = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = folder;
		return folder;
	}

	/// <summary>
	/// Makes again what the static constructors that touch the engine made (they ran once in this process,
	/// before the first test): a new app makes these on first use, in its loaded scene.
	/// </summary>
	public static void RunStaticConstructors()
	{
		new GameObject("CZShare").AddComponent<CZShareMonoBehaviour>();
		PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
		PlayGamesPlatform.Activate();
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A clean player for each test: no objects, no listeners, and an empty data folder.
/// </summary>
public static class Fresh
{
	public static string Start()
	{
		Host.Reset();
		Messenger.Cleanup();
		Debug.Errors.Clear();
		string folder = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = folder;
		return folder;
	}
}

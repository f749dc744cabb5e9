using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the player does and waits on what a player would see.
/// </summary>
public static class Game
{
	/// <summary>
	/// Loads the World scene (or the segment-editor scene of the given segment) and runs frames until the
	/// boot has opened the shop and released the title picture. A seed sets the saved data of earlier runs.
	/// </summary>
	public static string Boot(string segmentXml = null, Action<SaveData> seed = null)
	{
		string folder = Fresh.Start();
		if (seed != null)
		{
			seed(SimpleSingelton<SaveDataFile>.Instance.Data);
			SimpleSingelton<SaveDataFile>.Instance.Save();
		}
		ProjectSettings.Apply();
		Host.RegisterScene("World", WorldScene.Build);
		if (segmentXml == null)
			Host.LoadScene("World");
		else
		{
			string file = Path.Combine(folder, "segment.xml");
			Directory.CreateDirectory(folder);
			File.WriteAllText(file, segmentXml);
			Host.RegisterScene("Segment", () => SegmentScene.Build(file));
			Host.LoadScene("Segment");
			WaitFor(() => Application.loadedLevel == 0);
		}
		Fresh.RunStaticConstructors();
		WaitFor(() => Loading.tittleImg != null && Loading.tittleImg.color == Color.black);
		return folder;
	}

	public static LoadingScreen Loading => WorldScene.Screens.GetComponentInChildren<LoadingScreen>(true);

	public static SaveData Save => SimpleSingelton<SaveDataFile>.Instance.Data;

	public static string Screen => GameScreen.currentScreen != null && GameScreen.currentScreen.gameObject.activeInHierarchy
		? GameScreen.currentScreen.name : null;

	/// <summary>
	/// Runs frames until the condition holds, at most the given seconds of real time.
	/// </summary>
	public static void WaitFor(Func<bool> condition, float seconds = 20f)
	{
		for (float t = 0f; t < seconds && !condition(); t += Player.Frame)
			Host.Step(Player.Frame);
		Assert.True(condition(), "waited " + seconds + " s in vain; errors: " + string.Join(" | ", UnityEngine.Debug.Errors));
	}

	public static string Text(string name) =>
		UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().FirstOrDefault(t => t.name == name && t.enabled)?.text;

	public static bool HasButton(string name) => Player.Buttons().Any(b => b.name == name);
}

// Part of the player (the stand-in for the Unity player): runs frames and feeds touches, keys, focus,
// clicks and drags, as a phone's player would; tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line: wait, tap, swipe, drag, key, focus, click, scroll, show, quit.
/// </summary>
public static class Player
{
	public const float Frame = 1f / 60f;
	private static int _fingerId;

	/// <summary>
	/// Runs frames for the given seconds of real time.
	/// </summary>
	public static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds && !Host.QuitRequested; t += Frame)
			Host.Step(Frame);
	}

	/// <summary>
	/// A finger put down on the point (pixels from the bottom left) and lifted on the next frame.
	/// </summary>
	public static void Tap(float x, float y) => Stroke(new Vector2(x, y), new Vector2(x, y), 1);

	/// <summary>
	/// A finger moved from one point to the other over a few frames.
	/// </summary>
	public static void Swipe(float x1, float y1, float x2, float y2) => Stroke(new Vector2(x1, y1), new Vector2(x2, y2), 6);

	/// <summary>
	/// A finger carried from one object's place on screen to the other's.
	/// </summary>
	public static void Drag(string from, string to)
	{
		Camera camera = Camera.main;
		Stroke(camera.WorldToScreenPoint(Find(from).transform.position), camera.WorldToScreenPoint(Find(to).transform.position), 30);
	}

	private static void Stroke(Vector2 from, Vector2 to, int moves)
	{
		int finger = _fingerId++;
		Touch(finger, from, TouchPhase.Began);
		for (int i = 1; i < moves; i++)
			Touch(finger, from + (to - from) * ((float)i / moves), TouchPhase.Moved);
		Touch(finger, to, TouchPhase.Ended);
	}

	private static void Touch(int finger, Vector2 position, TouchPhase phase)
	{
		Input.AddTouch(new Touch { fingerId = finger, position = position, phase = phase });
		Host.Step(Frame);
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Host.Step(Frame);
	}

	public static void Focus(bool on)
	{
		Host.SetFocus(on);
		Host.Step(Frame);
	}

	/// <summary>
	/// Clicks the active, interactable button of that name.
	/// </summary>
	public static void Click(string name)
	{
		Button button = Buttons().FirstOrDefault(b => b.name == name);
		if (button == null)
			throw new ArgumentException($"No active button '{name}'");
		Handle(button.onClick.Invoke);
		Host.Step(Frame);
	}

	/// <summary>
	/// Runs a game handler as Unity's event system does: an exception it throws is logged, and play goes on.
	/// </summary>
	private static void Handle(Action handler)
	{
		try
		{
			handler();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Drags the object's scroll view by delta pixels across and lets go.
	/// </summary>
	public static void Scroll(string name, float delta)
	{
		GameObject go = Find(name);
		PointerEventData data = new PointerEventData { delta = new Vector2(delta / 10f, 0f) };
		foreach (IBeginDragHandler handler in go.GetComponents<IBeginDragHandler>())
			Handle(() => handler.OnBeginDrag(data));
		for (int i = 0; i < 10; i++)
		{
			foreach (IDragHandler handler in go.GetComponents<IDragHandler>())
				Handle(() => handler.OnDrag(data));
			Host.Step(Frame);
		}
		foreach (IEndDragHandler handler in go.GetComponents<IEndDragHandler>())
			Handle(() => handler.OnEndDrag(data));
		Host.Step(Frame);
	}

	private static GameObject Find(string name) =>
		GameObject.Find(name) ?? throw new ArgumentException($"No active object '{name}'");

	public static IEnumerable<Button> Buttons() =>
		UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable);

	/// <summary>
	/// The current screen, its visible texts, its active buttons and the sounds heard, a line each.
	/// </summary>
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		lines.Add("screen: " + (GameScreen.currentScreen != null && GameScreen.currentScreen.gameObject.activeInHierarchy
			? GameScreen.currentScreen.name
			: WorldScene.Shop != null && WorldScene.Shop.ShopModul.gameObject.activeInHierarchy ? "Shop"
			: WorldScene.Lottery != null && WorldScene.Lottery.gameObject.activeInHierarchy ? "Lottery" : "none"));
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
			lines.Add($"text {text.name}: {text.text}");
		foreach (Button button in Buttons())
			lines.Add("button: " + button.name);
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>()
			.Where(s => s.isPlaying && !s.mute && s.volume > 0f && !AudioListener.pause))
			lines.Add("sound " + source.name);
		return lines;
	}

	/// <summary>
	/// Runs one command line; false for quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "wait": Wait(F(1)); break;
			case "tap": Tap(F(1), F(2)); break;
			case "swipe": Swipe(F(1), F(2), F(3), F(4)); break;
			case "drag": Drag(words[1], words[2]); break;
			case "key": Key(Enum.Parse<KeyCode>(words[1], true)); break;
			case "focus": Focus(words[1] == "on"); break;
			case "click": Click(string.Join(" ", words.Skip(1))); break;
			case "scroll": Scroll(words[1], F(2)); break;
			case "show": Console.WriteLine(string.Join(Environment.NewLine, Show())); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
		return !Host.QuitRequested;
	}
}

// The player: the stand-in for the Unity player. Loads the World scene (or, with --segment, the
// segment-editor scene built from a segment file), then reads commands from standard input, one a
// line, runs them and prints what changed on screen. At end of input it stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int segment = Array.IndexOf(args, "--segment");
		ProjectSettings.Apply();
		Host.RegisterScene("World", WorldScene.Build);
		if (segment >= 0)
		{
			Host.RegisterScene("Segment", () => SegmentScene.Build(args[segment + 1]));
			try
			{
				Host.LoadScene("Segment");
			}
			catch (Exception e)
			{
				Console.WriteLine("The segment file can't be read: " + e.Message);
				return 1;
			}
		}
		else
			Host.LoadScene("World");
		List<string> before = new List<string>();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Player.Run(line))
					break;
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
			List<string> now = Player.Show();
			foreach (string change in now.Except(before))
				Console.WriteLine("+ " + change);
			foreach (string change in before.Except(now))
				Console.WriteLine("- " + change);
			before = now;
		}
		return 0;
	}
}

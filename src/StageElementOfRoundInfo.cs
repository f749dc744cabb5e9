/*
 * Describes one stage element of a round, with its road options read from a bit mask.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StageElementOfRoundInfo
{
	public static readonly int[] ArrayValueRoads = { 2, 3, 4, 5 };
	public static readonly int MaxCouuntRoads = ArrayValueRoads.Length;
	public static readonly string[] ArrayNameRoads = { "2", "3", "4", "5" };

	public List<int> SelectedRoads;
	public int ElementStage;
	public int CountCards = 1;
	public int FlagCountRoads = -1;
	public float Velocity = 5.0f;

	/// <summary>
	/// Bit i of FlagCountRoads selects ArrayValueRoads[i]. For example, 5 (binary 101) gives roads
	/// 2 and 4, and the default -1 gives all four. Bits above the fourth are ignored.
	/// </summary>
	public void Init(int elementStage)
	{
		ElementStage = elementStage;
		SelectedRoads = new List<int>();

		int bitindex = 1;
		for (int i = 0; i < MaxCouuntRoads; ++i)
		{
			if ((FlagCountRoads & bitindex) != 0)
				SelectedRoads.Add(ArrayValueRoads[i]);

			bitindex = bitindex << 1;
		}
	}
}

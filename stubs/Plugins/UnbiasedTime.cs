// Stand-in for the Unbiased Time asset, which gives a clock the player cannot move by changing the
// device's time. Here it is the device clock.
using System;

/// <summary>
/// The time to judge timers by.
/// </summary>
public class UnbiasedTime
{
	private static readonly UnbiasedTime _instance = new UnbiasedTime();

	/// <summary>The one clock.</summary>
	public static UnbiasedTime Instance
	{
		get { return _instance; }
	}

	/// <summary>The local date and time now.</summary>
	public DateTime Now()
	{
		return DateTime.Now;
	}
}

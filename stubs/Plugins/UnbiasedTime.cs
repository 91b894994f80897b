// Stand-in for the UnbiasedTime plug-in (a clock that the player cannot cheat by changing the device time).
// Here it is the machine's clock, plus the time the start lets pass while the phone is paused.
using System;

public class UnbiasedTime
{
	private static UnbiasedTime _instance = new UnbiasedTime();
	public static UnbiasedTime Instance { get { return _instance; } }
	/// <summary>Time let pass by the start's "wait" while paused (the machine's clock does not move for it).</summary>
	public static TimeSpan s_Away;

	public DateTime Now()
	{
		return DateTime.Now + s_Away;
	}
}

// Stand-in for the UnbiasedTime plug-in (a clock that the player cannot cheat by changing the device time).
// Here it is the machine's clock.
using System;

public class UnbiasedTime
{
	private static UnbiasedTime _instance = new UnbiasedTime();
	public static UnbiasedTime Instance { get { return _instance; } }

	public DateTime Now()
	{
		return DateTime.Now;
	}
}

// Stand-in for the Flurry analytics event logger (FlurryManager, global namespace).
// Nothing is sent; each event and its parameters are written to the console.
using System.Collections.Generic;
using UnityEngine;

public class FlurryManager
{
	public static void logEventWithExtraParameters(string _eventName, Dictionary<string, string> _parameters)
	{
		string _line = "[Flurry] " + _eventName;
		foreach (KeyValuePair<string, string> _param in _parameters)
			_line += " " + _param.Key + "=" + _param.Value;
		Debug.Log(_line);
	}
}

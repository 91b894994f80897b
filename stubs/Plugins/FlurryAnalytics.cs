// Stand-in for the Prime31 Flurry plug-in (Prime31.FlurryAnalytics): starting the analytics session.
// Nothing is sent; the call writes to the console.
using UnityEngine;

namespace Prime31
{
	public class FlurryAnalytics
	{
		public static void startSession(string _apiKey, bool _enableCrashReporting)
		{
			Debug.Log("[Flurry] Session started");
		}
	}
}

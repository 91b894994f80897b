// Stand-in for the Heyzap ads SDK (Heyzap.HeyzapAds): starting the SDK and its test suite.
// No ad network is reached; both calls write to the console.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string _publisherID, int _options)
		{
			Debug.Log("[Heyzap] Start " + _publisherID + " options " + _options);
		}

		public static void ShowMediationTestSuite()
		{
			Debug.Log("[Heyzap] Mediation test suite");
		}
	}
}

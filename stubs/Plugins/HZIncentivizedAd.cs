// Stand-in for the Heyzap ads SDK (Heyzap.HZIncentivizedAd): the rewarded video ad.
// After Fetch an ad is available; Show plays a blank ad (no real ad) and reports "show",
// "incentivized_result_complete" and "hide" to the display listener; the ad is then used up until the next Fetch.
// Both spellings the game calls are here: IsAvailable/Fetch and the older isAvailable/fetch.
using UnityEngine;

namespace Heyzap
{
	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		private static bool m_Available;
		private static AdDisplayListener m_Listener;

		public static bool IsAvailable()
		{
			return m_Available;
		}

		public static bool isAvailable()
		{
			return IsAvailable();
		}

		public static void Fetch()
		{
			m_Available = true;
		}

		public static void fetch()
		{
			Fetch();
		}

		public static void SetDisplayListener(AdDisplayListener _listener)
		{
			m_Listener = _listener;
		}

		public static void Show()
		{
			if (!m_Available)
			{
				Report("failed");
				return;
			}
			// All three states arrive before Show returns, not later as the ad plays.
			m_Available = false;
			Debug.Log("[Heyzap] Playing a blank incentivized ad");
			Report("show");
			Report("incentivized_result_complete");
			Report("hide");
		}

		private static void Report(string _state)
		{
			if (m_Listener != null)
				m_Listener(_state, "default");
		}
	}
}

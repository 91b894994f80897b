/*
 * Shows StatsManager stats as label and value texts on the stats overlay. FakeStart must run
 * first: it gathers the 26 stats into m_Stats and writes their localized labels, and both refresh
 * methods index m_Stats, which stays null until then. RefreshTickValues updates only entries 0 to
 * 3, and RefreshAllValues updates every entry. ShowStat hides any stat flagged as after-reset-only
 * until at least one game reset has happened.
 */
using UnityEngine;
using TMPro;

// Shows the StatsManager values as texts on the stats overlay
public class UIStatsManager : TacoBase
{
	private static UIStatsManager _instance;
	public static UIStatsManager Instance { get { return _instance; } }

	// One label and one value text per stat, in the order of GetStats
	public TextMeshProUGUI[] m_StatLabels = new TextMeshProUGUI[26];
	public TextMeshProUGUI[] m_StatValues = new TextMeshProUGUI[26];

	StatsManager.Stat[] m_Stats;

	void Awake()
	{
		_instance = this;
	}

	public void FakeStart()
	{
		StatsManager s = StatsManager.Instance;
		// The order here fixes each stat's index in both text arrays, so the four stats that
		// change every tick must stay first.
		m_Stats = new StatsManager.Stat[] {
			s.m_CoinsFound, s.m_TimeToNextDay, s.m_TacosSinceReset, s.m_SwipesSinceReset,
			s.m_CityBaseTPS, s.m_TortillaBaseTPS, s.m_PlayedTimeSinceReset, s.m_IngrUsedSinceReset,
			s.m_DropsCollectedSinceReset, s.m_LeveledChefsSinceReset, s.m_PrestigeLevels, s.m_PinatasOpened,
			s.m_SuperPinatasOpened, s.m_MaxBonusSalsa, s.m_QuestCompleted, s.m_MuchaSuertesDone,
			s.m_TotalPlayedTime, s.m_TacosSinceAlways, s.m_SwipesSinceAlways, s.m_IngrUsedSinceAlways,
			s.m_DropsCollectedSinceAlways, s.m_GameResets, s.m_CosmicSeedsSinceAlways, s.m_RelicUnlocked,
			s.m_PerksUnlocked, s.m_LuckyChanceTriggered };

		for (int i = 0; i < m_Stats.Length; i++)
			m_StatLabels[i].text = LanguageData.Instance.GetInfo("Stats", m_Stats[i].m_Subgroup);
	}

	// The first four stats change every tick (StatsManager.OnTick)
	public void RefreshTickValues()
	{
		for (int i = 0; i < 4; i++)
			ShowStat(i);
	}

	public void RefreshAllValues()
	{
		for (int i = 0; i < m_Stats.Length; i++)
			ShowStat(i);
	}

	void ShowStat(int _idx)
	{
		// Example: a stat with m_AfterResetOnly set and m_GameResets at 0 gets a disabled label
		// and an empty value. After one reset, the same stat shows its text.
		bool _shown = !m_Stats[_idx].m_AfterResetOnly || GameData.Instance.m_GameResets > 0;
		m_StatLabels[_idx].enabled = _shown;
		m_StatValues[_idx].text = _shown ? m_Stats[_idx].GetText() : string.Empty;
	}
}

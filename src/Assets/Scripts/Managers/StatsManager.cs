/*
 * Holds the game's displayed statistics as Stat records and fills them from the GameData,
 * CityBuilder, TimeManager, TacoManager, Inventory and PerkManager singletons. Awake stores the
 * static instance, and Stat.GetText reads it too, so Instance is null until Awake runs. OnTick
 * copies a few fast-changing counters and asks UIStatsManager to redraw them. RefillStaticStats
 * copies the rest and reports the swipe count to a leaderboard. The all-time stats are filled only
 * after at least one game reset.
 */
using UnityEngine;
using System;

public class StatsManager : TacoBase
{
    [Serializable]
    public class Stat
    {
        public bool m_AfterResetOnly;
        public InlineGraphID m_Inline;
        public string m_Subgroup;
        public PrintType m_PrintType;

        public double m_Value;
        public double m_MaxValue;

        /// <summary>
        /// Builds the display string as the inline prefix plus the value formatted by m_PrintType;
        /// m_MaxValue is used only by Limited.
        /// </summary>
        public string GetText()
        {
            switch (m_PrintType)
            {
                case PrintType.To4Digits:
                    return StatsManager.Instance.GetInlineStr(m_Inline) + StatsManager.Instance.To4DFormat(m_Value);
                case PrintType.TimeFormat:
                    // The value is cast to int before formatting, so any fractional part is
                    // dropped.
                    return StatsManager.Instance.GetInlineStr(m_Inline) + StatsManager.Instance.ToTimeFormat((int)m_Value);
                case PrintType.Percentage:
                    // The "0%" format multiplies by 100, so a stored 0.25 prints as "25%".
                    return StatsManager.Instance.GetInlineStr(m_Inline) + m_Value.ToString("0%");
                case PrintType.Limited:
                    // F0 rounds to whole numbers, so value 3 and max 10 give the prefix followed
                    // by "3/10".
                    return StatsManager.Instance.GetInlineStr(m_Inline) + m_Value.ToString("F0") + "/" + m_MaxValue.ToString("F0");
                default:
                    // An unhandled print type returns this message without the inline prefix.
                    return ("Print type not found: " + m_PrintType.ToString());
            }


        }

    }

    /// <summary>
    /// Set only in Awake; if several instances wake, the last one wins.
    /// </summary>
    private static StatsManager _instance;

    public Stat m_CoinsFound;
    public Stat m_TimeToNextDay;

    public Stat m_CityBaseTPS;
    public Stat m_TortillaBaseTPS;

    public Stat m_PlayedTimeSinceReset;
    public Stat m_TacosSinceReset;
    public Stat m_SwipesSinceReset;

    public Stat m_IngrUsedSinceReset;
    public Stat m_DropsCollectedSinceReset;

    public Stat m_LeveledChefsSinceReset;

    public Stat m_PrestigeLevels;
    public Stat m_PinatasOpened;
    public Stat m_SuperPinatasOpened;
    public Stat m_MaxBonusSalsa;
    public Stat m_QuestCompleted;
    public Stat m_MuchaSuertesDone;


    public Stat m_TotalPlayedTime;
    public Stat m_TacosSinceAlways;
    public Stat m_SwipesSinceAlways;
    public Stat m_IngrUsedSinceAlways;
    public Stat m_DropsCollectedSinceAlways;
    public Stat m_GameResets;
    public Stat m_CosmicSeedsSinceAlways;
    public Stat m_RelicUnlocked;
    public Stat m_PerksUnlocked;
    public Stat m_LuckyChanceTriggered;

    public static StatsManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }


    /// <summary>
    /// Delegates to UIStatsManager, so that manager's instance must already exist.
    /// </summary>
    public void Initialize() 
    {
        UIStatsManager.Instance.FakeStart();
    }

    /// <summary>
    /// Refreshes only the values that change every tick, then redraws them; the other stats wait
    /// for RefillStaticStats.
    /// </summary>
    public void OnTick()
    {
        m_CoinsFound.m_Value = GameData.Instance.m_PremiumCoinThisDay;
        // The daily coin cap becomes the maximum, so a Limited stat shows found/cap.
        m_CoinsFound.m_MaxValue = GameData.Instance.MaxChilicoinPerDay;
        m_TimeToNextDay.m_Value = GameData.Instance.m_TicksToNextDay;


        m_TacosSinceReset.m_Value = GameData.Instance.m_TacosThisReset;
        m_SwipesSinceReset.m_Value = GameData.Instance.m_SwipesThisReset;

        UIStatsManager.Instance.RefreshTickValues();
    }

    /// <summary>
    /// Recomputes the stats that change less often, querying several managers on each call.
    /// </summary>
    public void RefillStaticStats()
    {
        m_CityBaseTPS.m_Value = CityBuilder.Instance.GetMaxCityProduction();
        m_TortillaBaseTPS.m_Value = TacoManager.Instance.GetSlideBaseProduction();

        
        m_PlayedTimeSinceReset.m_Value = TimeManager.Instance.GetPlayedTimeInSeconds();


        m_IngrUsedSinceReset.m_Value = GameData.Instance.m_IngrUsedThisReset;
        m_DropsCollectedSinceReset.m_Value = GameData.Instance.m_DropsCollectedThisReset;

        m_LeveledChefsSinceReset.m_Value = CityBuilder.Instance.GetLeveledChefs();

        m_LuckyChanceTriggered.m_Value = GameData.Instance.m_LuckyChanceTriggered;

        m_PrestigeLevels.m_Value = CityBuilder.Instance.GetPrestigeLevels();
        m_PrestigeLevels.m_MaxValue = CityBuilder.Instance.GetMaxPrestigeLevels();

        m_PinatasOpened.m_Value = GameData.Instance.m_NormalPinatasOpened;
        m_SuperPinatasOpened.m_Value = GameData.Instance.m_SuperPinatasOpened;
        m_MaxBonusSalsa.m_Value = GameData.Instance.m_MaxBonusSalsaReached;

        m_QuestCompleted.m_Value = GameData.Instance.m_QuestsCompleted;
        m_MuchaSuertesDone.m_Value = GameData.Instance.m_MuchaSuertesTriggered;

        // All-time totals add the stored earlier-resets total to the current reset, e.g. 500
        // earlier tacos plus 40 now gives 540.
        if (GameData.Instance.m_GameResets > 0)
        {
            m_TotalPlayedTime.m_Value = TimeManager.Instance.GetPlayedTimeSinceAlwaysInSeconds();

            m_TacosSinceAlways.m_Value = GameData.Instance.m_TacosAllTime + GameData.Instance.m_TacosThisReset;
            m_SwipesSinceAlways.m_Value = GameData.Instance.m_SwipesAllTime + GameData.Instance.m_SwipesThisReset;
            // The cast to long drops any fractional part before the value is reported.
            GameSaveManager.Instance.ReportScoreToLeaderBoard(GSLeaderBoardType.LB_SWIPES, (long)m_SwipesSinceAlways.m_Value);


            m_IngrUsedSinceAlways.m_Value = GameData.Instance.m_IngrUsedAllTime + GameData.Instance.m_IngrUsedThisReset;
            m_DropsCollectedSinceAlways.m_Value = GameData.Instance.m_DropsCollectedAllTime + GameData.Instance.m_DropsCollectedThisReset;
            m_GameResets.m_Value = GameData.Instance.m_GameResets;
            m_CosmicSeedsSinceAlways.m_Value = GameData.Instance.m_CosmicSeedsGenerated;
            m_RelicUnlocked.m_Value = Inventory.Instance.GetRelicsUnlocked();
            m_PerksUnlocked.m_Value = PerkManager.Instance.GetPerksUnlocked();            
        }
        else
        {
            // With no resets the current-reset swipes are the all-time count, so they are reported
            // directly and the all-time Stat fields are left unchanged.
            GameSaveManager.Instance.ReportScoreToLeaderBoard(GSLeaderBoardType.LB_SWIPES, (long)GameData.Instance.m_SwipesThisReset);
        }

    }
}

/*
 * Runs a game clock that ticks about once per second through a coroutine, tracks played time and
 * day changes, and measures offline progress from a saved checkout time. LoadCheckoutTime reads
 * the saved tick and checkout time and derives the offline tick count. StartTimeManager then
 * starts the tick loop, which drives GameData ticks, saves the current tick and counts down to the
 * next day. The tick-query methods compare a caller's global tick against the last saved tick and
 * that offline window.
 */
using UnityEngine;
using System;

public class TimeManager : TacoBase
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one Instance returns.
    /// </summary>
    private static TimeManager _instance;
    [HideInInspector] public DateTime m_CheckOutTime;
    /// <summary>
    /// Ticks counted since LoadCheckoutTime reset it to zero; each loop pass adds one.
    /// </summary>
    private int m_CurTick = 0;
    private int m_LastSavedTick = 0;
    /// <summary>
    /// Whole seconds between the checkout time and now, or zero when the checkout time is later
    /// than now.
    /// </summary>
    private int m_OfflineTicks = 0;
    private int m_ThisDay;
    private int m_ThisYear;
    private int m_TempDay;
    private int m_TempYear;
    private bool m_IsOnReset;
    public TimeSpan m_PlayedTimeThisReset;
    public TimeSpan m_TotalPlayedTime;

    //timers
    private int m_TicksPerDay = 86400;

    /// <summary>
    /// Ticks not yet folded into m_PlayedTimeThisReset; UpdatePlayedTime counts each as one second.
    /// </summary>
    public int m_CurNonSavedSessionTicks;

    //days extra info
    private int m_EarlyLowLimit = 5;
    /// <summary>
    /// Hours 5–12 map to range 0, 13–20 to range 1, and 0–4 or 21–23 to range 2.
    /// </summary>
    private int m_EarlyHighLimit = 12;
    private int m_MidLowLimit = 13;
    private int m_MidHighLimit = 20;
    private int m_LateLowLimit = 4;
    private int m_LateHighLimit = 21;


    public float m_TickDeltaTime = 1.0f;

    public static TimeManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void StartTimeManager()
    {
        // Once StopCoroutineBecauseReset has run, the loop cannot be restarted; the string name
        // must match the coroutine method.
        if (!m_IsOnReset)
            StartCoroutine("CoroutineFixedUpdate");
    }

    public bool IsOnReset
    {
        get { return m_IsOnReset; }
    }

    public void StopCoroutineBecauseReset()
    {
        StopCoroutine("CoroutineFixedUpdate");
        m_IsOnReset = true;
    }

    public void LoadCheckoutTime()
    {
        m_CurTick = 0;
        string time = SaveDataManager.Instance.GetCheckoutTime();
        m_LastSavedTick = SaveDataManager.Instance.GetLastSavedTick();
        // On a failed parse, TryParse sets m_CheckOutTime to DateTime.MinValue.
        DateTime.TryParse(time, out m_CheckOutTime);

        m_OfflineTicks = GetTickBetweenTwoTimes(m_CheckOutTime, UnbiasedTime.Instance.Now());
    }

    public bool IsUserUsingCheetos()
    {
        // CompareTo is positive when the checkout time is later than the current unbiased time.
        int time_diff = CheckDateDifference(m_CheckOutTime, UnbiasedTime.Instance.Now());

        if (time_diff > 0)
            return true;
        else
            return false;
    }

    public string GetNClearPlayedTime()
    {
        UpdatePlayedTime();
        return m_PlayedTimeThisReset.ToString();
    }

    public void UpdateTotalPlayedTime()
    {
        UpdatePlayedTime();
        // Moves this reset's time into the running total and zeroes it, so
        // GetPlayedTimeSinceAlwaysInSeconds does not count it twice.
        m_TotalPlayedTime = m_TotalPlayedTime.Add(m_PlayedTimeThisReset);
        m_PlayedTimeThisReset = TimeSpan.Zero;
    }

    public int GetPlayedTimeInSeconds()
    {
        UpdatePlayedTime();
        return (int)m_PlayedTimeThisReset.TotalSeconds;
    }

    public int GetPlayedTimeSinceAlwaysInSeconds()
    {
        UpdatePlayedTime();
        return (int)m_PlayedTimeThisReset.TotalSeconds + (int)m_TotalPlayedTime.TotalSeconds;
    }

    public void UpdatePlayedTime()
    {
        m_PlayedTimeThisReset = m_PlayedTimeThisReset.Add(new TimeSpan(0, 0, m_CurNonSavedSessionTicks));
        m_CurNonSavedSessionTicks = 0;
    }

    public string GetPlayedTime()
    {
        UpdatePlayedTime();
        return ToAnalyticInterval(m_PlayedTimeThisReset.TotalHours, 5);
    }

    public int GetDaytimeRange()
    {
        // Reads the local device clock, not UnbiasedTime.
        int curHour = DateTime.Now.Hour;
        //Early day
        if (curHour >= m_EarlyLowLimit && curHour <= m_EarlyHighLimit)
            return 0;
        //Mid day
        else if (curHour >= m_MidLowLimit && curHour <= m_MidHighLimit)
            return 1;
        //Late day
        else if (curHour <= m_LateLowLimit || curHour >= m_LateHighLimit)
            return 2;

        return 0;
    }

    public bool ItsANewDay()
    {
        m_ThisDay = SaveDataManager.Instance.GetThisDay();
        m_ThisYear = SaveDataManager.Instance.GetThisYear();
        m_TempDay = UnbiasedTime.Instance.Now().DayOfYear;
        m_TempYear = UnbiasedTime.Instance.Now().Year;

        if (m_ThisDay != m_TempDay)
        {
            SaveDataManager.Instance.SaveThisDay(m_TempDay, m_TempYear);
            // Sets the countdown to the seconds left until midnight on every path, e.g. at 18:00
            // it is 86400 - 64800 = 21600.
            GameData.Instance.m_TicksToNextDay = m_TicksPerDay - (int)UnbiasedTime.Instance.Now().TimeOfDay.TotalSeconds;
            return true;
        }
        else if (m_ThisYear != m_TempYear)
        {
            SaveDataManager.Instance.SaveThisDay(m_TempDay, m_TempYear);
            GameData.Instance.m_TicksToNextDay = m_TicksPerDay - (int)UnbiasedTime.Instance.Now().TimeOfDay.TotalSeconds;
            return true;
        }
        else
            GameData.Instance.m_TicksToNextDay = m_TicksPerDay - (int)UnbiasedTime.Instance.Now().TimeOfDay.TotalSeconds;

        return false;
    }

    #region Core

    private System.Collections.IEnumerator CoroutineFixedUpdate()
    {
        while(true)
        {
            if (GameData.Instance.m_IsLoading)
            {
                // While loading, the loop only polls and advances no tick.
                yield return new WaitForSeconds(0.1f);
                
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                m_CurTick++;
                // Each tick calls OnTick(true), then OnTick(false) half a second later, so a full
                // tick spans about one second of scaled time.
                GameData.Instance.OnTick(true);
                SaveDataManager.Instance.SaveLastSavedTick(m_CurTick);
                m_CurNonSavedSessionTicks++;

                if (GameData.Instance.m_TicksToNextDay > 0)
                    GameData.Instance.m_TicksToNextDay--;
                else if (ItsANewDay())
                    GameData.Instance.ResetNewDayFlags();

                yield return new WaitForSeconds(0.5f);
                GameData.Instance.OnTick(false);
                
                
            }
        }
        
    }
    #endregion

    private int GetTickBetweenTwoTimes(DateTime _dateA, DateTime _dateB)
    {
        int time_diff = CheckDateDifference(m_CheckOutTime, UnbiasedTime.Instance.Now());

        if (time_diff > 0)
            return 0;
        else
        {
            TimeSpan diff = GetDifference(_dateA, _dateB);
            // The elapsed seconds are floored, so 90.7 seconds gives 90 ticks.
            return Mathf.FloorToInt((float)diff.TotalSeconds);
        }
    }

    public int CheckDateDifference(DateTime _dateA, DateTime _dateB)
    {
        return _dateA.CompareTo(_dateB);
    }

    public TimeSpan GetDifference(DateTime _dateA, DateTime _dateB)
    {
        return _dateB.Subtract(_dateA);
    }

    public int GetGlobalTick()
    {
        return m_CurTick;
    }

    public int GetRemainingTicks(int _endTick)
    {
        if (m_CurTick > _endTick)
            return 0;
        else
            return _endTick - m_CurTick;
    }

    public int GetRemainingTicksSinceLastTickSaved(int _globalTick)
    {
        if (m_LastSavedTick > _globalTick) 
            return 0;

        // Counts ticks past the offline window, e.g. saved 100, offline 50, global 180 gives 30;
        // global 120 gives 0.
        if (m_LastSavedTick + m_OfflineTicks > _globalTick)
            return 0;
        else
            return _globalTick - (m_LastSavedTick + m_OfflineTicks);
    }

    public int GetRemainingTicksSinceLastTickSaved(int _globalTick, int _limit)
    {
        Debug.Log("SAVED: " + m_LastSavedTick + " OFFTICKS: " + m_OfflineTicks);
        if (m_LastSavedTick > _globalTick)
            return 0;

        // Returns the ticks past _limit since the saved tick, with no use of offline ticks, e.g.
        // global 180, saved 100, limit 60 gives 20.
        int remain = _globalTick - m_LastSavedTick;
        if (_limit > remain)
            return 0;
        else
            return remain - _limit;
    }

    public int GetProductiveTicks(int _globalTick)
    {
        if (m_LastSavedTick > _globalTick)
            return 0;

        // Gives the part of the offline window already covered: saved 100, offline 50, global 120
        // gives 20; global 200 gives 50.
        if (m_LastSavedTick + m_OfflineTicks > _globalTick)
            return _globalTick - m_LastSavedTick;
        else
            return m_OfflineTicks;
    }

    public int GetOfflineTicks()
    {
        return m_OfflineTicks;
    }

    public bool IsTickPassed(int _globalTick)
    {
        // Strict comparison, so a tick equal to m_CurTick has not passed.
        return _globalTick < m_CurTick;
    }
}

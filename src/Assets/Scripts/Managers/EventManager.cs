/*
 * Runs a repeating cycle of random good and bad events. A countdown is drawn first. When it runs
 * out, an event type and its bonus value are rolled and shown through the jar-breaking intro once
 * the screen is free. ApplyEvent or IgnoreEvent later starts a new countdown. One state field
 * moves from WAITING to PRESELECTION to SELECTED and back to LOADINGDATA, which at once becomes
 * WAITING; a non-altered ECLIPSE and every TACOTAPPER also pass through ONEVENT, where EventTick
 * counts their seconds down. Each transition writes its data through SaveDataManager so Initialize
 * can resume an interrupted cycle, and a rewarded video ad applies the current event in its
 * altered form.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventManager : TacoBase
{
	/// <summary>
	/// Singleton reference, set in Awake; the last EventManager to wake replaces any earlier one.
	/// </summary>
	private static EventManager _instance;
	
	/// <summary>
	/// When true, GreenLightToDisplay always refuses, so a rolled event waits forever in
	/// PRESELECTION.
	/// </summary>
	public bool DEBUGIGNORE;

	/// <summary>
	/// States are saved as their int value, so reordering these members would misread states
	/// already stored.
	/// </summary>
	public enum EventManagerState { LOADINGDATA, WAITING, PRESELECTION, SELECTED, ONEVENT }
	private TacoEventType m_CurEventType;
	/// <summary>
	/// Event type to leave out of the next roll; the next CalculatePositiveProbs or
	/// CalculateNegativeProbs call clears it.
	/// </summary>
	private TacoEventType m_IgnoredEventType;
	private EventManagerState m_EventManagerCurState;
	/// <summary>
	/// State as read back from save in Initialize, before the matching restore path runs.
	/// </summary>
	private EventManagerState m_ReadEventManagerState;
    /// <summary>
    /// Candidate countdown lengths; StartEventCount picks one entry at random for each new wait.
    /// </summary>
    public int[] m_EventTimes = new int[4];
	private bool m_OnEvent;

	/// <summary>
	/// Per-streak thresholds on a 0–100 roll; ChooseEvent reads the entry at m_GoodLuckChanceIDx.
	/// </summary>
	public int[] m_GoodLuckChances = new int[6];
	/// <summary>
	/// Streak position: it rises after each positive event, wraps to 1, drops to 1 after a negative
	/// one and is 0 only after a long offline gap.
	/// </summary>
	private int m_GoodLuckChanceIDx;

	/// <summary>
	/// Countdown until the next roll, decremented once per WAITING EventTick.
	/// </summary>
	public int m_RemainingCountTime;
	/// <summary>
	/// Not read or written by any code shown here.
	/// </summary>
	private float m_TimeToNextEvent;
	/// <summary>
	/// Seconds between retries while WaitForGreenLight waits for a free screen.
	/// </summary>
	private float m_Delay = 1.0f;

	/// <summary>
	/// True from the moment an event is displayed until TransitionTo(LOADINGDATA) clears it.
	/// </summary>
	private bool m_ProcessingEvent;
	/// <summary>
	/// Offline ticks beyond which Initialize resets the streak index to 0.
	/// </summary>
	private int m_MaxTicksToReset = 86400;
	/// <summary>
	/// Base weights for the seven positive events, in the same order as m_PositiveIdxs.
	/// </summary>
	public int[] m_PositiveProbs = new int[7];
	public int[] m_NegativeProbs = new int[5];
	/// <summary>
	/// Per-roll copies of the weights with unavailable or ignored events set to 0.
	/// </summary>
	private int[] m_TempPositiveProbs = new int[7];
	private int[] m_TempNegativeProbs = new int[5];
	/// <summary>
	/// Enum values of the positive event types; Choose returns a position in this array.
	/// </summary>
	private int[] m_PositiveIdxs = {1, 2, 3, 4, 5, 11, 12 };
	private int[] m_NegativeIdxs = {6, 7, 8, 9, 10 };
	/// <summary>
	/// Meaning depends on the event: a multiplier, coin amount, restaurant or ingredient ID,
	/// fraction or seconds left.
	/// </summary>
	private float m_CurBonusValue;
	/// <summary>
	/// Whether the current event is shown in its MuchaSuerte plus form; passed to the pots fade and
	/// the result popup.
	/// </summary>
	private bool m_MuchaSuertePlusAuthorized;

	/// <summary>
	/// Each value array below is paired with a probability array of the same length, indexed by
	/// Choose.
	/// </summary>
	public float[] m_MuchoTacoMultipliers = new float[3];
    public int[] m_MuchoTacoMultiProbs = new int[3];
    public int[] m_ChiliCoinsAmounts = new int[3];
    public int[] m_ChiliCoinsProbs = new int[3];
    public float[] m_Taxes = new float[3];
    public int[] m_TaxesProbs = new int[3];
    public float[] m_Bandido2Percentage = new float[3];
    public int[] m_Bandido2Probs = new int[3];
    public int[] m_EclipseDuration = new int[3];
    public int[] m_EclipseProbs = new int[3];
	
	public bool m_FORCEEVENT;
	public TacoEventType m_FORCEDEVENT;

	/// <summary>
	/// One-shot override set by IgnoreEvent so the replacement event shows without waiting for safe
	/// zones.
	/// </summary>
	private bool m_IgnoreSafeZones;
	/// <summary>
	/// Set by Initialize; ItsNearActivation reports false until then.
	/// </summary>
	private bool m_Initialized;

	/// <summary>
	/// Three jar icon slots: the real event icon first, then two decoys.
	/// </summary>
	public int[] m_SpritesIndexes;
	public MuchaSuertePopup m_Popup;
	private int m_DragIndex;

	public int m_gourmetExtraHappiness;
	public float m_ExtraMuchaSuerteProb;

	/// <summary>
	/// Last multiplier rolled for MUCHOTACO, copied into m_CurBonusValue.
	/// </summary>
	private float m_RandomMuchoTacoMult;

	//TACOTAPPER
	public ScreenCounter m_TacoTapperScreenCounter;
	/// <summary>
	/// Seconds a TACOTAPPER event lasts, doubled when applied through a video ad.
	/// </summary>
	public float m_TacoTapperTime;
	
	//MULTIPINATAS
	public int m_PinatasAmount;

	#region CALLBACKS

	public static EventManager Instance
	{
		get{ return _instance; }
	}

	void Awake()
    {
        // No duplicate check: a second instance simply takes over the static reference.
        _instance = this;
    }

    /// <summary>
    /// Advances the cycle by one step: counts the wait down in WAITING, or the remaining seconds of
    /// a timed event in ONEVENT; other states ignore ticks.
    /// </summary>
    public void EventTick()
    {
        switch (m_EventManagerCurState)
        {
            case EventManagerState.WAITING:
                // When the count reaches 0 the event is rolled at once; for example a count of 1
                // becomes 0 and triggers PRESELECTION on this call.
                m_RemainingCountTime--;
                if (m_RemainingCountTime <= 0)
                    TransitionTo(EventManagerState.PRESELECTION);
                break;
            case EventManagerState.ONEVENT:
                switch (m_CurEventType)
                {
                    case TacoEventType.ECLIPSE:
                        // The decremented value is saved on every tick so a restart resumes from
                        // the right second.
                        m_CurBonusValue--;
                        SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                        // A fiesta starting during the eclipse ends the eclipse early, even with
                        // seconds left.
                        if (m_CurBonusValue <= 0 || FiestaManager.Instance.IsOnFiesta())
                        {
                        	if(FiestaManager.Instance.IsOnFiesta())
                        	{
                        		AchievementManager.Instance.TryUnlockAchievement(AchievementType.ACTIVATE_FIESTA_ECLIPSE, 0);
                        		GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.CANT_TOUCH_THIS);
                        	}
                            TacoPeopleManager.Instance.KillBarbaEclipse();
                            TacoManager.Instance.m_BGController.TrySetEffectEnd(true);
                            TransitionTo(EventManagerState.LOADINGDATA);
                        }
                        else
                        {
                            TacoPeopleManager.Instance.UpdateBarbaEclipse();
                        }
                        break;
					// TryStopTacoTapperEvent zeroes m_CurBonusValue, so the next tick drops it
					// below 0 and ends the event here.
					case TacoEventType.TACOTAPPER:
						m_CurBonusValue --;
						SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
						if(m_CurBonusValue <= 0)
						{
							GameData.Instance.AlteredInput = false;
							m_TacoTapperScreenCounter.Show(false, InlineGraphID.CHILICOIN);
							TransitionTo(EventManagerState.LOADINGDATA);
						}
						else
						{
							// At tap status 3 each tick grants tacos through the AutoTapper while
							// it is inactive; once it becomes active, the event ends.
							if(GameData.Instance.TacoTapStatus == 3)
							{
								if(!GameData.Instance.AutoTapActive)
								{
									AutoTapper.Instance.GiveTacos();
									m_TacoTapperScreenCounter.UpdateValue((int)m_CurBonusValue, UnitType.SECONDS);
								}
								else
								{
									GameData.Instance.AlteredInput = false;
									m_TacoTapperScreenCounter.Show(false, InlineGraphID.CHILICOIN);
									TransitionTo(EventManagerState.LOADINGDATA);
								}
							}
							m_TacoTapperScreenCounter.UpdateValue((int)m_CurBonusValue, UnitType.SECONDS);
						}
						break;
                    default: break;
                }
                break;
        }
    }
	#endregion
	#region ESTATE MACHINE

	/// <summary>
	/// Each case saves the new state; LOADINGDATA and PRESELECTION also run follow-up work that
	/// itself changes state.
	/// </summary>
	private void TransitionTo(EventManagerState _to)
	{
		switch (_to)
		{
			// LOADINGDATA never stays current: StartEventCount re-enters this method for WAITING,
			// so the final state is WAITING and the saved state is overwritten with WAITING.
			case EventManagerState.LOADINGDATA:
				m_ProcessingEvent = false;
				SaveDataManager.Instance.SaveEventManagerState((int)EventManagerState.LOADINGDATA);
				m_EventManagerCurState = _to;
				StartEventCount();
				// The event type is cleared after the new countdown is set, which is why callers
				// need not reset it.
				m_CurEventType = TacoBase.TacoEventType.NONE;
				break;
			case EventManagerState.WAITING:
				SaveDataManager.Instance.SaveEventManagerState((int)_to);
				SaveDataManager.Instance.SaveEventCounterTime(m_RemainingCountTime);
				m_EventManagerCurState = _to;
				break;
			case EventManagerState.PRESELECTION:
				m_EventManagerCurState = _to;
				// The saved countdown is zeroed so a restart in this state does not start another
				// wait.
				SaveDataManager.Instance.SaveEventCounterTime(0);
				// The event must be chosen before ChooseAndSaveBonus, which switches on
				// m_CurEventType.
				ChooseEvent();
                ChooseAndSaveBonus();
				SaveDataManager.Instance.SaveActiveEvent((int)m_CurEventType);
				SaveDataManager.Instance.SaveEventGoodChanceIDx(m_GoodLuckChanceIDx);
				SaveDataManager.Instance.SaveEventManagerState((int)EventManagerState.PRESELECTION);

				// statistic
                GameData.Instance.m_MuchaSuertesTriggered++;

				// Shows the jars now if the screen is free; otherwise a coroutine retries every
				// m_Delay seconds.
				if (GreenLightToDisplay())
					DisplayEvent();
				else
					StartCoroutine(WaitForGreenLight(false));
				m_EventManagerCurState = _to;
				break;
			case EventManagerState.SELECTED:
				SaveDataManager.Instance.SaveEventManagerState((int)_to);
				m_EventManagerCurState = _to;
				break;
			case EventManagerState.ONEVENT:
				SaveDataManager.Instance.SaveEventManagerState((int)EventManagerState.ONEVENT);
				m_EventManagerCurState = _to;
				break;
		}
	}

	#endregion
	#region LOADING MANAGEMENT	

	/// <summary>
	/// Picks a fresh countdown; for example with m_EventTimes {60,120,180,240} any of the four is
	/// equally likely, since Random.Range excludes the upper bound.
	/// </summary>
	private void StartEventCount()
	{
		m_RemainingCountTime = m_EventTimes[UnityEngine.Random.Range(0, m_EventTimes.Length)];
		TransitionTo(EventManagerState.WAITING);
	}

	/// <summary>
	/// Resumes the countdown saved by ExitProtocol or by the last WAITING transition instead of
	/// drawing a new one.
	/// </summary>
	private void ReleaseEventCount()
	{
		m_RemainingCountTime = SaveDataManager.Instance.GetEventCounterTime();
		TransitionTo(EventManagerState.WAITING);
	}

	#endregion
	#region SETTER & GETTERS

	/// <summary>
	/// Draws an int in [_min, _max) that differs from _value, retrying up to five times; after the
	/// fifth repeat it returns _min without comparing it to _value.
	/// </summary>
	private int GetRandomDifferentTo(int _value, int _min, int _max)
	{
		int _newValue = UnityEngine.Random.Range(_min, _max);
		int tries = 0;
		while(_newValue == _value)
		{
			_newValue = UnityEngine.Random.Range(_min, _max);
			tries ++;
			if(tries == 5)
				return _min;
		}
		return _newValue;
	}

	public EventManagerState GetCurState()
	{
		return m_EventManagerCurState;
	}

	public TacoEventType GetCurTacoState()
	{
		return m_CurEventType;
	}

	/// <summary>
	/// Formats the eclipse's remaining seconds, or zero when no eclipse is running.
	/// </summary>
	public string GetEclipseRemainingTime()
	{
		if (m_EventManagerCurState == EventManagerState.ONEVENT && m_CurEventType == TacoEventType.ECLIPSE)
            return ToTimeFormat((int)m_CurBonusValue);
        else
            return ToTimeFormat(0);
	}

	/// <summary>
	/// Also calls GreenLightToDisplay, which can consume the one-shot m_IgnoreSafeZones override.
	/// </summary>
	public bool IsJarronesBeingDisplayed()
	{
		return m_EventManagerCurState == EventManagerState.PRESELECTION && GreenLightToDisplay();
	}

	public bool IsProccesingAnEvent()
	{
		return m_ProcessingEvent;
	}
	
	public bool IsOnEclipse()
	{
		return m_EventManagerCurState == EventManagerState.ONEVENT && m_CurEventType == TacoEventType.ECLIPSE;
	}

	#endregion
	#region EVENT SEED SELECTION 

	/// <summary>
	/// Decides between a positive and a negative event using the streak threshold, then updates the
	/// streak index.
	/// </summary>
	private void ChooseEvent()
	{
		if (m_FORCEEVENT)
		{
			m_CurEventType = m_FORCEDEVENT;
			return;
		}

		// Random.Range(0, 101) yields 0 to 100 inclusive; with a threshold of 60, rolls 0–60 (61
		// of 101 outcomes) give a positive event.
		int _roulette = UnityEngine.Random.Range(0, 100 + 1);
		if (_roulette <= m_GoodLuckChances[m_GoodLuckChanceIDx])
		{
			ChoosePositiveEvent();
			// For example, with six thresholds a positive event at index 5 moves to 6, equal to
			// Length, and wraps to 1.
			m_GoodLuckChanceIDx++;

			// Means it is the last position of the array, in advance , should be on the first position of the array
			if (m_GoodLuckChanceIDx == m_GoodLuckChances.Length)
				m_GoodLuckChanceIDx = 1;
		}
		else
		{
			ChooseNegativeEvent();
			// A negative event restarts the streak at 1, not 0.
			m_GoodLuckChanceIDx = 1;
		}
	}

	/// <summary>
	/// Fixes and saves the bonus now, so the value shown in the popup and the one applied later
	/// match, even across a restart.
	/// </summary>
	private void ChooseAndSaveBonus()
	{
        switch (m_CurEventType)
        {
            case TacoEventType.MUCHOTACO:
                m_RandomMuchoTacoMult = m_MuchoTacoMultipliers[Choose(m_MuchoTacoMultiProbs)];
                m_CurBonusValue = m_RandomMuchoTacoMult;
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.CHILI_COINS:
                m_CurBonusValue = m_ChiliCoinsAmounts[Choose(m_ChiliCoinsProbs)];
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.GOURMET:
                    m_CurBonusValue = m_gourmetExtraHappiness;
                    SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.RAINING_TACOS:
                // For location-based events the bonus holds an ID rather than an amount.
                m_CurBonusValue = CityBuilder.Instance.GetRandomRestaurantID();
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.BANDIDO_1:
                m_CurBonusValue = Inventory.Instance.GetRandomIngredientID();
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.ACCIDENTE:
                m_CurBonusValue = CityBuilder.Instance.GetRandomRestaurantIDForAccidentEvent();
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.TACO_TAXES:
                m_CurBonusValue = m_Taxes[Choose(m_TaxesProbs)];
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.BANDIDO_2:
                m_CurBonusValue = m_Bandido2Percentage[Choose(m_Bandido2Probs)];
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.ECLIPSE:
                m_CurBonusValue = m_EclipseDuration[Choose(m_EclipseProbs)];
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.TACOTAPPER:
                m_CurBonusValue = m_TacoTapperTime;
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            case TacoEventType.MULTIPINATAS:
                m_CurBonusValue = m_PinatasAmount;
                SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// Choose returns a position in the temp weights; that position maps to the enum value in
	/// m_PositiveIdxs.
	/// </summary>
	private void ChoosePositiveEvent()
    { 
    	CalculatePositiveProbs();
        int _roulette = Choose(m_TempPositiveProbs);
        m_CurEventType = (TacoEventType)m_PositiveIdxs[_roulette];
    }

	/// <summary>
	/// Linear scan of m_PositiveIdxs; any type not listed there, including NONE, counts as
	/// negative.
	/// </summary>
	private bool ItsAPositiveEvent( TacoEventType _type)
    { 
		for(int i = 0; i < m_PositiveIdxs.Length; i ++)
		{
			if(m_PositiveIdxs[i] == (int)_type)
				return true;
		}
		return false;
	}

   	private void ChooseNegativeEvent() 
    {
    	CalculateNegativeProbs();
        int _roulette = Choose(m_TempNegativeProbs);
        m_CurEventType = (TacoEventType)m_NegativeIdxs[_roulette];
    }

	/// <summary>
	/// Slot order must match m_PositiveIdxs; a slot is zeroed when its event cannot happen now or
	/// was just ignored.
	/// </summary>
	private void CalculatePositiveProbs()
    {
        m_TempPositiveProbs[0] = NotIgnored(TacoEventType.MUCHOTACO) ? m_PositiveProbs[0] : 0;

        // CHILI_COINS is excluded once today's premium coin total reaches the daily maximum.
        if (GameData.Instance.m_PremiumCoinThisDay >= GameData.Instance.MaxChilicoinPerDay || !NotIgnored(TacoEventType.CHILI_COINS))
            m_TempPositiveProbs[1] = 0;
        else
            m_TempPositiveProbs[1] = m_PositiveProbs[1];

        m_TempPositiveProbs[2] = NotIgnored(TacoEventType.FIESTA) ? m_PositiveProbs[2] : 0;

        m_TempPositiveProbs[3] = EnoughRestaurants(1) && TutorialManager.Instance.ChefsUnlocked() && NotIgnored(TacoEventType.GOURMET) ? m_PositiveProbs[3] : 0;

        m_TempPositiveProbs[4] = EnoughRestaurants(1) && NotIgnored(TacoEventType.RAINING_TACOS) ? m_PositiveProbs[4] : 0;
		
		m_TempPositiveProbs[5] = !GameData.Instance.AutoTapActive && NotIgnored(TacoEventType.TACOTAPPER)?  m_PositiveProbs[5] : 0;
		
		m_TempPositiveProbs[6] = (TutorialManager.Instance.CanGivePinatas() && NotIgnored(TacoEventType.MULTIPINATAS) && !GameData.Instance.TalismanPinataActive) ? m_PositiveProbs[6] : 0;

        // The ignored type applies to one roll only and is cleared here.
        m_IgnoredEventType = TacoEventType.NONE;
    }

    /// <summary>
    /// Same scheme as CalculatePositiveProbs, with slots in m_NegativeIdxs order.
    /// </summary>
    private void CalculateNegativeProbs()
    {
        m_TempNegativeProbs[0] = NotIgnored(TacoEventType.ECLIPSE) ? m_NegativeProbs[0] : 0;
        m_TempNegativeProbs[1] = Inventory.Instance.ThereAreIngredientsOnInventory() && NotIgnored(TacoEventType.BANDIDO_1) ? m_NegativeProbs[1] : 0;
        m_TempNegativeProbs[2] = CityBuilder.Instance.CheckAccidentRequirements() && NotIgnored(TacoEventType.ACCIDENTE) ? m_NegativeProbs[2] : 0;
        m_TempNegativeProbs[3] = NotIgnored(TacoEventType.TACO_TAXES) ? m_NegativeProbs[3] : 0;
        m_TempNegativeProbs[4] = EnoughRestaurants(1) && NotIgnored(TacoEventType.BANDIDO_2) ? m_NegativeProbs[4] : 0;

        // Cleared here too, so whichever roll runs next consumes the ignore.
        m_IgnoredEventType = TacoEventType.NONE;
    }

    private bool NotIgnored(TacoEventType _type)
    {
        return !(m_IgnoredEventType == _type);
    }

    private bool EnoughRestaurants(int _min)
    {
        return CityBuilder.Instance.m_RestaurantCount >= _min;
    }

	public void SetGoodLuckChance(int _value)
	{
		m_GoodLuckChanceIDx = _value;
	}

	#endregion
	#region OVERLAYING INFO	

    /// <summary>
    /// Returns true only when fiesta, popup and overlay safe zones all allow it, unless the
    /// one-shot ignore flag is set.
    /// </summary>
    private bool GreenLightToDisplay()
    {
        if (DEBUGIGNORE)
            return false;

        if (m_IgnoreSafeZones)
        {
            // Cleared on first read, so only the first check after IgnoreEvent skips the safe-zone
            // tests.
            m_IgnoreSafeZones = false;
            return true; // ignore all safe zone logic
        }

		return  GameData.Instance.IsFiestaSafeZone() 	&&
		        GameData.Instance.IsPopupSafeZone() 	&&
		        GameData.Instance.IsOverlaySafeZone();
    }

	/// <summary>
	/// Each failed check starts a new instance of this coroutine, so at most one poll runs per
	/// m_Delay seconds per chain.
	/// </summary>
	private IEnumerator WaitForGreenLight(bool _cameFromOffline)
	{
		yield return new WaitForSeconds(m_Delay);
		if (GreenLightToDisplay())
			DisplayEvent(_cameFromOffline);
		else
			StartCoroutine(WaitForGreenLight(_cameFromOffline));
	}

	/// <summary>
	/// Decides whether this event gets the plus form, then locks input and starts the jar intro.
	/// </summary>
	private void DisplayEvent(bool _cameFromOffline = false)
	{
		m_ProcessingEvent = true;

        if (_cameFromOffline)
        {
            // On resume the saved flag has already been updated for this event, so the negation
            // restores the earlier decision.
            m_MuchaSuertePlusAuthorized = !SaveDataManager.Instance.GetMuchaSuertePlusAvailable();
        }
        else
        {
            m_MuchaSuertePlusAuthorized = false;

            // With the talisman, the saved flag alternates, so every other event is authorized.
            if(GameData.Instance.TalismanMuchaSuertePlusActive)
            {
                if (SaveDataManager.Instance.GetMuchaSuertePlusAvailable() )
                {
                    SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(false);
                    m_MuchaSuertePlusAuthorized = true;
                }
                else
                {
                    SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
                    m_MuchaSuertePlusAuthorized = false;
                }
            }
            else if (SaveDataManager.Instance.GetMuchaSuertePlusAvailable())
            {
                // Without the talisman, the first two eligible events are never authorized, the
                // third always is, and later ones depend on chance.
                int _forceCount = SaveDataManager.Instance.GetForceMuchaSuerteCount();

                switch (_forceCount)
                {
                    case 0:
                        SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
                        m_MuchaSuertePlusAuthorized = false;
                        SaveDataManager.Instance.SaveForceMuchaSuerteCount(1);
                        break;
                    case 1:
                        SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
                        m_MuchaSuertePlusAuthorized = false;
                        SaveDataManager.Instance.SaveForceMuchaSuerteCount(2);
                        break;
                    case 2:
                        SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(false);
                        m_MuchaSuertePlusAuthorized = true;
                        SaveDataManager.Instance.SaveForceMuchaSuerteCount(3);
                        break;

                    default:
                        // Random.value lies in [0, 1], so with m_ExtraMuchaSuerteProb at 0.25
                        // about one eligible event in four is authorized.
                        if (UnityEngine.Random.value < m_ExtraMuchaSuerteProb)
                        {
                            SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(false);
                            m_MuchaSuertePlusAuthorized = true;
                        }
                        break;
                }
            }
            else
            {
                // After a consumed plus event the flag is false, so the next event is never
                // authorized and re-arms it.
                SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
                m_MuchaSuertePlusAuthorized = false;
            }
        }

        GameData.Instance.LockInput(true);
        UIOverlayManager.Instance.SetUIObstruction(true);
        // Started by name, so it runs as a separate coroutine from the caller.
        StartCoroutine("DisplayEventLoading");
	}

	private IEnumerator DisplayEventLoading()
	{
		// Subtracting 1 maps the event's enum value to a zero-based icon slot, for example value 6
		// to slot 5.
		m_SpritesIndexes[0] = (int)m_CurEventType -1;
		// Decoys are drawn from the range of m_EventIcons but index m_AlternativeEventIcons, so
		// both arrays must be at least the same length.
		m_SpritesIndexes[1] = GetRandomDifferentTo(((int)m_CurEventType -1), 0, SpriteResources.Instance.m_EventIcons.Length);
		m_SpritesIndexes[2] = GetRandomDifferentTo(((int)m_CurEventType -1), 0, SpriteResources.Instance.m_EventIcons.Length);
				
		JarronManager.Instance.AssignSprites(SpriteResources.Instance.m_AlternativeEventIcons[m_SpritesIndexes[0]],
									SpriteResources.Instance.m_AlternativeEventIcons[m_SpritesIndexes[1]],
									SpriteResources.Instance.m_AlternativeEventIcons[m_SpritesIndexes[2]] );
		
		AudioManager.Instance.PlayMusic(AudioManager.MusicID.MuchaSuerteIntro);
		LoadingManager.Instance.ShowPotsFade(true, 1f, m_MuchaSuertePlusAuthorized);
		
		// Input stays locked for the full 3 seconds of this intro.
		yield return new WaitForSeconds(1f);
		PopUpManager.Instance.ProcessIntruderPopups();
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		TutorialManager.Instance.DisplaySpace(true);
		JarronManager.Instance.ResetValues();
		yield return new WaitForSeconds(2f);
		GameData.Instance.LockInput(false);
	}

	/// <summary>
	/// Builds the bonus text for the result popup; types not listed return an empty string.
	/// </summary>
	public string GetBonusContent(TacoEventType _type)
	{
		switch (_type)
		{
			case TacoEventType.MUCHOTACO: 		return GetInlineStr(InlineGraphID.TPSTACO) + "x" + m_CurBonusValue.ToString("F0");
			case TacoEventType.CHILI_COINS: 	return GetInlineStr(InlineGraphID.CHILICOIN) + GetStringColorized(m_CurBonusValue.ToString("F0"), NorberiaColor.YELLOW);
			case TacoEventType.FIESTA: 			return GetInlineStr(InlineGraphID.SUNTACO) + "x" + FiestaManager.Instance.GetFiestaMultiplier(FiestaType.Fiesta3);
            case TacoEventType.GOURMET: 		return GetInlineStr(InlineGraphID.HAPPY_2) + GetStringColorized("+" + m_CurBonusValue.ToString("F0"), NorberiaColor.PINK);
			// The fraction is shown as a percent, for example 0.25 becomes " -25%".
			case TacoEventType.TACO_TAXES: 		return GetInlineStr(InlineGraphID.EARNINGS) + GetStringColorized(" -" + (m_CurBonusValue * 100).ToString() + "%", NorberiaColor.RED);
            case TacoEventType.ECLIPSE: 		return GetInlineStr(InlineGraphID.SUNTACO) + GetStringColorized(" -50%", NorberiaColor.RED);
			case TacoEventType.BANDIDO_2: 		return GetInlineStr(InlineGraphID.TACO) + GetStringColorized((" -" + (m_CurBonusValue * 100)).ToString() + "%", NorberiaColor.RED);
			// Shows half the current stock of the saved ingredient, rounded down, for example 7
			// becomes -3.
			case TacoEventType.BANDIDO_1: 		return LanguageData.Instance.GetInfo("Ingredients", ((int)m_CurBonusValue).ToString()) + GetStringColorized(" -" + Mathf.FloorToInt((Inventory.Instance.GetIngredientAmount((int)m_CurBonusValue) / 2f)).ToString(), NorberiaColor.RED);
			case TacoEventType.MULTIPINATAS: 	return GetInlineStr(InlineGraphID.PINATA_1) + m_PinatasAmount;
			default: return string.Empty;
		}
	}

	/// <summary>
	/// True only for MUCHOTACO, CHILI_COINS and FIESTA.
	/// </summary>
	private bool NeedsBonusHolder(TacoEventType _type)
	{
		return _type == TacoEventType.MUCHOTACO || _type == TacoEventType.CHILI_COINS || _type == TacoEventType.FIESTA;
	}

	#endregion
	#region EVENT PROCCESS

	/// <summary>
	/// Zeroing the bonus makes the next EventTick end a running tapper event.
	/// </summary>
	public void TryStopTacoTapperEvent()
	{
		if(m_CurEventType == TacoEventType.TACOTAPPER)
		{
			m_CurBonusValue = 0;
		}
	}

	/// <summary>
	/// Acts only in PRESELECTION and only when JarronManager reports the jar has turned enough;
	/// then it moves to SELECTED and plays the results.
	/// </summary>
	public void TacoCompleted()  // Single jarron handler pressed
	{
		if (m_EventManagerCurState == EventManagerState.PRESELECTION && JarronManager.Instance.CalculateRotations())
		{
			AudioManager.Instance.PlaySFXSpecific(SFXID.JarronBreak0);
			TransitionTo(EventManagerState.SELECTED);
			StartCoroutine(DisplayEventResults(false));
		}
	}

	/// <summary>
	/// Skips the shown event and rolls a replacement at once without the safe-zone wait.
	/// </summary>
	public void IgnoreEvent()
	{
		m_IgnoredEventType = m_CurEventType;
		m_CurEventType = TacoEventType.NONE;
		// Runs first so the replacement countdown is saved; the zero set next exists only in
		// memory.
		TransitionTo(EventManagerState.LOADINGDATA);
		
		// With 0 remaining, the next WAITING tick goes to PRESELECTION.
		m_RemainingCountTime = 0;
		m_IgnoreSafeZones = true;

		UIOverlayManager.Instance.SetUIObstruction(true);
	}

	/// <summary>
	/// Applies the current event; _altered, set when applied through a video ad, doubles rewards
	/// and skips the negative effects.
	/// </summary>
	public void ApplyEvent(bool _altered)
	{
		switch (m_CurEventType)
		{
			case TacoEventType.MUCHOTACO:
                // The bonus is re-read from save so a restart between roll and apply uses the same
                // value.
                m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                if (_altered) m_CurBonusValue *= 2;
				ManagerFX.Instance.PlayFX(SpecialFX.MUCHO_TACO, 0);
				AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
				// At least one unit of production is used, for example base 0 and multiplier 3
				// gives 3 tacos; base 50, multiplier 3 and altered gives 300.
				GameData.Instance.AddTacos(Math.Max(1, TacoManager.Instance.GetSlideBaseProduction()) * m_CurBonusValue);
				break;
			case TacoEventType.CHILI_COINS:
                m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                if (_altered) m_CurBonusValue *= 2;
				GameData.Instance.AddPremiumCoins((int)m_CurBonusValue);
				break;
			case TacoEventType.FIESTA:
				
				if (_altered)
					FiestaManager.Instance.StartFiesta(FiestaType.Fiesta3D);
				else
					FiestaManager.Instance.StartFiesta(FiestaType.Fiesta3);
				break;
            case TacoEventType.GOURMET:
                
                if (_altered)
                    CityBuilder.Instance.ApplyGourmetFunctionality((int)m_CurBonusValue * 2);
                else
                    CityBuilder.Instance.ApplyGourmetFunctionality((int)m_CurBonusValue);
                break;
            case TacoEventType.RAINING_TACOS:
                TacoDropManager.Instance.ActivateEvent((int)m_CurBonusValue, _altered);
                UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo((int)m_CurBonusValue);
                UIDisplayController.Instance.DisplayCity(false);
				ManagerFX.Instance.PlayFX(SpecialFX.RAINING_TACOS, (int)m_CurBonusValue);
                break;
            case TacoEventType.BANDIDO_1:
                if (_altered)
                {
                }
                else
                {
                    m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                    Inventory.Instance.StealIngredientFromInventory((int)m_CurBonusValue);
                }
                break;
            case TacoEventType.ACCIDENTE:
                if (_altered)
                {
					// The altered path leaves no penalty; TransitionTo(LOADINGDATA) below clears
					// the type anyway.
					m_CurEventType = TacoEventType.NONE;
                }
                else
                {
                    m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                    CityBuilder.Instance.TryDowngradeRestaurant((int)m_CurBonusValue);
                    CityBuilder.Instance.UpdateAccidenteProbsFor((int)m_CurBonusValue);
                    UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo((int)m_CurBonusValue);
                    UIDisplayController.Instance.DisplayCity(false);
                }
                break;
			case TacoEventType.BANDIDO_2:
                if (_altered)
                {
                }
                else
                {
                    m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                    GameData.Instance.RemoveTacoPercentage(m_CurBonusValue);
                }
                break;
            case TacoEventType.TACO_TAXES:
                if (_altered)
                {
                }
                else
                {
                    m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                    CityBuilder.Instance.RemovePartialStorage(m_CurBonusValue);
                }
                break;
            case TacoEventType.ECLIPSE:
                if (_altered)
                {
                }
                else
                {
                    // A non-altered eclipse stays running: it enters ONEVENT and returns, keeping
                    // the type for EventTick.
                    TacoPeopleManager.Instance.MakeBarbaEclipse();
                    TacoManager.Instance.m_BGController.TrySetEffectBegin(false);
                    TransitionTo(EventManagerState.ONEVENT);
                    return;
                }
                break;
			case TacoEventType.TACOTAPPER:
				if (_altered)
				{
					// The non-altered duration was already saved by ChooseAndSaveBonus.
					m_CurBonusValue = m_TacoTapperTime *2;
					SaveDataManager.Instance.SaveEventCalculatedBonus(m_CurBonusValue);
				}
				GameData.Instance.AlteredInput = true;
				switch(GameData.Instance.TacoTapStatus)
				{
					case 0:
						m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_1);
						TacoPeopleManager.Instance.MakeTutorial(5);
						ManagerFX.Instance.PlayFX(SpecialFX.TACO_TAPPER, 0);
						AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
						break;
					case 1:
						m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_2);
						ManagerFX.Instance.PlayFX(SpecialFX.TACO_TAPPER, 0);
						AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
						break;
					case 2:
						m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_3);
						ManagerFX.Instance.PlayFX(SpecialFX.TACO_TAPPER, 0);
						AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
						break;
					case 3:
						m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_4);
						ManagerFX.Instance.PlayFX(SpecialFX.AUTO_TAPPER, 0);
						AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
						break;
				}
                // Every tapper event returns after entering ONEVENT, so it skips the reset below.
                TransitionTo(EventManagerState.ONEVENT);
                return;
			case TacoEventType.MULTIPINATAS:
				if(_altered)
					m_CurBonusValue = m_PinatasAmount *2;
				PinataManager.Instance.StartMultiPinatas((int)m_CurBonusValue);
				ManagerFX.Instance.PlayFX(SpecialFX.PINATA_TIME, 0);
				AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
				break;
            default: break;
		}

		TransitionTo(EventManagerState.LOADINGDATA); // Also sets curreventtype to none
	}

	#endregion
	#region VIDEO ADS

	/// <summary>
	/// Mutes audio, then shows a rewarded ad; each outcome the listener handles unmutes through the
	/// success or failure handler.
	/// </summary>
	public void TryShowVideoAd()
	{
		 AudioManager.Instance.TemporaryMuteAll(true);
		 Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) 
		{
		    // A failed ad and an incomplete view both show the cancel error; only a completed view
		    // shows the success popup.
		    if ( adState.Equals("failed") ) {
		    	VideoAdsFailed(TacoBase.ErrorType.CancelVideoAd);
		    }
		    if (adState.Equals("incentivized_result_complete") ) {
		    	VideoAdsSuccess();
		    }
		    if (adState.Equals("incentivized_result_incomplete") ) {
		        VideoAdsFailed(TacoBase.ErrorType.CancelVideoAd);
		    }
		};
		// The listener is registered before Show so no result from this display is missed.
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
		if (Heyzap.HZIncentivizedAd.IsAvailable()){
		    Heyzap.HZIncentivizedAd.Show();
		}else{
		   VideoAdsFailed(TacoBase.ErrorType.NoVideosAvailable);
		}
		
		// Starts loading the next ad whether or not one was shown.
		Heyzap.HZIncentivizedAd.Fetch();
	}

	public void VideoAdsSuccess()
    {
        AudioManager.Instance.TemporaryMuteAll(false);
        PopUpManager.Instance.DisplaySuccessPopup(TacoBase.ErrorType.SuccessVideoAdEvent);
    }

    /// <summary>
    /// Logs the activation with its positive or negative label, then applies the event in its
    /// altered form.
    /// </summary>
    public void ApplyEventByVideoAdd()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        
        eventParameters.Add(TacoBase.AnalyticParam.REWARD_TYPE.ToString(), m_CurEventType.ToString());
        if(ItsAPositiveEvent(m_CurEventType))
        	eventParameters.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "POSITIVE_AD");
        else
        	eventParameters.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "NEGATIVE_AD");

        FlurryManager.logEventWithExtraParameters("_V2_EVENT_ACTIVATED", 
			eventParameters);

        DisplayBarbacoatl(true);
        m_Popup.ClosePopup();
        ApplyEvent(true);
        // Re-arms the plus flag, so the next event goes through the availability rules in
        // DisplayEvent.
        SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
    }
    
    public void VideoAdsFailed(TacoBase.ErrorType _error)
    {
        AudioManager.Instance.TemporaryMuteAll(false);
        PopUpManager.Instance.DisplayErrorPopup(_error);
    }

	/// <summary>
	/// The short version skips the 5-second jar fade and is used when resuming a saved SELECTED
	/// state.
	/// </summary>
	private IEnumerator DisplayEventResults(bool _shortVersion)
	{
        PopUpManager.Instance.SolvePopupConflict();
		m_Popup.UpdatePanelInfo(m_CurEventType, m_CurBonusValue, ItsAPositiveEvent( m_CurEventType), m_MuchaSuertePlusAuthorized);
		if (!_shortVersion)
		{
			yield return new WaitForSeconds(3f);
			AudioManager.Instance.PlayMusicWithFade(AudioManager.MusicID.MainThemeFlutes, false, true, true);
			LoadingManager.Instance.ShowPotsFade(false, 1f, m_MuchaSuertePlusAuthorized);
			yield return new WaitForSeconds(1f);
			JarronManager.Instance.Clear();
			TutorialManager.Instance.HideSpace();
			yield return new WaitForSeconds(1f);
		}
		if (ItsAPositiveEvent( m_CurEventType))
		{
			AudioManager.Instance.LoopSFXSpecific(SFXID.ItemPrize0);
			DisplayBarbacoatl(true);
		}
		else
		{
			DisplayBarbacoatl(false);
			AudioManager.Instance.LoopSFXSpecific(SFXID.ItemPenalty0);
		}
		
		// Waits for the popup frame's own animation time before filling in the panel.
		float _delay= PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px630, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot);

		yield return new WaitForSeconds(_delay);
		
		m_Popup.DisplayPopup(true, ItsAPositiveEvent( m_CurEventType));
		// Releases the UI obstruction set before the jars appeared.
		UIOverlayManager.Instance.SetUIObstruction(false);
	}

	/// <summary>
	/// The upper bound gets +1 because int Random.Range excludes its maximum.
	/// </summary>
	public void DisplayBarbacoatl(bool _positive)
	{
		if (_positive)
			TutorialManager.Instance.m_BarbaController.DisplayBarbacoatl((BAnimID)UnityEngine.Random.Range((int)BAnimID.PARTY2, (int)BAnimID.CHAIR3 + 1));
		else
			TutorialManager.Instance.m_BarbaController.DisplayBarbacoatl((BAnimID)UnityEngine.Random.Range((int)BAnimID.NOPARTY1, (int)BAnimID.NOPARTY3 + 1));
	}
	
	/// <summary>
	/// Saves the countdown so ReleaseEventCount can resume it on the next start.
	/// </summary>
	public void ExitProtocol()
	{
		SaveDataManager.Instance.SaveEventCounterTime(m_RemainingCountTime);
	}

    public bool ItsNearActivation()
    {
        // True when one second or less remains, unless a fiesta, eclipse or altered input already
        // occupies the player.
        return m_RemainingCountTime < 2 && m_Initialized && !FiestaManager.Instance.IsOnFiesta() && !IsOnEclipse() && !GameData.Instance.AlteredInput;
    }

    #endregion
	#region SAVE & LOAD

	/// <summary>
	/// Restores the cycle from save; after a pause it runs only when a timed event was running.
	/// </summary>
	public void Initialize(bool _cameFromPause)
	{
		if (_cameFromPause && m_EventManagerCurState != EventManagerState.ONEVENT)
			return;

		m_Initialized = true;

		//Moves Chance Index back to 0 if it stayed on the offline for mroe time than 24 hours
		if (TimeManager.Instance.GetOfflineTicks() > m_MaxTicksToReset)
			m_GoodLuckChanceIDx = 0;
		else
			m_GoodLuckChanceIDx = SaveDataManager.Instance.GetEventGoodChanceIDx();

		// The saved int is cast back by enum order.
		m_ReadEventManagerState = (EventManagerState)SaveDataManager.Instance.GetEventManagerState();

		switch (m_ReadEventManagerState)
		{
			case EventManagerState.LOADINGDATA:
				StartEventCount();
				break;
			case EventManagerState.WAITING:
				ReleaseEventCount();
				break;
			// The rolled event is shown again; passing true keeps the earlier plus decision.
			case EventManagerState.PRESELECTION:
				m_CurEventType = (TacoEventType)SaveDataManager.Instance.GetActiveEvent();
                m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();

				m_EventManagerCurState = m_ReadEventManagerState;
				if (GreenLightToDisplay())
					DisplayEvent(true);
				else
					StartCoroutine(WaitForGreenLight(true));
				break;
			case EventManagerState.SELECTED:
                // The saved flag is negated to recover this event's plus decision, as in the
                // resume path of DisplayEvent.
                m_MuchaSuertePlusAuthorized = !SaveDataManager.Instance.GetMuchaSuertePlusAvailable();
                UIOverlayManager.Instance.SetUIObstruction(true);
			    m_ProcessingEvent = true;
				m_CurEventType = (TacoEventType)SaveDataManager.Instance.GetActiveEvent();
                m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
				StartCoroutine(DisplayEventResults(true));
				break;
			case EventManagerState.ONEVENT:
				m_ProcessingEvent = true;
				m_CurEventType = (TacoEventType)SaveDataManager.Instance.GetActiveEvent();
                m_CurBonusValue = SaveDataManager.Instance.GetEventBonus();
                
                int _offlineTicks = TimeManager.Instance.GetOfflineTicks();
                // Offline time counts against the event, for example 300 seconds left and 120
                // offline leave 180; 500 offline leaves 0, so the next tick ends it.
                m_CurBonusValue = Mathf.Max(m_CurBonusValue - _offlineTicks, 0);

				m_EventManagerCurState = m_ReadEventManagerState;
                // Re-enters ONEVENT, which saves the state again before the visuals are rebuilt
                // below.
                TransitionTo(EventManagerState.ONEVENT);
                switch (m_CurEventType)
                {
                    case TacoEventType.ECLIPSE:
                        TacoManager.Instance.m_BGController.TrySetEffectBegin(false);
                        TacoPeopleManager.Instance.MakeBarbaEclipse();
                        break;
					case TacoEventType.TACOTAPPER:
						GameData.Instance.AlteredInput = true;
						switch(GameData.Instance.TacoTapStatus)
						{
							case 0:
								m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_1);
								break;
							case 1:
								m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_2);
								break;
							case 2:
								m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_3);
								break;
							case 3:
								m_TacoTapperScreenCounter.Show(true, InlineGraphID.TAPPER_4);
								break;
						}
						break;
                    default: break;
                }
				break;
		}
	}

	#endregion
}

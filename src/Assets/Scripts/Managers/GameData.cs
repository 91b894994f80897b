using UnityEngine;
using System;
using System.Globalization;

// The economy (tacos, chili coins, medals, cosmic seeds, resets), the statistics counters, the bought premium items,
// and the two hubs: OnTick (every tick handler) and ExitProtocol (every save on pause).
public class GameData : TacoBase
{
	private static GameData _instance;
	public static GameData Instance { get { return _instance; } }

	#region Inspector values
	public float[]	m_PrestigeLevelsData		= { 3600f, 1f, 0f, 5f, 0.05f, 0f, 2f, 10f, 0f, 0.1f };	//open time ticks, happiness, -, levels, lucky %, -, happiness, levels, -, lucky %
	public int[]	m_LuckyChancesProbs			= { 40, 40, 20 };		//happiness, taco drops, chili drop
	public int[]	m_TacoDropProbs				= { 70, 25, 5 };
	public double[]	m_TacoDropMults				= { 10d, 50d, 200d };	//slide productions per drop
	public int[]	m_PopupLayerIDs				= { 8, 9, 10 };			//Bot, Mid, Top
	public float	m_GoodLuckChances			= 0.05f;
	public int		m_TacoDropsLucky			= 5;
	public int		m_DoubleNormalPinataCost	= 5;
	public int		m_DoubleEventCost			= 5;
	public int		m_ResetQuestCost			= 5;
	public int		MaxChilicoinPerDay			= 20;
	public double	m_ExpeditionMult			= 10d;
	public int		m_QuickDrawValue			= 6;		//swipes in one second for the quick-draw achievement
	public int		m_NewDawnMinRestForAviso	= 2;
	public int		m_MinTicksForWelcomeScreen	= 60;
	public double	m_SeedTacosUnit				= 1e9d;		//planet seeds = floor(sqrt(tacos this reset / unit))
	// Purchases always go through the store
	public bool PREMIUMDEBUG { get { return false; } }
	#endregion

	#region State
	public double	m_TacosAmount;
	public int		m_PremiumCoinAmout;
	public int		m_PremiumCoinThisDay;
	public int		m_MedalsAmount;
	public double	m_CosmicSeedAmount;
	public double	m_PlanetSeedCalculated;
	public int		m_GameResets;
	public int		m_TicksToNextDay;
	public float	m_UserDrags;

	// statistics (saved "#"-joined in this order)
	public double	m_TacosAllTime;
	public double	m_TacosThisReset;
	public double	m_SwipesAllTime;
	public double	m_SwipesThisReset;
	public int		m_DropsCollectedAllTime;
	public int		m_DropsCollectedThisReset;
	public int		m_IngrUsedAllTime;
	public int		m_IngrUsedThisReset;
	public int		m_LuckyChanceTriggered;
	public int		m_MuchaSuertesTriggered;
	public int		m_NormalPinatasOpened;
	public int		m_SuperPinatasOpened;
	public int		m_QuestsCompleted;
	public float	m_MaxBonusSalsaReached;
	public double	m_CosmicSeedsGenerated;

	public bool		m_IsLoading;
	public bool		m_CheetosFound;
	public bool		m_IsLegacy;
	public bool		m_MenuDisplayed;
	public bool		m_MoreButtonsDisplayed;
	public bool		IsIAPConnecting { get; set; }
	public bool		RestoreInProcess { get; set; }
	public bool		ValidatingPinataClick { get; set; }
	public bool		AlteredInput { get; set; }			//the Taco Tapper event makes taps count
	private bool	m_OnTick;
	private bool	m_Started;
	#endregion

	#region Premium items (saved "#"-joined in this order)
	private bool[]	m_Items = new bool[7];
	private int		m_TacoTapStatus;
	public bool TacoClonerActive				{ get { return m_Items[0]; } set { SetItem(0, value); } }
	public bool TacoTapActive					{ get { return m_Items[1]; } set { SetItem(1, value); } }
	public bool AutoTapActive					{ get { return m_Items[2]; } set { SetItem(2, value); } }
	public bool ChiliClonerActive				{ get { return m_Items[3]; } set { SetItem(3, value); } }
	public bool TalismanMuchaSuertePlusActive	{ get { return m_Items[4]; } set { SetItem(4, value); } }
	public bool TalismanPinataActive			{ get { return m_Items[5]; } set { SetItem(5, value); } }
	public bool TalismanPlanetSeedActive		{ get { return m_Items[6]; } set { SetItem(6, value); } }
	public int TacoTapStatus					{ get { return m_TacoTapStatus; } set { m_TacoTapStatus = value; SavePremiumItems(); } }

	private void SetItem(int _idx, bool _value)
	{
		m_Items[_idx] = _value;
		SavePremiumItems();
	}

	private void SavePremiumItems()
	{
		string _str = m_TacoTapStatus.ToString();
		for (int i = 0; i < m_Items.Length; i++)
			_str += "#" + (m_Items[i] ? "1" : "0");
		SaveDataManager.Instance.SavePremiumItems(_str);
	}
	#endregion

	void Awake()
	{
		_instance = this;
	}

	#region Load
	public void GetSaveData(bool _cheetosFound)
	{
		SaveDataManager _save = SaveDataManager.Instance;
		m_CheetosFound = _cheetosFound;
		m_IsLegacy = _save.GetLoyaltyEnabled();
		m_TacosAmount = _save.GetTacosAmount();
		m_PremiumCoinAmout = _save.GetPremiumCoins();
		m_MedalsAmount = _save.GetMedals();
		m_CosmicSeedAmount = _save.GetCosmicSeedsAmount();
		m_GameResets = _save.GetGameResets();

		string[] _items = _save.GetPremiumItems().Split('#');
		int.TryParse(_items[0], out m_TacoTapStatus);
		for (int i = 0; i < m_Items.Length; i++)
			m_Items[i] = i + 1 < _items.Length && _items[i + 1] == "1";

		double[] _stats = new double[15];
		string[] _parts = _save.GetStats().Split('#');
		for (int i = 0; i < _parts.Length && i < _stats.Length; i++)
			double.TryParse(_parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out _stats[i]);
		m_TacosAllTime = _stats[0];
		m_TacosThisReset = _stats[1];
		m_SwipesAllTime = _stats[2];
		m_SwipesThisReset = _stats[3];
		m_DropsCollectedAllTime = (int)_stats[4];
		m_DropsCollectedThisReset = (int)_stats[5];
		m_IngrUsedAllTime = (int)_stats[6];
		m_IngrUsedThisReset = (int)_stats[7];
		m_LuckyChanceTriggered = (int)_stats[8];
		m_MuchaSuertesTriggered = (int)_stats[9];
		m_NormalPinatasOpened = (int)_stats[10];
		m_SuperPinatasOpened = (int)_stats[11];
		m_QuestsCompleted = (int)_stats[12];
		m_MaxBonusSalsaReached = (float)_stats[13];
		m_CosmicSeedsGenerated = _stats[14];
		CalcPlanetSeeds();

		ScoreDisplay.Instance.UpdateValues(m_TacosAmount);
		ScoreDisplay.Instance.UpdateChilliAmount(m_PremiumCoinAmout);
		ScoreDisplay.Instance.UpdateMedals(m_MedalsAmount);
	}

	// after the city is built: the events resume and the offline profits go to the restaurants' storage (before the welcome screen)
	public void FakeStart()
	{
		EventManager.Instance.Initialize(m_Started);
		m_Started = true;
		CityBuilder.Instance.CalcOfflineProfits();
		UpdateCounters();
	}

	public void ResetNewDayFlags()
	{
		m_PremiumCoinThisDay = 0;
		SaveDataManager.Instance.SaveChilicoinThisDay(0);
	}

	public int GetMinTicksForWelcomScreen()
	{
		return m_MinTicksForWelcomeScreen;
	}

	// after the ritual: the city, the recipes, the tacos and this reset's counters start again; the seeds, perks, medals, relics,
	// prestige, chili coins, premium items, options and all-time counters stay; the next boot plays the intro after the reset
	public void StartNewGameAfterReset()
	{
		SaveDataManager _save = SaveDataManager.Instance;
		for (int i = 0; i < CityBuilder.Instance.m_RestaurantRefs.Length; i++)
		{
			PlayerPrefs.DeleteKey("V2_R" + i + "DATA");
			for (int s = 0; s < 3; s++)
				PlayerPrefs.DeleteKey("V2_R" + i + "SLOT" + s);
		}
		_save.SaveRestaurantCount(0);
		_save.SaveTacoLevel("1");
		// this reset's counts join the all-time ones
		m_TacosAllTime += m_TacosThisReset;
		m_SwipesAllTime += m_SwipesThisReset;
		m_DropsCollectedAllTime += m_DropsCollectedThisReset;
		m_IngrUsedAllTime += m_IngrUsedThisReset;
		m_TacosAmount = m_TacosThisReset = m_SwipesThisReset = 0d;
		m_DropsCollectedThisReset = m_IngrUsedThisReset = 0;
		_save.SaveTacosAmount(0d);
		SaveStats();
		TimeManager.Instance.UpdateTotalPlayedTime();
		_save.SaveTotalPlayedTime(TimeManager.Instance.m_TotalPlayedTime.ToString());
		_save.SavePlayedTime(TimeSpan.Zero.ToString());
		_save.SaveGameResets(m_GameResets + 1);
		_save.SaveResetStatus(0);
		TutorialManager.Instance.ResetApplyed();
		PlayerPrefs.Save();
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}
	#endregion

	#region Hubs
	// _fullTick: the tick itself (TimeManager counts it); false: the half tick between two ticks
	public void OnTick(bool _fullTick)
	{
		if (!_fullTick)
		{
			TacoManager.Instance.m_BGController.UpdateTick();
			return;
		}
		m_OnTick = true;
		CityBuilder.Instance.UpdateTickProfits();
		UIStoreManager.Instance.StoreTick();
		EventManager.Instance.EventTick();
		AvisosController.Instance.AvisosTick();
		TacoDropManager.Instance.OnTick();
		TacoStatueManager.Instance.OnTickPassed();
		PremiumStoreManager.Instance.CheckTemporaryItems();
		ScoreDisplay.Instance.UpdateRate();
		CalcPlanetSeeds();
		UpdateCounters();
		StatsManager.Instance.OnTick();
		SaveStats();
		SaveDataManager.Instance.SaveCheckoutTime(UnbiasedTime.Instance.Now());
		m_OnTick = false;
	}

	// on pause (and before a cloud save): every manager saves what it keeps in memory; the callers all pass false
	public void ExitProtocol(bool _unused)
	{
		UIStoreManager.Instance.ExitProtocol();
		QuestManager.Instance.ExitProtocol();
		EventManager.Instance.ExitProtocol();
		PremiumStoreManager.Instance.ExitProtocol();
		TacoStatueManager.Instance.TrySaveTicks();
		PinataManager.Instance.SaveTimeToNextPinata();
		SaveDataManager.Instance.SaveTacosAmount(m_TacosAmount);
		SaveDataManager.Instance.SavePremiumCoins(m_PremiumCoinAmout);
		SaveDataManager.Instance.SaveChilicoinThisDay(m_PremiumCoinThisDay);
		SaveStats();
		SaveDataManager.Instance.SaveTotalPlayedTime(TimeManager.Instance.m_TotalPlayedTime.ToString());
		SaveDataManager.Instance.SaveCheckoutTime(UnbiasedTime.Instance.Now());
		PlayerPrefs.Save();
	}

	public bool IsTickTime()
	{
		return m_OnTick;
	}
	#endregion

	#region Tacos
	public bool CanAfford(double _cost)
	{
		return m_TacosAmount >= _cost;
	}

	// _showFX: the amount flies to the bank (piggy) text
	public void AddTacos(double _amount, bool _showFX = false)
	{
		if (TacoClonerActive)
			_amount *= 2d;
		m_TacosThisReset += _amount;
		SetTacos(m_TacosAmount + _amount);
		if (_showFX)
			TPSTextManager.Instance.ActivateText(_amount, 2);
	}

	// the tacos of a finished taco (swipe, tap or auto tap: TacoManager has applied combo and eclipse); _notASwipe: a gift (debug) that counts no swipe
	public void AddSlideTacos(float _amount, bool _notASwipe)
	{
		AddTacos(_amount);
		ScoreDisplay.Instance.AddSlideTacos(TacoClonerActive ? _amount * 2d : _amount);
		if (_notASwipe)
			return;
		m_SwipesThisReset++;
		QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.DragTaco, 1);
	}

	public bool SpendTacos(double _cost, SpendType _type)
	{
		if (!CanAfford(_cost))
			return false;
		SetTacos(m_TacosAmount - _cost);
		return true;
	}

	public void RemoveTacoPercentage(float _percentage)
	{
		SetTacos(m_TacosAmount - Math.Floor(m_TacosAmount * _percentage));
	}

	private void SetTacos(double _amount)
	{
		double _prev = m_TacosAmount;
		m_TacosAmount = _amount;
		SaveDataManager.Instance.SaveTacosAmount(m_TacosAmount);
		ScoreDisplay.Instance.UpdateValues(m_TacosAmount, _prev);
	}
	#endregion

	#region Chili coins / medals
	public bool CanAffordPremium(int _cost)
	{
		return m_PremiumCoinAmout >= _cost;
	}

	// _found: coins found in the game (pinatas): the coin cloner doubles them and they count for the day's maximum;
	// _screenPos: where a collected coin flies from
	public void AddPremiumCoins(int _amount, bool _found = false, Vector2 _screenPos = default(Vector2))
	{
		if (_found)
		{
			if (ChiliClonerActive)
				_amount *= 2;
			m_PremiumCoinThisDay += _amount;
			SaveDataManager.Instance.SaveChilicoinThisDay(m_PremiumCoinThisDay);
		}
		m_PremiumCoinAmout += _amount;
		SaveDataManager.Instance.SavePremiumCoins(m_PremiumCoinAmout);
		ScoreDisplay.Instance.UpdateChilliAmount(m_PremiumCoinAmout);
		if (_screenPos != default(Vector2))
			TPSTextManager.Instance.ActivateText(_amount, 1, _screenPos);
	}

	public bool SpendPremiumCoin(int _cost)
	{
		if (!CanAffordPremium(_cost))
			return false;
		m_PremiumCoinAmout -= _cost;
		SaveDataManager.Instance.SavePremiumCoins(m_PremiumCoinAmout);
		ScoreDisplay.Instance.UpdateChilliAmount(m_PremiumCoinAmout);
		return true;
	}

	public void AddMedals(int _amount)
	{
		m_MedalsAmount += _amount;
		SaveDataManager.Instance.SaveMedals(m_MedalsAmount);
		ScoreDisplay.Instance.UpdateMedals(m_MedalsAmount);
	}
	#endregion

	#region Misc
	public void CompareMaxSalsaBonus(float _value)
	{
		m_MaxBonusSalsaReached = Mathf.Max(m_MaxBonusSalsaReached, _value);
	}

	public int GetSleepingRestaurants()
	{
		return CityBuilder.Instance.GetCurSleepingRestaurants();
	}

	// share of the recipes bought (the confetti grows with it)
	public float GetTacoProgress()
	{
		return (float)CarneManager.Instance.GetLastUnlockedCarne() / CarneManager.Instance.m_Carnes.Length;
	}

	public void LockInput(bool _locked)
	{
		InputManager.Instance.m_Locked = _locked;
	}

	public bool IsFiestaSafeZone()
	{
		return !FiestaManager.Instance.IsOnFiesta();
	}

	public bool IsPopupSafeZone()
	{
		return !PopUpManager.Instance.IsPopupActive() && !TutorialManager.Instance.IsInIntroSequece() && !TutorialManager.Instance.ItsAPopupPart();
	}

	public bool IsOverlaySafeZone()
	{
		return !m_MenuDisplayed && !ValidatingPinataClick;
	}

	private void CalcPlanetSeeds()
	{
		m_PlanetSeedCalculated = Math.Floor(Math.Sqrt(m_TacosThisReset / m_SeedTacosUnit));
	}

	// the HUD lines: tacos per second of the taco, of the city, and the tacos stored in the restaurants
	private void UpdateCounters()
	{
		ScoreDisplay.Instance.UpdateGlobalCounters(To4DFormat(ScoreDisplay.Instance.m_CurTacosPerSecond),
			To4DFormat(CityBuilder.Instance.m_CityTickProduction), To4DFormat(CityBuilder.Instance.m_CityBank));
	}

	private void SaveStats()
	{
		double[] _stats = { m_TacosAllTime, m_TacosThisReset, m_SwipesAllTime, m_SwipesThisReset, m_DropsCollectedAllTime, m_DropsCollectedThisReset,
			m_IngrUsedAllTime, m_IngrUsedThisReset, m_LuckyChanceTriggered, m_MuchaSuertesTriggered, m_NormalPinatasOpened, m_SuperPinatasOpened,
			m_QuestsCompleted, m_MaxBonusSalsaReached, m_CosmicSeedsGenerated };
		string[] _strs = new string[_stats.Length];
		for (int i = 0; i < _stats.Length; i++)
			_strs[i] = _stats[i].ToString("R", CultureInfo.InvariantCulture);
		SaveDataManager.Instance.SaveStats(string.Join("#", _strs));
	}
	#endregion
}

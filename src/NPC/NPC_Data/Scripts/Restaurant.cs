/*
 * Models one restaurant in an idle economy: its level, chef level, happiness, taco storage and
 * three bonus slots. It works out per-tick production from base TPS, level and salsa bonuses, and
 * counts an open period down in ticks until the restaurant sleeps. Each state change is copied
 * into the nested RestaurantSave and persisted through SaveDataManager as '#'-separated text, and
 * each BonusSlot serializes itself the same way. A normal cycle is WakeUp or NewDawn (apply held
 * ingredients, CalcProduction, set remaining ticks from GetMaxTicks), then repeated
 * UpdateTacoStorage and SlotsTick calls, then GoSleep when the ticks reach zero. On load,
 * SetSavedData and LoadSlotBonusSavedInfo restore fields, and ResolveOfflineProduction credits
 * what was earned while the game was closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Restaurant : TacoBase
{
    /// <summary>
    /// State of one bonus slot: whether it is unlocked, its status (Inactive, Hold or Active), the
    /// kind of content, the content ID, the bonus, the amount and an end tick. It is serialized as
    /// seven '#'-separated fields in the order unlocked#status#type#content#bonus#amount#endTick.
    /// </summary>
    [System.Serializable]
    public class BonusSlot
    {
        public bool m_IsUnlocked;

        public SlotStatus m_UseStatus;

        public int m_ContentID;

        public SlotType m_CurType;

        /// <summary>
        /// The meaning depends on the slot's phase. While held, it is a duration in ticks from
        /// CalcIngredientDuration. SetBonusSlotActive adds the current global tick, which makes it
        /// absolute. VerifyIngredientStatusAtSleepingRestaurant turns it back into a remaining
        /// count. -1 means the content has no duration.
        /// </summary>
        public int globalTickEndTime;

        public double m_Bonus;

        public int m_Amount;

        string strData;

        public BonusSlot() { }

        public void Clear()
        {
            m_UseStatus = SlotStatus.Inactive;
            m_ContentID = -1;
            m_CurType = SlotType.None;
            globalTickEndTime = -1;
            m_Bonus = -1.0f;
            m_Amount = -1;
        }

        /// <summary>
        /// Any text that does not split into exactly seven fields becomes an empty, inactive slot,
        /// and only the unlocked flag is kept from the first field. For example, "1" gives an
        /// unlocked empty slot. An empty string splits into one empty field, that parse fails, and
        /// the slot ends up locked.
        /// </summary>
        public void SetData(string value)
        {
            strData = value;
            string[] parsedInfo = strData.Split(new char[] { '#' });
            int _intValue = 0;
            float _floatValue = 0;
            if (parsedInfo.Length != 7)
            {
                if (parsedInfo.Length > 0)
                {
                    int.TryParse(parsedInfo[0], out _intValue);
                    m_IsUnlocked = _intValue == 1 ? true : false;
                }
                else
                {
                    m_IsUnlocked = false;
                }

                m_UseStatus = SlotStatus.Inactive;
                m_CurType = SlotType.None;
                m_ContentID = 0;
                m_Bonus = 0.0d;
                globalTickEndTime = -1;
                m_Amount = 0;
            }
            else
            {
                // int.TryParse writes 0 on failure, so a malformed field becomes 0 (status and
                // type cast from 0) rather than keeping an earlier value.
                int.TryParse(parsedInfo[0], out _intValue);
                m_IsUnlocked = _intValue == 1 ? true : false;
                int.TryParse(parsedInfo[1], out _intValue);
                m_UseStatus = (SlotStatus)_intValue;
                int.TryParse(parsedInfo[2], out _intValue);
                m_CurType = (SlotType)_intValue;
                int.TryParse(parsedInfo[3], out _intValue);
                m_ContentID = _intValue;
                // The bonus is read as a float and widened to double. ToString writes it with two
                // decimals ("F2"), so a save/load round trip keeps two decimals: 1.234 comes back
                // as 1.23.
                float.TryParse(parsedInfo[4], out _floatValue);
                m_Bonus = _floatValue;
                int.TryParse(parsedInfo[5], out _intValue);
                m_Amount = _intValue;
                int.TryParse(parsedInfo[6], out _intValue);
                globalTickEndTime = _intValue;
            }
        }

        public override string ToString()
        {
            // Builds the same seven-field order that SetData reads back.
            strData = m_IsUnlocked ? "1#" : "0#";
            strData += ((int)m_UseStatus).ToString() + "#";
            strData += ((int)m_CurType).ToString() + "#";
            strData += m_ContentID.ToString() + "#";
            strData += m_Bonus.ToString("F2") + "#";
            strData += m_Amount.ToString() + "#";
            strData += globalTickEndTime.ToString();
            return strData;
        }
    }

    /// <summary>
    /// Persisted per-restaurant record with five '#' fields: level, end tick, storage, chef level,
    /// chef happiness. Restaurant's setters copy values into it before each SaveRestaurantData
    /// call.
    /// </summary>
    public class RestaurantSave
    {
        public short restaurantLevel;

        public double storage;

        public bool validTime;

        public int globalTickEndTime;

        string strData;

        //Chefs
        public int chefLevel;

        public int chefHappiness;

        public RestaurantSave() { }

        /// <summary>
        /// When not awake, -1 is written for the end tick, so on load validTime is false and
        /// ResolveOfflineProduction takes its closed branch. For example, level 3, end 1200,
        /// storage 45.5, chef 2 and happiness 5 give "3#1200#45.5#2#5" when awake and
        /// "3#-1#45.5#2#5" when asleep.
        /// </summary>
        public string ToString(bool _awake)
        {
            if (_awake)
                strData = (restaurantLevel).ToString() + "#" + (globalTickEndTime).ToString() + "#" + (storage).ToString() + "#" + (chefLevel).ToString() + "#" + (chefHappiness).ToString();
            else
                strData = (restaurantLevel).ToString() + "#" + "-1" + "#" + (storage).ToString() + "#" + (chefLevel).ToString() + "#" + (chefHappiness).ToString();
            return strData;
        }

        /// <summary>
        /// Indexes fields 0 to 4 directly, so the text must contain at least five '#'-separated
        /// fields. Any end tick of 0 or more, 0 included, marks the saved time as valid.
        /// </summary>
        public void SetData(string value)
        {
            strData = value;
            string[] ParsedInfo = strData.Split(new char[] { '#' });
            Int16.TryParse(ParsedInfo[0], out restaurantLevel);
            int.TryParse(ParsedInfo[1], out globalTickEndTime);
            validTime = globalTickEndTime >= 0;
            double.TryParse(ParsedInfo[2], out storage);
            //Chefs
            int.TryParse(ParsedInfo[3], out chefLevel);
            int.TryParse(ParsedInfo[4], out chefHappiness);
        }

        /// <summary>
        /// No bounds check here. LevelUpRestaurant and DowngradeRestaurant check the
        /// 1..MAX_RESTAURANT_LEVEL range before calling it.
        /// </summary>
        public short UpdateRestaurantLevel(bool _addition)
        {
            if (_addition) { restaurantLevel++; } else { restaurantLevel--; };
            return restaurantLevel;
        }
    }

    /// <summary>
    /// Listeners receive the sky state for this restaurant (EARLY, MID, LATE, NIGHT).
    /// </summary>
    public delegate void OnStateChange(LandscapeState _state);

    /// <summary>
    /// ChefLevel is clamped to MAX_CHEF_LEVEL, and LevelUpRestaurant refuses to go past
    /// MAX_RESTAURANT_LEVEL.
    /// </summary>
    public const int MAX_CHEF_LEVEL = 16;
    public const int MAX_RESTAURANT_LEVEL = 256;

	#region  CONTADORES RELIQUIAS
	/// <summary>
	/// Relic effect values. The SetRelic* setters fill them when a relic is applied, and
	/// RemoveItemInSlot sets them back to zero.
	/// </summary>
	float m_RelicProdExtra;
	float m_RelicProdBonus;
	float m_RelicOTExtra;
	float m_RelicOTBonus;
	float m_RelicGoodLuckChances;
	float m_HappinessBonus;
	float m_CoinsBonus;
	float m_TacosBonus;

	/// <summary>
	/// The flag is true whenever m_RelicFixedOT is positive. GetMaxTicks then returns that fixed
	/// count and ignores every other open-time bonus.
	/// </summary>
	bool m_RelicUseFixedOT;
	int m_RelicFixedOT;

	int m_RelicMinHappyBonus;

	/// <summary>
	/// When enabled, the percentage is the fraction of each tick's production sent straight to the
	/// global taco total instead of into storage.
	/// </summary>
	bool m_RelicDirectTPSPermission;
	float m_RelicDirectTPSPercentage;

	int m_PerkMinHappiness;

    /// <summary>
    /// Starts true. Only a NoLuckyChance relic with bonus 1 turns it off.
    /// </summary>
    bool m_RelicLuckyChancePermission = true;
	#endregion

    /// <summary>
    /// Integer view of the RestaurantGroup enum. The setter casts without checking the range.
    /// </summary>
    public int Group
    {
        get { return (int)m_Group; }
        set { m_Group = (RestaurantGroup)value; }
    }

    private int m_ChefLevel;
    /// <summary>
    /// The setter clamps to 1..MAX_CHEF_LEVEL (20 becomes 16, 0 becomes 1) and copies the value
    /// into the save record. It does not save, so callers follow up with SaveRestaurantData.
    /// </summary>
    public int ChefLevel
    {
        get { return m_ChefLevel; }
        set
        {
            m_ChefLevel = Mathf.Clamp(value, 1, MAX_CHEF_LEVEL);
            m_RestaurantSave.chefLevel = m_ChefLevel;
        }
    }

    private int m_CurHappiness;
    /// <summary>
    /// Until the tutorial unlocks chefs, reads return m_IgnorantHappiness (2), whatever is stored.
    /// Read-modify-write code such as "CurHappiness += 1" therefore starts from 2 in that state: a
    /// stored 5 becomes 3.
    /// </summary>
    public int CurHappiness
    {
        get { if (TutorialManager.Instance.ChefsUnlocked()) { return m_CurHappiness; } else { return m_IgnorantHappiness; }; }
        set
        {
            // The setter clamps between MinHappiness and MaxHappiness, refreshes the controller
            // and raises the tutorial's zero-happiness incident at 0. m_Controller must be
            // assigned before any happiness change.
            m_CurHappiness = Mathf.Clamp(value, MinHappiness, MaxHappiness);
            m_RestaurantSave.chefHappiness = m_CurHappiness;
            m_Controller.RefreshHappiness();
            if (m_CurHappiness == 0)
            {
                TutorialManager.Instance.m_TUTOZeroEnergy.IncidentCheck(TUTOBase.Incident.NoHappiness, 0);
            }
        }
    }
    /// <summary>
    /// Sum of the perk minimum, the PermHappy relic bonus and the prestige minimum. Together they
    /// form the floor that the CurHappiness setter clamps to.
    /// </summary>
    public int MinHappiness
    {
        get
        { return PerkManager.Instance.GetChefHappiness + m_RelicMinHappyBonus + PrestigeMinHappiness; }
    }
	public int PrestigeMinHappiness {
		get {
			return GetPrestigeMinHappiness();
		}
	}
	/// <summary>
	/// Prestige above 1 adds table entry 1 and prestige above 6 adds table entry 6, each truncated
	/// to int. Prestige 7 gets both and prestige 2 gets only the first.
	/// </summary>
	int GetPrestigeMinHappiness() {
		return (m_PrestigeLevel > 1 ? (int)GameData.Instance.m_PrestigeLevelsData[1] : 0) + (m_PrestigeLevel > 6 ? (int)GameData.Instance.m_PrestigeLevelsData[6] : 0);
	}
	/// <summary>
	/// Base happiness (4) plus chef level, so chef level 3 allows up to 7.
	/// </summary>
	public int MaxHappiness
    {
        get { return m_BaseHappiness + ChefLevel; }
    }

    /// <summary>
    /// Combined prestige and chef relic additions, added to the base open time in GetMaxTicks.
    /// </summary>
    private int RelicBonusOT
    { get { return m_RelicBonusOTPerPrestige + m_RelicBonusOTPerChef; } }

	public bool GetRelicLuckyChancePermission(){
		return m_RelicLuckyChancePermission;
	}

    /// <summary>
    /// The setter copies the value into the save record, where ResolveOfflineProduction later reads
    /// it back through IsValidSaveTime.
    /// </summary>
    private int GlobalTickEndTime
    {
        get { return m_GlobalTickEndTime; }
        set
        {
            m_GlobalTickEndTime = value;
            m_RestaurantSave.globalTickEndTime = m_GlobalTickEndTime;
        }
    }
    /// <summary>
    /// With the neighbor perk, adds the raw m_BaseTPS of the restaurant at index m_ID-1 in
    /// CityBuilder; restaurant 0 gets nothing extra. The neighbor's field is read directly, so
    /// neighbor bonuses do not chain along the row.
    /// </summary>
    public double BaseTPS
    {
        get
        {
            if (PerkManager.Instance.GetNeighborBonus)
            {
                return m_BaseTPS + GetNeighborTPS();
            }
            else
            {
                return m_BaseTPS;
            }
        }
    }

    /// <summary>
    /// Called once per production tick from UpdateTacoStorage. The count never drops below zero. At
    /// zero the restaurant sleeps and its ingredient slots are settled; otherwise the sky state is
    /// refreshed and the info panel updates only while this restaurant's city canvas is visible.
    /// </summary>
    public void OnTick()
    {
        m_RemainingTicks = Mathf.Max(0, m_RemainingTicks - 1);
        m_RemainingAwakeTime.SetValuesFromTicks(m_RemainingTicks);
        if (m_RemainingTicks == 0) //You're done! Go Sleep...
        {
            GoSleep();
            m_Controller.UpdateInfo(false);
            m_Controller.UpdateVisuals();
            VerifyIngredientStatusAtSleepingRestaurant();
        }
        else
        {
            RefreshSkyTime();

			if(UIDisplayController.Instance.m_CityInfoCanvases[m_ID].enabled)
				m_Controller.UpdateInfo(true);
        }
    }

    /// <summary>
    /// Runs only while awake. It returns true when a timed ingredient ran out during this call, so
    /// the caller can refresh the shown flavor. Expired slots have their bonus removed, are cleared
    /// and get a countdown of 0. Live ones get their countdown recomputed.
    /// </summary>
    public bool SlotsTick()
    {
        if (m_IsAwake)
        {
            bool chngTFlavor = false;
            bool finishedIngrCheck = false;
            int countActives = 0;
            for (int i = 0; i < m_BonusSlots.Length; i++)
            {
                if (m_BonusSlots[i].m_IsUnlocked && m_BonusSlots[i].m_UseStatus == SlotStatus.Active) //That slot has something AND it is active
                {
                    if (Inventory.Instance.IsAnItemWithDuration(m_BonusSlots[i].m_ContentID, m_BonusSlots[i].m_CurType))
                    {
                        if (TimeManager.Instance.IsTickPassed(m_BonusSlots[i].globalTickEndTime)) //Ingredient finished! remove its bonus...
                        {
                            finishedIngrCheck = true;
                            RemoveItemInSlot(i);
                            ClearSlot(i);
                            m_RemainingTicksPerSlot[i] = 0;
                            chngTFlavor = true;
                            if (m_Barrel != null)
                                m_Barrel.UpdateBalloons();
                        }
                        else
                        {
                            countActives += 1;
							// The remaining count is absolute end minus now: end 1500 at global
							// tick 1460 gives 40.
							m_RemainingTicksPerSlot[i] = (m_BonusSlots[i].globalTickEndTime - TimeManager.Instance.GetGlobalTick());
                        }
                    }
                    else
                    {
                        // -1 marks an active slot whose content has no duration, so there is no
                        // countdown to show.
                        m_RemainingTicksPerSlot[i] = -1;
                    }
                }
                else if (m_BonusSlots[i].m_IsUnlocked) { continue; } //That slot is empty...
            }
            // The notice is raised only when something expired in this pass and no timed
            // ingredient in any slot is still running.
            if (finishedIngrCheck && countActives == 0) { AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.FinishedIngredient, m_ID); };
            return chngTFlavor;
        }
        else
        {
            return false;
        }
    }

	public Restaurant(){ }

    /// <summary>
    /// Growth base per level for GetLevelUpCost.
    /// </summary>
    private double m_CostFactor = 1.15f; //Factor de costo en funcion exponencial

	/// <summary>
	/// Length 3 must match m_IngredientOfflineTimes, m_IngredientBonuses and
	/// m_RemainingTicksPerSlot, which are all indexed by the same slot number.
	/// </summary>
	public BonusSlot[] m_BonusSlots = new BonusSlot[3];

    private int m_BaseHappiness = 4;
    /// <summary>
    /// The offline multiplier is happiness times this factor: happiness 6 gives 0.3.
    /// </summary>
    private float m_OfflineFactor = 0.05f; //5% de produccion de CHEFLEVEL por hora (fuera de linea)

    /// <summary>
    /// Happiness reported by CurHappiness while chefs are still locked by the tutorial.
    /// </summary>
    int m_IgnorantHappiness = 2;

    public BarrelObject m_Barrel;

    #region Variables regarding Slots
    /// <summary>
    /// Per-slot scratch values filled by CalcOfflineProfits and ReloadSlotRemainingTicks.
    /// </summary>
    private int[] m_IngredientOfflineTimes = new int[3];
    private double[] m_IngredientBonuses = new double[3];
    /// <summary>
    /// Remaining ticks per slot: 0 when empty or expired, -1 for an active slot without duration.
    /// </summary>
    public int[] m_RemainingTicksPerSlot = new int[3];
    #endregion

    #region Variables regarding Relics
    /// <summary>
    /// -1 means no relic visual. HAS_RESTAURANT_RELIC tests the restaurant ID against this.
    /// </summary>
    public int m_RelicRestaurantID = -1;
    public int m_RelicBotargaID = -1;
    #endregion

    RestaurantGroup m_Group;

    #region Tick Time & Production Variables
    public double m_BaseTPS;
	public double m_BonusTPS;
	public double m_ExtraTPS;
    public double m_SalsaTPSBonus;
    public double m_BasePrice;
    public int m_BaseOpenTime;
    public int m_RelicBonusOTPerPrestige;
    public int m_RelicBonusOTPerChef;
    public int m_RelicMultiplierOT;
	public int m_PerkBonusOT;
	public int m_PerkMultiplierOT;
    public int m_SalsaOTBonus;

    /// <summary>
    /// Indexed by slot number in GetSlotCost, unless prestige makes that slot free.
    /// </summary>
    public int[] m_SlotPrices;

    /// <summary>
    /// Running sum of ticks times bonus built by CalcOfflineProfits.
    /// </summary>
    double m_Sumatory;
    public double m_OfflineProduction;
    int m_OfflineTime;
    int m_IndexBiggestTime;
    /// <summary>
    /// Copied from the save record's validTime. False means the restaurant was saved while asleep.
    /// </summary>
    bool IsValidSaveTime;
    int m_GlobalTickEndTime;

    /// <summary>
    /// Kept equal to m_RestaurantSave.restaurantLevel by going through UpdateRestaurantLevel.
    /// </summary>
    public short m_RestaurantLevel;
    public double m_TacoStorage;

    /// <summary>
    /// Per-tick output set only by CalcProduction. It must be recomputed after any change to level,
    /// TPS or salsa bonus.
    /// </summary>
    double m_Production;
	double m_TempProfits;

    [SerializeField]
    int m_RemainingTicks;
    #endregion

    public int m_ID;
    public bool m_IsAwake;
    /// <summary>
    /// Set for the duration of WakeUp so that calls made from inside it cannot start a second wake.
    /// </summary>
    bool m_IsBeingAwaken = false;

    public bool m_IncompleteTick;
    public bool m_ForSale;
    /// <summary>
    /// Blocks DrainStorage for one second after a drain.
    /// </summary>
    bool m_DrainCooldown;

    public RestaurantSave m_RestaurantSave = new RestaurantSave();

    public TimeInternal m_RemainingAwakeTime = new TimeInternal();

    [HideInInspector]
    public VisualRestaurantController m_Controller;

	int m_PrestigeLevel;

    /// <summary>
    /// Raised without a null check, so a listener must be subscribed before RefreshSkyTime,
    /// NewDawn, GoSleep or ResolveOfflineProduction run.
    /// </summary>
    public event OnStateChange EV_StateChange;

	/// <summary>
	/// Prestige is stored in PlayerPrefs under a per-restaurant key; restaurant 3 uses
	/// "V2_R3PRESTIGE". A missing key is created with 0.
	/// </summary>
	public void ReadPrestigeData(){
		if (PlayerPrefs.HasKey("V2_R" + m_ID.ToString() + "PRESTIGE")) {
			m_PrestigeLevel = PlayerPrefs.GetInt ("V2_R" + m_ID.ToString () + "PRESTIGE");
		} else {
			PlayerPrefs.SetInt ("V2_R" + m_ID.ToString () + "PRESTIGE", 0);
			m_PrestigeLevel = 0;
		}
        m_Controller.UpdateVisuals ();
	}

    /// <summary>
    /// The late test comes first, so a count below both thresholds reports LATE. Counts above the
    /// mid threshold raise nothing and leave the EARLY state set by NewDawn.
    /// </summary>
    void RefreshSkyTime()
    {
		if( m_RemainingTicks < CityBuilder.Instance.m_TickForLateTime ){
			EV_StateChange( LandscapeState.LATE );
		}else if( m_RemainingTicks < CityBuilder.Instance.m_TickForMidTime ){
			EV_StateChange( LandscapeState.MID );
		}
    }

    /// <summary>
    /// Ratio capped at 1, and 0 for a zero divisor: 30/120 gives 0.25 and 200/120 gives 1.
    /// </summary>
    float GetProportionTo(int _dividend, int _divisor)
    {
        if (_divisor == 0) { return 0.0f; }
        return Mathf.Min((float)_dividend / (float)_divisor, 1.0f);
    }

    #region Functions related with WAKING/SLEEP/STARTING DAY

    /// <summary>
    /// fullTime starts a new open period through NewDawn, with a sound and a crowd celebration.
    /// Otherwise it resumes with m_RemainingTicks already set, as ResolveOfflineProduction does. In
    /// that branch the remaining tick count itself is written as the end tick.
    /// </summary>
    public void WakeUp( bool fullTime, bool _newlyAcquired = false )
    {
        // Returns at once when already awake or mid-wake, so repeated requests change nothing.
        if (m_IsBeingAwaken || m_IsAwake)
        {
            return;
        }

        m_IsBeingAwaken = true;
        if( fullTime ){
            NewDawn( _newlyAcquired, true );
			if( !_newlyAcquired ){
				AudioManager.Instance.PlaySFXFromGroup(SFXGroups.RestaurantWakeUp);
			}else{
				AudioManager.Instance.PlaySFXFromGroup( SFXGroups.RestaurantBuy );
			}
			CrowdManager.Instance.TryMakeCelebrationAt( m_ID );
		}else{
            GlobalTickEndTime = m_RemainingTicks;
            SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(true));
            RefreshSkyTime();
            CityBuilder.Instance.ApplyForNotifications(m_ID);
            m_IsAwake = true;
            m_Controller.UpdateInfo( false );
            m_Controller.UpdateVisuals();
        }
		AvisosController.Instance.TryUnsuscribeAviso( AvisosController.AvisoID.SleepRest );
        m_IsBeingAwaken = false;
    }

    /// <summary>
    /// Order matters. The lucky chance may change happiness first. Held ingredients are applied
    /// while m_IsAwake is still false, so time ingredients go into m_SalsaOTBonus and are counted
    /// by GetMaxTicks. Production is computed after the salsa bonuses are in. Storage is drained
    /// before the save.
    /// </summary>
    public void NewDawn(bool _newlyAcquired, bool _tryLuckyChance)
    {
        if(m_RelicLuckyChancePermission && !_newlyAcquired && _tryLuckyChance)    DoLuckyChance();
        SetActiveAllIngredientsInBonusSlots();
        CalcProduction();
        m_RemainingTicks = GetMaxTicks();
        // The end tick is absolute: global tick 1000 plus 240 max ticks gives 1240.
        GlobalTickEndTime = TimeManager.Instance.GetGlobalTick() + m_RemainingTicks;
        EV_StateChange(LandscapeState.EARLY);
        DrainStorage();
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(true));
        AvisosController.Instance.TryUnsuscribeAviso( AvisosController.AvisoID.OfferNewDawn );
        CityBuilder.Instance.ApplyForNotifications(m_ID);
        m_IsAwake = true;
        m_Controller.UpdateInfo(false);
        m_Controller.UpdateVisuals();
        if (m_Barrel != null)
            m_Barrel.UpdateBalloons();
        else
            Debug.Log("BARREL ES NULL: " + m_ID);
    }

    /// <summary>
    /// Sum of relic, global, prestige and perk chances, compared with Random.value in [0,1]. A sum
    /// of 1 or more always succeeds.
    /// </summary>
    public float GetLuckyChanceValue()
    { return m_RelicGoodLuckChances + GameData.Instance.m_GoodLuckChances + PrestigeLuckyChance + PerkManager.Instance.GetPerkLuckyChance; }

    /// <summary>
    /// Does nothing until the tutorial unlocks it. A failed roll costs one happiness point, clamped
    /// by MinHappiness. On success, rewards drop only if this restaurant is the map's current goal
    /// index, but the trigger counter and its achievement advance either way.
    /// </summary>
    void DoLuckyChance()
    {
        if (!TutorialManager.Instance.LuckyChanceUnlocked()) { return; };
        ManagerFX.Instance.PlayFX(SpecialFX.WAKEUP_RESTAURANT, m_ID);
        if (UnityEngine.Random.value > GetLuckyChanceValue())
        {
            CurHappiness--;
        }
        else
        {
            if(UIMapManager.Instance.m_CityCenterOnChild.GetGoalIndex() == m_ID){
                QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.ActivateLucky, 1);
                // Choose picks an index from the probability table, and indices 0 to 2 map to
                // happiness, taco and chilicoin drops.
                switch (Choose(GameData.Instance.m_LuckyChancesProbs))
                {
                    case 0:
                        ManagerFX.Instance.PlayFX(SpecialFX.LUCKY_HAPPY, m_ID);
                        TacoDropManager.Instance.DropHappiness(m_ID);
                        break;
                    case 1:
                        ManagerFX.Instance.PlayFX(SpecialFX.LUCKY_TACODROP, m_ID);
					    TacoDropManager.Instance.WakeupEvent(m_ID, GameData.Instance.m_TacoDropsLucky);
                        break;
                    case 2:
                        ManagerFX.Instance.PlayFX(SpecialFX.LUCKY_CHILIDROP, m_ID);
                        TacoDropManager.Instance.DropChilicoin(m_ID);
                        break;
                }
            }
            GameData.Instance.m_LuckyChanceTriggered = GameData.Instance.m_LuckyChanceTriggered + 1;
            AchievementManager.Instance.TryUnlockAchievement(AchievementType.ACTIVATE_LUCKY_CHANCE, GameData.Instance.m_LuckyChanceTriggered);
        }
    }

	private float PrestigeLuckyChance{
		get { return GetPrestigeLuckyChance(); }
	}
	/// <summary>
	/// Prestige above 4 adds table entry 4 and prestige above 9 adds table entry 9.
	/// </summary>
	float GetPrestigeLuckyChance(){
		return ( m_PrestigeLevel > 4?GameData.Instance.m_PrestigeLevelsData[4]:0 ) + ( m_PrestigeLevel > 9?GameData.Instance.m_PrestigeLevelsData[9]:0 );
	}

    /// <summary>
    /// Saves with ToString(false), so the stored end tick becomes -1, and subscribes the sleep
    /// notice that WakeUp later removes.
    /// </summary>
    public void GoSleep()
    {
        m_IsAwake = false;
        if (m_Barrel != null)
            m_Barrel.UpdateBalloons();

        EV_StateChange(LandscapeState.NIGHT);
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(false));
		CrowdManager.Instance.TryMakeProtestAt( m_ID );
        CityBuilder.Instance.RetreatFromNotifications(m_ID);
        AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.SleepRest, m_ID);
    }

    #endregion

    #region Functions regarding Level
    /// <summary>
    /// Returns false at the level cap. The level is saved before production is recomputed and the
    /// controller's level view refreshed.
    /// </summary>
    public bool LevelUpRestaurant()
    {
        if (m_RestaurantLevel >= MAX_RESTAURANT_LEVEL) { return false; }
        m_RestaurantLevel = m_RestaurantSave.UpdateRestaurantLevel(true);
        AchievementManager.Instance.TryUnlockAchievement((AchievementType)m_ID, m_RestaurantLevel);
        UIOverlayManager.Instance.m_isLevelUp = true;
        UIOverlayManager.Instance.m_LevelUpRestID = m_ID;
        ManagerFX.Instance.PlayFX(SpecialFX.LEVELUP_UI_RESTAURANT, 0);
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
        CalcProduction();
        m_Controller.RefreshLevel();
		QuestManager.Instance.UpdateQuestStatus( QuestManager.QuestType.LevelUpRestaurant , 1 );
        AudioManager.Instance.PlaySFXFromGroup(SFXGroups.RestaurantLevelUp);
        return true;
    }

    /// <summary>
    /// Refuses to go below level 1. Returns true after saving and recomputing production.
    /// </summary>
    public bool DowngradeRestaurant()
    {
        if (m_RestaurantLevel <= 1) { return false; }
        m_RestaurantLevel = m_RestaurantSave.UpdateRestaurantLevel(false);
        ManagerFX.Instance.PlayFX(SpecialFX.LEVELDOWN_RESTAURANT, m_ID);
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
        CalcProduction();
        m_Controller.RefreshLevel();
		return true;
    }

    #endregion

    #region Functions regarding Storage: Productivity(Salsa) and Drain (deposit)

    /// <summary>
    /// Called once per tick. It adds production to storage, minus any direct-TPS share, then
    /// advances the countdown. It returns the amount stored: with production 100 and a direct share
    /// of 0.25, 75 goes to storage and 25 to the global total.
    /// </summary>
    public double UpdateTacoStorage()
    {
		if (m_RelicDirectTPSPermission)
        {
			AddProfitsToStorage(m_Production * (1f - m_RelicDirectTPSPercentage) );
			GameData.Instance.AddTacos( m_Production * m_RelicDirectTPSPercentage, false );
            OnTick();
			return m_Production * (1f - m_RelicDirectTPSPercentage);
        }
        else
        {
            AddProfitsToStorage(m_Production);
            OnTick();
            return m_Production;
        }
    }

    /// <summary>
    /// Each addition saves the record, so storage survives between ticks.
    /// </summary>
    public void AddProfitsToStorage(double _profits)
    {
        m_TacoStorage += _profits;
        m_RestaurantSave.storage = m_TacoStorage;
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
    }

    public void AddProfitsToStorage(float _profits)
    {
        AddProfitsToStorage((double)_profits);
    }

	/// <summary>
	/// Moves all stored tacos into the global total unless the one-second cooldown is running.
	/// Empty storage releases the cooldown at once. Unlike ClearStorage, it does not call
	/// SaveRestaurantData itself; NewDawn saves right after calling it.
	/// </summary>
	public void DrainStorage()
    {
        if (m_DrainCooldown) { return; }
        m_DrainCooldown = true;

        m_TempProfits = m_TacoStorage;
        if (m_TempProfits <= 0.0f) { m_DrainCooldown = false; return; }

        //Remove stored Tacos
        GameData.Instance.AddTacos(m_TempProfits, true);
        m_TacoStorage = 0.0f;
        m_RestaurantSave.storage = m_TacoStorage;
        StartCoroutine(OnDrainCooldown());
    }

    public void ClearStorage()
    {
        m_TacoStorage = 0;
        m_RestaurantSave.storage = m_TacoStorage;
        m_Controller.UpdateInfo( false );
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
    }

    /// <summary>
    /// Keeps the fraction 1 - _percentage, rounded down: storage 1005 with 0.1 becomes floor(904.5)
    /// = 904.
    /// </summary>
    public void RemovePartialStorage( float _percentage )
    {
        m_TacoStorage = Math.Floor( m_TacoStorage * (1f - _percentage) );
        m_RestaurantSave.storage = m_TacoStorage;
        m_Controller.UpdateInfo( false );
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
    }

    public void ChangeButtonState()
    {
        m_Controller.UpdateInfo( false );
        m_Controller.UpdateVisuals();
    }

    /// <summary>
    /// Touches the arrow only while this restaurant's city canvas is visible.
    /// </summary>
    public void UpdateUpgradeArrow( bool _enabled )
    {
        if( UIDisplayController.Instance.m_CityInfoCanvases[m_ID].enabled ){
            m_Controller.m_BlockData.m_UpgradeArrow.enabled = _enabled;
            m_Controller.m_BlockData.m_ArrowFlash.Flash( _enabled );
        }
    }

    /// <summary>
    /// Started by DrainStorage. It clears the cooldown flag after one second of scaled game time.
    /// </summary>
    IEnumerator OnDrainCooldown()
    {
        yield return new WaitForSeconds(1.0f);
        m_DrainCooldown = false;
    }

    #endregion

    #region FUNCTIONS RELATED WITH BONUSSLOTS
    /// <summary>
    /// Only acts while awake. Negative amounts shorten the period, but never below 0, and the end
    /// tick is recomputed from now: 50 remaining at tick 1000 plus 30 gives 80 and an end of 1080.
    /// Reaching 0 here does not sleep; the next OnTick does.
    /// </summary>
    public void AddTickToRestaurant(int _amount)
    {
        if (m_IsAwake)
        {
            m_RemainingTicks = Mathf.Max(0, m_RemainingTicks + _amount);
            m_RemainingAwakeTime.SetValuesFromTicks(m_RemainingTicks);
            GlobalTickEndTime = TimeManager.Instance.GetGlobalTick() + m_RemainingTicks;
            SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
        }
    }

    public void SetRelicProdExtra(float _bonus)
    {
        m_RelicProdExtra = _bonus;
    }

    public void SetRelicProdBonus(float _bonus)
    {
        m_RelicProdBonus = _bonus;
    }

    public void SetRelicOTExtra(float _bonus)
    {
        m_RelicOTExtra = _bonus;
    }

    public void SetRelicOTBonus(float _bonus)
    {
        m_RelicOTBonus = _bonus;
    }

    public void SetRelicHappinessBonus(float _bonus)
    {
        m_HappinessBonus = _bonus;
    }

    public void SetRelicCoinsBonus(float _bonus)
    {
        m_CoinsBonus = _bonus;
    }

    public void SetRelicTacosBonus(float _bonus)
    {
        m_TacosBonus = _bonus;
    }

    public void SetRelicMultiplierOTBonus(int _bonus)
    {
        m_RelicMultiplierOT = _bonus;
    }

    /// <summary>
    /// Any positive value fixes the open time. 0, as used on removal, restores the normal formula.
    /// </summary>
    public void SetRelicFixedOT(int _bonus)
    {
        m_RelicFixedOT = _bonus;
        m_RelicUseFixedOT = _bonus > 0 ? true : false;
    }

    public void SetRelicPrestigeBonus(int _bonus)
    {
        m_RelicBonusOTPerPrestige = _bonus;
    }

    public void SetRelicLuckyChanceBonus(float _bonus)
    {
        m_RelicGoodLuckChances = _bonus;
    }

    /// <summary>
    /// Only 1 disables the lucky chance. Every other value, including the 0 written on removal,
    /// enables it.
    /// </summary>
    public void SetRelicNoLuckyChance(int _bonus)
    {
        m_RelicLuckyChancePermission = _bonus == 1 ? false : true;
    }

    public void SetRelicMinHappyBonus(int _bonus)
    {
        m_RelicMinHappyBonus = _bonus;
    }

    public void SetRelicChefBonus(int _bonus)
    {
        m_RelicBonusOTPerChef = _bonus;
    }

    /// <summary>
    /// Any non-zero percentage turns direct delivery on.
    /// </summary>
    public void SetRelicDirectTPS(float _bonus)
    {
        m_RelicDirectTPSPermission = _bonus == 0.0f ? false : true;
        m_RelicDirectTPSPercentage = _bonus;
    }

    /// <summary>
    /// Checks only the content type, whatever the slot's lock or use status.
    /// </summary>
    public bool IsThereARelicHere()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (m_BonusSlots[i].m_CurType == SlotType.Relic) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Undoes what ApplyItemToSlot did. Salsa ingredients subtract their bonus, and other
    /// ingredient types have nothing to reverse. A relic has its effect zeroed, both relic visuals
    /// reset and the relic returned to the inventory. The slot itself is not cleared (callers
    /// follow with ClearSlot), and m_Production changes only at a later CalcProduction.
    /// </summary>
    public void RemoveItemInSlot(int _slotID)
    {
        switch (m_BonusSlots[_slotID].m_CurType) {
            case SlotType.Ingredient:
                switch (InventoryData.Instance.GetIngredientType(m_BonusSlots[_slotID].m_ContentID))
                {
                    case IngredientType.ExtraSalsa:
                        AddSalsaBonus(-m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case IngredientType.BonusSalsa:
                        AddSalsaBonus(-m_BonusSlots[_slotID].m_Bonus);
                        break;
                }
                break;
            case SlotType.Relic:
                switch ((RelicType)m_BonusSlots[_slotID].m_ContentID)
                {
                    case RelicType.ExtraSalsa:
                        SetRelicProdExtra(0.0f);
                        break;
                    case RelicType.BonusSalsa:
                        SetRelicProdBonus(0.0f);
                        break;
                    case RelicType.ExtraTime:
                        SetRelicOTExtra(0.0f);
                        break;
                    case RelicType.BonusTime:
                        SetRelicOTBonus(0.0f);
                        break;
                    case RelicType.MoreHappy:
                        SetRelicHappinessBonus(0.0f);
                        break;
                    case RelicType.MoreCoins:
                        SetRelicCoinsBonus(0.0f);
                        break;
                    case RelicType.MoreTacos:
                        SetRelicTacosBonus(0.0f);
                        break;
                    case RelicType.OpenMult:
                        SetRelicMultiplierOTBonus(0);
                        break;
                    case RelicType.LessOpen:
                        SetRelicFixedOT(0);
                        break;
                    case RelicType.OpenPrestige:
                        SetRelicPrestigeBonus( 0 );
                        break;
                    case RelicType.OpenChefLevel:
                        SetRelicChefBonus( 0 );
                        break;
                    case RelicType.PermHappy:
                        SetRelicMinHappyBonus(0);
                        break;
                    case RelicType.LuckyChance:
                        SetRelicLuckyChanceBonus(0.0f);
                        break;
                    case RelicType.NoLuckyChance:
                        SetRelicNoLuckyChance(0);
                        break;

                    case RelicType.DirectTPS:
                        SetRelicDirectTPS(0.0f);
                        break;
                }

                SetBotargaRelic(-1);
                SetVisualRestaurantRelic(-1);
                Inventory.Instance.AddRelicToInventory(m_BonusSlots[_slotID].m_ContentID);
                break;
        }
    }

    /// <summary>
    /// The running total is clamped to 0 with an error log if it goes negative: 0.3 minus 0.5 gives
    /// 0.
    /// </summary>
    private void AddSalsaBonus(double _bonus)
    {
        m_SalsaTPSBonus = m_SalsaTPSBonus + _bonus;
        if (m_SalsaTPSBonus < 0.0f)
        {
            Debug.LogError("ERROR, m_SalsaTPSBonus no debe ser menor a 0 y actualmente es: " + m_SalsaTPSBonus);
            m_SalsaTPSBonus = 0;
        }
    }

    /// <summary>
    /// Extra ticks added to the next GetMaxTicks result. They are reset to 0 when the restaurant
    /// sleeps, in VerifyIngredientStatusAtSleepingRestaurant.
    /// </summary>
    private void AddSalsaDurationBonus(int _duration)
    {
        m_SalsaOTBonus = m_SalsaOTBonus + _duration;
    }

    /// <summary>
    /// The quest advances by 1 per call, whatever the amount.
    /// </summary>
    public void AddHappiness(int _amout) {
		QuestManager.Instance.UpdateQuestStatus( QuestManager.QuestType.IncreaseHappy , 1 );
        CurHappiness += _amout;
        SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
    }

    /// <summary>
    /// Applies the slot content's effect. Salsa adds its bonus and recomputes production. Time
    /// ingredients extend the current period when awake, or feed m_SalsaOTBonus for the next period
    /// when asleep. Happiness, coins and tacos are one-time grants. Relics set their field, with
    /// casts to int truncating, so a bonus of 2.7 becomes 2.
    /// </summary>
    public void ApplyItemToSlot(int _slotID)
    {
        switch (m_BonusSlots[_slotID].m_CurType)
        {
            case SlotType.Ingredient:
                switch (InventoryData.Instance.GetIngredientType(m_BonusSlots[_slotID].m_ContentID))
                {
                    case IngredientType.ExtraSalsa:
                        AddSalsaBonus(m_BonusSlots[_slotID].m_Bonus);
                        CalcProduction();
                        break;
                    case IngredientType.BonusSalsa:
                        AddSalsaBonus(m_BonusSlots[_slotID].m_Bonus);
                        CalcProduction();
                        break;
                    case IngredientType.ExtraTime:
                        if (m_IsAwake)
                        {
                            AddTickToRestaurant((int)m_BonusSlots[_slotID].m_Bonus);
                        }
                        else
                        {
                            AddSalsaDurationBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        }
                        break;
                    case IngredientType.BonusTime:
                        if (m_IsAwake)
                        {
                            AddTickToRestaurant((int)m_BonusSlots[_slotID].m_Bonus);
                        }
                        else
                        {
                            AddSalsaDurationBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        }
                        break;
                    case IngredientType.MoreHappy:
                        AddHappiness((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case IngredientType.MoreCoins:
                        GameData.Instance.AddPremiumCoins((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case IngredientType.MoreTacos:
                        GameData.Instance.AddTacos(m_BonusSlots[_slotID].m_Bonus, true);
                        break;
                }
                //------------------------------------------------
                //Split of 1 Sauce: Logro "Unico" --  Salsas originales
                //------------------------------------------------
                //Avocado: 6, TomatoLime : 4, Guacamole : 12
                if( HasSpecificSalsa( 6 , 4 , 12 ) ){ if( AchievementManager.Instance.TryUnlockAchievement( AchievementType.AVOCADO_TOMATO_LIME ) ){ GameSaveManager.Instance.TryUnlockAchievement( GSAchvType.GUACAMOLE ); } }
                //Cilantron : 0, Onion : 1, Lemon : 20
                if( HasSpecificSalsa( 0 , 1 , 20 ) ){ AchievementManager.Instance.TryUnlockAchievement( AchievementType.CILANTRO_ONION_LEMON ); }
                //Tomatillo: 10, Garlic: 17 , Jalapeno: 25
                if( HasSpecificSalsa( 10 , 17 , 25 ) ){ if( AchievementManager.Instance.TryUnlockAchievement( AchievementType.TOMATILLO_GARLIC_JALAPENO ) ){ GameSaveManager.Instance.TryUnlockAchievement( GSAchvType.THE_GREEN_ONE ); } }
                //Tomato: 4, Onion: 1, Serrano : 15
                if( HasSpecificSalsa( 4 , 1 , 15 ) ){ AchievementManager.Instance.TryUnlockAchievement( AchievementType.TOMATO_ONION_SERRANO ); }
                break;
            case SlotType.Relic:
                switch ((RelicType)m_BonusSlots[_slotID].m_ContentID)
                {
                    case RelicType.ExtraSalsa:
                        SetRelicProdExtra((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.BonusSalsa:
                        SetRelicProdBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.ExtraTime:
                        SetRelicOTExtra((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.BonusTime:
                        SetRelicOTBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.MoreHappy:
                        SetRelicHappinessBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.MoreCoins:
                        SetRelicCoinsBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.MoreTacos:
                        SetRelicTacosBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.OpenMult:
                        SetRelicMultiplierOTBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.LessOpen:
                        SetRelicFixedOT((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.OpenPrestige:
                        SetRelicPrestigeBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.OpenChefLevel:
                        SetRelicChefBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.PermHappy:
                        SetRelicMinHappyBonus((int)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.LuckyChance:
                        SetRelicLuckyChanceBonus((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                    case RelicType.NoLuckyChance:
                        SetRelicNoLuckyChance((int)m_BonusSlots[_slotID].m_Bonus);
                        break;

                    case RelicType.DirectTPS:
                        SetRelicDirectTPS((float)m_BonusSlots[_slotID].m_Bonus);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// True only when every slot is unlocked and holds an ingredient, and each of the three IDs
    /// appears in at least one of them. Slot status is not checked, so held ingredients count too.
    /// </summary>
    bool HasSpecificSalsa( int _id1 , int _id2 , int _id3 )
    {
        bool h1 = false;
        bool h2 = false;
        bool h3 = false;

        for (int i = 0; i < m_BonusSlots.Length; i++)
        {
            if ( !m_BonusSlots[i].m_IsUnlocked ) {
                return false;
            }

            if( !HasSlotAnIngr( i ) ){
                return false;
            }

            if(m_BonusSlots[i].m_ContentID == _id1 && !h1){
                h1 = true;
            }

            if( m_BonusSlots[i].m_ContentID == _id2 && !h2 ){
                h2 = true;
            }

			if(m_BonusSlots[i].m_ContentID == _id3 && !h3){
				h3 = true;
			}
        }
        return (h1 && h2 && h3);
    }

    public bool IsSlotBusy(int _slotID)
    {
        return m_BonusSlots[_slotID].m_CurType == SlotType.Ingredient || m_BonusSlots[_slotID].m_CurType == SlotType.Relic;
    }
    public bool HasSlotAnIngr(int _slotID) {
        return m_BonusSlots[_slotID].m_CurType == SlotType.Ingredient;
    }

	/// <summary>
	/// Prestige above 2, 5 and 8 makes slots 0, 1 and 2 free. At prestige 6, slots 0 and 1 cost
	/// nothing and slot 2 uses its listed price.
	/// </summary>
	public int GetSlotCost(int _slotID){
		switch( _slotID ){
		case 0:
			if( m_PrestigeLevel > 2 ){ return 0; }
			break;
		case 1:
			if( m_PrestigeLevel > 5 ){ return 0; }
			break;
		case 2:
			if( m_PrestigeLevel > 8 ){ return 0; }
			break;
		}
		return m_SlotPrices[ _slotID ];
	}

    public int GetSlotItemSpriteID(int _slotID)
    {
        return InventoryData.Instance.GetSpriteID(m_BonusSlots[_slotID].m_CurType, m_BonusSlots[_slotID].m_ContentID);
    }

    public int GetSlotItemID(int _slotID)
    {
        return m_BonusSlots[_slotID].m_ContentID;
    }

    /// <summary>
    /// Refuses locked or Inactive slots, so only Hold and Active slots are cleared and saved.
    /// </summary>
    public void ClearSlot(int _slotID)
    {
        if (!m_BonusSlots[_slotID].m_IsUnlocked || m_BonusSlots[_slotID].m_UseStatus == SlotStatus.Inactive)
        {
            Debug.Log("BonusSlot: " + _slotID + " can't be cleared because its already empty");
            return;
        }

        m_BonusSlots[_slotID].m_UseStatus = SlotStatus.Inactive;
        m_BonusSlots[_slotID].m_Bonus = 0.0f;
        m_BonusSlots[_slotID].m_CurType = SlotType.None;
        m_BonusSlots[_slotID].m_ContentID = -1;
        m_BonusSlots[_slotID].m_Amount = 0;
        m_BonusSlots[_slotID].globalTickEndTime = -1;
        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
    }

    /// <summary>
    /// Only held slots are recalculated, using the current level and relic values. For example, a
    /// BonusSalsa bonus follows a level-up made before the slot activates. The duration is not
    /// recalculated.
    /// </summary>
    public void RecalcBonus(int _slotID)
    {
        if (!m_BonusSlots[_slotID].m_IsUnlocked || m_BonusSlots[_slotID].m_UseStatus != SlotStatus.Hold)
        {
            Debug.Log("BonusSlot: " + _slotID + " is locked or isn't in hold status");
            return;
        }

        m_BonusSlots[_slotID].m_Bonus = CalcIngredientBonus(m_BonusSlots[_slotID].m_ContentID, m_BonusSlots[_slotID].m_Amount);

        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
        
    }

    /// <summary>
    /// The slot moves to Hold. Its effect is applied at the next NewDawn through
    /// SetActiveAllIngredientsInBonusSlots. The end tick stored here is still a relative duration.
    /// </summary>
    public void SetupIngredientInSlot(int _slotID, int _ingrID, int _amount)
    {
        if (!m_BonusSlots[_slotID].m_IsUnlocked || m_BonusSlots[_slotID].m_UseStatus != SlotStatus.Inactive)
        {
            Debug.Log("BonusSlot: " + _slotID + " is locked or is already on use");
            return;
        }

        m_BonusSlots[_slotID].m_UseStatus = SlotStatus.Hold; //AFTER HOLDING, SET AS ACTIVE
        m_BonusSlots[_slotID].m_Bonus = CalcIngredientBonus(_ingrID, _amount);
        m_BonusSlots[_slotID].m_ContentID = _ingrID;
        m_BonusSlots[_slotID].m_Amount = _amount;
        m_BonusSlots[_slotID].m_CurType = SlotType.Ingredient;
        m_BonusSlots[_slotID].globalTickEndTime = CalcIngredientDuration(_ingrID, _amount);
        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
		QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.UseIngredient, _amount);
    }

    /// <summary>
    /// The relic's visual is applied at once, but its bonus takes effect only when ApplyItemToSlot
    /// runs, for example from ApplyAllRelicsInBonusSlots.
    /// </summary>
    public void SetupRelicInSlot(int _slotID, int _relicID)
    {
        if (!m_BonusSlots[_slotID].m_IsUnlocked || m_BonusSlots[_slotID].m_UseStatus != SlotStatus.Inactive)
        {
            Debug.Log("BonusSlot: " + _slotID + " is locked or is already on use");
            return;
        }

        m_BonusSlots[_slotID].m_UseStatus = SlotStatus.Hold; //AFTER HOLDING, SET AS ACTIVE
        m_BonusSlots[_slotID].m_Bonus = CalcRelicBonus(_relicID);
        m_BonusSlots[_slotID].m_ContentID = _relicID;
        m_BonusSlots[_slotID].m_Amount = 1;
        m_BonusSlots[_slotID].m_CurType = SlotType.Relic;
        m_BonusSlots[_slotID].globalTickEndTime = -1;

        if (InventoryData.Instance.GetVisualMod(_relicID) == ItemVisualMod.BotargaRelic)
        {
            SetBotargaRelic(InventoryData.Instance.GetVisualID(_relicID));
        }
        else
        {
            SetVisualRestaurantRelic(InventoryData.Instance.GetVisualID(_relicID));
        }

        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
    }

    /// <summary>
    /// ExtraSalsa scales with amount and the relic extra, and BonusSalsa ignores amount. Duration
    /// 60, amount 3 and relic 0.5 give floor(60*3*1.5) = 270. Time ingredients return -1.
    /// </summary>
    private int CalcIngredientDuration( int _ingrID, int _amount ){
		IngredientType _type = InventoryData.Instance.GetIngredientType( _ingrID );
		switch( _type ){
			case IngredientType.ExtraSalsa: return Mathf.FloorToInt( InventoryData.Instance.GetIngredientDuration( _ingrID ) * _amount * ( 1f + m_RelicProdExtra ) );
			case IngredientType.MoreHappy: return Mathf.FloorToInt( InventoryData.Instance.GetIngredientDuration( _ingrID ) * _amount );
			case IngredientType.MoreCoins: return InventoryData.Instance.GetIngredientDuration( _ingrID );
			case IngredientType.MoreTacos: return InventoryData.Instance.GetIngredientDuration( _ingrID );
			case IngredientType.BonusSalsa: return Mathf.FloorToInt( InventoryData.Instance.GetIngredientDuration( _ingrID ) * ( 1f + m_RelicProdBonus ) );
			case IngredientType.ExtraTime: return -1;
			case IngredientType.BonusTime: return -1;
			default: return -1;
		}
    }

	/// <summary>
	/// Worked cases: ExtraTime with bonus 10, relic 0.2 and amount 2 gives 24 ticks. BonusTime with
	/// bonus 0.5 and base open time 240 gives 120. BonusSalsa with 0.1 at level 5 gives 0.5.
	/// </summary>
	private double CalcIngredientBonus( int _ingrID, int _amount ){
		IngredientType _type = InventoryData.Instance.GetIngredientType( _ingrID );

		switch( _type ){
			case IngredientType.ExtraSalsa: return InventoryData.Instance.GetIngredientBonus( _ingrID );
			case IngredientType.BonusSalsa: return InventoryData.Instance.GetIngredientBonus( _ingrID ) * m_RestaurantLevel;
			case IngredientType.ExtraTime: return InventoryData.Instance.GetIngredientBonus( _ingrID ) * ( 1f + m_RelicOTExtra ) * _amount;
			case IngredientType.BonusTime: return InventoryData.Instance.GetIngredientBonus( _ingrID ) * ( 1f + m_RelicOTBonus ) * m_BaseOpenTime;
			case IngredientType.MoreHappy: return ( InventoryData.Instance.GetIngredientBonus( _ingrID ) + m_HappinessBonus ) * _amount;
			case IngredientType.MoreCoins: return InventoryData.Instance.GetIngredientBonus( _ingrID ) + m_CoinsBonus;
			case IngredientType.MoreTacos: return InventoryData.Instance.GetIngredientBonus( _ingrID ) * ( 1f + m_TacosBonus ) * CityBuilder.Instance.GetCityBaseProduction();
			default: return 0.0f;
		}
	}

	private double CalcRelicBonus( int _relicID )
    {
        return InventoryData.Instance.GetRelicBonus(_relicID);
    }

    #endregion

    #region CHEFS & OPEN TIME

    /// <summary>
    /// Adds the given levels plus the perk extra, clamped to 16 by the setter, and always one
    /// happiness point. MaxHappiness grows with the chef level, so the extra point fits. The
    /// all-chefs achievement is checked even when this chef is already maxed.
    /// </summary>
    public void LevelUpChef(int _lvl)
    {
        if (ChefLevel < MAX_CHEF_LEVEL)
        {
            ChefLevel = ChefLevel + _lvl + PerkManager.Instance.GetChefExtraLevel;
            CurHappiness++;
            SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
        }
        if (CityBuilder.Instance.GetChefsAtMaxLevel)
        {
            AchievementManager.Instance.TryUnlockAchievement(AchievementType.ALL_CHEFS_MAX_LEVEL, 0);
        }
    }

    /// <summary>
    /// Happiness ceiling times the offline factor: a maximum of 10 gives 0.5.
    /// </summary>
    public float GetMaxOfflineProdPercentage()
    {
        return MaxHappiness * m_OfflineFactor;
    }

    public float GetCurOfflineProdMultiplier()
    {
        return CurHappiness * m_OfflineFactor;
    }

    public int GetRemainingTicks()
    {
        return m_RemainingTicks;
    }

    /// <summary>
    /// Example: base 200 plus relic 10, perk 5 and prestige 20 gives 235. A combined multiplier of
    /// 1 doubles that to 470, and salsa time of 30 makes 500. A fixed-open-time relic replaces the
    /// whole formula.
    /// </summary>
    public int GetMaxTicks()
    {
        if (m_RelicUseFixedOT) { return m_RelicFixedOT; }
        return (m_BaseOpenTime + (RelicBonusOT + PerkManager.Instance.GetAfterHours + AddPrestigeOT())) * (1 + (m_RelicMultiplierOT + m_PerkMultiplierOT)) + m_SalsaOTBonus;
    }

    /// <summary>
    /// Any prestige of 1 or more adds table entry 0, truncated to int.
    /// </summary>
    public int AddPrestigeOT()
    {
        if (m_PrestigeLevel < 1) { return 0; }
        return (int)GameData.Instance.m_PrestigeLevelsData[0];
    }

    /// <summary>
    /// Level 0 is free for loyalty restaurants before any game reset, and for restaurants the perk
    /// grants at start. Otherwise the cost is ceil(base × 1.15^level × multiplier): base 100 at
    /// level 2 gives about 132.25, so 133.
    /// </summary>
    public double GetLevelUpCost()
    {
        if (m_ID < SaveDataManager.Instance.GetLoyaltyRestaurants() && m_RestaurantLevel == 0 && GameData.Instance.m_GameResets == 0) { return 0.0d; }
        if (m_ID < PerkManager.Instance.GetRestaurantsOnStart && m_RestaurantLevel == 0) { return 0.0d; }
        return Math.Ceiling(m_BasePrice * Math.Pow(m_CostFactor, m_RestaurantLevel) * PerkManager.Instance.GetRestaurantCostMultiplier);
    }

    public double GetPurchasePrice()
    {
        return m_BasePrice;
    }

    #endregion

    #region Multiple Getters & Setters

    /// <summary>
    /// Returns the content ID for any Active slot and -1 for every other status.
    /// </summary>
    public int GetIngredientID(int _slotIDx)
    {
        if (m_BonusSlots[_slotIDx].m_UseStatus == SlotStatus.Active)
        {
            return m_BonusSlots[_slotIDx].m_ContentID;
        }
        return -1;
    }

	/// <summary>
	/// Remaining ticks over the item's inventory duration, clamped to [0,1]: 30 left of 60 gives
	/// 0.5.
	/// </summary>
	public float GetIngredientPropotion(int _slotIDx) {
		if (m_BonusSlots[_slotIDx].m_UseStatus == SlotStatus.Active) {
			float rem = TimeManager.Instance.GetRemainingTicks (m_BonusSlots[_slotIDx].globalTickEndTime);
			float tot = Inventory.Instance.GetIngredientDuration (m_BonusSlots[_slotIDx].m_ContentID);
			return Mathf.Clamp (rem / tot, 0f, 1f);
		}
		return 0.0f;
	}

    /// <summary>
    /// Locked slots are skipped in this check and the next two. With every slot locked, this
    /// returns false and AllAvailableSlotsActive returns true.
    /// </summary>
    public bool OneAvailableSlotActive()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (!m_BonusSlots[i].m_IsUnlocked) { continue; }
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active) { return true; }
        }
        return false;
    }

    public bool OneAvailableSlotInactive()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (!m_BonusSlots[i].m_IsUnlocked) { continue; }
            if (m_BonusSlots[i].m_UseStatus != SlotStatus.Active) { return true; }
        }
        return false;
    }

    public bool AllAvailableSlotsActive()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (!m_BonusSlots[i].m_IsUnlocked) { continue; }
            if (m_BonusSlots[i].m_UseStatus != SlotStatus.Active) { return false; }
        }
        return true;
    }

	/// <summary>
	/// Unlike AllAvailableSlotsActive, locked slots count here and make the result false.
	/// </summary>
	public bool AllSlotsActive(){
		for (int i = 0; i < m_BonusSlots.Length; ++i) {
			if (m_BonusSlots[i].m_UseStatus != SlotStatus.Active) {
				return false;
			}
		}
		return true;
	}

    public bool OneSlotLocked()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (!m_BonusSlots[i].m_IsUnlocked) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Only the flag changes. The slot's contents stay as they are and are saved with it.
    /// </summary>
    public void UnlockSlot(int _slotID)
    {
        m_BonusSlots[_slotID].m_IsUnlocked = true;
        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
    }
    #endregion

    #region OFFLINE / SAVE FUNCTIONS

    /// <summary>
    /// Call after SetSavedData and LoadSlotBonusSavedInfo, since it needs IsValidSaveTime and the
    /// slots. If the end tick has passed, the restaurant sleeps first, so its slots are settled
    /// before CalcOfflineProfits. Otherwise the remaining ticks are kept and it wakes without a new
    /// dawn. Offline output is profit times happiness × 0.05, or 0 when m_CheetosFound is set.
    /// </summary>
    public void ResolveOfflineProduction()
    {
        bool _wokeUpCheck = false;
        m_IsAwake = false;
        CalcProduction();
        if (IsValidSaveTime)
        {
            int _remainingTicks = TimeManager.Instance.GetRemainingTicksSinceLastTickSaved(GlobalTickEndTime);
            if (_remainingTicks == 0) //Si el tiempo de cierre ya paso
            {
                m_RemainingTicks = 0;
                m_OfflineTime = TimeManager.Instance.GetProductiveTicks(GlobalTickEndTime);
                GoSleep();
                VerifyIngredientStatusAtSleepingRestaurant();
            }
            else
            {
                m_RemainingTicks = _remainingTicks;
                m_OfflineTime = TimeManager.Instance.GetProductiveTicks(GlobalTickEndTime);
                _wokeUpCheck = true;
            }

            if (!GameData.Instance.m_CheetosFound)
            {
				m_OfflineProduction = CalcOfflineProfits( m_OfflineTime );
				m_OfflineProduction *= GetCurOfflineProdMultiplier();
            }
            else
            {
                m_OfflineProduction = 0;
            }

            if (_wokeUpCheck) { WakeUp(false); }
        }
        else // No valid save time, its closed.
        {
            ReloadSlotRemainingTicks();
            m_OfflineProduction = 0.0f;
            m_RemainingTicks = 0;
            EV_StateChange(LandscapeState.NIGHT);
            AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.SleepRest, m_ID);
        }
    }

    /// <summary>
    /// After a sleep the stored end tick holds a remaining count, so it is copied unchanged into
    /// the countdown shown for closed restaurants.
    /// </summary>
    private void ReloadSlotRemainingTicks()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            m_IngredientOfflineTimes[i] = 0;
            m_IngredientBonuses[i] = 0;
            m_RemainingTicksPerSlot[i] = 0;
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active && m_BonusSlots[i].m_CurType == SlotType.Ingredient)
            {
                if (Inventory.Instance.IsAnItemWithDuration(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
                {
                    SaveDataManager.Instance.SaveBonusSlot(i, m_ID, m_BonusSlots[i].ToString());
                    m_IngredientBonuses[i] = m_BonusSlots[i].m_Bonus;
                    m_RemainingTicksPerSlot[i] = m_BonusSlots[i].globalTickEndTime;
                    m_IngredientOfflineTimes[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// A timed slot that ran out within the window counts only its productive ticks and is cleared.
    /// Otherwise it covers the whole window, and its remaining ticks are saved as the new end
    /// value. Only bonus-mod ingredients add ticks × bonus. With 100 ticks, production 2 and one
    /// full 0.5 slot: (50 + 100) × 2 = 300.
    /// </summary>
    private double CalcOfflineProfits(int _ticks)
    {
        m_Sumatory = 0.0f;
        m_IndexBiggestTime = 0;
        bool finishedCheck = false;
        for (int i = 0; i < m_BonusSlots.Length; ++i) //Sumatoria
        {
            m_IngredientOfflineTimes[i] = 0;
            m_IngredientBonuses[i] = 0;
            finishedCheck = false;
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active && m_BonusSlots[i].m_CurType == SlotType.Ingredient)
            {
                if (Inventory.Instance.IsAnItemWithDuration(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
                {
                    int _lastTicksAgo = TimeManager.Instance.GetRemainingTicksSinceLastTickSaved(m_BonusSlots[i].globalTickEndTime, _ticks); // Saca el externo
                    int _prodTime;
                    if (_lastTicksAgo == 0) // Termina totalmente dentro
                    {
                        _prodTime = TimeManager.Instance.GetProductiveTicks(m_BonusSlots[i].globalTickEndTime); //a partir del global tick original
                        finishedCheck = true;
                    }
                    else
                    {
                        _prodTime = _ticks; //Caso normal dentro del tiempo disponible...
                        m_RemainingTicksPerSlot[i] = _lastTicksAgo;
                        m_BonusSlots[i].globalTickEndTime = _lastTicksAgo;
                        SaveDataManager.Instance.SaveBonusSlot(i, m_ID, m_BonusSlots[i].ToString());
                    }
                    m_IngredientOfflineTimes[i] = _prodTime;
                    m_IngredientBonuses[i] = m_BonusSlots[i].m_Bonus;

                    if (Inventory.Instance.IsAnItemBonusMod(m_BonusSlots[i].m_ContentID, SlotType.Ingredient)) //Ventaja, conservar sabor visual
                    {
                        m_Sumatory = m_Sumatory + (Mathf.Min(m_IngredientOfflineTimes[i], _ticks) * m_IngredientBonuses[i]);
                    }

                    if (finishedCheck)
                    {
                        m_BonusSlots[i].Clear();
                        SaveDataManager.Instance.SaveBonusSlot(i, m_ID, m_BonusSlots[i].ToString());
                    }
                }
            }
        }

        return (m_Sumatory + _ticks) * m_Production;
    }

    /// <summary>
    /// ChefLevel is restored before CurHappiness so that MaxHappiness uses the loaded chef level.
    /// The happiness clamp uses whatever m_PrestigeLevel holds at this point, and the controller
    /// must already be assigned.
    /// </summary>
    public void SetSavedData(string _unparsedData)
    {
        m_RestaurantSave.SetData(_unparsedData);

        m_RestaurantLevel = m_RestaurantSave.restaurantLevel;

        //Chefs guardados
        ChefLevel = m_RestaurantSave.chefLevel;
        CurHappiness = m_RestaurantSave.chefHappiness;

        m_TacoStorage = m_RestaurantSave.storage;
        IsValidSaveTime = m_RestaurantSave.validTime;
        GlobalTickEndTime = m_RestaurantSave.globalTickEndTime;
    }

    /// <summary>
    /// Each slot string is read by slot index and restaurant ID and parsed with BonusSlot.SetData.
    /// </summary>
    public void LoadSlotBonusSavedInfo()
    {
        string _value;
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            _value = SaveDataManager.Instance.GetBonusSlot(i, m_ID);
            m_BonusSlots[i].SetData(_value);
        }
    }

    /// <summary>
    /// Applies relics in both Hold and Active slots, then their botarga or restaurant visual.
    /// </summary>
    public void ApplyAllRelicsInBonusSlots()
    {
        for (int i = 0; i < m_BonusSlots.Length; i++)
        {
            if (m_BonusSlots[i].m_UseStatus != SlotStatus.Inactive && m_BonusSlots[i].m_CurType == SlotType.Relic)
            {
                ApplyItemToSlot(i);
                if (InventoryData.Instance.GetVisualMod(m_BonusSlots[i].m_ContentID) == ItemVisualMod.BotargaRelic)
                {
                    SetBotargaRelic(InventoryData.Instance.GetVisualID(m_BonusSlots[i].m_ContentID));
                }
                else { SetVisualRestaurantRelic(InventoryData.Instance.GetVisualID(m_BonusSlots[i].m_ContentID)); }
            }
        }
    }

    /// <summary>
    /// Subtracts the bonuses but leaves the slots filled. It must be balanced with
    /// ApplyAllIngredientsBonusesInBonusSlots, because each apply adds the salsa bonus again.
    /// </summary>
    public void RemoveAllIngredientsBonusesInBonusSlots()
    {

        for (int i = 0; i < m_BonusSlots.Length; i++)
        {
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active && m_BonusSlots[i].m_CurType == SlotType.Ingredient && Inventory.Instance.IsAnItemBonusMod(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
            {
                RemoveItemInSlot(i);
            }
        }
    }

    /// <summary>
    /// Until-dawn ingredients are cleared when the restaurant closes. Timed ones have their
    /// absolute end turned back into a remaining count, so no time runs while closed: an end of
    /// 1300 at tick 1250 keeps 50, and activation at tick 2000 then ends at 2050.
    /// </summary>
    private void VerifyIngredientStatusAtSleepingRestaurant()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active && m_BonusSlots[i].m_CurType == SlotType.Ingredient)
            {
                if (Inventory.Instance.IsAnItemUntilDawn(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
                {
                    m_BonusSlots[i].Clear();
                    SaveDataManager.Instance.SaveBonusSlot(i, m_ID, m_BonusSlots[i].ToString());
                }
                else if (Inventory.Instance.IsAnItemWithDuration(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
                {
                    m_BonusSlots[i].globalTickEndTime = TimeManager.Instance.GetRemainingTicks(m_BonusSlots[i].globalTickEndTime);
                    if (m_BonusSlots[i].globalTickEndTime == 0)
                    {
                        m_BonusSlots[i].Clear();
                        m_RemainingTicksPerSlot[i] = 0;
                    }
                    else
                    {
                        m_RemainingTicksPerSlot[i] = m_BonusSlots[i].globalTickEndTime;
                    }
                    SaveDataManager.Instance.SaveBonusSlot(i, m_ID, m_BonusSlots[i].ToString());
                }
            }
        }
        // Time added by ingredients lasts only one open period.
        m_SalsaOTBonus = 0;
    }

    public void ApplyAllIngredientsBonusesInBonusSlots()
    {
        for (int i = 0; i < m_BonusSlots.Length; i++)
        {
            if (m_BonusSlots[i].m_UseStatus == SlotStatus.Active && m_BonusSlots[i].m_CurType == SlotType.Ingredient && Inventory.Instance.IsAnItemBonusMod(m_BonusSlots[i].m_ContentID, SlotType.Ingredient))
            {
                ApplyItemToSlot(i);
            }
        }
    }

    /// <summary>
    /// Held ingredients get their effect applied and are then activated. Already-active ones are
    /// re-activated, which adds the current tick again, so they must hold a remaining count, as
    /// left by the sleep step.
    /// </summary>
    public void SetActiveAllIngredientsInBonusSlots()
    {
        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            if (m_BonusSlots[i].m_CurType == SlotType.Ingredient)
            {
                switch (m_BonusSlots[i].m_UseStatus)
                {
                    case SlotStatus.Hold:
                        ApplyItemToSlot(i);
                        SetBonusSlotActive(i);
                        break;
                    case SlotStatus.Active:
                        SetBonusSlotActive(i);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The countdown takes the stored relative value, then the end becomes absolute: a duration of
    /// 270 at tick 1000 gives an end of 1270.
    /// </summary>
    public void SetBonusSlotActive(int _slotID)
    {
        m_BonusSlots[_slotID].m_UseStatus = SlotStatus.Active;
        m_RemainingTicksPerSlot[_slotID] = m_BonusSlots[_slotID].globalTickEndTime;
        m_BonusSlots[_slotID].globalTickEndTime += TimeManager.Instance.GetGlobalTick();
        SaveDataManager.Instance.SaveBonusSlot(_slotID, m_ID, m_BonusSlots[_slotID].ToString());
    }

    #endregion

    #region BASE CASE FUNCTIONS

    /// <summary>
    /// Sets up a freshly bought restaurant at level 1 with empty storage. Prestige is read first so
    /// that the prestige minimum chef level applies. Happiness starts full and every slot starts
    /// locked and inactive.
    /// </summary>
    public void Construct()
    {
        m_RestaurantLevel = 1;
        m_TacoStorage = 0;

        m_RestaurantSave.restaurantLevel = 1;
        m_RestaurantSave.storage = 0;

        ReadPrestigeData();

        //Chefs guardados
        m_RestaurantSave.chefLevel = Mathf.Max( 1 , PrestigeMinChefLevel);
        m_ChefLevel = m_RestaurantSave.chefLevel;
        m_RestaurantSave.chefHappiness = MaxHappiness;

        CurHappiness = MaxHappiness;

        for (int i = 0; i < m_BonusSlots.Length; ++i)
        {
            m_BonusSlots[i].m_UseStatus = SlotStatus.Inactive;
            m_BonusSlots[i].m_IsUnlocked = false;
        }
        
        SaveDataManager.Instance.SaveBonusSlot(0, m_ID, m_BonusSlots[0].ToString());
        CalcProduction();
    }

    #endregion

    #region TPS FUNCTIONS
    /// <summary>
    /// Relies on m_RestaurantRefs being ordered by ID, so that index m_ID-1 is the previous
    /// restaurant.
    /// </summary>
    double GetNeighborTPS()
    {
        if(m_ID>0)
            return CityBuilder.Instance.m_RestaurantRefs[m_ID - 1].m_BaseTPS;
        return 0.0f;
    }
    /// <summary>
    /// Example: level 3, base 2, bonus 0.5, extra 1 and salsa 0.2 give (3 × 2.5 + 1) × 1.2 = 10.2
    /// per tick.
    /// </summary>
    public void CalcProduction()
    {
        m_Production = (m_RestaurantLevel * (BaseTPS + m_BonusTPS) + m_ExtraTPS) * (1.0f + GetSalsaBonus());
    }

    public double GetProductionWithoutSalsaBonus()
    {
        return m_RestaurantLevel * (BaseTPS + m_BonusTPS) + m_ExtraTPS;
    }


    /// <summary>
    /// Uses the city's global bonus for this restaurant in place of the slot salsa bonus.
    /// </summary>
    public double GetTickProduction()
    {
        return (GetProductionWithoutSalsaBonus()) * (1.0f + CityBuilder.Instance.GetGlobalBonusForRestaurant(m_ID));
    }

    public double GetBaseProduction()
    {
        return BaseTPS + m_BonusTPS;
    }

    /// <summary>
    /// Each call also reports the total to GameData's maximum salsa record, so CalcProduction has
    /// that side effect too.
    /// </summary>
    public double GetSalsaBonus() {
        GameData.Instance.CompareMaxSalsaBonus( (float)m_SalsaTPSBonus + PerkManager.Instance.GetEmpireSalsa );
        return m_SalsaTPSBonus + PerkManager.Instance.GetEmpireSalsa;
    }

    #endregion

    #region RESTAURANT PRESTIGE
    public bool IS_PRESTIGE
    {
        get { return m_PrestigeLevel > 0; }
    }

    public bool HAS_RESTAURANT_RELIC
    {
        get { return m_RelicRestaurantID > -1; }
    }

    public int GET_PRESTIGE_LEVEL
    {
        get { return m_PrestigeLevel; }
    }

	/// <summary>
	/// Capped at 10 and stored in PlayerPrefs. If the new prestige minimum chef level is above the
	/// current one, the chef is raised to it and gains the same amount of happiness: chef 2 with a
	/// minimum of 4 becomes 4 with 2 extra happiness.
	/// </summary>
	public void ADD_PRESTIGE(){
		m_PrestigeLevel = Mathf.Min( m_PrestigeLevel + 1 , 10 );
		PlayerPrefs.SetInt("V2_R" + m_ID.ToString() + "PRESTIGE", m_PrestigeLevel);
		if(PrestigeMinChefLevel>ChefLevel){
			int extraHappiness = PrestigeMinChefLevel - ChefLevel;
			ChefLevel = PrestigeMinChefLevel;
			CurHappiness += extraHappiness;
			SaveDataManager.Instance.SaveRestaurantData(m_ID, m_RestaurantSave.ToString(m_IsAwake));
		}
		if (CityBuilder.Instance.GetAllRestaurantsPrestige)
		{
			if (AchievementManager.Instance.TryUnlockAchievement(AchievementType.ALL_PRESTIGE_GET, 0))
				GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.IM_BONAFIDE);
		}
	}
	public int PrestigeMinChefLevel{
		get { return GetPrestigeMinChefLevel(); }
	}

	/// <summary>
	/// Prestige above 3 adds table entry 3 and prestige above 7 adds table entry 7.
	/// </summary>
	int GetPrestigeMinChefLevel(){
		return ( m_PrestigeLevel > 3?(int)GameData.Instance.m_PrestigeLevelsData[3]:0 ) + ( m_PrestigeLevel > 7?(int)GameData.Instance.m_PrestigeLevelsData[7]:0 );
	}

    /// <summary>
    /// Also refreshes the restaurant visuals so the relic decoration shows or hides.
    /// </summary>
    public void SetVisualRestaurantRelic(int _id)
    {
        m_RelicRestaurantID = _id;
        m_Controller.UpdateVisuals();
    }

    /// <summary>
    /// The crowd is regenerated so the botarga change appears.
    /// </summary>
    public void SetBotargaRelic(int _id)
    {
        m_RelicBotargaID = _id;
        CrowdManager.Instance.RegenerateCrowd();
    }

    public int GET_BOTARGA_ID
    {
        get { return m_RelicBotargaID; }
    }

    /// <summary>
    /// -1 when no relic is shown. IDs past the sprite table are clamped to its last index.
    /// </summary>
    public int GET_REST_RELIC_ID
    {
        get
        {
            if (!HAS_RESTAURANT_RELIC) { return -1; } //Sin relic alguna
            if (m_RelicRestaurantID < 0) { return 0; } //Reset relic
            if (m_RelicRestaurantID >= SpriteResources.Instance.m_RelicRestaurants.Length) { return SpriteResources.Instance.m_RelicRestaurants.Length - 1; } // Vision con posible relic alcanzable
            return m_RelicRestaurantID; //Eventualmente alguna relic nueva...
        }
    }
    #endregion

}

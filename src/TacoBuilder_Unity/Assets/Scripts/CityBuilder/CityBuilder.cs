/*
 * Keeps the city's row of restaurant slots in m_RestaurantRefs, where the first m_RestaurantCount
 * slots are owned and the one right after them is marked for sale. CreateCity rebuilds every owned
 * restaurant from SaveDataManager at start or on resume. BuyNextRestaurant spends tacos and calls
 * BuyRestaurant, which grows that owned prefix by one. Each tick, UpdateTickProfits leads to
 * CalcCityProduction, which rebuilds the city totals that the production getters read.
 * ApplyForNotifications and RetreatFromNotifications track which awake restaurant will sleep first
 * and which last, for the sleep-time getters. Most other members forward to the Restaurant at a
 * given index, and the singleton Instance is only set once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityBuilder : TacoBase
{
    /// <summary>
    /// Assigned in Awake and null before then; a later CityBuilder that wakes replaces an earlier
    /// one.
    /// </summary>
    private static CityBuilder _instance;

    public double m_TickProfits;

    // Restaurant properties
    public int m_RestaurantCount;
    /// <summary>
    /// Indexed by restaurant ID. Several loops hard-code 30, so this array must hold at least 30
    /// entries. Purchases go through the slot flagged by CheckNextSpaceFree, which keeps owned
    /// slots contiguous from index 0.
    /// </summary>
    public Restaurant[] m_RestaurantRefs;
    public Transform[] m_HeightHelpers;
    public RectTransform[] m_RestaurantCanvasRectTs;
    public int m_CollectPrice;
    public int m_TickForLateTime = 5;
    public int m_TickForMidTime = 10;
    /// <summary>
    /// One weight per slot, set by UpdateAccidenteProbsFor to 1 when the saved level is above 1 and
    /// to 0 otherwise, then handed to Choose for accident targets.
    /// </summary>
    public int[] m_AccidenteProbs = new int[30]; //AUX Helper
    /// <summary>
    /// Set by CalcOfflineProfits to the summed storage of owned restaurants that are asleep once
    /// their offline production has been added.
    /// </summary>
    public double m_OfflineCityProfits;
    /// <summary>
    /// Rebuilt from zero by CalcCityProduction as the sum of UpdateTacoStorage over awake owned
    /// restaurants.
    /// </summary>
    public double m_CityTickProduction;
    /// <summary>
    /// Rebuilt from zero by CalcCityProduction as the storage total of all owned restaurants,
    /// asleep or awake.
    /// </summary>
    public double m_CityBank;
    public CollectPopup m_Popup;
    /// <summary>
    /// Copy of m_CityTickProduction taken at the end of CalcCityProduction. GetCityProductionPM
    /// multiplies it by 60.
    /// </summary>
    private double m_CityBaseProduction;
    /// <summary>
    /// Sum of level times BaseTPS over owned restaurants, counted whether they are awake or not.
    /// </summary>
    private double m_CityMaxBaseProduction;
    /// <summary>
    /// When false, UpdateUpgradeArrows hides the arrow on every slot.
    /// </summary>
    public bool m_ArrowsPermission = true;
    /// <summary>
    /// Indices of the tracked awake restaurants with the fewest (first) and most (last) remaining
    /// ticks above m_MinTicksToApply; -1 means none is tracked.
    /// </summary>
    private int m_FirstRestToGoSleep = -1;
    private int m_LastRestToGoSleep = -1;
    /// <summary>
    /// Restaurants with this many remaining ticks or fewer are never tracked, and the sleep-time
    /// getters return -1 for them.
    /// </summary>
    private int m_MinTicksToApply = 5;

    //================================MAIN_METODS========================================
    public static CityBuilder Instance
    {
        get { return _instance; }
    }

    void Awake()
    {

        _instance = this;
    }
    #region City

    public void CreateCity(bool _cameFromPause)
    {
        // The saved count decides how many leading slots get loaded below.
        m_RestaurantCount = SaveDataManager.Instance.GetRestaurantCount();
        // On resume from pause the city size display is left as it is.
        if(!_cameFromPause)
            UIDisplayController.Instance.UpdateCitySize(m_RestaurantCount);

        // Trackers start empty and are filled again only through ApplyForNotifications.
        m_LastRestToGoSleep = -1;
        m_FirstRestToGoSleep = -1;

        // Prestige data is read for all 30 slots, owned or not. Owned slots read it again inside
        // LoadRestaurant before their saved data is applied.
        for(int i = 0; i < 30; i++)
        {
            m_RestaurantRefs[i].ReadPrestigeData();
        }

        // j is declared outside the loop so that afterwards it equals m_RestaurantCount, the first
        // unowned slot. With a count of 3, slots 0 to 2 load and slot 3 is marked for sale;
        // CheckNextSpaceFree ignores an index past the array.
        int j;
        for (j = 0; j < m_RestaurantCount; j++)
        {
            LoadRestaurant(j,_cameFromPause);
        }
        CheckNextSpaceFree(j);
    }

    private void LoadRestaurant(int index,bool _cameFromPause)
    {
        string restaurantData = SaveDataManager.Instance.GetRestaurantData(index);
        // Prestige data is read before SetSavedData, so the saved state is applied on top of it.
        m_RestaurantRefs[index].ReadPrestigeData();
        m_RestaurantRefs[index].SetSavedData(restaurantData);
        // The accident weight depends on the saved level, so it is updated only after
        // SetSavedData.
        UpdateAccidenteProbsFor(index);

        //CALCS FOR BONUS INGREDIENTS && RELICS
        m_RestaurantRefs[index].LoadSlotBonusSavedInfo();
        m_RestaurantRefs[index].ApplyAllRelicsInBonusSlots();

        // On resume, ingredient bonuses are removed before the first CalcProduction and
        // ResolveOfflineProduction, so both run without them.
        if (_cameFromPause)
            m_RestaurantRefs[index].RemoveAllIngredientsBonusesInBonusSlots();

        m_RestaurantRefs[index].CalcProduction();
        m_RestaurantRefs[index].ResolveOfflineProduction();
        // Ingredient bonuses are applied only after offline production is resolved. The second
        // CalcProduction then gives the live rate with those bonuses included.
        m_RestaurantRefs[index].ApplyAllIngredientsBonusesInBonusSlots();
        m_RestaurantRefs[index].CalcProduction();
    }

    /// <summary>
    /// Marks a for-sale slot as owned, constructs it and wakes it. It spends nothing itself;
    /// BuyNextRestaurant pays before calling it. A slot that is not for sale only logs an error.
    /// </summary>
    public void BuyRestaurant(int index)
    {
        if(index >= m_RestaurantRefs.Length)
        {
            Debug.LogError("The index is out of Range!!");
            return;
        }

        if(m_RestaurantRefs[index].m_ForSale)
        {
            // The count is raised before the later steps, so the saved count, the city size and
            // the next for-sale check all see the new total.
            m_RestaurantCount++;
            TryDysplayRatePopup(index);

            m_RestaurantRefs[index].m_ForSale = false;
            m_RestaurantRefs[index].Construct();
            m_RestaurantRefs[index].WakeUp(true, true);

            // The slot after the purchased one becomes the next for sale. When every slot is
            // owned, this is skipped.
            if(m_RestaurantCount < m_RestaurantRefs.Length)
                CheckNextSpaceFree(index + 1);

            SaveDataManager.Instance.SaveRestaurantCount(m_RestaurantCount);
            UIDisplayController.Instance.UpdateCitySize(m_RestaurantCount);
            UIMapManager.Instance.UpdateMapIcons();
            ManagerFX.Instance.PlayFX(SpecialFX.BUY_RESTAURANT, index);

            // Analytics parameters: the slot ID, played time, days since install and the reset
            // count grouped in intervals of 5.
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add(AnalyticParam.REST_ID.ToString(), index.ToString());
            parms.Add(AnalyticParam.GAME_TIME.ToString(), TimeManager.Instance.GetPlayedTime());
            parms.Add(AnalyticParam.REAL_TIME.ToString(), GetDaysPassed(SaveDataManager.Instance.GetInstallDate()));
            parms.Add(AnalyticParam.RESETS.ToString(), ToAnalyticInterval(GameData.Instance.m_GameResets, 5));
            FlurryManager.logEventWithExtraParameters("_V2_RESTAURANT_PURCHASED", parms);

            // CREW MSGS - First Msg
            CrowdManager.Instance.MakeMessageEvent(0);
        }
        else
        {
            Debug.LogError("This Restaurant is not for sale");
        }
    }

    /// <summary>
    /// The rate popup only appears when slot 4 is bought, and only while the game has been reset
    /// fewer than two times.
    /// </summary>
    private void TryDysplayRatePopup(int _id)
    {
        if (_id == 4 && GameData.Instance.m_GameResets < 2)
            RatePopup.Instance.DisplayRatePopup(false);
    }
    #endregion


    #region Calcs
    /// <summary>
    /// Only recomputes the city production totals; m_TickProfits is not written here.
    /// </summary>
    public void UpdateTickProfits()
    {
        //CALCS CITY PROD PS
        CalcCityProduction();
    }

    #endregion

    #region Getters
    //1.PerWorld
    public bool GetChefsAtMaxLevel
    {
        get
        {
            // Every slot in the array is checked, owned or not, so one unowned slot below
            // MAX_CHEF_LEVEL makes this false.
            for (int i = 0; i < m_RestaurantRefs.Length; i++)
            {
                if (m_RestaurantRefs[i].ChefLevel < Restaurant.MAX_CHEF_LEVEL)
                    return false;
            }

            return true;
        }
    }
    
    //2.CITY
    public bool GetAllRestaurantsPrestige
    {
        get
        {
            // Like the chef check, this scans every slot in the array, not just owned ones.
            for (int i = 0; i < m_RestaurantRefs.Length; i++)
            {
                if (!m_RestaurantRefs[i].IS_PRESTIGE)
                    return false;
            }

            return true;
        }
    }
    #endregion

    #region CITY_DELIVERYS

    /// <summary>
    /// For each owned restaurant, adds m_OfflineProduction to its storage and refreshes its button.
    /// The stored amounts of sleeping restaurants are summed into m_OfflineCityProfits.
    /// </summary>
    public void CalcOfflineProfits()
    {
        m_OfflineCityProfits = 0;
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            m_RestaurantRefs[i].AddProfitsToStorage(m_RestaurantRefs[i].m_OfflineProduction);
            m_RestaurantRefs[i].ChangeButtonState();
            if (!m_RestaurantRefs[i].m_IsAwake)
                m_OfflineCityProfits += m_RestaurantRefs[i].m_TacoStorage;
        }
    }
    #endregion

    #region Restaurant
    // BUY RESTAURANTS
    private void CheckNextSpaceFree(int index)
    {
        // An index past the array is ignored, so buying the last slot marks nothing for sale.
        if(index < m_RestaurantRefs.Length)
        {
            m_RestaurantRefs[index].m_ForSale = true;
            m_RestaurantRefs[index].m_Controller.UpdateVisuals();
        }
    }

    public void BuyNextRestaurant()
    {
        // Purchases are refused during tick time and when an event is about to activate.
        if (GameData.Instance.IsTickTime() || EventManager.Instance.ItsNearActivation())
        {
            return;
        }

        if (m_RestaurantCount < 30)
        {
            //DECREMENT RESOURCE ----------------------------------
            if (GameData.Instance.SpendTacos(GetRestaurantCost(m_RestaurantCount),SpendType.BuyRestaurant))
            {
                BuyRestaurant(m_RestaurantCount);
                // BuyRestaurant has already incremented the count, so m_RestaurantCount - 1 is the
                // slot just bought, and each tutorial receives that index.
                TutorialManager.Instance.m_TUTONotifPopup.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOIngredients.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOChefs.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOChoza.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTORelics.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOPrestige.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
                TutorialManager.Instance.m_TUTOMapPieces.IncidentCheck(TUTOBase.Incident.BuyRestaurant, m_RestaurantCount - 1);
            }
            else
            {
                PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Tacos);
            }
        }
    }


    /// <summary>
    /// Searches forward from the camera's current goal index to the end of the owned slots, then
    /// backward to 0. It centres on the first owned sleeping restaurant it finds. With goal 5 and
    /// sleepers at 2 and 8, it goes to 8. It does nothing while the camera is still moving.
    /// </summary>
    public void GoToNextSleepingRestaurant()
    {
        if(UIMapManager.Instance.m_CityCenterOnChild.IsMovingToLookPosition())
            return;

        int curGoalIndex = UIMapManager.Instance.m_CityCenterOnChild.GetGoalIndex();

        for(int i = curGoalIndex; i < m_RestaurantCount; i++)
        {
            if(!m_RestaurantRefs[i].m_IsAwake && !m_RestaurantRefs[i].m_ForSale)
            {
                UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(i);
                UIMapManager.Instance.UpdateMapIcons();
                return;
            }
        }

        for(int i = curGoalIndex; i >= 0; i--)
        {
            if(!m_RestaurantRefs[i].m_IsAwake && !m_RestaurantRefs[i].m_ForSale)
            {
                UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(i);
                UIMapManager.Instance.UpdateMapIcons();
                return;
            }
        }

    }

    

    /// <summary>
    /// Centres the map on the for-sale slot and returns its index. When all 30 are owned it returns
    /// -1 and does not move the camera.
    /// </summary>
    public int GoToNextRestaurantForSale()
    {
        if (m_RestaurantCount < 30)
        {
            UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(m_RestaurantCount);
            UIMapManager.Instance.UpdateMapIcons();
            return m_RestaurantCount;
        }

        return -1;
    }

    public bool CanAffordNextRestaurantForSale()
    {
        if (m_RestaurantCount < 30)
        {
            // Checks the same GetLevelUpCost that BuyNextRestaurant spends.
            return GameData.Instance.CanAfford(m_RestaurantRefs[m_RestaurantCount].GetLevelUpCost());
        }
        return false;
    }
  
    /// <summary>
    /// Called every tick through UpdateTickProfits, it rebuilds the three city totals from zero
    /// over the owned restaurants.
    /// </summary>
    public void CalcCityProduction()
    {
        //CALC GLOBAL TACOS BASE TPS
        double max = 0;
        m_CityTickProduction = 0;
        m_CityBank = 0;
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            // When SlotsTick returns true, production is recalculated before storage is updated,
            // so this tick already uses the new rate.
            if ( m_RestaurantRefs[i].SlotsTick() )
            {
                m_RestaurantRefs[i].CalcProduction();
            }
            if ( m_RestaurantRefs[i].m_IsAwake)
            {
                
                // Only awake restaurants add to tick production, using the value UpdateTacoStorage
                // returns.
                m_CityTickProduction += m_RestaurantRefs[i].UpdateTacoStorage();
                
            }
            // Every owned restaurant counts here, asleep or not. Levels 3 and 5 with BaseTPS 2 and
            // 4 give 6 + 20 = 26.
            max += m_RestaurantRefs[i].m_RestaurantLevel * m_RestaurantRefs[i].BaseTPS;
            // The storage is read after UpdateTacoStorage has run for this restaurant.
            m_CityBank += GetRestaurantStorage(i);
        }
        m_CityBaseProduction = m_CityTickProduction;
        m_CityMaxBaseProduction = max;
    }

    /// <summary>
    /// Counts owned restaurants that are asleep. For-sale slots lie past m_RestaurantCount, so they
    /// are not counted.
    /// </summary>
    public short GetCurSleepingRestaurants()
    {
        short _count = 0;
        for(int i =0;i<m_RestaurantCount;i++)
        {
            if (!m_RestaurantRefs[i].m_IsAwake)
                _count++;
        }
        return _count;
    }

    public void ApplyNewDawn()
    {
        // NewDawn runs only on sleeping owned restaurants. Afterwards the celebration and the
        // removal of the sleeping-restaurant notice happen once for the whole city.
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            if (!m_RestaurantRefs[i].m_IsAwake)
                m_RestaurantRefs[i].NewDawn(false, false);
        }

        //CREW MSGS
        CrowdManager.Instance.TryMakeCelebrationEverywhere();

        AvisosController.Instance.TryUnsuscribeAviso(AvisosController.AvisoID.SleepRest);
    }

    //===============================GLOBAL EVENTS==================================================//
    // PerRestaurant

    public void AddHappinessToRestaurant(int _happiness,int _restIdx)
    {
        // For-sale slots do not take happiness.
        if (m_RestaurantRefs[_restIdx].m_ForSale)
            return;

        m_RestaurantRefs[_restIdx].AddHappiness(_happiness);
    }
    //PerCity
    public void ApplyCarnaval()
    {
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            // Each owned restaurant gets the carnaval happiness amount that UIStoreManager holds.
            AddHappinessToRestaurant(UIStoreManager.Instance.m_CarnavalHappiness, i);
        }
    }

    //ExtraAbilities
    public int GetMaxPrestigeLevels()
    {
        return 300;
    }

    /// <summary>
    /// Sums prestige levels over owned restaurants only.
    /// </summary>
    public int GetPrestigeLevels()
    {
        int sum = 0;

        for (int i = 0; i < m_RestaurantCount; i++)
        {
            sum += m_RestaurantRefs[i].GET_PRESTIGE_LEVEL;
        }

        return sum;
    }

    /// <summary>
    /// Sums chef levels over owned restaurants only.
    /// </summary>
    public int GetLeveledChefs()
    {
        int sum=0;

        for(int i=0; i < m_RestaurantCount; i++)
        {
            sum += m_RestaurantRefs[i].ChefLevel;
        }

        return sum;
    }

    //AUX Methods
    public string GetRemainingSlotTicksStr(int _resID,int _slotID)
    {

        // A slot counter of 0 or more is formatted directly. A negative counter falls back to the
        // restaurant's own remaining ticks.
        int ticksCounter = m_RestaurantRefs[_resID].m_RemainingTicksPerSlot[_slotID];

        if(ticksCounter > -1)
            return ToTimeFormat(ticksCounter);

        return ToTimeFormat(Instance.m_RestaurantRefs[_resID].GetRemainingTicks());
    }

    /// <summary>
    /// Returns the remaining ticks of the tracked first restaurant while they are still above
    /// m_MinTicksToApply, and -1 otherwise. The tracked index is not cleared here.
    /// </summary>
    public int GetTicksForFirstRestaurantToGoSleep()
    {
        if(m_FirstRestToGoSleep != -1)
        {
            if(m_RestaurantRefs[m_FirstRestToGoSleep].GetRemainingTicks() > m_MinTicksToApply)
            {
                Debug.Log("FRC: " + GetRestaurantName(m_FirstRestToGoSleep));
                return m_RestaurantRefs[m_FirstRestToGoSleep].GetRemainingTicks();
            }
            else
            {
                return -1;
            }
        }
        return -1;
    }

    public int GetTicksForLastRestaurantToGoSleep()
    {
        if(m_LastRestToGoSleep != -1)
        {
            // Also returns -1 when the last and first trackers point at the same restaurant, so
            // one restaurant is not reported twice.
            if(m_LastRestToGoSleep != m_FirstRestToGoSleep && m_RestaurantRefs[m_LastRestToGoSleep].GetRemainingTicks() > m_MinTicksToApply)
            {
                Debug.Log("LRC: " + GetRestaurantName(m_LastRestToGoSleep));
                return m_RestaurantRefs[m_LastRestToGoSleep].GetRemainingTicks();
            }
            else
            {
                return -1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Unowned slots count fully toward the remainder. With 30 slots at a maximum level M and 3
    /// owned restaurants at level 4 each, this returns 30·M − 12.
    /// </summary>
    public int GetRemainingUpgrades()
    {
        return GetMaxRestaurantLevels() - GetCurUpgrades();
    }

    public int GetMaxRestaurantLevels()
    {
        return Restaurant.MAX_RESTAURANT_LEVEL * m_RestaurantRefs.Length;
    }

    public int GetCurUpgrades()
    {
        int _curTotal = 0;
        for(int i=0;i<m_RestaurantCount;i++)
        {
            _curTotal += m_RestaurantRefs[i].m_RestaurantLevel;
        }

        return _curTotal;
    }
    /// <summary>
    /// The bonus is the restaurant's salsa TPS bonus plus the empire salsa perk. With
    /// _ignoreIfAsleep set, a sleeping restaurant returns -1 instead.
    /// </summary>
    public float GetGlobalBonusForRestaurant(int _idx, bool _ignoreIfAsleep = false)
    {
        if(_ignoreIfAsleep)
        {
            if(m_RestaurantRefs[_idx].m_IsAwake)
                return (float)m_RestaurantRefs[_idx].m_SalsaTPSBonus + PerkManager.Instance.GetEmpireSalsa;
            return -1;
        }
        return (float)m_RestaurantRefs[_idx].m_SalsaTPSBonus + PerkManager.Instance.GetEmpireSalsa;
    }


    private float GetBonusPerSlot(int _resID, int _slotID)
    {
        if(m_RestaurantRefs[_resID].m_BonusSlots[_slotID].m_UseStatus == SlotStatus.Empty)
            return 0;

        return Inventory.Instance.GetProductionBonusPerIngredient(m_RestaurantRefs[_resID].m_BonusSlots[_slotID].m_ContentID,m_RestaurantRefs[_resID].m_BonusSlots[_slotID].m_Amount,m_RestaurantRefs[_resID].m_RestaurantLevel);
    }

    /// <summary>
    /// An empty slot returns -1; otherwise the ingredient's content ID.
    /// </summary>
    public int GetIngredientID(int _resID,int _slotID)
    {
        if(m_RestaurantRefs[_resID].m_BonusSlots[_slotID].m_UseStatus == SlotStatus.Empty)
            return -1;

        return m_RestaurantRefs[_resID].m_BonusSlots[_slotID].m_ContentID;
    }

    public double GetCityProductionPM()
    {
        return m_CityBaseProduction * 60;
    }
    public double GetMaxCityProduction()
    {
        return m_CityMaxBaseProduction;
    }

    public double GetCityBaseProduction()
    {
        return m_CityBaseProduction;
    }
    public int GetRandomRestaurantID()
    {
        // The integer Random.Range excludes its upper bound, so this returns 0 to
        // m_RestaurantCount - 1, or 0 when the count is 0.
        return UnityEngine.Random.Range(0, m_RestaurantCount);
    }
    public int GetRandomRestaurantIDForAccidentEvent()
    {
        // Weighted pick over m_AccidenteProbs, where only slots with a saved level above 1 carry
        // weight.
        return Choose(m_AccidenteProbs);
    }
    /// <summary>
    /// The same GetLevelUpCost serves as the price for buying a slot and for upgrading it.
    /// </summary>
    public double GetRestaurantCost(int i)
    {
        return m_RestaurantRefs[i].GetLevelUpCost();
    }
    public int GetSlotPrice(int _restID,int _id)
    {
        return m_RestaurantRefs[_restID].GetSlotCost(_id);
    }

    public string GetRestaurantName(int _idx)
    {
        // A negative index returns the "Error" text. Otherwise the name is looked up in the
        // "Restaurants" language table, using the index as a string key.
        if(_idx > m_RestaurantRefs.Length || _idx < 0)
            return "Error";

        return LanguageData.Instance.GetInfo("Restaurants",_idx.ToString());
    }

    
    public double GetRestaurantStorage(int _idx)
    {
        return m_RestaurantRefs[_idx].m_TacoStorage;
    }

    public double GetRestaurantProductionWithoutSalsaBonus(int _idx)
    {
        return m_RestaurantRefs[_idx].GetProductionWithoutSalsaBonus();
    }

    public double GetRestaurantTickProduction(int _idx)
    {
        return m_RestaurantRefs[_idx].GetTickProduction();
    }

    public double GetRestaurantBaseProduction(int _idx)
    {
        return m_RestaurantRefs[_idx].GetBaseProduction();
    }

    public bool IsAtMaximumLevel(int _restID)
    {
        // Exact equality with MAX_RESTAURANT_LEVEL, so only a level at the cap counts as maximum.
        return m_RestaurantRefs[_restID].m_RestaurantLevel == Restaurant.MAX_RESTAURANT_LEVEL;
    }

    public int GetRestaurantMaxBaseTicks(int _idx)
    {
        return m_RestaurantRefs[_idx].GetMaxTicks();
    }

    public int GetRestaurantLevel(int _idx)
    {
        return m_RestaurantRefs[_idx].m_RestaurantLevel;
    }

    public int GetRestaurantNextLevel(int _idx)
    {
        // The next level is capped at 256, the same limit TryUpgradeRestaurant enforces.
        return Mathf.Min(GetRestaurantLevel(_idx) + 1,256);
    }
    public int GetRestaurantGroup(int _resIdx)
    {
        return m_RestaurantRefs[_resIdx].Group;
    }

    public int GetCurHappiness(int _resIdx)
    {
        return m_RestaurantRefs[_resIdx].CurHappiness;
    }

    public int GetMaxHappiness(int _resIdx)
    {
        return m_RestaurantRefs[_resIdx].MaxHappiness;
    }

    public int GetChefLevel(int _resIdx)
    {
        return m_RestaurantRefs[_resIdx].ChefLevel;
    }

    #endregion
    #region Relics&Happiness
    public void ApplyGourmetFunctionality(int _extrahappiness)
    {
        // The gourmet perk bonus is added once before the loop, so every owned restaurant receives
        // the same total happiness.
        _extrahappiness += PerkManager.Instance.GetGourmetBonus;
        for (int i = 0; i < m_RestaurantCount;i++)
        {
            if (!m_RestaurantRefs[i].m_ForSale)
            {
                m_RestaurantRefs[i].AddHappiness(_extrahappiness);
            }
        }
        // Effect and sound play once for the whole city, after all happiness is added.
        ManagerFX.Instance.PlayFX(SpecialFX.GOURMET, 0);
        AudioManager.Instance.PlaySFXSpecific(SFXID.PositiveEvent0);
    }

    #endregion

    #region Restaurant_Management

    #region Backup_Codes
    public void DrainRestaurant(int _idx)
    {
        // Only owned slots can be drained; other indices log a warning and return.
        if (_idx >= m_RestaurantCount || _idx >= m_RestaurantRefs.Length)
        {
            Debug.LogWarning("Restaurant " + _idx + " is invalid or has not been bought");
            return;
        }

        m_RestaurantRefs[_idx].DrainStorage();
    }

    public void ClearStorage()
    {
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            m_RestaurantRefs[i].ClearStorage();
        }
    }

    /// <summary>
    /// The percentage is passed through unchanged, and each owned Restaurant interprets its scale.
    /// </summary>
    public void RemovePartialStorage(float _percentage)
    {
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            m_RestaurantRefs[i].RemovePartialStorage(_percentage);
        }
    }

    public void AddProfitsToRestaurant(int _resID,float _profits)
    {
        m_RestaurantRefs[_resID].AddProfitsToStorage(_profits);
        // The restaurant's display is refreshed right after its storage changes.
        m_RestaurantRefs[_resID].m_Controller.UpdateInfo(false);
    }

    /// <summary>
    /// Each owned restaurant gets its production without the salsa bonus, times _mult, added to
    /// storage, and the sum is returned. Productions 10 and 20 with _mult 1.5 add 15 and 30 and
    /// return 45.
    /// </summary>
    public double AddProfitsToAllRestaurants(float _mult)
    {
        double _profits = 0;
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            _profits += GetRestaurantProductionWithoutSalsaBonus(i) * _mult;
            m_RestaurantRefs[i].AddProfitsToStorage(GetRestaurantProductionWithoutSalsaBonus(i) * _mult);
            m_RestaurantRefs[i].m_Controller.UpdateInfo(false);
        }

        return _profits;
    }

    public bool CheckAccidentRequirements()
    {
        // Scans every slot's saved level, not the live m_RestaurantLevel. This is the same
        // condition that gives a slot accident weight in UpdateAccidenteProbsFor.
        for (int i = 0; i < m_RestaurantRefs.Length; i++)
        {
            if(m_RestaurantRefs[i].m_RestaurantSave.restaurantLevel > 1)
                return true;
        }

        return false;
    }

    public void UpdateAccidenteProbsFor(int _idx)
    {
        // Called from LoadRestaurant, so the weight reflects the saved level at load time.
        m_AccidenteProbs[_idx] = m_RestaurantRefs[_idx].m_RestaurantSave.restaurantLevel > 1 ? 1 : 0;
    }
    #endregion

    public void TryToCollectCurRestaurant()
    {
        // Nothing happens while a popup, the menu or a tutorial popup step is showing.
        if (PopUpManager.Instance.IsPopupActive() || GameData.Instance.m_MenuDisplayed || TutorialManager.Instance.ItsAPopupPart())
        {
            return;
        }

        int _curCenteredObject = UIMapManager.Instance.GetCenteredObject();
        // -1 means nothing is centred, and values of 30 or more are not restaurant slots.
        if (_curCenteredObject != -1 && _curCenteredObject < 30)
        {
            // A sleeping owned restaurant is woken through its block data. Otherwise, for slots 0
            // and 1 only, an owned restaurant shows its message popup when the tutorial allows it.
            if (!m_RestaurantRefs[_curCenteredObject].m_IsAwake && !m_RestaurantRefs[_curCenteredObject].m_ForSale)
                m_RestaurantRefs[_curCenteredObject].m_Controller.m_BlockData.WakeUP();
            else if (_curCenteredObject < 2 && TutorialManager.Instance.GetTutoPopupCityInfoPermissions() && !m_RestaurantRefs[_curCenteredObject].m_ForSale)
                PopUpManager.Instance.DisplayMessagePopup(_curCenteredObject);
        }

    }

    public bool TryDowngradeRestaurant(int _idx)
    {
        return m_RestaurantRefs[_idx].DowngradeRestaurant();
    }

    private bool LevelUpRestaurant(int _idx)
    {
        // After a successful level-up, a sleeping restaurant has RecalcBonus run again on its held
        // ingredient slots.
        if (m_RestaurantRefs[_idx].LevelUpRestaurant())
        {
            if(!m_RestaurantRefs[_idx].m_IsAwake)
            {
                RecalculateBonusesForIngredients(_idx);
            }
            return true;
        }

        return false;
    }

    public bool TryUpgradeRestaurant(int _idx)
    {
        // Upgrades stop at level 256, and the check happens before any tacos are spent.
        if(m_RestaurantRefs[_idx].m_RestaurantLevel >= 256)
        {
            return false;
        }

        // The price is spent first, and the level-up only happens when paying succeeds.
        if (GameData.Instance.SpendTacos(GetRestaurantCost(_idx),SpendType.UpgradeRestaurant))
        {
            return LevelUpRestaurant(_idx);
        }
        return false;
    }

    #endregion

    #region Salsa_Bonus

    public void UnlockSlot(int _restID,int _slotID)
    {
        m_RestaurantRefs[_restID].UnlockSlot(_slotID);
        // Each unlock rechecks the all-slots achievement.
        CheckIfAllSlotsAreUnlocked();
    }

    private void CheckIfAllSlotsAreUnlocked()
    {
        // The achievement needs all 30 restaurants owned. Any still-locked bonus slot in an owned
        // restaurant ends the check without unlocking it.
        if(m_RestaurantCount < 30)
            return;

        for(int i = 0;i<m_RestaurantCount;i++)
        {
            for(int j = 0;j<m_RestaurantRefs[i].m_BonusSlots.Length;j++)
            {
                if(!m_RestaurantRefs[i].m_BonusSlots[j].m_IsUnlocked)
                    return;
            }
        }

        AchievementManager.Instance.TryUnlockAchievement(AchievementType.ALL_SALSA_SLOTS_GET,0   );
    }


    public void SetupSlotInfo(SlotType _type,int _resID, int _slot, int _itemID, int _amount=1)
    {
        // Ingredient setups also log an analytics event with the item ID, restaurant and amount.
        // Relics are only placed, and other slot types are ignored.
        switch(_type)
        {
            case SlotType.Ingredient:
                {
                    m_RestaurantRefs[_resID].SetupIngredientInSlot(_slot, _itemID, _amount);

                    Dictionary<string, string> parms = new Dictionary<string, string>();
                    parms.Add(AnalyticParam.TYPE.ToString(), _itemID.ToString());
                    parms.Add(AnalyticParam.REST_ID.ToString(), _resID.ToString());
                    parms.Add(AnalyticParam.AMOUNT.ToString(), _amount.ToString());
                    FlurryManager.logEventWithExtraParameters("_V2_ACTIVATED_INGREDIENT", parms);
                }
                break;
            case SlotType.Relic:
                m_RestaurantRefs[_resID].SetupRelicInSlot(_slot, _itemID);
                break;
        }
    }

    public void RecalculateBonusesForIngredients(int _restID)
    {
        for(int i = 0; i < m_RestaurantRefs[_restID].m_BonusSlots.Length; i++)
        {
            // Only ingredient slots in Hold status are recalculated; relic slots and slots in any
            // other status are skipped.
            if(m_RestaurantRefs[_restID].m_BonusSlots[i].m_CurType == SlotType.Ingredient && m_RestaurantRefs[_restID].m_BonusSlots[i].m_UseStatus == SlotStatus.Hold)
                m_RestaurantRefs[_restID].RecalcBonus(i);
        }
        
    }

    public void ApplyItemInSlot(int _resID, int _slotID,bool _onlyIfAwaken)
    {
        // When the item should only apply while awake and the restaurant sleeps, the barrel
        // balloons are refreshed and the item is not applied.
        if(_onlyIfAwaken && !m_RestaurantRefs[_resID].m_IsAwake)
        {
            if(m_RestaurantRefs[_resID].m_Barrel != null)
            {
                m_RestaurantRefs[_resID].m_Barrel.UpdateBalloons(false);
            }
            return;
        }

        m_RestaurantRefs[_resID].ApplyItemToSlot(_slotID);

        // The slot is marked active only on the awake-only path.
        if(_onlyIfAwaken)
            m_RestaurantRefs[_resID].SetBonusSlotActive(_slotID);

        // The barrel is optional, so every balloon refresh is guarded by a null check.
        if(m_RestaurantRefs[_resID].m_Barrel != null)
        {
            m_RestaurantRefs[_resID].m_Barrel.UpdateBalloons(false);
        }
    }


    public void RemoveAnItemFromSlot(int _resID, int _slotID)
    {
        // The item is removed before the slot is cleared. A sleeping restaurant then has its held
        // ingredient bonuses recalculated.
        m_RestaurantRefs[_resID].RemoveItemInSlot(_slotID);
        m_RestaurantRefs[_resID].ClearSlot(_slotID);

        if(!m_RestaurantRefs[_resID].m_IsAwake)
        {
            RecalculateBonusesForIngredients(_resID);
        }

        if(m_RestaurantRefs[_resID].m_Barrel != null)
        {
            m_RestaurantRefs[_resID].m_Barrel.UpdateBalloons(false);
        }
    }

    #endregion

    //================================Popup================================
    public void ClosePopupProtocol()
    {
        // Hides the bottom popup layer and the collect popup canvas together.
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot,false);
        m_Popup.SetCanvasVisible(false);
    }

    /// <summary>
    /// Offers _idx to both trackers. If first has 40 ticks and last has 90, a candidate with 20
    /// becomes first and last is unchanged; a candidate with 3 is ignored because it is not above
    /// 5.
    /// </summary>
    public void ApplyForNotifications(int _idx)
    {
        CompareWithLast(_idx);
        CompareWithFirst(_idx);
    }

    private void CompareWithLast(int _idx)
    {
        if(m_RestaurantRefs[_idx].GetRemainingTicks() > m_MinTicksToApply)
        {
            if(m_LastRestToGoSleep == -1)
            {
                m_LastRestToGoSleep = _idx;
            }
            else
            {
                // Keeps the restaurant with the most remaining ticks, and on a tie the current one
                // stays.
                if(m_RestaurantRefs[_idx].GetRemainingTicks() > m_RestaurantRefs[m_LastRestToGoSleep].GetRemainingTicks())
                {
                    m_LastRestToGoSleep = _idx;
                }
            }
        }
    }

    private void CompareWithFirst(int _idx)
    {
        if(m_RestaurantRefs[_idx].GetRemainingTicks() > m_MinTicksToApply)
        {
            if(m_FirstRestToGoSleep == -1)
            {
                m_FirstRestToGoSleep = _idx;
            }
            else
            {
                // Keeps the restaurant with the fewest remaining ticks above the threshold, and on
                // a tie the current one stays.
                if(m_RestaurantRefs[_idx].GetRemainingTicks() < m_RestaurantRefs[m_FirstRestToGoSleep].GetRemainingTicks())
                {
                    m_FirstRestToGoSleep = _idx;
                }
            }
        }
    }

    public void RetreatFromNotifications(int _idx)
    {
        // When the restaurant that leaves was tracked, the tracker is reset and rebuilt from every
        // awake slot in the array. _idx is picked again if it is still awake with enough ticks.
        if(_idx == m_LastRestToGoSleep)
        {
            m_LastRestToGoSleep = -1;
            for(int i = 0; i < m_RestaurantRefs.Length; i++)
            {
                if(m_RestaurantRefs[i].m_IsAwake)
                    CompareWithLast(i);
            }
        }
        if(_idx == m_FirstRestToGoSleep)
        {
            m_FirstRestToGoSleep = -1;
            for(int i = 0; i < m_RestaurantRefs.Length; i++)
            {
                if(m_RestaurantRefs[i].m_IsAwake)
                    CompareWithFirst(i);
            }
        }
    }

    public string GetCurWorkTimeFromRestaurant(int _idx)
    {
        // A sleeping restaurant shows zero open time.
        if(!m_RestaurantRefs[_idx].m_IsAwake)
        {
            return GetInlineStr(InlineGraphID.OPENTIME) + ToTimeFormat(0);
        }

        return GetInlineStr(InlineGraphID.OPENTIME) + ToTimeFormat(m_RestaurantRefs[_idx].GetRemainingTicks());
    }

    public void UpdateUpgradeArrows()
    {
        // Without permission, every slot's arrow is hidden, owned or not.
        if(!m_ArrowsPermission)
        {
            for(int i=0;i< m_RestaurantRefs.Length; i++)
            {
                m_RestaurantRefs[i].UpdateUpgradeArrow(false);
            }
            return;
        }
        // Owned restaurants below maximum level show the arrow only when their upgrade cost is
        // affordable. Unowned slots are not touched on this path.
        for (int i = 0; i < m_RestaurantCount; i++)
        {
            if(!IsAtMaximumLevel(i))
                m_RestaurantRefs[i].UpdateUpgradeArrow(GameData.Instance.CanAfford(m_RestaurantRefs[i].GetLevelUpCost()));
            else
                m_RestaurantRefs[i].UpdateUpgradeArrow(false);

        }
    }
}

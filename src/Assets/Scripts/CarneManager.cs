/*
 * Tracks a level for each carne, derives total production from those levels, and handles paid
 * upgrades. Initialize loads levels from a '#'-separated save string and then totals production. A
 * purchase spends tacos, notifies two tutorials, raises the level, rewrites the save string,
 * recomputes production and finally reports the lowest level to the achievement system. Swipe
 * production scales the stored total by one plus SunPower. Instance is only set once Awake has
 * run.
 */
using System;
using UnityEngine;

public class CarneManager : TacoBase
{
    private static CarneManager _instance;
    public double m_CurrentCarnesProduction;
    public CarneManager.CCarne[] m_Carnes;
    private int m_MinCarne;

    public static CarneManager Instance => _instance;

    public float m_CostFactor = 1.15f;

    private void Awake() => _instance = this;

    [System.Serializable]
    public class CCarne
    {
        public string m_Name;
        public double m_BaseProduction;
        public double m_BaseCost;
        public int m_Level;
    }

    /// <summary>
    /// Adds three perk bonuses, each multiplied by a count: restaurants built, game resets, and
    /// achievement level progress. For example, 0.02 × 5 restaurants with no resets and no progress
    /// gives 0.1.
    /// </summary>
    private double SunPower => PerkManager.Instance.GetSunCityBonus * (double) CityBuilder.Instance.m_RestaurantCount + PerkManager.Instance.GetSolarPower * (double) GameData.Instance.m_GameResets + PerkManager.Instance.GetAchieverBonus * (double) AchievementManager.Instance.GetLevelsProgress;

    public void Initialize()
    {
        ReadTacoSave();
        UpdateCarnesProduction();
    }

    private void ReadTacoSave()
    {
        string[] levels = SaveDataManager.Instance.GetTacoLevel().Split(new char[1]
        {
      '#'
        });
        // Field i goes to carne i. A field that fails to parse sets that level to 0.
        for (int index = 0; index < levels.Length; ++index)
            int.TryParse(levels[index], out this.m_Carnes[index].m_Level);
    }

    public bool TryUpgradeCarne(int _idx, out bool newlyAcquired)
    {
        // Read before the purchase, so this is true whenever the level was 0, even if the purchase
        // then fails.
        newlyAcquired = this.m_Carnes[_idx].m_Level == 0;
        return this.BuyMeat(_idx);
    }

    private int GetMinOverall
    {
        get
        {
            // Starts at 256, the level cap. The loop skips index 0, so it yields the lowest level
            // among carnes 1 onward.
            this.m_MinCarne = 256;
            for (int index = 1; index < this.m_Carnes.Length; ++index)
            {
                if (this.m_Carnes[index].m_Level < this.m_MinCarne)
                    this.m_MinCarne = this.m_Carnes[index].m_Level;
            }
            return this.m_MinCarne;
        }
    }

    private bool BuyMeat(int _idx)
    {
        // When the spend fails, it returns before any tutorial, level or save change.
        if (!GameData.Instance.SpendTacos(this.GetCarneCost(_idx), TacoBase.SpendType.BuyCarne))
            return false;
        TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.BuyCarne, 0);
        TutorialManager.Instance.m_TUTOExtraCarne.IncidentCheck(TUTOBase.Incident.BuyCarne, 0);
        this.UpgradeCarne(_idx);
        AchievementManager.Instance.TryUnlockAchievement(TacoBase.AchievementType.ALL_RECIPES_LEVELUP, this.GetMinOverall);
        return true;
    }

    private void UpgradeCarne(int _idx)
    {
        // Levels stop at 256. Saving and recomputing happen only after a real increment.
        if (this.m_Carnes[_idx].m_Level < 256)
        {
            ++this.m_Carnes[_idx].m_Level;
            SaveDataManager.Instance.SaveTacoLevel(this.GetCarnesSaveStr());
            this.UpdateCarnesProduction();
        }
        else
        {
            Debug.Log("TacoManager is trying to level up the tacolevel, but tacolevel is at maximum level");
        }
    }

    public bool CanAffordNextCarneForSale()
    {
        // GetLastUnlockedCarne gives the first unbought index from 1 up, or 31 once every one has
        // a level.
        if (this.GetLastUnlockedCarne() < this.m_Carnes.Length)
            return GameData.Instance.CanAfford(this.GetCarneCost(this.GetLastUnlockedCarne()));
        return false;
    }

    private void UpdateCarnesProduction()
    {
        double production = 0.0;
        for (int index = 0; index < this.m_Carnes.Length; ++index)
        {
            if (this.m_Carnes[index].m_Level > 0)
                production += this.GetCarneProduction(index);
        }
        this.m_CurrentCarnesProduction = production;
    }

    public double GetCarnesProduction()
    {
        return this.m_CurrentCarnesProduction;
    }

    public double GetSwipeProduction()
    {
        // For example, a production of 200 with a SunPower of 0.5 yields 300.
        return this.m_CurrentCarnesProduction * (1.0 + this.SunPower);
    }

    public double GetSunPower()
    {
        return this.SunPower;
    }

    public int GetLastUnlockedCarne()
    {
        // Index 0 is never returned; the search for a level of 0 starts at 1.
        if (this.m_Carnes[1].m_Level == 0)
            return 1;
        for (int index = 1; index < this.m_Carnes.Length; ++index)
        {
            if (this.m_Carnes[index].m_Level == 0)
                return index;
        }
        return 31;
    }

    public int GetCarneLevel(int _carneIdx)
    {
        return this.m_Carnes[_carneIdx].m_Level;
    }

    public double GetCarneCost(int _carneIdx)
    {
        // The cost is free in three cases: an unbought loyalty carne before any reset, carne 1
        // during the first-purchase tutorial, and an unbought carne below the start-perk count
        // plus 2.
        if (_carneIdx < SaveDataManager.Instance.GetLoyaltyCarnes() && this.m_Carnes[_carneIdx].m_Level == 0 && GameData.Instance.m_GameResets == 0)
            return 0.0;
        if (TutorialManager.Instance.IsPurchasingFirstCarne() && _carneIdx == 1)
            return 0.0;
        if (_carneIdx < PerkManager.Instance.GetCarnesOnStart + 2 && this.m_Carnes[_carneIdx].m_Level == 0)
            return 0.0;
        // Cost grows geometrically with level. For example, a base of 10 at level 2 gives 10 ×
        // 1.15² = 13.225, which is 13.225 with a multiplier of 1 and rounds up to 14.
        return Math.Ceiling(this.m_Carnes[_carneIdx].m_BaseCost * Mathf.Pow(this.m_CostFactor, this.m_Carnes[_carneIdx].m_Level) * PerkManager.Instance.GetCarneCostMultiplier);
    }

    public double GetCarneProduction(int _carneIdx)
    {
        // Production is linear in level, so level 0 produces nothing.
        return this.m_Carnes[_carneIdx].m_BaseProduction * this.m_Carnes[_carneIdx].m_Level;
    }

    public double GetNextCarneProduction(int _carneIdx, int _lvl)
    {
        return this.m_Carnes[_carneIdx].m_BaseProduction * _lvl;
    }

    public double GetBaseCarneProduction(int _carneIdx)
    {
        return this.m_Carnes[_carneIdx].m_BaseProduction;
    }

    private string GetCarnesSaveStr()
    {
        // Joins the levels with '#', so levels 1, 3, 0 become "1#3#0", the form ReadTacoSave
        // splits.
        string str = this.m_Carnes[0].m_Level + "#";
        for (int index = 1; index < this.m_Carnes.Length - 1; ++index)
            str = str + this.m_Carnes[index].m_Level + "#";
        return str + this.m_Carnes[this.m_Carnes.Length - 1].m_Level;
    }
}

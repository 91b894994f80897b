/*
 * Holds running totals for perk effects and builds the text shown for each perk. One scene
 * instance registers itself in Awake and is reached through Instance. Buying a perk hands the work
 * to the PerkBase at that index. The Add and Substract methods change the totals, and the Get
 * properties expose them to other code. Titles and descriptions come from localized tables keyed
 * by each perk's type number, with an effect line chosen by a switch on that number.
 */
using UnityEngine;

public class PerkManager : TacoBase
{
    /// <summary>
    /// Perk definitions, indexed by the ids passed to BuyAPerk, GetPerkTitle and
    /// GetPerkDescription; an id outside the array throws IndexOutOfRangeException.
    /// </summary>
    public PerkBase[] m_Perks;

    #region Singleton
    /// <summary>
    /// Set only in Awake, so Instance is null until this component has awoken, and a second
    /// instance in the scene replaces the reference to the first.
    /// </summary>
    private static PerkManager _instance;

    public static PerkManager Instance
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

    #endregion

    #region PerkBools

    /// <summary>
    /// Flags and counters start at false or zero and change only through the Add methods below;
    /// nothing in this class resets them.
    /// </summary>
    bool m_NeighborBonus;

    int m_GourmetBonus;
    int m_TacoStorm;
    int m_BigPantry;
    int m_QuestChiliCoins;
    int m_ChefExtraLevel;
    int m_AfterHours;
    int m_ChefHappiness;
    int m_RestaurantsOnStart;
    int m_CarneOnStart;
    int m_SpaceExplorer;

    float m_EmpireSalsa;
    float m_TacoDropPlus;
    float m_Luckytopia;
    float m_SunCityBonus;
    float m_AchieverBonus;
    float m_SolarPower;

    /// <summary>
    /// Unlike the other private fields here, this one is serialized, so a value set in the
    /// Inspector loads with the object and AddChiliDrop can only switch it on.
    /// </summary>
    [SerializeField]
    bool m_ChiliDrop;
    bool m_FastCombos;

    /// <summary>
    /// Multipliers start at 1, so an unused perk leaves the value it scales unchanged; the Add
    /// methods raise them, e.g. 1 plus 0.25 gives 1.25.
    /// </summary>
    float m_FiestaBonus = 1;
    float m_PinataHaste = 1;
    float m_CosmicSeedsMultiplier = 1;
    /// <summary>
    /// Cost multipliers also start at 1 but are lowered by the Substract methods, e.g. two calls
    /// with 0.1 leave 0.8.
    /// </summary>
    float m_RestauantCost = 1;
    float m_CarneCost = 1;

    /// <summary>
    /// Public and therefore serialized; it is read only through GetPerksUnlocked and no method in
    /// this class changes it.
    /// </summary>
    public int m_PerksUnlocked; 
    #endregion


    /// <summary>
    /// A perk counts as unlocked when the planet at the same index in PlanetController has been
    /// bought, so the perk and planet lists must share their ordering.
    /// </summary>
    public bool IsThisPerkUnlocked(int _idx)
    {
        return PlanetController.Instance.m_AllPlanets[_idx].m_IsBought;
    }

    #region BuyPerk

    /// <summary>
    /// Delegates entirely to the perk object; this method changes no field of the manager directly.
    /// </summary>
    public void BuyAPerk(int _idx)
    {
        m_Perks[_idx].AssignToController();
    }

    #endregion
    #region Adds
    public void AddToFiestaBonus(float _amount)
    {
        m_FiestaBonus += _amount;
    }

    public void AddToGourmetBonus(int _amount)
    {
        m_GourmetBonus += _amount;
    }

    public void AddToTacoStorm(int _amount)
    {
        m_TacoStorm += _amount;
    }

    public void AddToPinataHaste(float _amount)
    {
        m_PinataHaste += _amount;
    }

    public void AddToBigPantry()
    {
        m_BigPantry++;
    }

    public void AddToCosmicSeedMultiplier(float _amount)
    {
        m_CosmicSeedsMultiplier += _amount;
    }

    public void AddToQuestChiliCoins(int _amount)
    {
        m_QuestChiliCoins += _amount;
    }

    public void AddToChefExtraLevel(int _amount)
    {
        m_ChefExtraLevel += _amount;
    }

    public void AddToEmpireSalsa(float _amount)
    {
        m_EmpireSalsa += _amount;
    }

    public void AddNeighborBonus()
    {
        m_NeighborBonus = true;
    }

    public void AddToAfterHours(int _amount)
    {
        m_AfterHours += _amount;
    }

    /// <summary>
    /// Lowers rather than raises its multiplier; the result is read back through
    /// GetRestaurantCostMultiplier.
    /// </summary>
    public void SubstractFromRestaurantCost(float _amount)
    {
        m_RestauantCost -= _amount;
    }

    public void AddToTacoDropPlus(float _amount)
    {
        m_TacoDropPlus += _amount;
    }

    public void AddChiliDrop()
    {
        m_ChiliDrop = true;
    }

    public void AddToChefHappiness(int _amount)
    {
        m_ChefHappiness += _amount;
    }

    public void AddToLuckytopia(float _amount)
    {
        m_Luckytopia += _amount;
    }

    public void AddToRestaurantOnStart()
    {
        m_RestaurantsOnStart++;
    }

    public void AddToCarneOnStart()
    {
        m_CarneOnStart++;
    }

    public void AddToSunCityBonus(float _amount)
    {
        m_SunCityBonus += _amount;
    }

    public void AddAchieverBonus(float _amount)
    {
        m_AchieverBonus += _amount;
    }

    public void SubstractFromCarneCost(float _amount)
    {
        m_CarneCost -= _amount;
    }

    public void AddFastCombos()
    {
        m_FastCombos = true;
    }

    public void AddToSolarPower(float _amount)
    {
        m_SolarPower += _amount;
    }

    public void AddToSpaceExplorer()
    {
        m_SpaceExplorer++;
    }
    #endregion

    #region Gets
    public float GetFiestaBonus
    {
        get
        {
            return m_FiestaBonus;
        }
    }

    public int GetGourmetBonus
    {
        get
        {
            return m_GourmetBonus;
        }
    }

    public int GetTacoStorm
    {
        get
        {
            return m_TacoStorm;
        }
    }

    public float GetPinataHaste
    {
        get
        {
            return m_PinataHaste;
        }
    }

    public int GetBigPantry
    {
        get
        {
            return m_BigPantry;
        }
    }

    public float GetCosmicSeedMultiplier
    {
        get
        {
            return m_CosmicSeedsMultiplier;
        }
    }

    public int GetQuestChiliCoins
    {
        get
        {
            return m_QuestChiliCoins;
        }
    }

    public int GetChefExtraLevel
    {
        get
        {
            return m_ChefExtraLevel;
        }
    }

    public float GetEmpireSalsa
    {
        get
        {
            return m_EmpireSalsa;
        }
    }

    public bool GetNeighborBonus
    {
        get
        {
            return m_NeighborBonus;
        }
    }

    public int GetAfterHours
    {
        get
        {
            return m_AfterHours;
        }
    }

    public float GetRestaurantCostMultiplier
    {
        get
        {
            return m_RestauantCost;
        }
    }

    public float GetTacoDropPlus
    {
        get
        {
            return m_TacoDropPlus;
        }
    }

    public bool GetChiliDrop
    {
        get
        {
            return m_ChiliDrop;
        }
    }

    public int GetChefHappiness
    {
        get
        {
            return m_ChefHappiness;
        }
    }

    /// <summary>
    /// Returns the Luckytopia total under a different name.
    /// </summary>
    public float GetPerkLuckyChance
    {
        get
        {
            return m_Luckytopia;
        }
    }

    public int GetRestaurantsOnStart
    {
        get
        {
            return m_RestaurantsOnStart;
        }
    }

    public int GetCarnesOnStart
    {
        get
        {
            return m_CarneOnStart;
        }
    }

    public float GetSunCityBonus
    {
        get { return m_SunCityBonus; }
    }

    public float GetAchieverBonus
    {
        get { return m_AchieverBonus; }
    }

    public float GetCarneCostMultiplier
    {
        get { return m_CarneCost; }
    }

    public bool GetFastCombos
    {
        get { return m_FastCombos; }
    }

    public float GetSolarPower
    {
        get { return m_SolarPower; }
    }

    public int GetSpaceExplorer
    {
        get { return m_SpaceExplorer; }
    }

    #endregion

    public int GetPerksUnlocked()
    {
        return m_PerksUnlocked;
    }

    /// <summary>
    /// Looks up the localized name by the perk's type number and appends a space and the count when
    /// the count is above zero. For example, a count of 2 gives the name followed by " 2", and a
    /// count of 0 gives the name alone.
    /// </summary>
    public string GetPerkTitle(int _id)
    {
        return LanguageData.Instance.GetInfo("Perks", m_Perks[_id].m_TypeOfPerk.ToString())+(m_Perks[_id].m_PerkCount>0?" "+m_Perks[_id].m_PerkCount.ToString():string.Empty);
    }

    public string GetPerkDescription(int _id)
    {
        // Joins the localized description and the effect line with a newline; when the effect line
        // is empty, the text ends with that newline.
        return LanguageData.Instance.GetInfo("PerkDes", m_Perks[_id].m_TypeOfPerk.ToString()) + "\n" + GetPerkDescriptionLabel(_id, m_Perks[_id].m_TypeOfPerk);
    }

    string GetPerkDescriptionLabel(int _id, int _perkType)
    {

        // The "0%" format turns a fraction into a whole percent (0.25 shows as 25%), and "F0"
        // rounds to a whole number (2.6 shows as 3). Types that return an empty string show no
        // effect line.
        switch (_perkType)
        {
            case 0:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.TACO) + m_Perks[_id].m_Amount.ToString("0%");

            case 1:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.HAPPY_2) + GetStringColorized(m_Perks[_id].m_Amount.ToString("F0"), SergeColor.PINK);

            case 2:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.TACODROP) + GetStringColorized(m_Perks[_id].m_Amount.ToString("F0"), SergeColor.CREAM);

            case 3:
                return "";

            case 4:
                return "";

            case 5:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.SEED) + m_Perks[_id].m_Amount.ToString("0%");
                
            case 6:
                return "";

            case 7:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.CHILICOIN) + GetStringColorized(m_Perks[_id].m_Amount.ToString("F0"), SergeColor.YELLOW);

            case 8:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.LEVEL) + m_Perks[_id].m_Amount.ToString("F0");

            case 9:
                return "";

            case 10:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.SALSABONUS) + GetStringColorized(m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL);
                
            case 11:
                return "";

            case 12:
                // The amount is truncated to an int before ToTimeFormat, so 90.7 is passed as 90.
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.OPENTIME) + GetStringColorized(ToTimeFormat((int)m_Perks[_id].m_Amount), SergeColor.BLUESKY);

            case 13:

                // Shown as a reduction: there is no plus sign, and the minus sits inside the
                // colorized text.
                return LanguageData.Instance.GetInfo("Label", "effect:") + GetInlineStr(InlineGraphID.TACO) + GetStringColorized(" -" + m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL);

            case 14:
                return "";

            case 15:
                return "";

            case 16:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.HAPPY_2) + GetStringColorized(m_Perks[_id].m_Amount.ToString("F0"), SergeColor.PINK);

            case 17:
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.LUCKY) + GetStringColorized(m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL);

            case 18:
                return "";

            case 19:
                // Appends the localized "per" and a restaurant icon, so the percentage is
                // presented as a rate for each restaurant.
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.SUNBONUS) + GetStringColorized(m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL)+" "+ LanguageData.Instance.GetInfo("Label", "per")+" " + GetInlineStr(InlineGraphID.RESTAURANT);

            case 20:
                // Scales the amount by the achievement level progress before formatting; e.g.
                // progress 0.5 and amount 0.1 display as 5%.
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.SUNBONUS) + GetStringColorized((AchievementManager.Instance.GetLevelsProgress*m_Perks[_id].m_Amount).ToString("0%"), SergeColor.GREENPASTEL);

            case 21:
                // Same reduction layout as case 13, with a minus inside the colorized percentage.
                return LanguageData.Instance.GetInfo("Label", "effect:") + GetInlineStr(InlineGraphID.TACO) + GetStringColorized(" -" + m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL);
                
            case 22:
                return "";

            case 23:
                // Same layout as case 19, but ends with a ritual icon instead of a restaurant
                // icon.
                return LanguageData.Instance.GetInfo("Label", "effect:") + "+" + GetInlineStr(InlineGraphID.SUNBONUS) + GetStringColorized(m_Perks[_id].m_Amount.ToString("0%"), SergeColor.GREENPASTEL) + " " + LanguageData.Instance.GetInfo("Label", "per") + " " + GetInlineStr(InlineGraphID.RITUAL);

        }



        // Reached for any type number without a case, giving an empty effect line.
        return "";
    }

}

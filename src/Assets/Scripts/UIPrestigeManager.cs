using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows each restaurant's prestige state and controls the barrel that adds one prestige level.
/// </summary>
public class UIPrestigeManager : TacoBase
{
	#region Singleton
	private static UIPrestigeManager _instance;

	public static UIPrestigeManager Instance
	{
		get
		{
			return UIPrestigeManager._instance;
		}
	}

	
	private void Awake()
	{
		UIPrestigeManager._instance = this;
	}
	#endregion Singleton


	public Image[] m_UnprestigedHolders;
	public Image[] m_PrestigedHolders;

	public TextMeshProUGUI[] m_PrestigeLevels;

	public TextMeshProUGUI m_BarrelDescrition;
	public TextMeshProUGUI m_BarrelPurchase;
	public TextMeshProUGUI m_BarrelCosts;

	public TextMeshProUGUI[] m_PrestigeLevelDescriptions;

	public int m_PrestigeCost = 15;
    public int PrestigeCost
    {
        get
        {
            // Costs 0 while the tutorial forces a free prestige, and 0 is displayed as the "free"
            // label.
            if (TutorialManager.Instance.ForcePrestigeFree())
                return 0;
            else
                return m_PrestigeCost;
        }
    }

	public Image m_PrestigeIcon0;
	public Image m_MinimapIcon0;
	public Image m_ResButtonIcon0;

	public Button m_BtnPrestigeBarrel;
	public Image m_BtnPrestigeBarrelImage;

	//dynamic populated from current restaurant's prestige
	int[] m_PrestigeProbs;

	//Initialize
	public void FakeStart()
	{
		//initialize our probabilities- we have 30 possible slots (the max number of restaurant we have)
		m_PrestigeProbs = new int[30];

		// m_PrestigedHolders, m_PrestigeLevels and m_RestaurantRefs must be at least as long as
		// m_UnprestigedHolders.
		for(int i = 0; i < m_UnprestigedHolders.Length; i++)
		{
			if(CityBuilder.Instance.m_RestaurantRefs[i].GET_PRESTIGE_LEVEL == 0)
			{
				m_UnprestigedHolders[i].enabled = true;
				m_PrestigedHolders[i].enabled = false;
			}
			else
			{
				m_UnprestigedHolders[i].enabled = false;
				m_PrestigedHolders[i].enabled = true;
			}

			// For example, a restaurant at prestige 3 shows the prestige icon followed by "3".
			m_PrestigeLevels[i].text = GetInlineStr(InlineGraphID.PRESTIGE) + CityBuilder.Instance.m_RestaurantRefs[i].GET_PRESTIGE_LEVEL.ToString();
		}

		//update the ui options for the barrel
		DoProbs();

		m_BarrelDescrition.text = LanguageData.Instance.GetInfo("BoostItems", "barrel");
		if(PrestigeCost > 0)
			m_BarrelCosts.text = GetInlineStr(InlineGraphID.CHILICOIN) + To4DFormat(PrestigeCost);
		else
			m_BarrelCosts.text = LanguageData.Instance.GetInfo("Button", "free");

		SetPrestigeDescriptions();

		if(GameData.Instance.m_IsLegacy)
		{
			// Replace restaurant icons with Legacy icon
			m_MinimapIcon0.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
			m_PrestigeIcon0.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
			m_ResButtonIcon0.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
		}
	}

	public void RefreshValues()
	{
		if(PrestigeCost > 0)
			m_BarrelCosts.text = GetInlineStr(InlineGraphID.CHILICOIN) + To4DFormat(PrestigeCost);
		else
			m_BarrelCosts.text = LanguageData.Instance.GetInfo("Button", "free");
	}
	//Test if we can use the prestige powerup
	bool CalculateProbs()
	{
		//see if we can at least boost one restaurant
		bool _hasCandidates = false;

		//Build a probability array of all candidates
		//so, loop through the restaurants and any there that aren't at max level- assign it to the array
		for(int i = 0; i < 30; i++)
		{
			//only do conent if we're at the max resaurant count in a game reset or we are processing a restaurant index thats currently in use
			//we have to do this because the array musn't have any restaurants in there if we reset the game, otherwise our probs would be wrong
			if(GameData.Instance.m_GameResets > 0 || i < CityBuilder.Instance.m_RestaurantCount)
			{
				//candidate = if we're below max presitge we can boost his prestige
				if(CityBuilder.Instance.m_RestaurantRefs[i].GET_PRESTIGE_LEVEL < 10)
				{
					//yep we can
					_hasCandidates = true;
					//we are at a candidate to recieve a prestige

					m_PrestigeProbs[i] = 1;
				}
				else
				{
					//otherwise he's not eligible for a boost
					m_PrestigeProbs[i] = 0;
				}
			}
			else	//otherwise he's not eligible for a boost
			{
				// Slots outside the range are reset to 0 so that values from an earlier count do
				// not remain.
				m_PrestigeProbs[i] = 0;
			}
		}

        // With no restaurants the barrel stays purchasable even though every slot is 0.
        if (CityBuilder.Instance.m_RestaurantCount == 0) return true;


        return _hasCandidates;
	}

	/// <summary>
	/// Returns the live array, so callers see the values from the latest DoProbs call.
	/// </summary>
	public int[] GetProbsArray{get{return m_PrestigeProbs;}}

	//We determine the prob value of the array: all candidate restaurants have a value of 1
	public void DoProbs()
	{
		m_BtnPrestigeBarrel.enabled = CalculateProbs();

		// With no candidate the button shows the max-upgrade sprite and both cost and purchase
		// texts are cleared.
		if(!m_BtnPrestigeBarrel.enabled)
		{
			m_BtnPrestigeBarrelImage.sprite = SpriteResources.Instance.m_MaxUpgradeButton;
			m_BarrelCosts.text = string.Empty;
			m_BarrelPurchase.text = string.Empty;
		}
		else
		{
			m_BtnPrestigeBarrelImage.sprite = SpriteResources.Instance.m_ButtonColors[3];
			m_BarrelPurchase.text = LanguageData.Instance.GetInfo("Button", "purchase");
		}
	}

	//Update function for prestige in restaurant
	public bool UpdateRestaurant(int _id, int _prestigeLvl)
	{
		//directly update prestige in restaurant
		CityBuilder.Instance.m_RestaurantRefs[_id].ADD_PRESTIGE();
        // The restaurant's level is raised before the UI is refreshed, so the label shows the new
        // value.
        TutorialManager.Instance.m_TUTOPrestige.IncidentCheck(TUTOBase.Incident.PrestigePurchased, 0);

		//update UI accordingly
		m_UnprestigedHolders[_id].enabled = false;
		m_PrestigedHolders[_id].enabled = true;
		
			m_PrestigeLevels[_id].text = GetInlineStr(InlineGraphID.PRESTIGE) + CityBuilder.Instance.m_RestaurantRefs[_id].GET_PRESTIGE_LEVEL.ToString();

		//well update our probabilities
		DoProbs();


		//return true if this restaurant is successfully prestige number 1
		return CityBuilder.Instance.m_RestaurantRefs[_id].GET_PRESTIGE_LEVEL == 1;
	}

	void SetPrestigeDescriptions()
	{
		// Needs 10 entries here and at least 10 in m_PrestigeLevelsData. Entry 0 is shown as a
		// time, and levels 2, 5 and 8 have no bonus line.
		m_PrestigeLevelDescriptions[0].text = LanguageData.Instance.GetInfo("PrestigeDes", "0") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.OPENTIME) + GetStringColorized(ToTimeFormat((int)GameData.Instance.m_PrestigeLevelsData[0]), SergeColor.BLUESKY);

		m_PrestigeLevelDescriptions[1].text = LanguageData.Instance.GetInfo("PrestigeDes", "1") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.HAPPY_2) + GetStringColorized(GameData.Instance.m_PrestigeLevelsData[1].ToString(), SergeColor.PINK);

		m_PrestigeLevelDescriptions[2].text = LanguageData.Instance.GetInfo("PrestigeDes", "2");

		m_PrestigeLevelDescriptions[3].text = LanguageData.Instance.GetInfo("PrestigeDes", "3") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.LEVEL) + GameData.Instance.m_PrestigeLevelsData[3];
		
		// "0%" scales by 100, so 0.25 is shown as "25%".
		m_PrestigeLevelDescriptions[4].text = LanguageData.Instance.GetInfo("PrestigeDes", "4") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.LUCKY) + GetStringColorized(GameData.Instance.m_PrestigeLevelsData[4].ToString("0%"), SergeColor.GREENPASTEL);

		m_PrestigeLevelDescriptions[5].text = LanguageData.Instance.GetInfo("PrestigeDes", "5");

		m_PrestigeLevelDescriptions[6].text = LanguageData.Instance.GetInfo("PrestigeDes", "6") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.HAPPY_2) + GetStringColorized(GameData.Instance.m_PrestigeLevelsData[6].ToString(), SergeColor.PINK);

		m_PrestigeLevelDescriptions[7].text = LanguageData.Instance.GetInfo("PrestigeDes", "7") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.LEVEL) + GameData.Instance.m_PrestigeLevelsData[7];

		m_PrestigeLevelDescriptions[8].text = LanguageData.Instance.GetInfo("PrestigeDes", "8");

		m_PrestigeLevelDescriptions[9].text = LanguageData.Instance.GetInfo("PrestigeDes", "9") + "\n" +
											  LanguageData.Instance.GetInfo("Label", "bonus:") + GetInlineStr(InlineGraphID.LUCKY) + GetStringColorized(GameData.Instance.m_PrestigeLevelsData[9].ToString("0%"), SergeColor.GREENPASTEL);
	}
}

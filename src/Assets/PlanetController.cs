using UnityEngine;
using TMPro;

// The perk space: one planet per perk of PerkManager.m_Perks, bought with cosmic seeds
public class PlanetController : TacoBase
{
	private static PlanetController _instance;
	public static PlanetController Instance { get { return _instance; } }

	public Camera m_SpaceCamera;
	public Canvas m_SpaceCanvas;
	public TextMeshProUGUI m_SeedsText;
	public ClosePerksPopup m_ClosePerksPopup;

	public PerkBase[] m_AllPlanets { get { return PerkManager.Instance.m_Perks; } }

	void Awake()
	{
		_instance = this;
	}

	// Loads the bought planets and applies their perks again (perk effects live in memory only)
	public void FakeStart()
	{
		PerkManager.Instance.m_PerksUnlocked = 0;
		for (int i = 0; i < m_AllPlanets.Length; i++)
		{
			m_AllPlanets[i].m_IsBought = PlayerPrefs.GetInt("V2_PERK" + i.ToString(), 0) == 1;
			if (m_AllPlanets[i].m_IsBought)
			{
				PerkManager.Instance.m_PerksUnlocked++;
				PerkManager.Instance.BuyAPerk(i);
			}
		}
	}

	public void ShowPerks()
	{
		m_SpaceCamera.enabled = true;
		m_SpaceCanvas.enabled = true;
		UpdateSeeds();
	}

	// Player taps a planet
	public void PlanetClick(int _idx)
	{
		if (m_AllPlanets[_idx].m_IsBought || GameData.Instance.m_CosmicSeedAmount < m_AllPlanets[_idx].m_PerkCost)
			return;

		GameData.Instance.m_CosmicSeedAmount -= m_AllPlanets[_idx].m_PerkCost;
		SaveDataManager.Instance.SaveCosmicSeedsAmount(GameData.Instance.m_CosmicSeedAmount);
		m_AllPlanets[_idx].m_IsBought = true;
		PlayerPrefs.SetInt("V2_PERK" + _idx.ToString(), 1);
		PlayerPrefs.Save();
		PerkManager.Instance.m_PerksUnlocked++;
		PerkManager.Instance.BuyAPerk(_idx);
		UpdateSeeds();
	}

	// Player taps the leave button of the perk space: back, or continue to the new game
	public void LeaveClick()
	{
		m_ClosePerksPopup.DisplayClosePerksPopup(false);
	}

	void UpdateSeeds()
	{
		m_SeedsText.text = GetInlineStr(InlineGraphID.PLANETSEED) + To4DFormat(GameData.Instance.m_CosmicSeedAmount);
	}
}

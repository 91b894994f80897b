/*
 * Drives one premium store entry. FillData recomputes ownership, visibility, button state and
 * labels, and reports whether the entry stays active. Ownership comes from GameData flags, or from
 * the welcome-pack expiry for that pack. SetPrice and SetYPosition set the price and layout
 * separately. A click passes only the item type to PremiumStoreManager.TryPurchaseItem.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// One item button of the premium store (chili coin packs, welcome/basic pack, cloners, taco taps, talismans).
public class PremiumItem : TacoBase
{
	public PremiumItemType m_Type;
	public Button m_Button;
	public TextMeshProUGUI m_ItemBtnLabel;
	public TextMeshProUGUI m_PriceLabel;
	public TextMeshProUGUI m_AmountLabel;

	// Refreshes the texts and the state; returns whether the item is offered in the store
	public bool FillData()
	{
		bool _owned = IsOwned();
		// Once owned, the welcome pack and the three taco tap tiers are hidden. Other owned items
		// stay visible, but the next line disables their button.
		gameObject.SetActive(!(_owned && (m_Type == PremiumItemType.WelcomePack || m_Type == PremiumItemType.TacoTap || m_Type == PremiumItemType.TacoTap2 || m_Type == PremiumItemType.TacoTap3)));
		m_Button.interactable = !_owned;
		m_ItemBtnLabel.text = LanguageData.Instance.GetInfo("Button", "purchase");
		switch (m_Type)
		{
			case PremiumItemType.WelcomePack:
			case PremiumItemType.BasicPack:
				m_AmountLabel.text = PremiumStoreManager.Instance.m_WelcomePackChilicoins + " + " + To4DFormat(UIStoreManager.Instance.GetBasicPackTacoAmount());
				break;
			case PremiumItemType.ChiliCoin0:
			case PremiumItemType.ChiliCoin1:
			case PremiumItemType.ChiliCoin2:
			case PremiumItemType.ChiliCoin3:
				// Enum arithmetic maps ChiliCoin0..ChiliCoin3 to indexes 0..3 of
				// m_ChilicoinsValues, so ChiliCoin2 reads entry 2. The enum order must match that
				// array.
				m_AmountLabel.text = PremiumStoreManager.Instance.m_ChilicoinsValues[m_Type - PremiumItemType.ChiliCoin0].ToString();
				break;
		}
		// Reads back the SetActive call above, so it is false exactly for the hidden owned items.
		return IsVisible();
	}

	private bool IsOwned()
	{
		switch (m_Type)
		{
			// An expired welcome offer counts as owned, which hides it.
			case PremiumItemType.WelcomePack: return PremiumStoreManager.Instance.IsWelcomePackExpired();
			case PremiumItemType.TacoCloner: return GameData.Instance.TacoClonerActive;
			// TacoTapStatus counts tiers: status 2 marks TacoTap and TacoTap2 as owned, but not
			// TacoTap3.
			case PremiumItemType.TacoTap: return GameData.Instance.TacoTapStatus >= 1;
			case PremiumItemType.TacoTap2: return GameData.Instance.TacoTapStatus >= 2;
			case PremiumItemType.TacoTap3: return GameData.Instance.TacoTapStatus >= 3;
			case PremiumItemType.AutoTap: return GameData.Instance.AutoTapActive;
			case PremiumItemType.ChiliCoinCloner: return GameData.Instance.ChiliClonerActive;
			case PremiumItemType.TalismanSuerte: return GameData.Instance.TalismanMuchaSuertePlusActive;
			case PremiumItemType.TalismanSeed: return GameData.Instance.TalismanPlanetSeedActive;
			case PremiumItemType.TalismanPinata: return GameData.Instance.TalismanPinataActive;
			default: return false;
		}
	}

	public bool IsConsumable()
	{
		return m_Type == PremiumItemType.WelcomePack || m_Type == PremiumItemType.BasicPack || m_Type == PremiumItemType.ChiliCoin0
			|| m_Type == PremiumItemType.ChiliCoin1 || m_Type == PremiumItemType.ChiliCoin2 || m_Type == PremiumItemType.ChiliCoin3;
	}

	public bool IsVisible()
	{
		return gameObject.activeSelf;
	}

	public void SetPrice(string _price)
	{
		m_PriceLabel.text = _price;
	}

	public void SetYPosition(float _y)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, _y, transform.localPosition.z);
	}

	public void PurchaseClick()
	{
		PremiumStoreManager.Instance.TryPurchaseItem(m_Type);
	}
}

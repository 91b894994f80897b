/*
 * An m_ItemIdx of -1 marks the button as empty. Each Update*Status method then returns at once,
 * and HighlightButton keeps the highlight off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// One item button of the inventory grid; shows the item at m_ItemIdx of the current list
public class InventoryButton : TacoBase
{
	public Image m_ButtonImage;
	public Image m_Highlight;
	public TextMeshProUGUI m_NameText;
	public TextMeshProUGUI m_AmountText;

	int m_ItemIdx = -1;

	public int GetCurItemIdx()
	{
		return m_ItemIdx;
	}

	public void SetupVisualInfo(InventoryItemType _type, int _dataIdx, int _buttonIdx)
	{
		// Set before the status calls below, since they read it.
		m_ItemIdx = _dataIdx;
		m_ButtonImage.enabled = true;
		switch (_type)
		{
			case InventoryItemType.Ingredient:
				m_NameText.text = LanguageData.Instance.GetInfo("Ingredients", _dataIdx.ToString());
				UpdateIngrStatus();
				break;
			case InventoryItemType.Relic:
				m_NameText.text = LanguageData.Instance.GetInfo("Relics", _dataIdx.ToString());
				UpdateRelicStatus();
				break;
			case InventoryItemType.Perk:
				m_NameText.text = PerkManager.Instance.GetPerkTitle(_dataIdx);
				UpdatePerkStatus();
				break;
		}
	}

	public void Hide()
	{
		m_ItemIdx = -1;
		m_ButtonImage.enabled = false;
		m_Highlight.enabled = false;
		m_NameText.text = string.Empty;
		m_AmountText.text = string.Empty;
	}

	public void HighlightButton(bool _highlight)
	{
		m_Highlight.enabled = _highlight && m_ItemIdx >= 0;
	}

	public void UpdateIngrStatus()
	{
		if (m_ItemIdx < 0)
			return;
		m_AmountText.text = "x" + Inventory.Instance.GetIngredientAmount(m_ItemIdx).ToString();
		m_ButtonImage.color = Color.white;
	}

	public void UpdateRelicStatus()
	{
		if (m_ItemIdx < 0)
			return;
		m_AmountText.text = Inventory.Instance.IsRelicAvailable(m_ItemIdx) ? "x1" : string.Empty;
		// Availability and acquisition are separate: the amount shows "x1" only when available,
		// and the image is grey unless acquired.
		m_ButtonImage.color = Inventory.Instance.IsRelicAcquired(m_ItemIdx) ? Color.white : Color.grey;
	}

	public void UpdatePerkStatus()
	{
		if (m_ItemIdx < 0)
			return;
		// Perks never show an amount, only grey while locked.
		bool _unlocked = PerkManager.Instance.IsThisPerkUnlocked(m_ItemIdx);
		m_AmountText.text = string.Empty;
		m_ButtonImage.color = _unlocked ? Color.white : Color.grey;
	}
}

/*
 * Edits one restaurant at a time: RestaurantClick picks it, and the buttons act through
 * CityBuilder, GameData or the inventory, then rebuild the texts through RefreshInfo. The three
 * button handlers return early during tick time. Opening and closing switch input at once, but the
 * canvas is hidden only 0.4 s after a close, and only if no reopen came in between.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The restaurant edit overlay (OverlayID.RestaurantEdit): level up the restaurant, unlock its salsa slots,
// fill an empty slot from the inventory or take an item out of a slot
public class UIRestaurantEditManager : TacoBase
{
	private static UIRestaurantEditManager _instance;
	public static UIRestaurantEditManager Instance { get { return _instance; } }

	public Canvas m_OverlayCanvas;
	public GraphicRaycaster m_GraphRay;

	public TextMeshProUGUI m_RestName;
	public TextMeshProUGUI m_RestLevel;
	public TextMeshProUGUI m_RestProduction;
	public TextMeshProUGUI m_UpgradeCost;
	public Button m_UpgradeBtn;

	public TextMeshProUGUI[] m_SlotTexts = new TextMeshProUGUI[3];
	public Animator[] m_SlotAnims = new Animator[3];

	/// <summary>
	/// A true entry makes the next RefreshInfo play Slot_NewItem once for that slot and then clears
	/// it; ClosingOverlay(true) clears all entries, so a flag not yet shown is dropped.
	/// </summary>
	public bool[] m_SlotNewlyAdded = new bool[3];

	/// <summary>
	/// Index into CityBuilder.m_RestaurantRefs, kept from the last RestaurantClick.
	/// </summary>
	int m_CurRestaurant;
	/// <summary>
	/// TryHideOverlay checks this flag, so a reopen within 0.4 s keeps the canvas shown.
	/// </summary>
	bool m_OverlayDisplayed;

	void Awake()
	{
		_instance = this;
	}

	public void RestaurantClick(int _restaurantID)
	{
		m_CurRestaurant = _restaurantID;
		RefreshInfo();
	}

	public void OpeningOverlay(bool _fromClosed)
	{
		m_OverlayCanvas.enabled = true;
		m_GraphRay.enabled = true;
		m_OverlayDisplayed = true;
		// Only a reopen that does not come from the closed state refreshes here; from the closed
		// state the texts stay as RestaurantClick last filled them.
		if (!_fromClosed)
			RefreshInfo();
	}

	public void ClosingOverlay(bool _toClosed)
	{
		// Buttons stop reacting at once, while the canvas stays visible until TryHideOverlay runs.
		m_GraphRay.enabled = false;
		m_OverlayDisplayed = false;
		if (_toClosed)
		{
			for (int i = 0; i < m_SlotNewlyAdded.Length; i++)
				m_SlotNewlyAdded[i] = false;
		}
		StartCoroutine(TryHideOverlay());
	}

	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.4f);
		if (!m_OverlayDisplayed)
			m_OverlayCanvas.enabled = false;
	}

	#region Buttons
	public void UpgradeClick()
	{
		if (GameData.Instance.IsTickTime())
			return;

		// An unaffordable upgrade opens the more-coins popup for tacos instead of calling
		// TryUpgradeRestaurant.
		if (!GameData.Instance.CanAfford(CityBuilder.Instance.GetRestaurantCost(m_CurRestaurant)))
		{
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Tacos);
			return;
		}
		CityBuilder.Instance.TryUpgradeRestaurant(m_CurRestaurant);
		RefreshInfo();
	}

	// Locked slot: unlock it for its chili price; empty slot: pick an item in the inventory
	public void SlotClick(int _slotID)
	{
		if (GameData.Instance.IsTickTime())
			return;

		Restaurant _rest = CityBuilder.Instance.m_RestaurantRefs[m_CurRestaurant];
		if (!_rest.m_BonusSlots[_slotID].m_IsUnlocked)
		{
			int _cost = CityBuilder.Instance.GetSlotPrice(m_CurRestaurant, _slotID);
			// A price of 0 unlocks without spending anything; otherwise SpendPremiumCoin must
			// return true, and a false result shows the chilicoin popup.
			if (_cost == 0 || GameData.Instance.SpendPremiumCoin(_cost))
			{
				CityBuilder.Instance.UnlockSlot(m_CurRestaurant, _slotID);
				RefreshInfo();
			}
			else
				PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Chilicoins);
		}
		else if (!_rest.IsSlotBusy(_slotID))
		{
			// An unlocked, empty slot hands the inventory this slot and restaurant; a busy slot
			// does nothing here and is emptied through RemoveItemClick.
			UIInventoryManager.Instance.SetupUsageData(_slotID, m_CurRestaurant);
			UIInventoryManager.Instance.SetUpPermissionLevel(2);
			UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Inventory);
		}
	}

	public void RemoveItemClick(int _slotID)
	{
		if (GameData.Instance.IsTickTime() || !CityBuilder.Instance.m_RestaurantRefs[m_CurRestaurant].IsSlotBusy(_slotID))
			return;

		CityBuilder.Instance.RemoveAnItemFromSlot(m_CurRestaurant, _slotID);
		RefreshInfo();
	}
	#endregion

	void RefreshInfo()
	{
		Restaurant _rest = CityBuilder.Instance.m_RestaurantRefs[m_CurRestaurant];
		double _cost = CityBuilder.Instance.GetRestaurantCost(m_CurRestaurant);

		m_RestName.text = CityBuilder.Instance.GetRestaurantName(m_CurRestaurant);
		m_RestLevel.text = GetInlineStr(InlineGraphID.LEVEL) + _rest.m_RestaurantLevel.ToString();
		m_RestProduction.text = GetInlineStr(InlineGraphID.TPSTACO) + To4DFormat(_rest.GetTickProduction());
		m_UpgradeCost.text = _rest.m_RestaurantLevel >= Restaurant.MAX_RESTAURANT_LEVEL ? string.Empty : To4DFormat(_cost) + GetInlineStr(InlineGraphID.TACO);
		// At MAX_RESTAURANT_LEVEL the cost text is blank and the button is off; below it, the
		// button follows CanAfford for that cost.
		m_UpgradeBtn.interactable = _rest.m_RestaurantLevel < Restaurant.MAX_RESTAURANT_LEVEL && GameData.Instance.CanAfford(_cost);

		// The loop runs over m_SlotTexts.Length, so m_BonusSlots, m_SlotAnims and m_SlotNewlyAdded
		// need at least that many entries.
		for (int i = 0; i < m_SlotTexts.Length; i++)
		{
			Restaurant.BonusSlot _slot = _rest.m_BonusSlots[i];
			if (!_slot.m_IsUnlocked)
				m_SlotTexts[i].text = GetInlineStr(InlineGraphID.CHILICOIN) + CityBuilder.Instance.GetSlotPrice(m_CurRestaurant, i).ToString();
			else if (_rest.IsSlotBusy(i))
				m_SlotTexts[i].text = Inventory.Instance.GetDescription(_slot.m_CurType, _slot.m_ContentID);
			else
				m_SlotTexts[i].text = string.Empty;

			if (m_SlotNewlyAdded[i])
			{
				m_SlotAnims[i].Play("Slot_NewItem");
				m_SlotNewlyAdded[i] = false;
			}
		}
	}
}

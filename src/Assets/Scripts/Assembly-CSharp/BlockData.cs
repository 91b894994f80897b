/*
 * A per-restaurant UI block that caches its header strings (level, name, production, happiness)
 * and writes them to their text fields only while headers are shown. The Display methods switch
 * groups of buttons, images and labels on or off together, and clear the dynamic text when hiding
 * it. The click handlers send the player to the restaurant edit overlay, or wake the restaurant up
 * and report that to the tutorial and quest systems.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlockData : TacoBase
{
	private void Start()
	{
		this.m_PurchaseHeader.text = LanguageData.Instance.GetInfo("Button", "purchase");
		this.m_EarningHeader.text = LanguageData.Instance.GetInfo("Button", "earnings");
		this.m_WorkTimeHeader.text = LanguageData.Instance.GetInfo("Label", "opentime");
	}

	/// <summary>
	/// Hiding clears only the visible text and keeps the cached m_Str values, so showing again
	/// restores the latest ones. The flag set here tells the Update methods whether to write
	/// through.
	/// </summary>
	public void DisplayHeaders(bool _show)
	{
		if (!_show)
		{
			this.m_RestLevel.text = string.Empty;
			this.m_RestNameTxt.text = string.Empty;
			this.m_ProductionPercentage.text = string.Empty;
			this.m_CurHappiness.text = string.Empty;
			this.m_HeadersDisplayed = false;
		}
		else
		{
			this.m_RestLevel.text = this.m_StrResLevel;
			this.m_RestNameTxt.text = this.m_StrResName;
			this.m_ProductionPercentage.text = this.m_StrProductionPercentage;
			this.m_CurHappiness.text = this.m_StrCurHappiness;
			this.m_HeadersDisplayed = true;
		}
	}

	/// <summary>
	/// Earnings and work-time text are only cleared on hide. Showing again leaves them empty until
	/// something else writes them.
	/// </summary>
	public void DisplayAwakeInfo(bool _show)
	{
		this.m_WorkTimeHeader.enabled = _show;
		this.m_EarningHeader.enabled = _show;
		this.m_Img_InfoBtn.enabled = _show;
		this.m_InfoBtn.enabled = _show;
		if (!_show)
		{
			this.m_Earnings.text = string.Empty;
			this.m_CurWorkTime.text = string.Empty;
		}
	}

	/// <summary>
	/// The button image, component and interactable flag are switched together, so a hidden button
	/// also cannot be clicked.
	/// </summary>
	public void DisplayButtonProfits(bool _show)
	{
		this.m_ButtonProfits.image.enabled = _show;
		this.m_Img_ProfitsBtn.enabled = _show;
		this.m_ButtonProfits.interactable = _show;
		this.m_ButtonProfits.enabled = _show;
		if (!_show)
		{
			this.m_ButtonProfitsContent.text = string.Empty;
		}
		this.m_ButtonProfitsHeader.enabled = _show;
	}

	public void DisplayButtonPurchase(bool _show)
	{
		if (!_show)
		{
			this.m_Cost.text = string.Empty;
		}
		this.m_PurchaseHeader.enabled = _show;
		this.m_PurchaseButton.image.enabled = _show;
		this.m_PurchaseButton.interactable = _show;
		this.m_PurchaseButton.enabled = _show;
		this.m_Img_PurchaseBtn.enabled = _show;
	}

	public void DisplayRestEditButton(bool _show)
	{
		this.m_RestaurantButton.image.enabled = _show;
		this.m_RestaurantButton.enabled = _show;
		this.m_Img_RestBtn.enabled = _show;
		this.m_RestaurantIcon.enabled = _show;
		this.m_RestaurantButton.interactable = _show;
	}

	public void DisplaySalsaIcons(bool _show)
	{
	}

	/// <summary>
	/// The "0%" format multiplies by 100 and rounds, so 0.755 becomes "76%" before colouring. The
	/// value is always cached but is only shown while headers are displayed.
	/// </summary>
	public void UpdateProductionPercentage(float _prod, TacoBase.SergeColor _color)
	{
		this.m_StrProductionPercentage = this.GetStringColorized(_prod.ToString("0%"), _color);
		if (this.m_HeadersDisplayed)
		{
			this.m_ProductionPercentage.text = this.m_StrProductionPercentage;
		}
	}

	public void UpdateLevel(int _lvl)
	{
		// Level 3 becomes the LEVEL inline graphic followed by "3".
		this.m_StrResLevel = this.GetInlineStr(TacoBase.InlineGraphID.LEVEL) + _lvl.ToString();
		if (this.m_HeadersDisplayed)
		{
			this.m_RestLevel.text = this.m_StrResLevel;
		}
	}

	/// <summary>
	/// Until chefs are unlocked the cached string is empty. Unlike the other Update methods, this
	/// one always writes the field, using an empty string when headers are hidden.
	/// </summary>
	public void UpdateHappiness(int _value, TacoBase.InlineGraphID _inlineID)
	{
		if (TutorialManager.Instance.ChefsUnlocked())
		{
			this.m_StrCurHappiness = this.GetInlineStr(_inlineID) + this.GetStringColorized(_value.ToString(), TacoBase.SergeColor.PINK);
		}
		else
		{
			this.m_StrCurHappiness = string.Empty;
		}
		this.m_CurHappiness.text = this.m_HeadersDisplayed ? this.m_StrCurHappiness : string.Empty;
	}

	public void RestaurantIconClick()
	{
		// Clicks are ignored during tick time or while a pinata click is being validated.
		if (GameData.Instance.IsTickTime() || GameData.Instance.ValidatingPinataClick)
		{
			return;
		}
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.RestaurantEdit);
		UIRestaurantEditManager.Instance.RestaurantClick(this.m_RestaurantID);
	}

	public void WakeUP()
	{
		// m_RestaurantID must be a valid index into CityBuilder's restaurant references.
		CityBuilder.Instance.m_RestaurantRefs[this.m_RestaurantID].WakeUp(true, false);
		TutorialManager.Instance.m_TUTONotifPopup.IncidentCheck(TUTOBase.Incident.WakeUpRestaurant, CityBuilder.Instance.m_RestaurantCount - 1);
		TutorialManager.Instance.m_TUTOPopupCityInfoBtn.IncidentCheck(TUTOBase.Incident.WakeUpRestaurant, 0);
		QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.WakeUpRestaurant, 1);
	}

	/// <summary>
	/// Index of this block's restaurant, used both for CityBuilder lookups and for the edit
	/// manager.
	/// </summary>
	public int m_RestaurantID;

	/// <summary>
	/// Set from outside. DisplayHeaders copies it into m_RestNameTxt.
	/// </summary>
	public string m_StrResName;

	private string m_StrResLevel;

	private string m_StrProductionPercentage;

	private string m_StrCurHappiness;

	public TextMeshProUGUI m_RestNameTxt;

	public TextMeshProUGUI m_EarningHeader;

	public TextMeshProUGUI m_Earnings;

	public TextMeshProUGUI m_WorkTimeHeader;

	public TextMeshProUGUI m_CurWorkTime;

	public TextMeshProUGUI m_ButtonProfitsHeader;

	public TextMeshProUGUI m_ButtonProfitsContent;

	public TextMeshProUGUI m_RestLevel;

	public TextMeshAnimated m_ProductionPercentage;

	public TextMeshAnimated m_CurHappiness;

	public Button m_RestaurantButton;

	public Button m_ButtonProfits;

	public Button m_PurchaseButton;

	public Button m_InfoBtn;

	public Image m_Img_RestBtn;

	public Image m_Img_ProfitsBtn;

	public Image m_Img_PurchaseBtn;

	public Image m_Img_InfoBtn;

	public Image m_RestaurantIcon;

	public Image m_UpgradeArrow;

	public FlashingImage m_ArrowFlash;

	public TextMeshProUGUI m_PurchaseHeader;

	public TextMeshProUGUI m_Cost;

	/// <summary>
	/// Starts false, so Update calls made before DisplayHeaders(true) only fill the cache.
	/// </summary>
	private bool m_HeadersDisplayed;
}

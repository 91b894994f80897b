/*
 * Runs the store overlay: four boost purchases with per-button cooldowns counted in ticks, four
 * tabbed panels (boost, two premium stores, prestige), and showing or hiding the whole overlay.
 * Initialize fills the boost texts, then restores cooldowns from a saved string minus offline
 * ticks. StoreTick, called from outside, counts down non-interactable buttons and re-enables them
 * at zero. Purchases only record m_SelectedCost and m_PrizeType, which other code reads back
 * through the getters. SetDisplays is where tab buttons, canvases, canvas groups, header and
 * slider size are switched together. ClosingOverlay hides the canvases half a second later, and
 * skips this if the overlay was reopened meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;

public class UIStoreManager : TacoBase
{
	/// <summary>
	/// Singleton reference assigned in Awake; it stays null until an instance has woken, and the
	/// last instance to run Awake wins.
	/// </summary>
	private static UIStoreManager _instance;

	public Transform m_Target;
	public GraphicRaycaster[] m_GraphRays;

	private bool m_OverlayDisplayed;

	// Boost Button Refs.
	public Button[] m_ButtonRefs = new Button[4];
	/// <summary>
	/// Index 0..3 means the same boost in every per-boost array here (buttons, visuals, texts,
	/// costs, cooldowns, subgroups) and in SetUpItem's prize mapping.
	/// </summary>
	public Image[] m_ButtonVisualRefs = new Image[4];

	public Button m_BoostStoreBtn;
	public Button m_PremiumConsStoreBtn;
	public Button m_PremiumPermStoreBtn;
	public Button m_PrestigeBtn;

	public FlashingImage m_PrestigeBtnAlert;
	public FlashingImage m_StoreBtnAlert;

	public Image m_PrestigeIcon;
	public Image m_BoostStoreBtnIcon;
	public Image m_PremiumConsStoreIcon;
	public Image m_PremiumPermStoreIcon;

	public TacoLegacyAnimController m_SliderUIAnimator;

	public RectTransform m_SliderMovilCanvasRect;

	public RectTransform m_BoostStoreContent;
	public RectTransform m_PremiumConsStoreContent;
	public RectTransform m_PremiumPermStoreContent;
	public RectTransform m_PrestigeContent;
	public Canvas m_PremiumConsCanvas;
	public Canvas m_PremiumPermCanvas;
	public Canvas m_BoostCanvas;
	public Canvas m_PrestigeCanvas;
	public Canvas m_StaticCanvas;
	public CanvasGroup m_BoostCanvasGroup;
	public CanvasGroup m_PremiumConsCanvasGroup;
	public CanvasGroup m_PremiumPermCanvasGroup;
	public CanvasGroup m_PrestigeCanvasGroup;

	public TextMeshProUGUI[] m_BonusTextPurchaseBtn;
	public TextMeshProUGUI[] m_BonusTextDescriptions;
	public TextMeshProUGUI[] m_BonusTextCosts;
	/// <summary>
	/// Localization keys under "BoostItems" for the four descriptions, in the same order as the
	/// prize mapping in SetUpItem.
	/// </summary>
	private string[] m_BoostSubgroups = new string[4]{"nuevo_dia", "mucho_taco", "fiesta3", "carnaval"};

	public int[] m_BoostItemsCosts = new int[4];

	/// <summary>
	/// Read only inside SetDisplays, so a change made through EnablePrestigeButton shows at the
	/// next tab switch.
	/// </summary>
	private bool m_PrestigeBtnPermission = true;
	/// <summary>
	/// Only y is used: it is added to the content height, so the slider rect is always 81 units
	/// taller than the active panel's content.
	/// </summary>
	private Vector2 m_SliderOffest = new Vector2(0f, 81f);
	private float m_SliderInitialPosY = 141.5f;

	public Image m_OverlayHeader;
	public Camera m_SliderCamera;

	/// <summary>
	/// Added to the slider's y once per frame, so the scroll speed depends on frame rate.
	/// </summary>
	private float m_PrestigeMoveSpeed = 50f;
	private Vector2 m_PrestigePosition;
	private float m_PrestigePosTarget = 1090f;
	private bool m_PrestigeMoving;

	public float m_MuchoTacoBoostMult;
	public int m_CarnavalHappiness;

	public int m_BasicPackMult;

	private int m_IngredientID;

	/// <summary>
	/// Cost of the last chosen boost, or 0 when it was given free; this class only records it and
	/// never deducts currency.
	/// </summary>
	private int m_SelectedCost;

	private PinataManager.BoostPrize m_PrizeType;

	/// <summary>
	/// Full cooldown per button in ticks, copied into the remaining counter when a boost is bought
	/// from the store.
	/// </summary>
	public int[] m_ButtonCooldownTicks = new int[4];
	[SerializeField]
	private int[] m_ButtonRemainingTicks = new int[4];

	/// <summary>
	/// True only while the boost tab is shown; it decides whether StoreTick rewrites the countdown
	/// texts.
	/// </summary>
	private bool m_IsStoreVisible;

	public static UIStoreManager Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	public bool OverlayDisplayed
	{
		get
		{
			return m_OverlayDisplayed;
		}
	}

	#region Initialization

	// Use this for initialization
	public void Initialize ()
	{
		// Order matters: this writes purchase labels and costs, then ReadTicksSave overwrites them
		// with waiting and countdown text for buttons still cooling down.
		SetupBoostItemsData();
		ReadTicksSave();
	}

	#endregion

	void Update()
	{
		if(m_PrestigeMoving)
		{
			PrestigeMoving();
		}
	}

	// TIC HANDLER
	public void StoreTick()
	{
		// Any non-interactable button counts down, whatever disabled it. Example: cooldown 3 goes
		// 3, 2, 1, 0, and the button is re-enabled on the third tick.
		for (int i = 0; i < m_ButtonRemainingTicks.Length; i++)
		{
			if (!m_ButtonRefs[i].interactable)
			{
				m_ButtonRemainingTicks[i]--;
				if (m_ButtonRemainingTicks[i] <= 0)
				{
					EnableBoostButton(i);
				}
			}
		}

		if (m_IsStoreVisible)
		{
			// Texts change only while the boost tab is visible; DisplayBoostStore refreshes them
			// when the tab opens.
			RefreshCooldownTexts();
		}
	}

	// GETTERS
	public double GetMuchoTacoAmount()
	{
		// Slide base production times the multiplier, e.g. 200 × 1.5 = 300.
		return TacoManager.Instance.GetSlideBaseProduction() * m_MuchoTacoBoostMult;
	}

	public float GetMuchoTacoMult()
	{
		return m_MuchoTacoBoostMult;
	}

	public int GetBoostCost()
	{
		return m_SelectedCost;
	}

	public int GetNewDawnCost()
	{
		return m_BoostItemsCosts[0];
	}

	public PinataManager.BoostPrize GetPrizeType()
	{
		return m_PrizeType;
	}

	public double GetBasicPackTacoAmount()
	{
		// Larger of slide production × mult and city production × mult/6; the 6.0 forces floating
		// division of the int. Example: mult 12, slide 100, city 300 gives max(1200, 600) = 1200.
		return System.Math.Max(TacoManager.Instance.GetSlideBaseProduction() * m_BasicPackMult, CityBuilder.Instance.GetCityBaseProduction() * (m_BasicPackMult / 6.0));
	}

	public void BuyBoostClick(int _idx)
	{
		// Affordability is only checked here. On success it records cost and prize, closes the
		// overlay, shows the pinata with false and starts the cooldown.
		if (GameData.Instance.CanAffordPremium(m_BoostItemsCosts[_idx]))
		{
			m_SelectedCost = m_BoostItemsCosts[_idx];
			SetUpItem(_idx);
			UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
			PinataManager.Instance.DisplayGoldenPinata(false);
			// Must come before DisableBoostButton, which formats its countdown from this counter.
			m_ButtonRemainingTicks[_idx] = m_ButtonCooldownTicks[_idx];
			DisableBoostButton(_idx);
		}
		else
		{
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Chilicoins);
		}
	}

	/// <summary>
	/// Skips the affordability check and the cooldown, and leaves the button untouched; the
	/// recorded cost is 0.
	/// </summary>
	public void GiveABoostItemForFree(int _idx)
	{
		m_SelectedCost = 0;
		SetUpItem(_idx);
		PinataManager.Instance.DisplayGoldenPinata(false);
	}

	/// <summary>
	/// Same check as BuyBoostClick, but it keeps the overlay open, starts no cooldown and passes
	/// true to the pinata.
	/// </summary>
	public void BuyBoostNoStore(int _idx)
	{
        if (GameData.Instance.CanAffordPremium(m_BoostItemsCosts[_idx]))
        {
            m_SelectedCost = m_BoostItemsCosts[_idx];
			SetUpItem(_idx);
			PinataManager.Instance.DisplayGoldenPinata(true);
		}
		else
		{
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Chilicoins);
		}
	}

	private void SetUpItem(int _idx)
	{
		// An index outside 0..3 matches no case and leaves the previous prize type in place.
		switch (_idx)
		{
			case 0: m_PrizeType = PinataManager.BoostPrize.NewDawn; break;
			case 1: m_PrizeType = PinataManager.BoostPrize.MuchoTaco; break;
			case 2: m_PrizeType = PinataManager.BoostPrize.Fiesta; break;
			case 3: m_PrizeType = PinataManager.BoostPrize.Carnaval; break;
		}
	}

	public void SetupBoostItemsData()
	{
		for (int i = 0; i < m_BoostSubgroups.Length; i++)
		{
			// Boosts 0 and 3 keep their purchase and cost texts untouched until chefs are
			// unlocked; descriptions are set for all four regardless.
			if (IfHavePermissionToModifyInfo(i))
			{
				m_BonusTextPurchaseBtn[i].text = LanguageData.Instance.GetInfo("Button", "purchase");
				// Plain chilicoin glyph here, while EnableBoostButton wraps it in yellow.
				m_BonusTextCosts[i].text = m_BoostItemsCosts[i] + GetInlineStr(InlineGraphID.CHILICOIN);
			}
			m_BonusTextDescriptions[i].text = LanguageData.Instance.GetInfo("BoostItems", m_BoostSubgroups[i]);
		}
	}

	private void RefreshCooldownTexts()
	{
        for (int i = 0; i < m_ButtonRemainingTicks.Length; i++)
        {
            // Only buttons that are both permitted and cooling down get countdown text.
            if (IfHavePermissionToModifyInfo(i) && !m_ButtonRefs[i].interactable)
            {
                m_BonusTextCosts[i].text = GetInlineStr(InlineGraphID.COUNTDOWN) + GetStringColorized(ToTimeFormat(m_ButtonRemainingTicks[i]), SergeColor.REDPASTEL);
            }
        }
    }

	private void ReadTicksSave()
	{
		// Expects "a#b#c#d" as written by GetBoostsSaveStr; int.TryParse leaves 0 for any field
		// that is not a number.
		string l_TicksStr = SaveDataManager.Instance.GetBoostsTicks();
		string[] l_TicksStrArray = l_TicksStr.Split('#');
		int l_Ticks;

		int l_OfflineTicks = TimeManager.Instance.GetOfflineTicks();

		Debug.Log("OFFLINE TCKS: " + l_OfflineTicks);

		for (int i = 0; i < m_ButtonCooldownTicks.Length; i++)
		{
			int.TryParse(l_TicksStrArray[i], out l_Ticks);
			// Offline time is subtracted and the result clamped at 0. E.g. saved 120 with 50
			// offline gives 70; with 200 offline it gives 0 and the button is enabled.
			m_ButtonRemainingTicks[i] = Mathf.Max(l_Ticks - l_OfflineTicks, 0);

			if (m_ButtonRemainingTicks[i] > 0)
			{
				DisableBoostButton(i);
			}
			else
			{
				EnableBoostButton(i);
			}
		}
	}
	/// <summary>
	/// Zeroes the counters without touching the buttons; the next StoreTick brings any
	/// non-interactable counter to -1 and calls EnableBoostButton.
	/// </summary>
	public void ClearBoostTick()
	{
		for (int i = 0; i < m_ButtonRemainingTicks.Length; i++)
		{
			m_ButtonRemainingTicks[i] = 0;
		}
	}

	public void ExitProtocol()
	{
		SaveDataManager.Instance.SaveBoostsTicks(GetBoostsSaveStr());
	}
	
	/// <summary>
	/// Joins the counters with '#', e.g. {0,12,0,5} becomes "0#12#0#5"; the last value is appended
	/// outside the loop so there is no trailing separator.
	/// </summary>
	private string GetBoostsSaveStr()
	{
		string l_save = string.Empty;

		for (int i = 0; i < m_ButtonRemainingTicks.Length - 1; i++)
		{
			l_save += m_ButtonRemainingTicks[i] + "#";
		}

		l_save += m_ButtonRemainingTicks[m_ButtonRemainingTicks.Length - 1];

		return l_save;
	}

	/// <summary>
	/// Returns before saving for a locked boost. Otherwise it saves all counters each time a button
	/// re-enables, then restores the purchasable sprite, label and yellow cost.
	/// </summary>
	private void EnableBoostButton(int _idx)
	{
		if (!IfHavePermissionToModifyInfo(_idx))
			return;

		SaveDataManager.Instance.SaveBoostsTicks(GetBoostsSaveStr());

		m_ButtonRefs[_idx].interactable = true;
		m_ButtonVisualRefs[_idx].sprite = SpriteResources.Instance.m_ButtonColors[3];

		m_BonusTextPurchaseBtn[_idx].text = LanguageData.Instance.GetInfo("Button", "purchase");
		m_BonusTextCosts[_idx].text = m_BoostItemsCosts[_idx] + GetStringColorized(GetInlineStr(InlineGraphID.CHILICOIN), SergeColor.YELLOW);
	}
	/// <summary>
	/// Reads m_ButtonRemainingTicks for the countdown text, so the counter must be set first;
	/// unlike EnableBoostButton it does not save.
	/// </summary>
	private void DisableBoostButton(int _idx)
	{
		if (!IfHavePermissionToModifyInfo(_idx))
			return;

		m_ButtonRefs[_idx].interactable = false;
		m_ButtonVisualRefs[_idx].sprite = SpriteResources.Instance.m_ButtonColors[4];

		m_BonusTextPurchaseBtn[_idx].text = LanguageData.Instance.GetInfo("Label", "waiting");
		m_BonusTextCosts[_idx].text = GetInlineStr(InlineGraphID.COUNTDOWN) + GetStringColorized(ToTimeFormat(m_ButtonRemainingTicks[_idx]), SergeColor.REDPASTEL);
	}

	private bool IfHavePermissionToModifyInfo(int _idx)
	{
		// Only boosts 0 and 3 are gated, on TutorialManager's chefs-unlocked check; the others are
		// always permitted.
		if (_idx == 0 || _idx == 3)
		{
			return TutorialManager.Instance.ChefsUnlocked();
		}
		return true;
	}

	public void EnableHappinessDependentItems(bool _enable)
	{
		// Enabling goes through EnableBoostButton, which does not look at remaining ticks.
		// Disabling greys both buttons and writes "not"/"available" without the permission check
		// and without touching the counters.
		if (_enable)
		{
			EnableBoostButton(0);
			EnableBoostButton(3);
		}
		else
		{
			m_ButtonRefs[0].interactable = false;
			m_ButtonVisualRefs[0].sprite = SpriteResources.Instance.m_ButtonColors[4];
			m_BonusTextPurchaseBtn[0].text = LanguageData.Instance.GetInfo("Button", "not");
			m_BonusTextCosts[0].text = LanguageData.Instance.GetInfo("Button", "available");

			m_ButtonRefs[3].interactable = false;
			m_ButtonVisualRefs[3].sprite = SpriteResources.Instance.m_ButtonColors[4];
			m_BonusTextPurchaseBtn[3].text = LanguageData.Instance.GetInfo("Button", "not");
			m_BonusTextCosts[3].text = LanguageData.Instance.GetInfo("Button", "available");
		}
	}

	public void DisplayBoostStore()
	{
		SetDisplays(0);
		// The countdowns are refreshed right away, and the flag set afterwards keeps StoreTick
		// updating them.
		RefreshCooldownTexts();
		m_IsStoreVisible = true;
	}
	public void DisplayPremiumStore(bool _consumables = true)
	{
		// Premium data is refreshed only for the consumables tab, before it is shown.
		if (_consumables)
		{
			PremiumStoreManager.Instance.RefreshData();
			SetDisplays(1);
		}
		else
		{
			SetDisplays(2);
		}
		m_IsStoreVisible = false;
	}
	public void DisplayPrestige()
	{
		UIPrestigeManager.Instance.RefreshValues();
		SetDisplays(3);
		m_IsStoreVisible = false;
	}

	/// <summary>
	/// Overlay ids: 0 boost, 1 premium consumables, 2 premium permanent, 3 prestige. The current
	/// tab's button is made non-interactable.
	/// </summary>
	private void SetDisplays(int _overlayID)
	{
		m_BoostStoreBtn.interactable = _overlayID != 0;
		m_PremiumConsStoreBtn.interactable = _overlayID != 1;
		m_PremiumPermStoreBtn.interactable = _overlayID != 2;

        // The prestige button has three looks: available, current tab (index 4 sprites) and not
        // permitted (index 5 sprites).
        if (_overlayID != 3 && m_PrestigeBtnPermission)
        {
			m_PrestigeBtn.interactable = true;
			m_PrestigeBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[0];
			m_PrestigeIcon.sprite = SpriteResources.Instance.m_PrestigeIcons[0];
		}
		else{
			m_PrestigeBtn.interactable = false;
			if (m_PrestigeBtnPermission)
			{
				m_PrestigeBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[4];
				m_PrestigeIcon.sprite = SpriteResources.Instance.m_PrestigeIcons[1];
			}
            else
			{
				m_PrestigeBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[5];
				m_PrestigeIcon.sprite = SpriteResources.Instance.m_PrestigeIcons[2];
			}
		}

		switch (_overlayID)
		{
			case 0:
				m_BoostStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[4]; // Disabled
				m_PremiumConsStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[6]; // Enabled
				m_PremiumPermStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[2]; // Enabled

				m_BoostStoreBtnIcon.sprite = SpriteResources.Instance.m_BoostStoreIcons[1];
				m_PremiumConsStoreIcon.sprite = SpriteResources.Instance.m_PremiumConsIcons[0];
				m_PremiumPermStoreIcon.sprite = SpriteResources.Instance.m_PremiumPermIcons[0];
				break;
			case 1:
				m_BoostStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[3]; // Enabled
				m_PremiumConsStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[4]; // Disabled
				m_PremiumPermStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[2]; // Enabled

				m_BoostStoreBtnIcon.sprite = SpriteResources.Instance.m_BoostStoreIcons[0];
				m_PremiumConsStoreIcon.sprite = SpriteResources.Instance.m_PremiumConsIcons[1];
				m_PremiumPermStoreIcon.sprite = SpriteResources.Instance.m_PremiumPermIcons[0];
				break;
			case 2:
				m_BoostStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[3]; // Enabled
				m_PremiumConsStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[6]; // Enabled
				m_PremiumPermStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[4]; // Disabled

				m_BoostStoreBtnIcon.sprite = SpriteResources.Instance.m_BoostStoreIcons[0];
				m_PremiumConsStoreIcon.sprite = SpriteResources.Instance.m_PremiumConsIcons[0];
				m_PremiumPermStoreIcon.sprite = SpriteResources.Instance.m_PremiumPermIcons[1];
				break;
			case 3:
				m_BoostStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[3]; // Enabled
				m_PremiumConsStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[6]; // Enabled
				m_PremiumPermStoreBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[2]; // Enabled

				m_BoostStoreBtnIcon.sprite = SpriteResources.Instance.m_BoostStoreIcons[0];
				m_PremiumConsStoreIcon.sprite = SpriteResources.Instance.m_PremiumConsIcons[0];
				m_PremiumPermStoreIcon.sprite = SpriteResources.Instance.m_PremiumPermIcons[0];
				break;
			default:
				break;
		}

		// Each panel is switched both by its Canvas and its CanvasGroup, so hidden panels neither
		// draw nor take input.
		m_BoostCanvas.enabled = _overlayID == 0;
		m_PremiumConsCanvas.enabled = _overlayID == 1;
		m_PremiumPermCanvas.enabled = _overlayID == 2;
		m_PrestigeCanvas.enabled = _overlayID == 3;

		m_BoostCanvasGroup.interactable = _overlayID == 0;
		m_BoostCanvasGroup.blocksRaycasts = _overlayID == 0;
		m_BoostCanvasGroup.alpha = _overlayID == 0 ? 1 : 0;

		m_PremiumConsCanvasGroup.interactable = _overlayID == 1;
		m_PremiumConsCanvasGroup.blocksRaycasts = _overlayID == 1;
		m_PremiumConsCanvasGroup.alpha = _overlayID == 1 ? 1 : 0;

		m_PremiumPermCanvasGroup.interactable = _overlayID == 2;
		m_PremiumPermCanvasGroup.blocksRaycasts = _overlayID == 2;
		m_PremiumPermCanvasGroup.alpha = _overlayID == 2 ? 1 : 0;

		m_PrestigeCanvasGroup.interactable = _overlayID == 3;
		m_PrestigeCanvasGroup.blocksRaycasts = _overlayID == 3;
		m_PrestigeCanvasGroup.alpha = _overlayID == 3 ? 1 : 0;

		m_OverlayHeader.sprite = SpriteResources.Instance.m_StoreLabels[_overlayID];
		m_OverlayHeader.SetNativeSize();

		// Slider height is content height plus 81, e.g. content 900 gives 981; the prestige case
		// also calls DoProbs on UIPrestigeManager.
		switch (_overlayID)
		{
			case 0:
				m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_BoostStoreContent.sizeDelta.x, m_BoostStoreContent.sizeDelta.y + m_SliderOffest.y);
				break;
			case 1:
				m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_PremiumConsStoreContent.sizeDelta.x, m_PremiumConsStoreContent.sizeDelta.y + m_SliderOffest.y);
				break;
			case 2:
				m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_PremiumPermStoreContent.sizeDelta.x, m_PremiumPermStoreContent.sizeDelta.y + m_SliderOffest.y);
				break;
			case 3:
				m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_PrestigeContent.sizeDelta.x, m_PrestigeContent.sizeDelta.y + m_SliderOffest.y);
				UIPrestigeManager.Instance.DoProbs();
				break;
			default:
				break;
		}

		// Every tab switch starts the slider back at its initial y.
		ResetOverlaySlider();
	}

	/// <summary>
	/// Sets the flag that Update checks each frame to call PrestigeMoving.
	/// </summary>
	public void PrestigeMoveToDescription()
	{
		m_PrestigeMoving = true;

		m_PrestigePosition = m_SliderMovilCanvasRect.anchoredPosition;
	}

	/// <summary>
	/// Re-reads the current position each frame. From 141.5, the 19th step gives 1091.5, which is
	/// clamped to 1090 and stops the motion.
	/// </summary>
	private void PrestigeMoving()
	{
		m_PrestigePosition = m_SliderMovilCanvasRect.anchoredPosition;
		m_PrestigePosition.y += m_PrestigeMoveSpeed;

		if (m_PrestigePosition.y >= m_PrestigePosTarget)
		{
			m_PrestigePosition.y = m_PrestigePosTarget;
			m_PrestigeMoving = false;
		}

		m_SliderMovilCanvasRect.anchoredPosition = m_PrestigePosition;
	}

	/// <summary>
	/// Resizes the content and then the slider to match it, whichever tab is currently shown.
	/// </summary>
	public void ScalePremiumConsStore(float _height)
	{
		m_PremiumConsStoreContent.sizeDelta = new Vector2(m_PremiumConsStoreContent.sizeDelta.x, _height);
		m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_PremiumConsStoreContent.sizeDelta.x, m_PremiumConsStoreContent.sizeDelta.y + m_SliderOffest.y);
	}
	public void ScalePremiumPermStore(float _height)
	{
		m_PremiumPermStoreContent.sizeDelta = new Vector2(m_PremiumPermStoreContent.sizeDelta.x, _height);
		m_SliderMovilCanvasRect.sizeDelta = new Vector2(m_PremiumPermStoreContent.sizeDelta.x, m_PremiumPermStoreContent.sizeDelta.y + m_SliderOffest.y);
	}

	public void EnablePrestigeButton(bool _enabled)
	{
		m_PrestigeBtnPermission = _enabled;
	}

	/// <summary>
	/// Turns the 3D taco camera off once the up animation ends; SyncOverlayAnimations(false) turns
	/// it back on.
	/// </summary>
	public void OverlayUpAnimFinished()
	{
		UIDisplayController.Instance.m_Taco3DCamera.enabled = false;
	}

	public void ResetOverlaySlider()
	{
		m_SliderMovilCanvasRect.anchoredPosition = new Vector2(0f, m_SliderInitialPosY);
	}
	public void SyncOverlayAnimations(bool _up)
	{
		if (_up)
		{
			m_SliderUIAnimator.Play(TacoLegacyAnimController.AnimID.OverlayUp);
		}
		else
		{
			m_SliderUIAnimator.Play(TacoLegacyAnimController.AnimID.OverlayDown);
			UIDisplayController.Instance.m_Taco3DCamera.enabled = true;
		}
	}

	#region Overlay Visibility

	/// <summary>
	/// Turns on the static canvas, raycasters, background and slider camera, but chooses no tab;
	/// one of the Display methods picks the panel.
	/// </summary>
	public void OpeningOverlay()
	{
		SyncOverlayAnimations(true);
		ResetOverlaySlider();
		m_StaticCanvas.enabled = true;
		for (int i = 0; i < m_GraphRays.Length; i++)
		{
			m_GraphRays[i].enabled = true;
		}
		m_OverlayDisplayed = true;
		UIOverlayManager.Instance.TurnOnBG(UIOverlayManager.OverlayID.Store);
		m_SliderCamera.enabled = true;
	}

	/// <summary>
	/// Raycasters go off at once so input stops, while the canvases stay on for the delayed hide.
	/// </summary>
	public void ClosingOverlay()
	{
		SyncOverlayAnimations(false);
		ResetOverlaySlider();
		for (int i = 0; i < m_GraphRays.Length; i++)
		{
			m_GraphRays[i].enabled = false;
		}

		m_OverlayDisplayed = false;
		StartCoroutine(TryHideOverlay());
		m_IsStoreVisible = false;
	}

	/// <summary>
	/// The 0.5 s wait lets the down animation play. If OpeningOverlay ran in the meantime, the flag
	/// is true again and nothing is hidden.
	/// </summary>
	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.5f);
		if (!m_OverlayDisplayed)
		{
			m_StaticCanvas.enabled = false;
			m_BoostCanvas.enabled = false;
			m_PremiumConsCanvas.enabled = false;
			m_PremiumPermCanvas.enabled = false;
			m_PrestigeCanvas.enabled = false;
			m_SliderCamera.enabled = false;
			UIOverlayManager.Instance.TurnOffBG(UIOverlayManager.OverlayID.Store);
		}
	}
	#endregion
}

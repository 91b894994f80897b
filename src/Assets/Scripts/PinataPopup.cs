/*
 * Drives a prize popup for pinata and boost events. The Fill methods pick the prize icon, header
 * label and description from shared sprite and text tables by event index and pinata type.
 * SetGoldenPositions switches the layout between two stored vertical offsets and decides whether
 * the double-reward buttons appear. UpdateBarValue animates a fill bar that flashes near full.
 * DisplayPinataPrize shows the canvas with particles and an animation, and ClosingPopupProcedure
 * clears the particles and hides it again.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PinataPopup : BasePopup
{
	public Image m_BarFiller;

	public Sprite m_BarNormal;

	public Sprite m_BarFlash;

	/// <summary>
	/// Tracks which sprite the flash cycle last applied, so each toggle swaps to the other one.
	/// </summary>
	private bool m_Flashing;

	/// <summary>
	/// Seconds accumulated since the last flash toggle while the bar is above the alert zone; reset
	/// to zero on each toggle.
	/// </summary>
	private float m_FlashETA;

	public Image m_PinataIcon;

	public Canvas m_PinataCanvas;

	public GraphicRaycaster m_Raycaster;

	public Image m_TargetIcon;

	public Image m_PrizeIcon;

	public Image m_PrizeHeader;

	public Image m_InfoHolder;

	public TextMeshProUGUI m_DynamicPrizeText;

	public TextMeshProUGUI m_DynamicPrizeInfo;

	public TextMeshProUGUI m_DescriptionPrizeText;

	public TextMeshProUGUI m_DescriptionBoostText;

	public UIScaleFadeAnim m_Animator;

	public ParticleSystem m_PrizeParticles;

	public ParticleSystem m_SuperPrizeParticles;

	public Button m_FreeButton;

	public Button m_PremiumButton;

	public TextMeshProUGUI m_PremiumHeaderText;

	public TextMeshProUGUI m_PremiumContentText;

	public TextMeshProUGUI m_FreeHeaderText;

	public TextMeshProUGUI m_FreeContentText;

	public RectTransform m_RectHeader;

	public RectTransform m_RectPrizeIcon;

	public RectTransform m_RectOKBtn;

	public RectTransform m_RectInfoHolder;

	public Transform[] m_TransParticles;

	public RectTransform m_RectInstructions;

	/// <summary>
	/// Length in seconds of the wait at the end of DisplayGenericPrize.
	/// </summary>
	private float m_PrizeDelay = 0.1f;

	/// <summary>
	/// Info holder widths: index 0 for the numeric bonus layouts, index 1 for the ingredient and
	/// restaurant layouts.
	/// </summary>
	private int[] m_HolderSizes = new int[2] { 100, 140 };

	/// <summary>
	/// Localization keys for the descriptions of Normal and Choza prizes, indexed by event ID, so
	/// those IDs must be 0 to 5.
	/// </summary>
	private string[] m_PinataNames = new string[6] { "mucha_salsa", "mucho_taco", "fiesta", "chili_coins", "mucho_tip", "chef_upgrade" };

	/// <summary>
	/// Localization keys for the descriptions of boost and Golden prizes, indexed by event ID, so
	/// those IDs must be 0 to 3.
	/// </summary>
	private string[] m_BoostNames = new string[4] { "nuevo_dia", "mucho_taco", "fiesta", "carnaval" };

	[Range(0f, 1f)]
	public float m_AlertZone = 0.9f;

	/// <summary>
	/// Each layout Vector2 below holds the golden Y value in x and the non-golden Y value in y, as
	/// read by SetGoldenPositions.
	/// </summary>
	private Vector2 m_HeaderPositions = new Vector2(-45f, -23f);

	private Vector2 m_PrizeIconPositions = new Vector2(-96f, -72f);

	private Vector2 m_OKBtnPositions = new Vector2(35f, 14f);

	private Vector2 m_InfoHolderPositions = new Vector2(-52f, -28f);

	/// <summary>
	/// Unlike the other layout pairs, these values are applied as world-space Y positions of the
	/// particle transforms, not anchored positions.
	/// </summary>
	private Vector2 m_ParticlesPositions = new Vector2(54f, 75f);

	private Vector2 m_InstructionsPositions = new Vector2(144f, 166f);

	public override void ForceQuit()
	{
		// Stops and clears both particle systems before the canvas is hidden.
		ClosingPopupProcedure();
		SetCanvasVisible(_visible: false);
	}

	/// <summary>
	/// Only the Y of each element moves, and X is kept. For example, the prize icon goes to Y -96
	/// for a golden pinata and -72 otherwise. Golden hides both double-reward buttons. Non-golden
	/// shows them and sets the premium price.
	/// </summary>
	public void SetGoldenPositions(bool _isGoldenPinata, bool _useBoostDescription = false)
	{
		if (_isGoldenPinata)
		{
			m_RectPrizeIcon.anchoredPosition = new Vector2(m_RectPrizeIcon.anchoredPosition.x, m_PrizeIconPositions.x);
			m_RectHeader.anchoredPosition = new Vector2(m_RectHeader.anchoredPosition.x, m_HeaderPositions.x);
			m_RectOKBtn.anchoredPosition = new Vector2(m_RectOKBtn.anchoredPosition.x, m_OKBtnPositions.x);
			m_RectInfoHolder.anchoredPosition = new Vector2(m_RectInfoHolder.anchoredPosition.x, m_InfoHolderPositions.x);
			m_RectInstructions.anchoredPosition = new Vector2(m_RectInstructions.anchoredPosition.x, m_InstructionsPositions.x);
			for (int i = 0; i < m_TransParticles.Length; i++)
			{
				m_TransParticles[i].position = new Vector3(m_TransParticles[i].position.x, m_ParticlesPositions.x, m_TransParticles[i].position.z);
			}
			UpdateFreeButtonStatus(_display: false);
			m_PremiumButton.enabled = false;
			m_PremiumButton.image.enabled = false;
			m_PremiumContentText.text = string.Empty;
			m_PremiumHeaderText.text = string.Empty;
			// Of the two description fields, only the one in use keeps its text, which is set
			// beforehand by a Fill method.
			if (_useBoostDescription)
			{
				m_DescriptionPrizeText.text = string.Empty;
			}
			else
			{
				m_DescriptionBoostText.text = string.Empty;
			}
			return;
		}
		m_RectPrizeIcon.anchoredPosition = new Vector2(m_RectPrizeIcon.anchoredPosition.x, m_PrizeIconPositions.y);
		m_RectHeader.anchoredPosition = new Vector2(m_RectHeader.anchoredPosition.x, m_HeaderPositions.y);
		m_RectOKBtn.anchoredPosition = new Vector2(m_RectOKBtn.anchoredPosition.x, m_OKBtnPositions.y);
		m_RectInfoHolder.anchoredPosition = new Vector2(m_RectInfoHolder.anchoredPosition.x, m_InfoHolderPositions.y);
		m_RectInstructions.anchoredPosition = new Vector2(m_RectInstructions.anchoredPosition.x, m_InstructionsPositions.y);
		for (int j = 0; j < m_TransParticles.Length; j++)
		{
			m_TransParticles[j].position = new Vector3(m_TransParticles[j].position.x, m_ParticlesPositions.y, m_TransParticles[j].position.z);
		}
		UpdateFreeButtonStatus(_display: true);
		m_PremiumButton.enabled = true;
		m_PremiumButton.image.enabled = true;
		// Premium price text is the configured cost followed by the chili coin inline graphic, for
		// example a cost of 5 gives "5" plus that icon.
		m_PremiumContentText.text = GameData.Instance.m_DoubleNormalPinataCost.ToString() + GetInlineStr(TacoBase.InlineGraphID.CHILICOIN);
		m_PremiumHeaderText.text = LanguageData.Instance.GetInfo("Button", "double");
		// The non-golden layout never shows the boost description.
		m_DescriptionBoostText.text = string.Empty;
	}

	/// <summary>
	/// Hiding disables the button component and its image and blanks both labels. Showing it
	/// enables them, and whether it can be pressed depends on whether a rewarded ad is ready right
	/// now.
	/// </summary>
	private void UpdateFreeButtonStatus(bool _display)
	{
		m_FreeButton.enabled = _display;
		m_FreeButton.image.enabled = _display;
		if (_display)
		{
			if (Heyzap.HZIncentivizedAd.isAvailable())
			{
				m_FreeHeaderText.text = LanguageData.Instance.GetInfo("Button", "double");
				m_FreeContentText.text = LanguageData.Instance.GetInfo("Button", "free");
				m_FreeButton.interactable = true;
			}
			else
			{
				// No ad is ready, so a fetch is requested and the button stays visible but not
				// pressable until this method runs again.
				Heyzap.HZIncentivizedAd.fetch();
				m_FreeButton.interactable = false;
				m_FreeHeaderText.text = LanguageData.Instance.GetInfo("Button", "not");
				m_FreeContentText.text = LanguageData.Instance.GetInfo("Button", "available");
			}
		}
		else
		{
			m_FreeHeaderText.text = string.Empty;
			m_FreeContentText.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows a boost prize with no info holder. The description goes into the boost text field, not
	/// the prize field, and _eventID must index both boost sprite tables and m_BoostNames (0 to 3).
	/// </summary>
	public void FillNewDawnData(int _eventID)
	{
		m_TargetIcon.enabled = false;
		m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
		m_PrizeHeader.SetNativeSize();
		m_DescriptionBoostText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
		m_DescriptionPrizeText.text = string.Empty;
		// The info holder and both dynamic texts are cleared because this layout has no amount to
		// show.
		m_InfoHolder.enabled = false;
		m_DynamicPrizeInfo.text = string.Empty;
		m_DynamicPrizeText.text = string.Empty;
	}

	/// <summary>
	/// Boost prize whose amount is a happiness value, shown as the happiness inline graphic
	/// followed by the integer, for example 15 gives the graphic then "15".
	/// </summary>
	public void FillCarnavalData(int _eventID, int _amount)
	{
		m_TargetIcon.enabled = false;
		m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
		m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
		m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[0], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "happiness");
		m_DynamicPrizeText.text = GetInlineStr(TacoBase.InlineGraphID.HAPPY_2) + _amount;
	}

	/// <summary>
	/// Each Fill method with a pinata type chooses its sprites and description key from the table
	/// for that type. Normal and Choza use m_PinataNames and Golden uses m_BoostNames. A type not
	/// listed leaves the previous sprites and description in place.
	/// </summary>
	public void FillPopupMuchoTacoData(int _eventID, TacoBase.InlineGraphID _inline, float _amount, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_NPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_SPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Golden:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
			break;
		}
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[0], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "bonus:");
		// "F0" rounds to a whole number, so an amount of 2.6 shows as the inline graphic then
		// "x3".
		m_DynamicPrizeText.text = GetInlineStr(_inline) + "x" + _amount.ToString("F0");
	}

	public void FillPopupFiestaData(int _eventID, TacoBase.InlineGraphID _inline, float _amount, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_NPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_SPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Golden:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
			break;
		}
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[0], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "bonus:");
		// Same layout as the mucho taco prize, but the multiplier is formatted by To4DFormat
		// instead of being rounded.
		m_DynamicPrizeText.text = GetInlineStr(_inline) + "x" + To4DFormat(_amount);
	}

	public void FillPopupMuchoTipData(int _eventID, TacoBase.InlineGraphID _inline, float _amount, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_NPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_SPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Golden:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
			break;
		}
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[0], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "bonus:");
		m_DynamicPrizeText.text = GetInlineStr(_inline) + "x" + To4DFormat(_amount);
	}

	/// <summary>
	/// The header still follows the pinata type, but the icon is always the ingredient sprite. It
	/// is found by mapping the ingredient ID to a sprite index through the inventory data.
	/// </summary>
	public void FillPopupIngredientData(int _eventID, int _ingrID, float _amount, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Golden:
			m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
			break;
		}
		m_PrizeIcon.sprite = SpriteResources.Instance.m_IngredientSprites[InventoryData.Instance.GetSpriteID(TacoBase.SlotType.Ingredient, _ingrID)];
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		// Uses the wider holder (140) for the ingredient name layout.
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[1], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "ingredient:");
		// The amount uses default float formatting, so 3f appends " x3" and 2.5f appends " x2.5"
		// after the localized ingredient name.
		m_DynamicPrizeText.text = LanguageData.Instance.GetInfo("Ingredients", _ingrID.ToString()) + " x" + _amount;
	}

	public void FillPopupChilicoinData(int _eventID, TacoBase.InlineGraphID _inline, float _amount, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_NPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_SPinataPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
			break;
		case PinataManager.PinataType.Golden:
			m_PrizeIcon.sprite = SpriteResources.Instance.m_BoostPrizes[_eventID];
			m_PrizeHeader.sprite = SpriteResources.Instance.m_BoostLabels[_eventID];
			m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_BoostNames[_eventID]);
			break;
		}
		m_PrizeIcon.SetNativeSize();
		m_PrizeHeader.SetNativeSize();
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[0], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "bonus:");
		// No "x" here: the amount follows the inline graphic directly, as an added sum rather than
		// a multiplier.
		m_DynamicPrizeText.text = GetInlineStr(_inline) + To4DFormat(_amount);
	}

	/// <summary>
	/// The header sprite is set only for Normal and Choza, so any other type keeps whatever header
	/// was shown before. The description always reads m_PinataNames, and the icon and caption come
	/// from the restaurant ID.
	/// </summary>
	public void FillPopupChefUpgrade(int _eventID, int _restID, PinataManager.PinataType _type)
	{
		m_TargetIcon.enabled = false;
		switch (_type)
		{
		case PinataManager.PinataType.Normal:
			m_PrizeHeader.sprite = SpriteResources.Instance.m_NPinataLabels[_eventID];
			break;
		case PinataManager.PinataType.Choza:
			m_PrizeHeader.sprite = SpriteResources.Instance.m_SPinataLabels[_eventID];
			break;
		}
		m_PrizeHeader.SetNativeSize();
		m_PrizeIcon.sprite = SpriteResources.Instance.m_RestChefs[_restID];
		m_PrizeIcon.SetNativeSize();
		m_DescriptionPrizeText.text = LanguageData.Instance.GetInfo("EventPopups", m_PinataNames[_eventID]);
		m_InfoHolder.rectTransform.sizeDelta = new Vector2(m_HolderSizes[1], m_InfoHolder.rectTransform.sizeDelta.y);
		m_InfoHolder.enabled = true;
		m_DynamicPrizeInfo.text = LanguageData.Instance.GetInfo("Label", "restaurant:");
		m_DynamicPrizeText.text = CityBuilder.Instance.GetRestaurantName(_restID);
	}

	/// <summary>
	/// Expects the fill as a 0 to 1 fraction. A drop below the current fill forces the normal
	/// sprite. Above m_AlertZone, the sprite toggles each time more than 0.25 s has built up. At 60
	/// frames per second, that is every 16th call (16 × 0.0167 ≈ 0.267).
	/// </summary>
	public void UpdateBarValue(float _amount)
	{
		if (_amount < m_BarFiller.fillAmount)
		{
			m_BarFiller.sprite = m_BarNormal;
		}
		if (_amount > m_AlertZone)
		{
			// Accumulates frame time, so this assumes one call per frame; calling it more or less
			// often changes the flash rate.
			m_FlashETA += Time.deltaTime;
			if (m_FlashETA > 0.25f)
			{
				m_BarFiller.sprite = ((!m_Flashing) ? m_BarFlash : m_BarNormal);
				m_Flashing = !m_Flashing;
				m_FlashETA = 0f;
			}
		}
		// The new fill is stored after the comparison above so that a decrease can be detected
		// against the previous value.
		m_BarFiller.fillAmount = _amount;
	}

	public void SetPinataIconActive(bool _active)
	{
		m_PinataIcon.enabled = _active;
	}

	/// <summary>
	/// The raycaster is optional. When present, it is switched together with the canvas so a hidden
	/// popup also stops taking clicks.
	/// </summary>
	public void SetCanvasVisible(bool _visible)
	{
		m_PinataCanvas.enabled = _visible;
		if (m_Raycaster != null)
		{
			m_Raycaster.enabled = _visible;
		}
	}

	public void ClosingPopupProcedure()
	{
		// Stop alone lets particles already emitted finish, so Clear follows to remove them
		// immediately.
		m_PrizeParticles.Stop(withChildren: true);
		m_PrizeParticles.Clear(withChildren: true);
		m_SuperPrizeParticles.Stop(withChildren: true);
		m_SuperPrizeParticles.Clear(withChildren: true);
		SetCanvasVisible(_visible: false);
	}

	/// <summary>
	/// Starts the prize sound as a loop, then runs the reveal as a coroutine on this component.
	/// </summary>
	public void DisplayPinataPrize(int _pinataType)
	{
		AudioManager.Instance.LoopSFXSpecific(TacoBase.SFXID.ItemPrize0);
		StartCoroutine(DisplayGenericPrize(_pinataType));
	}

	/// <summary>
	/// Type 0 or 1 plays the regular prize particles, and 2 plays the super prize particles. Any
	/// other value shows the canvas and animation with no particles.
	/// </summary>
	private IEnumerator DisplayGenericPrize(int _pinataType)
	{
		SetCanvasVisible(_visible: true);
		switch (_pinataType)
		{
		case 0:
		case 1:
			m_PrizeParticles.Play(withChildren: true);
			break;
		case 2:
			m_SuperPrizeParticles.Play(withChildren: true);
			break;
		}
		m_Animator.Play();
		// The coroutine ends after m_PrizeDelay seconds, and nothing is scheduled after the wait.
		yield return new WaitForSeconds(m_PrizeDelay);
	}
}

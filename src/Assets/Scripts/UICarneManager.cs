/*
 * Drives the meat upgrade overlay: it keeps the index of the next buyable meat, repaints each
 * button as purchased, unlocked or locked, fills the production totals, and sends upgrade taps to
 * CarneManager. m_UpgradingCarne starts true and only LoadCarneData clears it, so Upgrade does
 * nothing until UpdateCarneIcons has run once and ignores taps while a refresh is pending. Opening
 * bumps m_CurKey so a delayed centering from an earlier open is dropped. Closing clears
 * m_OverlayDisplayed so the delayed hide is skipped if the overlay was reopened in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UICarneManager : TacoBase
{
	#region SINGLETON_PATTERN
	private static UICarneManager _instance = null;
	public static UICarneManager Instance { get { return _instance; } }
	#endregion

	#region public Variables
	public Image m_UpgradeArrow = null;
	public FlashingImage m_ArrowFlash = null;

	public Canvas[] m_OverlayCanvases;
	public GraphicRaycaster[] m_GraphRays;
	private bool m_OverlayDisplayed = false; // Used to FORCE condition before hiding the overlay.
	public CarneButtonData[] m_ButtonsData;
	/// <summary>
	/// Index of the next meat that can be bought, from 0 up to 31. Upgrade holds it at 31, and 31
	/// means every meat has been bought.
	/// </summary>
	private int m_CarnesUnlocked = 0;
	#region Totals
	public RectTransform m_TPD_Holder;
	public Image m_SunPower_Holder;
	public TextMeshProUGUI m_Header_TPD;
	public TextMeshProUGUI m_Title_TotalTPD;
	public TextMeshProUGUI m_TotalTPD;
	public TextMeshProUGUI m_Title_SunPower;
	public TextMeshProUGUI m_SunPower;
	#endregion

	#region Animations
	public RectTransform m_SliderMovilCanvasRect = null;
	public TacoLegacyAnimController m_SliderAnimator = null;

	private bool m_Initialized = false;

	public Camera m_SliderCamera = null;
	/// <summary>
	/// Y position that ResetOverlaySlider puts the sliding content back to before each open or
	/// close.
	/// </summary>
	private float m_SliderInitialPosY = 136.0f;
	#endregion

	public Color m_UnselectedColor = Color.cyan;
	public Color m_LockedColor = Color.black;

	/// <summary>
	/// Starts true, so Upgrade refuses every tap until LoadCarneData has run for the first time.
	/// </summary>
	private bool m_UpgradingCarne = true;

	public ParticleSystem m_UpgradeParticles;
	public ParticleSystem m_TacoUpgradeParticles;
	/// <summary>
	/// Set by a successful upgrade and cleared when the close particles play. The taco effect is
	/// held back until the overlay closes.
	/// </summary>
	private bool m_CarneWasUpgraded = false;

	public UICenterOnChildVert m_CenterOnChild;

	/// <summary>
	/// Raised on every open and wraps to 0 after 255. CenterToCarne compares against it to drop
	/// stale requests.
	/// </summary>
	private byte m_CurKey = 0;
	#endregion





	#region private Functions

	void Awake()
	{
		_instance = this;
	}

	#endregion

	#region public Functions





	public void Initialize()
	{
		CarneManager.Instance.Initialize();
		// Caches the frontier index. UpdateHighlightFrames and Upgrade read it.
		m_CarnesUnlocked = CarneManager.Instance.GetLastUnlockedCarne();

		m_Initialized = true;
	}

	public void UpdateCarneIcons()
	{
		m_UpgradingCarne = true;

		UpdateHighlightFrames();
		LoadCarneData();
	}

	public void UpdateHighlightFrames()
	{
		// Example with m_CarnesUnlocked at 3: buttons 0 to 2 show as purchased, button 3 as
		// unlocked and buyable, and buttons 4 and up as locked. Each button takes the sprite with
		// its own index, so the sprite list needs at least as many entries as there are buttons.
		for (int xI = 0; xI < m_ButtonsData.Length; xI++)
		{
			m_ButtonsData[xI].m_CarneImage.sprite = SpriteResources.Instance.m_Carnes[xI];

			if (xI == m_CarnesUnlocked) { m_ButtonsData[xI].UnlockedCarne(); }
			else
			{
				if (xI < m_CarnesUnlocked) { m_ButtonsData[xI].PurchasedCarne(); }
				else if (xI > m_CarnesUnlocked) { m_ButtonsData[xI].LockCarne(); }
			}
		}
	}

	void LoadCarneData()
	{
		// The sun power row is filled only after at least one game reset. Before that, the row is
		// blanked and its holder hidden, and the TPD and total labels are moved to x 0.
		if (GameData.Instance.m_GameResets > 0)
		{
			m_Header_TPD.text = LanguageData.Instance.GetInfo("Label", "tpd") + GetBracesFormat(InlineGraphID.SUNTACO, To4DFormat(TacoManager.Instance.GetSlideBaseProduction()));

			m_Title_SunPower.text = LanguageData.Instance.GetInfo("Label", "sun_power");
			m_SunPower.text = GetInlineStr(InlineGraphID.SUNBONUS) + CarneManager.Instance.GetSunPower().ToString("0%");
		}
		else
		{
			m_Header_TPD.text = LanguageData.Instance.GetInfo("Label", "tpd");

			m_Title_SunPower.text = string.Empty;
			m_SunPower.text = string.Empty;

			m_TPD_Holder.anchoredPosition = new Vector2(0.0f, m_TPD_Holder.anchoredPosition.y);
			m_SunPower_Holder.enabled = false;

			m_Title_TotalTPD.rectTransform.anchoredPosition = new Vector2(0.0f, m_Title_TotalTPD.rectTransform.anchoredPosition.y);
			m_TotalTPD.rectTransform.anchoredPosition = new Vector2(0.0f, m_TotalTPD.rectTransform.anchoredPosition.y);
		}

		m_Title_TotalTPD.text = LanguageData.Instance.GetInfo("Label", "total_tpd");
		m_TotalTPD.text = GetInlineStr(InlineGraphID.SUNTACO) + GetStringColorized(To4DFormat(CarneManager.Instance.GetCarnesProduction()), NorberiaColor.CREAM);

		// Releases the lock that UpdateCarneIcons and Upgrade set.
		m_UpgradingCarne = false;
	}

	public void Upgrade(int _carneID)
	{
		// Drops the tap while an earlier upgrade or refresh is still in progress.
		if (m_UpgradingCarne) { return; }

		bool xUpgrade = false;

		m_UpgradingCarne = true;

		// The out flag is set when the purchase unlocks a new meat. Otherwise it was a level
		// upgrade of an already-owned meat.
		if (CarneManager.Instance.TryUpgradeCarne(_carneID, out xUpgrade))
		{
			m_UpgradeParticles.Play();
			AudioManager.Instance.PlaySFXFromGroup(SFXGroups.RestaurantLevelUp);
			m_CarneWasUpgraded = true;

			if (xUpgrade)
			{
				TacoManager.Instance.UseANewMeat(m_CarnesUnlocked);
				// Advances the frontier and caps it at 31. For example, 29 goes to 30, 30 goes to
				// 31, and 31 stays 31. Centering uses index 30, the last button, once everything
				// is bought.
				m_CarnesUnlocked = m_CarnesUnlocked < 30 ? m_CarnesUnlocked + 1 : 31;
				if (m_CarnesUnlocked < 31)
				{
					m_CenterOnChild.LockAndGoTo(m_CarnesUnlocked);
				}
				else
				{
					m_CenterOnChild.LockAndGoTo(30);

					// Is beating the game with no swipes?
					if (GameData.Instance.m_SwipesThisReset <= 0)
					{
						AchievementManager.Instance.TryUnlockAchievement(AchievementType.LAST_RECIPE_LESS_TACOS, 0d);
						GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.LOOK_MA_NO_HANDS);
					}

					// Is built 0 offices and restaurants?
					if (CityBuilder.Instance.m_RestaurantCount < 1)
					{
						AchievementManager.Instance.TryUnlockAchievement(AchievementType.LAST_RECIPE_NO_RESTAURANT, 0d);
						GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.ANTI_CAPITALISM);
					}
				}

				Dictionary<string, string> xFlurryParams = new Dictionary<string, string>();
				// The counter has already advanced, so subtracting 1 logs the index just bought.
				// At the cap this logs 30.
				xFlurryParams.Add(AnalyticParam.CARNE_ID.ToString(), (m_CarnesUnlocked - 1).ToString());
				xFlurryParams.Add(AnalyticParam.GAME_TIME.ToString(), TimeManager.Instance.GetPlayedTime());
				xFlurryParams.Add(AnalyticParam.RESETS.ToString(), ToAnalyticInterval(GameData.Instance.m_GameResets, 5));
				FlurryManager.logEventWithExtraParameters("_V2_CARNE_PURCHASED", xFlurryParams);
			}

			UpdateHighlightFrames();
			LoadCarneData();
		}
		else
		{
			// Nothing was bought and no refresh will run, so the lock is released here after
			// offering more tacos.
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Tacos);
			m_UpgradingCarne = false;
		}
	}

	public void ResetOverlaySlider()
	{
		m_SliderMovilCanvasRect.anchoredPosition = new Vector2(0.0f, m_SliderInitialPosY);
	}

	/// <summary>
	/// Waits a quarter second before centering, and skips the centering if another open has changed
	/// m_CurKey since this call started.
	/// </summary>
	IEnumerator CenterToCarne(int _id, byte _key)
	{
		yield return new WaitForSeconds(0.25f);

		if (_key != m_CurKey) { yield break; }

		m_CenterOnChild.LockAndGoTo(_id);
	}

	public void SyncOverlayAnimations(bool _up, bool _tryDisplayParticle = false)
	{
		if (_up)
		{
			m_CurKey++;

			m_SliderAnimator.Play(TacoLegacyAnimController.AnimID.OverlayUp);
			// Centers on the frontier button, or on the last button (30) once every meat is
			// bought.
			if (m_CarnesUnlocked < 31)
			{
				StartCoroutine(CenterToCarne(m_CarnesUnlocked, m_CurKey));
			}
			else
			{
				StartCoroutine(CenterToCarne(30, m_CurKey));
			}
		}
		else
		{
			if (_tryDisplayParticle)
			{
				// Plays the taco effect and sound only when an upgrade happened during this visit
				// and the caller asked for it, then clears the flag so it plays once.
				if (m_CarneWasUpgraded)
				{
					m_TacoUpgradeParticles.Play();
					AudioManager.Instance.PlaySFXSpecific(SFXID.RestaurantLevelUpFX0);
					m_CarneWasUpgraded = false;
				}
			}

			m_CenterOnChild.StopLookAndGoTo();

			// Enable camera for 3D effect.
			UIDisplayController.Instance.m_Taco3DCamera.enabled = true;

			m_SliderAnimator.Play(TacoLegacyAnimController.AnimID.OverlayDown);
		}

	}

	public string GetCarneLevelStr(int _carneID)
	{
		// Returns an empty string for an unowned meat (level 0). Otherwise returns a space, the
		// level icon and the level number.
		if (CarneManager.Instance.GetCarneLevel(_carneID) == 0) { return string.Empty; }
		return " " + GetInlineStr(InlineGraphID.LEVEL) + CarneManager.Instance.GetCarneLevel(_carneID);
	}

	public string GetCarneCurTPDStr(int _carneID)
	{
		// Owned meats show their current production. Unowned meats show their base production
		// instead, which is what buying them would add.
		if (CarneManager.Instance.GetCarneLevel(_carneID) > 0)
		{
			return LanguageData.Instance.GetInfo("Label", "tpd:") + " " + GetInlineStr(InlineGraphID.TACO) + To4DFormat(CarneManager.Instance.GetCarneProduction(_carneID));
		}

		return LanguageData.Instance.GetInfo("Label", "tpd:") + " " + GetInlineStr(InlineGraphID.TACO) + To4DFormat(CarneManager.Instance.GetBaseCarneProduction(_carneID));
	}

	public string GetCarneNextTPDStr(int _carneID)
	{
		// The next-level line shows only for levels 1 through 255, and it presents the base
		// production as the gain per level.
		if (CarneManager.Instance.GetCarneLevel(_carneID) < 256 && CarneManager.Instance.GetCarneLevel(_carneID) > 0)
		{
			return LanguageData.Instance.GetInfo("Label", "next_lv") + ": " + GetStringColorized("+" + To4DFormat(CarneManager.Instance.GetBaseCarneProduction(_carneID)), NorberiaColor.GREENPASTEL);
		}

		return string.Empty;
	}

	/// <summary>
	/// Turns off the 3D taco camera behind the raised overlay. Closing turns it back on.
	/// </summary>
	public void OverlayUpAnimFinished()
	{
		UIDisplayController.Instance.m_Taco3DCamera.enabled = false;
	}

	public void OpeningOverlay()
	{
		// The slider is put back to its start Y before the up animation plays.
		ResetOverlaySlider();
		SyncOverlayAnimations(true);

		for (int xI = 0; xI < m_OverlayCanvases.Length; xI++) { m_OverlayCanvases[xI].enabled = true; }
		for (int xI = 0; xI < m_GraphRays.Length; xI++) { m_GraphRays[xI].enabled = true; }

		m_OverlayDisplayed = true;
		m_SliderCamera.enabled = true;

		UIOverlayManager.Instance.TurnOnBG(UIOverlayManager.OverlayID.Carne);

		// >> We need this in order to display a flavor text when coming into the Carnes overlay.
		m_ButtonsData[0].SetFlavorText();
	}

	public void ClosingOverlay(bool _tryPlayParticles = false)
	{
		ResetOverlaySlider();
		SyncOverlayAnimations(false, _tryPlayParticles);
		// Raycasters go off at once so taps stop during the slide down. Canvases and camera stay
		// on until TryHideOverlay runs.
		for (int xI = 0; xI < m_GraphRays.Length; xI++) { m_GraphRays[xI].enabled = false; }

		m_OverlayDisplayed = false;

		StartCoroutine(TryHideOverlay());
	}

	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.5f);

		// After half a second, hides only if no OpeningOverlay has run since. Otherwise the
		// reopened overlay would vanish.
		if (!m_OverlayDisplayed)
		{
			for (int xI = 0; xI < m_OverlayCanvases.Length; xI++) { m_OverlayCanvases[xI].enabled = false; }
			m_SliderCamera.enabled = false;

			UIOverlayManager.Instance.TurnOffBG(UIOverlayManager.OverlayID.Carne);
		}
	}

	#endregion
}

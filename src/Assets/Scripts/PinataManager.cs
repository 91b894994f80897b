/*
 * Runs the pinata reward loop. Update advances a timer that fills a bar, adds a pinata to a stock
 * capped at one, and shows it. A successful click leads to PinataWasBroken, which opens a popup;
 * after the popup's delay BreakAPinata or BreakAChozaPinata draws a prize from filtered weight
 * tables and fills the popup. Golden pinatas instead show the boost the store offers. Accept,
 * premium or video buttons then reach ApplyPrizes, which grants the stored prize.
 * m_ProcessingPinata allows one button action per popup, and FakeStart must run before Update does
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PinataManager : TacoBase
{
	/// <summary>
	/// Prize slots for normal pinatas; the order matches the indices of m_NormalPrizeProbs and the
	/// slot number passed to the popup fill calls.
	/// </summary>
	public enum NPinataPrize
	{
		MuchaSalsa,
		MuchoTaco,
		Fiesta,
		Chilicoins,
		MuchoTip,
		ChefUpgrade
	}

	/// <summary>
	/// Prize slots for choza (super) pinatas, in the same order as m_SpecialPrizeProbs.
	/// </summary>
	public enum SPinataPrize
	{
		SMuchaSalsa,
		SMuchoTaco,
		SFiesta,
		SChilicoins,
		SMuchoTip,
		SChefUpgrade
	}

	/// <summary>
	/// Boosts a golden pinata can carry; the value is taken from the store rather than drawn here.
	/// </summary>
	public enum BoostPrize
	{
		NewDawn,
		MuchoTaco,
		Fiesta,
		Carnaval
	}

	/// <summary>
	/// Kind of pinata being processed, stored in m_CurPinataType so ApplyPrizes knows which grant
	/// path to run.
	/// </summary>
	public enum PinataType
	{
		Normal,
		Golden,
		Choza
	}

	private static PinataManager _instance;

	public PinataPopup m_Popup;

	public PinataPhysics m_NormalPinataPhysics;

	public PinataPhysics m_SpecialPinataPhysics;

	public RecTAnim m_NormalPinataAnim;

	public RecTAnim m_SpecialPinataAnim;

	/// <summary>
	/// Set at the end of FakeStart; until then Update returns at once, so the timer never runs on
	/// unloaded save data.
	/// </summary>
	private bool m_DataReaded;

	/// <summary>
	/// While true, Update skips all work, including the bar refresh and the pinata spawn check.
	/// </summary>
	private bool m_PinataFillBlocked;

	private float m_BarPercentage;

	/// <summary>
	/// Pinatas waiting to be broken. TryAddAPinata never raises it past one, and the timer only
	/// runs while it is zero.
	/// </summary>
	private int m_PinatasInStock;

	[SerializeField]
	private bool DEBUG_SPEED_UP_NORMAL_PINATA;

	[SerializeField]
	private PinataManager.NPinataPrize DEBUG_NORMAL_FORCEDPRIZE = PinataManager.NPinataPrize.MuchoTaco;

	[SerializeField]
	private bool DEBUG_FORCE_NORMAL_PINATA;

	[SerializeField]
	private PinataManager.SPinataPrize DEBUG_SUPER_FORCEDPRIZE = PinataManager.SPinataPrize.SMuchoTaco;

	[SerializeField]
	private bool DEBUG_FORCE_SUPER_PINATA;

	public float m_TimeToCreateAPinata;

	public float m_PinataMultForActivity;

	private float m_CurTimeToNextPinata;

	private PinataManager.NPinataPrize m_NPinataPrizeType;

	private PinataManager.SPinataPrize m_SPinataPrizeType;

	private PinataManager.BoostPrize m_BoostPrize;

	/// <summary>
	/// Reused per prize: the ingredient index for salsa prizes, otherwise the index into the chosen
	/// value table.
	/// </summary>
	private short m_PrizeIndex;

	/// <summary>
	/// Prize size kept between the break and the grant so ApplyPrizes can double it. Doubling
	/// happens in place, so the value is only valid for one grant.
	/// </summary>
	private float m_PrizeAmount;

	/// <summary>
	/// Index into CityBuilder.Instance.m_RestaurantRefs of the restaurant whose chef will be
	/// levelled up.
	/// </summary>
	private int m_RestChefPrize;

	/// <summary>
	/// Guard shared by the button handlers: each clears it before acting and sets it back when the
	/// action fails, so the popup can be used again.
	/// </summary>
	private bool m_ProcessingPinata;

	public int m_ChefUpgradeAmount;

	public int[] m_NormalPrizeProbs = new int[6];

	public int[] m_SpecialPrizeProbs = new int[6];

	/// <summary>
	/// Working copies of the designer weights, rebuilt before every draw with slots zeroed when
	/// their prize is not currently allowed.
	/// </summary>
	private int[] m_NPrizeProbs = new int[6];

	private int[] m_SPrizeProbs = new int[6];

	public int[] m_TacosMultipliers = new int[2];

	public int[] m_TacosProbs = new int[2];

	public int[] m_SpTacosMultiplier = new int[2];

	public int[] m_SpTacosProbs = new int[2];

	public int[] m_ChiliCoinValues = new int[2];

	public int[] m_ChiliCoinProbs = new int[2];

	public int[] m_SpChiliCoinValues = new int[2];

	public int[] m_SpChiliCoinProbs = new int[2];

	public int[] m_MuchoTipMultipliers = new int[2];

	public int[] m_MuchoTipProbs = new int[2];

	public int[] m_SpMuchoTipMultipliers = new int[2];

	public int[] m_SpMuchoTipProbs = new int[2];

	/// <summary>
	/// One weight per restaurant index, rebuilt in GetRestaurantToLevelUpChef.
	/// </summary>
	private int[] m_ChefProbs = new int[30];

	private bool m_MuchaSalsaPermission = true;

	private PinataManager.PinataType m_CurPinataType;

	private int m_MultiPinatasPending;

	/// <summary>
	/// Timer speed used while multi-pinatas are pending, 1000 timer units per real second, so each
	/// pinata in the batch appears almost at once.
	/// </summary>
	private float m_MultiPinataMult = 1000f;

	public ScreenCounter m_MultiPinataScreenCounter;

	public TalismanPinata m_PinataTalismanController;

	public Button m_NormalPinataButton;

	public Button m_SpecialPinataButton;

	public Image m_PinataIcon;

	public static PinataManager Instance
	{
		get
		{
			return PinataManager._instance;
		}
	}

	/// <summary>
	/// Registers this component as the shared instance returned by Instance.
	/// </summary>
	private void Awake()
	{
		PinataManager._instance = this;
	}

	/// <summary>
	/// Plays the normal pinata's first animation, re-enables its button and resets its physics.
	/// </summary>
	private void DisplayNormalPinata()
	{
		this.m_NormalPinataAnim.Play(0);
		this.m_NormalPinataButton.enabled = true;
		this.m_NormalPinataPhysics.Initialize(false);
	}

	/// <summary>
	/// Marks a golden pinata as in progress and asks for a 540px bottom popup. A return of -1 means
	/// the popup was not shown, so no prize is prepared.
	/// </summary>
	public void DisplayGoldenPinata(bool _forced)
	{
		this.m_ProcessingPinata = true;
		this.m_CurPinataType = PinataManager.PinataType.Golden;
		float _duration = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px540, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced);
		if (_duration != -1f)
		{
			base.StartCoroutine(this.DisplayGoldenPinataPopup(_duration));
		}
	}

	/// <summary>
	/// Shows the choza pinata with its physics initialised in special mode; unlike the normal
	/// pinata, this has no stock check.
	/// </summary>
	public void DisplayChozaPinata()
	{
		this.m_SpecialPinataAnim.Play(0);
		this.m_SpecialPinataButton.enabled = true;
		this.m_SpecialPinataPhysics.Initialize(true);
	}

	/// <summary>
	/// Waits for the popup's opening delay before filling it, so the prize appears once the popup
	/// is up.
	/// </summary>
	private IEnumerator DisplayGoldenPinataPopup(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		this.BreakAGoldenPinata();
		yield break;
	}

	public float CurTimeToNextPinata
	{
		set
		{
			this.m_CurTimeToNextPinata = value;
		}
	}

	/// <summary>
	/// Opens the prize popup after a pinata is smashed, then schedules the matching break method by
	/// name after the popup duration. If the popup could not be shown (-1), only a log line is
	/// written and the pinata stays in place.
	/// </summary>
	public void PinataWasBroken(bool _isSpecial)
	{
		float _duration = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px630, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, false);
		if (_duration != -1f)
		{
			this.m_ProcessingPinata = true;
			if (_isSpecial)
			{
				this.m_SpecialPinataAnim.Play(1);
				this.m_SpecialPinataButton.enabled = false;
				this.m_CurPinataType = PinataManager.PinataType.Choza;
				// Quest progress for choza pinatas is reported at smash time. Normal pinatas
				// report theirs in ApplyPrizes.
				QuestManager.Instance.PinataWasBroken();
				base.Invoke("BreakAChozaPinata", _duration);
			}
			else
			{
				// Restarting the timer at zero empties the bar for the next normal pinata.
				this.m_CurTimeToNextPinata = 0f;
				this.m_NormalPinataAnim.Play(1);
				this.m_NormalPinataButton.enabled = false;
				this.m_CurPinataType = PinataManager.PinataType.Normal;
				base.Invoke("BreakAPinata", _duration);
			}
		}
		else
		{
			UnityEngine.Debug.Log("Pinata could not be displayed");
		}
	}

	/// <summary>
	/// Does nothing when the stock is empty. Otherwise it counts the opening for achievements and
	/// the leaderboard, filters the weights, draws a prize, fills the popup, and spends the stocked
	/// pinata, saving the new count.
	/// </summary>
	public void BreakAPinata()
	{
		if (this.m_PinatasInStock > 0)
		{
			GameData.Instance.m_NormalPinatasOpened++;
			if (AchievementManager.Instance.TryUnlockAchievement(TacoBase.AchievementType.OPEN_PINATAS, GameData.Instance.m_NormalPinatasOpened))
			{
				GameSaveManager.Instance.TryUnlockAchievement(TacoBase.GSAchvType.BATTER_UP);
			}
			GameSaveManager.Instance.ReportScoreToLeaderBoard(TacoBase.GSLeaderBoardType.LB_NORMAL_PINATA, GameData.Instance.m_NormalPinatasOpened);
			this.CheckNormalRequirements();
			this.ChooseNormalPrize();
			TutorialManager.Instance.m_TUTOPinata.IncidentCheck(TUTOBase.Incident.PinataBroken, 0);
			switch (this.m_NPinataPrizeType)
			{
			case PinataManager.NPinataPrize.MuchaSalsa:
				// Inventory picks the ingredient and writes its amount into m_PrizeAmount. The
				// false flag is the normal-pinata case; the choza path passes true.
				this.m_PrizeIndex = Inventory.Instance.GetIngredientFromStock(out this.m_PrizeAmount, false);
				this.m_Popup.FillPopupIngredientData(0, this.m_PrizeIndex, this.m_PrizeAmount, this.m_CurPinataType);
				break;
			case PinataManager.NPinataPrize.MuchoTaco:
				// The drawn index selects both the multiplier shown and the one later granted,
				// keeping the two tables aligned.
				this.m_PrizeIndex = (short)this.Choose(this.m_TacosProbs);
				this.m_PrizeAmount = this.m_TacosMultipliers[this.m_PrizeIndex];
				this.m_Popup.FillPopupMuchoTacoData(1, TacoBase.InlineGraphID.SUNTACO, this.m_TacosMultipliers[this.m_PrizeIndex], this.m_CurPinataType);
				break;
			case PinataManager.NPinataPrize.Fiesta:
				this.m_Popup.FillPopupFiestaData(2, TacoBase.InlineGraphID.SUNTACO, FiestaManager.Instance.GetFiestaMultiplier(TacoBase.FiestaType.Fiesta1), this.m_CurPinataType);
				break;
			case PinataManager.NPinataPrize.Chilicoins:
				this.m_PrizeIndex = (short)this.Choose(this.m_ChiliCoinProbs);
				this.m_PrizeAmount = this.m_ChiliCoinValues[this.m_PrizeIndex];
				this.m_Popup.FillPopupChilicoinData(3, TacoBase.InlineGraphID.CHILICOIN, this.m_PrizeAmount, this.m_CurPinataType);
				break;
			case PinataManager.NPinataPrize.MuchoTip:
				this.m_PrizeAmount = this.m_MuchoTipMultipliers[this.Choose(this.m_MuchoTipProbs)];
				this.m_Popup.FillPopupMuchoTipData(4, TacoBase.InlineGraphID.TPSTACO, this.m_PrizeAmount, this.m_CurPinataType);
				break;
			case PinataManager.NPinataPrize.ChefUpgrade:
				// A normal chef prize grants m_ChefUpgradeAmount levels; this 1 is only the stored
				// amount.
				this.m_PrizeAmount = 1f;
				this.m_RestChefPrize = this.GetRestaurantToLevelUpChef();
				this.m_Popup.FillPopupChefUpgrade(5, this.m_RestChefPrize, this.m_CurPinataType);
				break;
			}
			this.m_PinatasInStock--;
			SaveDataManager.Instance.SavePinatasInStock(this.m_PinatasInStock);
			this.m_Popup.SetGoldenPositions(false, false);
			this.m_Popup.DisplayPinataPrize(0);
		}
	}

	/// <summary>
	/// Fills the popup with whatever boost the store currently offers. Nothing is charged here;
	/// ApplyGoldenPrize spends the boost cost when the player accepts.
	/// </summary>
	public void BreakAGoldenPinata()
	{
		switch (UIStoreManager.Instance.GetPrizeType())
		{
		case PinataManager.BoostPrize.NewDawn:
			this.m_Popup.FillNewDawnData(0);
			this.m_Popup.SetGoldenPositions(true, true);
			break;
		case PinataManager.BoostPrize.MuchoTaco:
			this.m_Popup.FillPopupMuchoTacoData(1, TacoBase.InlineGraphID.SUNTACO, UIStoreManager.Instance.GetMuchoTacoMult(), this.m_CurPinataType);
			this.m_Popup.SetGoldenPositions(true, false);
			break;
		case PinataManager.BoostPrize.Fiesta:
			this.m_Popup.FillPopupFiestaData(2, TacoBase.InlineGraphID.SUNTACO, FiestaManager.Instance.GetFiestaMultiplier(TacoBase.FiestaType.Fiesta4), this.m_CurPinataType);
			this.m_Popup.SetGoldenPositions(true, false);
			break;
		case PinataManager.BoostPrize.Carnaval:
			this.m_Popup.FillCarnavalData(3, UIStoreManager.Instance.m_CarnavalHappiness);
			this.m_Popup.SetGoldenPositions(true, false);
			break;
		}
		this.m_Popup.DisplayPinataPrize(1);
	}

	/// <summary>
	/// Counts the opening, filters the special weights, draws a prize and fills the popup. Unlike
	/// BreakAPinata, it neither checks nor changes m_PinatasInStock.
	/// </summary>
	public void BreakAChozaPinata()
	{
		GameData.Instance.m_SuperPinatasOpened++;
		GameSaveManager.Instance.ReportScoreToLeaderBoard(TacoBase.GSLeaderBoardType.LB_SUPER_PINATA, GameData.Instance.m_SuperPinatasOpened);
		this.CheckSpecialRequirements();
		this.ChooseSuperPrize();
		switch (this.m_SPinataPrizeType)
		{
		case PinataManager.SPinataPrize.SMuchaSalsa:
			this.m_PrizeIndex = Inventory.Instance.GetIngredientFromStock(out this.m_PrizeAmount, true);
			this.m_Popup.FillPopupIngredientData(0, this.m_PrizeIndex, this.m_PrizeAmount, this.m_CurPinataType);
			break;
		case PinataManager.SPinataPrize.SMuchoTaco:
			this.m_PrizeIndex = (short)this.Choose(this.m_SpTacosProbs);
			this.m_PrizeAmount = this.m_SpTacosMultiplier[this.m_PrizeIndex];
			this.m_Popup.FillPopupMuchoTacoData(1, TacoBase.InlineGraphID.SUNTACO, this.m_SpTacosMultiplier[this.m_PrizeIndex], this.m_CurPinataType);
			break;
		case PinataManager.SPinataPrize.SFiesta:
			this.m_Popup.FillPopupFiestaData(2, TacoBase.InlineGraphID.SUNTACO, FiestaManager.Instance.GetFiestaMultiplier(TacoBase.FiestaType.Fiesta2), this.m_CurPinataType);
			break;
		case PinataManager.SPinataPrize.SChilicoins:
			this.m_PrizeIndex = (short)this.Choose(this.m_SpChiliCoinProbs);
			this.m_PrizeAmount = this.m_SpChiliCoinValues[this.m_PrizeIndex];
			this.m_Popup.FillPopupChilicoinData(3, TacoBase.InlineGraphID.CHILICOIN, this.m_PrizeAmount, this.m_CurPinataType);
			break;
		case PinataManager.SPinataPrize.SMuchoTip:
			this.m_PrizeAmount = this.m_SpMuchoTipMultipliers[this.Choose(this.m_SpMuchoTipProbs)];
			this.m_Popup.FillPopupMuchoTipData(4, TacoBase.InlineGraphID.TPSTACO, this.m_PrizeAmount, this.m_CurPinataType);
			break;
		case PinataManager.SPinataPrize.SChefUpgrade:
			// Choza chef prizes store 2 levels, which ApplyChozaPrize doubles to 4 when the prize
			// is doubled.
			this.m_PrizeAmount = 2f;
			this.m_RestChefPrize = this.GetRestaurantToLevelUpChef();
			this.m_Popup.FillPopupChefUpgrade(5, this.m_RestChefPrize, this.m_CurPinataType);
			break;
		}
		this.m_Popup.SetGoldenPositions(false, false);
		this.m_Popup.DisplayPinataPrize(2);
	}

	/// <summary>
	/// Refreshes the bar every frame, but only advances the timer while no pinata is in stock.
	/// During an eclipse the timer is paused, but the spawn check below still runs.
	/// </summary>
	private void Update()
	{
		if (this.m_PinataFillBlocked)
		{
			return;
		}
		if (!this.m_DataReaded)
		{
			return;
		}
		this.RefreshPinataBar();
		if (this.m_PinatasInStock != 0)
		{
			return;
		}
		if (!EventManager.Instance.IsOnEclipse())
		{
			if (this.DEBUG_SPEED_UP_NORMAL_PINATA)
			{
				// Debug speed-up: 12 times the activity rate.
				this.m_CurTimeToNextPinata += Time.deltaTime * this.m_PinataMultForActivity * 12f;
			}
			else if (this.m_MultiPinatasPending == 0)
			{
				// With a combo of 1 the perk's haste sets the rate; otherwise
				// m_PinataMultForActivity does.
				if (ComboManager.Instance.GetCurCombo() == 1)
				{
					this.m_CurTimeToNextPinata += Time.deltaTime * PerkManager.Instance.GetPinataHaste;
				}
				else
				{
					this.m_CurTimeToNextPinata += Time.deltaTime * this.m_PinataMultForActivity;
				}
			}
			else
			{
				this.m_CurTimeToNextPinata += Time.deltaTime * this.m_MultiPinataMult;
			}
		}
		// TryAddAPinata refuses during a fiesta, so the timer keeps growing past the threshold;
		// the bar stays at 1 because RefreshPinataBar clamps it.
		if (this.m_CurTimeToNextPinata >= this.m_TimeToCreateAPinata && this.TryAddAPinata())
		{
			// The time is clamped to exactly full and saved so a reload shows a full bar with the
			// stocked pinata.
			this.m_CurTimeToNextPinata = this.m_TimeToCreateAPinata;
			SaveDataManager.Instance.SaveTimeToNextPinata(this.m_CurTimeToNextPinata);
			this.RefreshPinataBar();
			this.TryDisplayNormalPinata();
			// Each spawned pinata consumes one pending multi-pinata. When the count reaches zero,
			// the counter is hidden, or handed to the talisman's cooldown if the talisman is
			// active.
			if (this.m_MultiPinatasPending > 0)
			{
				this.m_MultiPinatasPending--;
				SaveDataManager.Instance.SaveMultiPinataPending(this.m_MultiPinatasPending);
				this.m_MultiPinataScreenCounter.UpdateValue(this.m_MultiPinatasPending, TacoBase.UnitType.NONE);
				if (this.m_MultiPinatasPending == 0)
				{
					if (!GameData.Instance.TalismanPinataActive)
					{
						this.m_MultiPinataScreenCounter.Show(false, TacoBase.InlineGraphID.CHILICOIN);
					}
					else
					{
						this.m_PinataTalismanController.ToCooldown();
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the timer so the next Update spawns a pinata, provided the stock is empty and fill is
	/// not blocked.
	/// </summary>
	public void InstaSpawnPinata()
	{
		this.m_CurTimeToNextPinata = this.m_TimeToCreateAPinata;
	}

	/// <summary>
	/// Turning permissions off blocks the timer and hides both the bar icon and the popup's pinata
	/// icon.
	/// </summary>
	public void SetPinataPermissions(bool _active)
	{
		this.BlockPinataFill(!_active);
		this.m_Popup.SetPinataIconActive(_active);
	}

	public void BlockPinataFill(bool _block)
	{
		this.m_PinataFillBlocked = _block;
		this.m_PinataIcon.enabled = !_block;
	}

	/// <summary>
	/// Saves the pending count before applying it, so an interrupted session resumes the batch in
	/// FakeStart.
	/// </summary>
	public void StartMultiPinatas(int _amount)
	{
		SaveDataManager.Instance.SaveMultiPinataPending(_amount);
		this.m_MultiPinatasPending = _amount;
		this.m_MultiPinataScreenCounter.Show(true, TacoBase.InlineGraphID.PINATA_1);
		this.m_MultiPinataScreenCounter.UpdateValue(this.m_MultiPinatasPending, TacoBase.UnitType.NONE);
	}

	/// <summary>
	/// Loads stock, timer and pending multi-pinatas from save data. If a pinata is already stocked,
	/// the timer is forced full and the pinata is shown. Setting m_DataReaded last enables Update.
	/// </summary>
	public void FakeStart()
	{
		this.m_PinatasInStock = SaveDataManager.Instance.GetPinatasInStock();
		this.m_CurTimeToNextPinata = SaveDataManager.Instance.GetTimeToPinata();
		if (SaveDataManager.Instance.GetMultiPinataPending() > 0)
		{
			this.StartMultiPinatas(SaveDataManager.Instance.GetMultiPinataPending());
		}
		this.RefreshPinataBar();
		if (this.m_PinatasInStock > 0)
		{
			this.m_CurTimeToNextPinata = this.m_TimeToCreateAPinata;
			SaveDataManager.Instance.SaveTimeToNextPinata(this.m_CurTimeToNextPinata);
			this.TryDisplayNormalPinata();
		}
		this.m_DataReaded = true;
	}

	public void SaveTimeToNextPinata()
	{
		SaveDataManager.Instance.SaveTimeToNextPinata(this.m_CurTimeToNextPinata);
	}

	public bool IsPinataReady()
	{
		return this.m_PinatasInStock > 0;
	}

	/// <summary>
	/// Adds a pinata unless one is already stocked or a fiesta is running; it returns true only
	/// when the stock grew, after saving it.
	/// </summary>
	private bool TryAddAPinata()
	{
		if (this.m_PinatasInStock == 1 || FiestaManager.Instance.IsOnFiesta())
		{
			return false;
		}
		this.m_PinatasInStock++;
		SaveDataManager.Instance.SavePinatasInStock(this.m_PinatasInStock);
		return true;
	}

	/// <summary>
	/// Bar value is elapsed time over the full time, capped at 1. For example, 45 of 60 gives 0.75,
	/// and 90 of 60 gives 1.
	/// </summary>
	private void RefreshPinataBar()
	{
		this.m_BarPercentage = this.m_CurTimeToNextPinata / this.m_TimeToCreateAPinata;
		this.m_BarPercentage = ((this.m_BarPercentage <= 1f) ? this.m_BarPercentage : 1f);
		this.m_Popup.UpdateBarValue(this.m_BarPercentage);
	}

	/// <summary>
	/// Clears the processing flag, closes the popup and unfreezes the combo.
	/// </summary>
	private void ClosingPopupProcedure()
	{
		this.m_ProcessingPinata = false;
		this.m_Popup.ClosingPopupProcedure();
		ComboManager.Instance.FreezeCombo(false);
	}

	public void SetMuchaSalsaPermissions(bool _permission)
	{
		this.m_MuchaSalsaPermission = _permission;
	}

	/// <summary>
	/// Copies the designer weights into the working array, zeroing chilicoins (slot 3) once today's
	/// premium-coin cap is reached, salsa (slot 0) when not permitted, and chef upgrade (slot 5)
	/// when CanUpgradeChef says no.
	/// </summary>
	private void CheckNormalRequirements()
	{
		if (GameData.Instance.m_PremiumCoinThisDay >= GameData.Instance.MaxChilicoinPerDay)
		{
			this.m_NPrizeProbs[3] = 0;
		}
		else
		{
			this.m_NPrizeProbs[3] = this.m_NormalPrizeProbs[3];
		}
		if (!this.m_MuchaSalsaPermission)
		{
			this.m_NPrizeProbs[0] = 0;
		}
		else
		{
			this.m_NPrizeProbs[0] = this.m_NormalPrizeProbs[0];
		}
		this.m_NPrizeProbs[1] = this.m_NormalPrizeProbs[1];
		this.m_NPrizeProbs[2] = this.m_NormalPrizeProbs[2];
		this.m_NPrizeProbs[4] = this.m_NormalPrizeProbs[4];
		if (this.CanUpgradeChef())
		{
			this.m_NPrizeProbs[5] = this.m_NormalPrizeProbs[5];
		}
		else
		{
			this.m_NPrizeProbs[5] = 0;
		}
	}

	/// <summary>
	/// Same filtering as CheckNormalRequirements, applied to the choza weights.
	/// </summary>
	private void CheckSpecialRequirements()
	{
		if (GameData.Instance.m_PremiumCoinThisDay >= GameData.Instance.MaxChilicoinPerDay)
		{
			this.m_SPrizeProbs[3] = 0;
		}
		else
		{
			this.m_SPrizeProbs[3] = this.m_SpecialPrizeProbs[3];
		}
		if (!this.m_MuchaSalsaPermission)
		{
			this.m_SPrizeProbs[0] = 0;
		}
		else
		{
			this.m_SPrizeProbs[0] = this.m_SpecialPrizeProbs[0];
		}
		this.m_SPrizeProbs[1] = this.m_SpecialPrizeProbs[1];
		this.m_SPrizeProbs[2] = this.m_SpecialPrizeProbs[2];
		this.m_SPrizeProbs[4] = this.m_SpecialPrizeProbs[4];
		if (this.CanUpgradeChef())
		{
			this.m_SPrizeProbs[5] = this.m_SpecialPrizeProbs[5];
		}
		else
		{
			this.m_SPrizeProbs[5] = 0;
		}
	}

	/// <summary>
	/// Priority order: the tutorial forces Mucho Taco, then the debug override applies, then the
	/// draw from the filtered weights.
	/// </summary>
	public void ChooseSuperPrize()
	{
		if (TutorialManager.Instance.ForceSuperPinataToGiveMuchoTaco())
		{
			this.m_SPinataPrizeType = PinataManager.SPinataPrize.SMuchoTaco;
		}
		else if (this.DEBUG_FORCE_SUPER_PINATA)
		{
			this.m_SPinataPrizeType = this.DEBUG_SUPER_FORCEDPRIZE;
		}
		else
		{
			this.m_SPinataPrizeType = (PinataManager.SPinataPrize)this.Choose(this.m_SPrizeProbs);
		}
	}

	/// <summary>
	/// Priority order: the tutorial forces Fiesta, then the debug override applies, then the draw
	/// from the filtered weights.
	/// </summary>
	public void ChooseNormalPrize()
	{
		if (TutorialManager.Instance.ForcePinataToGiveFiesta())
		{
			this.m_NPinataPrizeType = PinataManager.NPinataPrize.Fiesta;
		}
		else if (this.DEBUG_FORCE_NORMAL_PINATA)
		{
			this.m_NPinataPrizeType = this.DEBUG_NORMAL_FORCEDPRIZE;
		}
		else
		{
			this.m_NPinataPrizeType = (PinataManager.NPinataPrize)this.Choose(this.m_NPrizeProbs);
		}
	}

	/// <summary>
	/// Weights each restaurant whose chef is below max level by 256 over the square of its chef
	/// level, so low-level chefs are favoured: level 1 gives 256, level 2 gives 64, level 4 gives
	/// 16. Maxed and unused slots stay 0.
	/// </summary>
	private int GetRestaurantToLevelUpChef()
	{
		this.ReinitializeChefArray();
		for (int i = 0; i < CityBuilder.Instance.m_RestaurantCount; i++)
		{
			if (CityBuilder.Instance.m_RestaurantRefs[i].ChefLevel < Restaurant.MAX_CHEF_LEVEL)
			{
				this.m_ChefProbs[i] = 256 / (CityBuilder.Instance.m_RestaurantRefs[i].ChefLevel * CityBuilder.Instance.m_RestaurantRefs[i].ChefLevel);
			}
		}
		return this.Choose(this.m_ChefProbs);
	}

	private void ReinitializeChefArray()
	{
		for (int i = 0; i < this.m_ChefProbs.Length; i++)
		{
			this.m_ChefProbs[i] = 0;
		}
	}

	/// <summary>
	/// False until chefs are unlocked. With more than 15 restaurants, an upgrade is allowed while
	/// any chef is below max. Otherwise the summed chef levels must stay under ceil(count/2)*count;
	/// with 5 restaurants that is 3*5 = 15.
	/// </summary>
	private bool CanUpgradeChef()
	{
		if (!TutorialManager.Instance.ChefsUnlocked())
		{
			return false;
		}
		if (CityBuilder.Instance.m_RestaurantCount > 15)
		{
			int _maxedChefs = 0;
			for (int i = 0; i < CityBuilder.Instance.m_RestaurantCount; i++)
			{
				if (CityBuilder.Instance.m_RestaurantRefs[i].ChefLevel >= Restaurant.MAX_CHEF_LEVEL)
				{
					_maxedChefs++;
				}
			}
			return _maxedChefs < CityBuilder.Instance.m_RestaurantCount;
		}
		int _chefLevels = 0;
		for (int j = 0; j < CityBuilder.Instance.m_RestaurantCount; j++)
		{
			_chefLevels += CityBuilder.Instance.m_RestaurantRefs[j].ChefLevel;
		}
		return _chefLevels < Mathf.CeilToInt(CityBuilder.Instance.m_RestaurantCount / 2f) * CityBuilder.Instance.m_RestaurantCount;
	}

	/// <summary>
	/// Shows the normal pinata only when one is stocked.
	/// </summary>
	public void TryDisplayNormalPinata()
	{
		if (this.m_PinatasInStock == 0)
		{
			return;
		}
		this.DisplayNormalPinata();
	}

	/// <summary>
	/// Grants the prize without doubling.
	/// </summary>
	public void AcceptButtonClick()
	{
		if (!this.m_ProcessingPinata)
		{
			return;
		}
		this.m_ProcessingPinata = false;
		this.ApplyPrizes(false, false);
	}

	/// <summary>
	/// During the tutorial, this shows the video-ad explanation popup instead of an ad, leaving the
	/// processing flag set.
	/// </summary>
	public void FreeButtonClick()
	{
		if (!this.m_ProcessingPinata)
		{
			return;
		}
		if (TutorialManager.Instance.GetTutoVideoAdPopupPermission())
		{
			PopUpManager.Instance.DisplayVideoAdTuto(true);
			return;
		}
		this.TryShowVideoAd();
	}

	/// <summary>
	/// Mutes audio and shows a rewarded video. On "failed", an incomplete result, or no ad
	/// available, it unmutes, shows an error and sets the processing flag again so another choice
	/// can be made. On "incentivized_result_complete" a success popup is shown. Fetch then preloads
	/// the next ad.
	/// </summary>
	public void TryShowVideoAd()
	{
		this.m_ProcessingPinata = false;
		AudioManager.Instance.TemporaryMuteAll(true);
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("failed"))
			{
				this.VideoAdsFailed(TacoBase.ErrorType.CancelVideoAd);
				this.m_ProcessingPinata = true;
			}
			if (adState.Equals("incentivized_result_complete"))
			{
				this.VideoAdsSuccess();
			}
			// The processing flag check keeps a second failure report from firing once the flag
			// has already been restored.
			if (!this.m_ProcessingPinata && adState.Equals("incentivized_result_incomplete"))
			{
				this.VideoAdsFailed(TacoBase.ErrorType.CancelVideoAd);
				this.m_ProcessingPinata = true;
			}
		};
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			Heyzap.HZIncentivizedAd.Show();
		}
		else
		{
			this.VideoAdsFailed(TacoBase.ErrorType.NoVideosAvailable);
			this.m_ProcessingPinata = true;
		}
		Heyzap.HZIncentivizedAd.Fetch();
	}

	public void VideoAdsSuccess()
	{
		AudioManager.Instance.TemporaryMuteAll(false);
		PopUpManager.Instance.DisplaySuccessPopup(TacoBase.ErrorType.SuccessVideoAdPinata);
	}

	/// <summary>
	/// Doubled grant tagged as ad-paid for analytics.
	/// </summary>
	public void ApplyPrizesByVideoAd()
	{
		this.ApplyPrizes(true, true);
	}

	public void VideoAdsFailed(TacoBase.ErrorType _error)
	{
		AudioManager.Instance.TemporaryMuteAll(false);
		PopUpManager.Instance.DisplayErrorPopup(_error);
	}

	/// <summary>
	/// Charges m_DoubleNormalPinataCost for any pinata type and grants the doubled prize. If the
	/// coins cannot be spent, the flag is restored and the store popup is opened.
	/// </summary>
	public void PremiumButtonClick()
	{
		if (!this.m_ProcessingPinata)
		{
			return;
		}
		this.m_ProcessingPinata = false;
		if (GameData.Instance.SpendPremiumCoin(GameData.Instance.m_DoubleNormalPinataCost))
		{
			// Achievement for paying chilicoins to double a normal pinata's 1-chilicoin prize.
			if (this.m_CurPinataType == PinataManager.PinataType.Normal && this.m_NPinataPrizeType == PinataManager.NPinataPrize.Chilicoins && this.m_PrizeAmount == 1f)
			{
				AchievementManager.Instance.TryUnlockAchievement(TacoBase.AchievementType.DUPLICATE_CHILICOIN_WITH_CHILICOIN, 0.0);
			}
			this.ApplyPrizes(true, false);
		}
		else
		{
			this.m_ProcessingPinata = true;
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Mid, TacoBase.CoinType.MiniPremiumStore);
		}
	}

	/// <summary>
	/// Hides the popup and restores the combo first, then grants by pinata type. Only normal
	/// pinatas update the open-pinata quest; golden prizes send no opening analytics. _withAds only
	/// changes the analytics label.
	/// </summary>
	private void ApplyPrizes(bool _doubled, bool _withAds = false)
	{
		PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
		this.ClosingPopupProcedure();
		switch (this.m_CurPinataType)
		{
		case PinataManager.PinataType.Normal:
			this.ApplyNormalPrize(_doubled);
			QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.OpenPinata, 1);
			TutorialManager.Instance.m_TUTOPinata.IncidentCheck(TUTOBase.Incident.PopupFinished, 0);
			this.SendFlurryEvent(_doubled, _withAds, this.m_NPinataPrizeType.ToString(), false);
			break;
		case PinataManager.PinataType.Golden:
			this.ApplyGoldenPrize();
			break;
		case PinataManager.PinataType.Choza:
			this.ApplyChozaPrize(_doubled);
			this.SendFlurryEvent(_doubled, _withAds, this.m_SPinataPrizeType.ToString(), true);
			TutorialManager.Instance.m_TUTOChoza.IncidentCheck(TUTOBase.Incident.PopupFinished, 0);
			break;
		}
		AudioManager.Instance.StopSFXLoop();
	}

	/// <summary>
	/// Logs the opening with the prize name and a label: SUPER or NORMAL, with _AD or _COIN
	/// appended when doubled.
	/// </summary>
	private void SendFlurryEvent(bool _doubled, bool _withAds, string _type, bool _superPinata)
	{
		Dictionary<string, string> _parameters = new Dictionary<string, string>();
		_parameters.Add(TacoBase.AnalyticParam.REWARD_TYPE.ToString(), _type);
		if (_superPinata)
		{
			if (_doubled)
			{
				if (_withAds)
				{
					_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "SUPER_AD");
				}
				else
				{
					_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "SUPER_COIN");
				}
			}
			else
			{
				_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "SUPER");
			}
		}
		else if (_doubled)
		{
			if (_withAds)
			{
				_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "NORMAL_AD");
			}
			else
			{
				_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "NORMAL_COIN");
			}
		}
		else
		{
			_parameters.Add(TacoBase.AnalyticParam.PINATA_TYPE.ToString(), "NORMAL");
		}
		FlurryManager.logEventWithExtraParameters("_V2_PINATA_OPENED", _parameters);
	}

	/// <summary>
	/// Grants the stored normal prize, doubling m_PrizeAmount in place when _doubled is true.
	/// </summary>
	private void ApplyNormalPrize(bool _doubled)
	{
		switch (this.m_NPinataPrizeType)
		{
		case PinataManager.NPinataPrize.MuchaSalsa:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			Inventory.Instance.AddIngredientToInventory(this.m_PrizeIndex, (byte)this.m_PrizeAmount);
			QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.FindIngredientPinata, (int)this.m_PrizeAmount);
			break;
		case PinataManager.NPinataPrize.MuchoTaco:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			// Tacos equal the base production (at least 1) times the multiplier. For example, a
			// production of 0.4 becomes 1, so a multiplier of 5 gives 5 tacos, or 10 doubled.
			GameData.Instance.AddTacos(Math.Max(TacoManager.Instance.GetSlideBaseProduction(), 1d) * this.m_PrizeAmount, true);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.MUCHO_TACO, 0);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		case PinataManager.NPinataPrize.Fiesta:
			if (_doubled)
			{
				FiestaManager.Instance.StartFiesta(TacoBase.FiestaType.Fiesta1D);
			}
			else
			{
				FiestaManager.Instance.StartFiesta(TacoBase.FiestaType.Fiesta1);
			}
			break;
		case PinataManager.NPinataPrize.Chilicoins:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			GameData.Instance.AddPremiumCoins((int)this.m_PrizeAmount, true, default(Vector2));
			QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.FindChilicoinPinata, (int)this.m_PrizeAmount);
			break;
		case PinataManager.NPinataPrize.MuchoTip:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			GameData.Instance.AddTacos(Math.Max(CityBuilder.Instance.GetCityBaseProduction(), 1d) * this.m_PrizeAmount, true);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.MUCHO_TIP, 0);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		// Levels the chosen restaurant's chef, then moves the city map to it and shows the city
		// view.
		case PinataManager.NPinataPrize.ChefUpgrade:
			if (_doubled)
			{
				CityBuilder.Instance.m_RestaurantRefs[this.m_RestChefPrize].LevelUpChef(this.m_ChefUpgradeAmount * 2);
			}
			else
			{
				CityBuilder.Instance.m_RestaurantRefs[this.m_RestChefPrize].LevelUpChef(this.m_ChefUpgradeAmount);
			}
			UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(this.m_RestChefPrize);
			UIDisplayController.Instance.DisplayCity(false);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.LEVELUP_CHEF, this.m_RestChefPrize);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		}
	}

	/// <summary>
	/// Rereads the store's current boost and charges its cost before applying it. The purchase
	/// sound and analytics event follow the switch.
	/// </summary>
	private void ApplyGoldenPrize()
	{
		this.m_BoostPrize = UIStoreManager.Instance.GetPrizeType();
		switch (this.m_BoostPrize)
		{
		case PinataManager.BoostPrize.NewDawn:
			if (GameData.Instance.SpendPremiumCoin(UIStoreManager.Instance.GetBoostCost()))
			{
				CityBuilder.Instance.ApplyNewDawn();
			}
			break;
		case PinataManager.BoostPrize.MuchoTaco:
			if (GameData.Instance.SpendPremiumCoin(UIStoreManager.Instance.GetBoostCost()))
			{
				GameData.Instance.AddTacos(UIStoreManager.Instance.GetMuchoTacoAmount(), true);
				ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.MUCHO_TACO, 0);
				AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			}
			break;
		case PinataManager.BoostPrize.Fiesta:
			if (GameData.Instance.SpendPremiumCoin(UIStoreManager.Instance.GetBoostCost()))
			{
				FiestaManager.Instance.StartFiesta(TacoBase.FiestaType.Fiesta4);
			}
			break;
		case PinataManager.BoostPrize.Carnaval:
			if (GameData.Instance.SpendPremiumCoin(UIStoreManager.Instance.GetBoostCost()))
			{
				CityBuilder.Instance.ApplyCarnaval();
				ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.CARNAVAL, 0);
			}
			break;
		}
		AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PremiumPurchase0);
		Dictionary<string, string> _parameters = new Dictionary<string, string>();
		_parameters.Add(TacoBase.AnalyticParam.TYPE.ToString(), this.m_BoostPrize.ToString());
		FlurryManager.logEventWithExtraParameters("_V2_PURCHASED_BOOST", _parameters);
	}

	/// <summary>
	/// Choza counterpart of ApplyNormalPrize. It updates no prize-specific quests, and the chef
	/// levels come from m_PrizeAmount rather than m_ChefUpgradeAmount.
	/// </summary>
	private void ApplyChozaPrize(bool _doubled)
	{
		switch (this.m_SPinataPrizeType)
		{
		case PinataManager.SPinataPrize.SMuchaSalsa:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			Inventory.Instance.AddIngredientToInventory(this.m_PrizeIndex, (byte)this.m_PrizeAmount);
			break;
		case PinataManager.SPinataPrize.SMuchoTaco:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			GameData.Instance.AddTacos(Math.Max(TacoManager.Instance.GetSlideBaseProduction(), 1d) * this.m_PrizeAmount, true);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.MUCHO_TACO, 0);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		case PinataManager.SPinataPrize.SFiesta:
			if (_doubled)
			{
				FiestaManager.Instance.StartFiesta(TacoBase.FiestaType.Fiesta2D);
			}
			else
			{
				FiestaManager.Instance.StartFiesta(TacoBase.FiestaType.Fiesta2);
			}
			break;
		case PinataManager.SPinataPrize.SChilicoins:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			GameData.Instance.AddPremiumCoins((int)this.m_PrizeAmount, true, default(Vector2));
			break;
		case PinataManager.SPinataPrize.SMuchoTip:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			GameData.Instance.AddTacos(Math.Max(CityBuilder.Instance.GetCityBaseProduction(), 1d) * this.m_PrizeAmount, true);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.MUCHO_TIP, 0);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		case PinataManager.SPinataPrize.SChefUpgrade:
			if (_doubled)
			{
				this.m_PrizeAmount *= 2f;
			}
			CityBuilder.Instance.m_RestaurantRefs[this.m_RestChefPrize].LevelUpChef((int)this.m_PrizeAmount);
			UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(this.m_RestChefPrize);
			UIDisplayController.Instance.DisplayCity(false);
			ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.LEVELUP_CHEF, this.m_RestChefPrize);
			AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);
			break;
		}
	}

	/// <summary>
	/// A global lock in GameData stops overlapping clicks. It is released at once when an event is
	/// about to activate or the physics rejects the click; otherwise ClickCooldown releases it 2
	/// seconds later.
	/// </summary>
	public void PinataClick(bool _specialPinata)
	{
		if (GameData.Instance.ValidatingPinataClick)
		{
			return;
		}
		GameData.Instance.ValidatingPinataClick = true;
		if (EventManager.Instance.ItsNearActivation())
		{
			GameData.Instance.ValidatingPinataClick = false;
			return;
		}
		if (_specialPinata)
		{
			if (this.m_SpecialPinataPhysics.ClickPinata())
			{
				base.StartCoroutine(this.ClickCooldown());
			}
			else
			{
				GameData.Instance.ValidatingPinataClick = false;
			}
		}
		else if (this.m_NormalPinataPhysics.ClickPinata())
		{
			base.StartCoroutine(this.ClickCooldown());
		}
		else
		{
			GameData.Instance.ValidatingPinataClick = false;
		}
	}

	private IEnumerator ClickCooldown()
	{
		yield return new WaitForSeconds(2f);
		GameData.Instance.ValidatingPinataClick = false;
		yield break;
	}

	/// <summary>
	/// Closes the popup without granting anything and clears the processing flag so the buttons
	/// stop acting.
	/// </summary>
	public void ClosePopupProtocol()
	{
		this.m_ProcessingPinata = false;
		this.m_Popup.ForceQuit();
	}
}

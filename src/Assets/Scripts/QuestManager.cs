/*
 * Runs a repeating cycle of three quests whose state survives restarts through SaveDataManager.
 * Game systems report actions through UpdateQuestStatus until the goal is met. The player then
 * fills a tap-driven bar whose value drains in Update, and a full bar moves the quest to
 * Animating, where the reward is paid. AnimationFinish then either picks the next quest or, on the
 * third quest, shows a prize pinata and waits in Collect until PinataWasBroken starts a new cycle.
 * All state changes go through TransitionTo, and FakeStart must run after Awake to restore the
 * saved state before any other call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using TMPro;

public class QuestManager : TacoBase
{
	#region Custom Classes
	/// <summary>
	/// Holds the tuning for one quest type: m_Difficulty gives a weight for each slot and m_Values
	/// the goal value for that slot, so the two arrays must be the same length.
	/// </summary>
	[Serializable]
	public class Quest
	{
		public string		name;
		public int[]		m_Difficulty;
		public float[]		m_Values;
		
		public float GetRandomValue()
		{
			return m_Values[Choose(m_Difficulty)];
		}

		/// <summary>
		/// Weighted pick. Example with weights {5,0,5}: the total is 10 and a random point of 7
		/// fails slot 0 (7&lt;5 is false, leaving 2), fails slot 1 (2&lt;0, leaving 2) and returns
		/// slot 2. A zero-weight slot is never chosen by the loop. The final return covers a point
		/// equal to the total (Random.value can be 1) and an all-zero array.
		/// </summary>
		public int Choose (int[] probs) {
			int total = 0;
			for (int i = 0; i < probs.Length; i++)
			{
				total += probs[i];
			}
			
			float randomPoint = UnityEngine.Random.value * total;
			
			for (int i = 0; i < probs.Length; i++)
			{
				if (randomPoint < probs[i])
				{
					return i;
				}
				else
				{
					randomPoint -= probs[i];
				}
			}
			return probs.Length - 1;
		}
	}
	#endregion

	#region Enums
	public enum QuestType
	{
		LevelUpRestaurant,
		OpenPinata,
		FindChilicoinPinata,
		FindIngredientPinata,
		UseIngredient,
		DragTaco,
		WakeUpRestaurant,
		CollectTacoDrop,
		ActivateFiesta,
		IncreaseHappy,
		ActivateLucky,

		NONE,
	}

	public enum QuestStatus
	{
		Disabled,
		Initialize,
		Selecting,
		InProgress,
		Complete,
		Animating,
		Collect
	}
	#endregion

	#region Instance
	/// <summary>
	/// Set in Awake with no guard, so the last instance to wake in the scene wins.
	/// </summary>
	private static QuestManager _instance;
	public static QuestManager Instance{ get { return _instance; } }
	#endregion

	#region Vars
	public ChozaAnimController		m_Controller;
	public Image					m_AlertImage;
	public FlashingImage			m_AlertFlash;
	public Button					m_CompleteButton;
	public Image					m_ButtonImage;
	/// <summary>
	/// Seconds between the two sprites of the complete button while in Complete; Update toggles
	/// m_Flashing at this rate.
	/// </summary>
	float							m_FlashInterval		= .1f;
	float							m_FlashETA;
	bool							m_Flashing;
	public TextMeshAnimated			m_QuestDescription;
	public TextMeshAnimated			m_QuestReward;
	public TextMeshAnimated			m_QuestBtnLabel;
	public TextMeshAnimated			m_QuestProgress;
	public TextMeshAnimated			m_QuestProgressLabel;
	public TextMeshProUGUI			m_SkipBtnContent;
	public TextMeshProUGUI			m_SkipQuestBtn_Header;
	public Button					m_SkipQuestBtn;
	public Canvas					m_OverlayCanvas;
	/// <summary>
	/// Lets TryHideOverlay skip hiding the canvas if the overlay was opened again during its delay.
	/// </summary>
	bool							m_OverlayDisplayed;
	public GraphicRaycaster			m_GraphRay;
	
	public QuestType				m_CurQuestType		= QuestType.NONE;
	public int						m_CurAmount;
	public int						m_NeededAmount;
	/// <summary>
	/// The quest at this cycle index (the third, counting from 0) rewards a prize pinata instead of
	/// chili coins.
	/// </summary>
	int								m_IterationWithPrize = 2;
	/// <summary>
	/// Position in the cycle, from 0 to 2; it is 3 only while in Collect, after AnimationFinish has
	/// stepped past the prize quest.
	/// </summary>
	public int						m_QuestIteration;
	

	#region Probs
	public QuestManager.QuestStatus		m_CurStatus		= QuestStatus.Initialize;
	public bool							DEBUGFORCEQUEST;
	public QuestType					DEBUGQUESTTYPE		= QuestType.OpenPinata;
	/// <summary>
	/// One weight per QuestType value, indexed by the enum's integer value, so it must keep one
	/// entry for each type before NONE; UpdateProbs rewrites it before every random pick.
	/// </summary>
	int[]								m_QuestProbs		= new int[]{ 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 };
	#endregion

	/// <summary>
	/// Label keys indexed by QuestType like m_QuestProbs, used by UpdateButtons for the progress
	/// label.
	/// </summary>
	string[]							m_Subgroups			= new string[]{ "restaurants", "pinatas", "chili_coins", "ingredients", "ingredients", "drags", "collects", "taco_drops", "fiestas", "happiness", "lucky_chance" };
	
	#region Prereq
	const int							CHILI_COIN_REQ		= 5;
	const int							UPGRADES_REQ		= 5;
	
	int									m_ChiliCoinRequirement = CHILI_COIN_REQ;
	int									m_RemainingUpgradesRequirements = UPGRADES_REQ;
	bool								m_IngredientPermission = true;
	#endregion
	public int							m_ChilicoinsPerQuest;
	
	#region Mini Game Stuff
	int 								m_ClickValue = 20;
	/// <summary>
	/// Bar value given by the first tap from an empty bar, per cycle index.
	/// </summary>
	int[]								m_InitClickValues = new int[3]{ 40, 50, 60 };
	/// <summary>
	/// Bar value needed to finish the mini-game, per cycle index; Update draws the bar as progress
	/// divided by this.
	/// </summary>
	int[]								m_MiniGamePoints = new int[3]{ 200, 250, 300 };
	int									m_MiniGameProgress		= 0;
	float								m_CurTimeToDecrease		= 0;
	/// <summary>
	/// Seconds between decay steps per cycle index, so later quests in the cycle drain faster.
	/// </summary>
	float[]								m_TimeToDecrease		= new float[3]{.075f, .062f, .05f};
	
	float								m_CurAnimCheckTime		= 0f;
	float								m_AnimCheckTime			= 0.3f;
	float 								m_CurTimeWithoutClicks	= 0f;
	float 								m_TimeWithoutClicks		= .5f;
	
	bool 								m_CloseAndDisplayPinata;
	#endregion
	
	#region Forced Quests
	/// <summary>
	/// Goal amounts for the forced quests, matched by index to m_ForcedQuests.
	/// </summary>
	public int[]						m_ForcedQuestsAmounts	= new int[6];
	/// <summary>
	/// The first six quests a player gets, in this order, indexed by the saved quest progress
	/// counter.
	/// </summary>
	QuestType[]							m_ForcedQuests			= new QuestType[6]{ 
																QuestType.DragTaco,
																QuestType.OpenPinata,
																QuestType.CollectTacoDrop,
																QuestType.WakeUpRestaurant,
																QuestType.ActivateFiesta,
																QuestType.LevelUpRestaurant 
															};
	#endregion

	
	#region Quest Data
	/// <summary>
	/// Indexed by QuestType in FillData, so the order of entries must follow the enum.
	/// </summary>
	public Quest[]						m_Quests;
	#endregion
	#endregion
	
	#region Init
	bool m_Initialized;
	QuestStatus m_ReadStatus;
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Restores the saved quest. A Disabled save leaves m_Initialized false, which makes
	/// QuestButtonClick take its tutorial path. The skip button is shown only after the game has
	/// been reset at least once.
	/// </summary>
	public void FakeStart()
	{
		ReadData();
		
		if (m_ReadStatus == QuestStatus.Disabled)
		{
			TransitionTo(m_ReadStatus);
			m_Initialized = false;
		}
		else
		{
			m_Initialized = true;
			TransitionTo(m_ReadStatus);
			
			if(GameData.Instance.m_GameResets > 0)
			{
				m_SkipBtnContent.text = GetInlineStr(InlineGraphID.CHILICOIN) + GetStringColorized(GameData.Instance.m_ResetQuestCost.ToString(), TacoBase.NorberiaColor.YELLOW);
				m_SkipQuestBtn_Header.text = LanguageData.Instance.GetInfo("Button", "skip");
				m_SkipQuestBtn.image.enabled = m_SkipQuestBtn.enabled = true;
			}
		}
	}

	/// <summary>
	/// Takes effect only from Disabled, the one state whose Selecting branch also shows the
	/// character before the first quest starts.
	/// </summary>
	public void Initialize()
	{
		m_Initialized = true;
		TransitionTo(QuestStatus.Selecting);
	}
	
	void ReadData()
	{
		// Status and quest type are stored as integers and cast back to the enums, so reordering
		// either enum changes what old saves mean.
		m_ReadStatus = (QuestStatus)SaveDataManager.Instance.GetQuestStatus();
		if(m_ReadStatus == QuestStatus.Disabled)
		{
			m_CurAmount = 0;
			m_NeededAmount = 0;
			m_QuestIteration = 0;
			m_CurQuestType = QuestType.NONE;
		}
		else
		{
			m_CurAmount = SaveDataManager.Instance.GetQuestCurAmount();
			m_NeededAmount = SaveDataManager.Instance.GetQuestAmountNeeded();
			m_QuestIteration = SaveDataManager.Instance.GetQuestIteration();
			m_CurQuestType = (QuestType)SaveDataManager.Instance.GetQuestType();
		}
	}
	#endregion
	#region Protocol
	/// <summary>
	/// The alert flash is set from the target before the switch, so it changes even when the
	/// requested move is not listed. Any pair not handled below leaves m_CurStatus unchanged.
	/// Selecting never lasts: each Selecting branch picks a quest and recurses into InProgress,
	/// which writes the new quest to the save.
	/// </summary>
	void TransitionTo(QuestStatus _to)
	{
		if(_to == QuestStatus.Complete)
		{
			SetFlashEnabled(true);
		}
		else
		{
			SetFlashEnabled(false);
		}

		switch(m_CurStatus)
		{
		// Restoring from a save: the status is applied and the UI redrawn without writing anything
		// back.
		case QuestStatus.Initialize:
		{
			switch(_to)
			{
			case QuestStatus.Disabled:
			{
				m_CurStatus = QuestStatus.Disabled;
				UpdateButtons();
				break;
			}
			case QuestStatus.InProgress:
			{
				m_CurStatus = QuestStatus.InProgress;
				UpdateButtons();
				break;
			}
			case QuestStatus.Complete:
			{
				m_CurStatus = QuestStatus.Complete;
				UpdateButtons();
				break;
			}
			case QuestStatus.Collect:
			{
				m_CurStatus = QuestStatus.Collect;
				UpdateButtons();
				break;
			}
			}
			break;
		}
		case QuestStatus.Disabled:
		{
			switch(_to)
			{
			case QuestStatus.Selecting:
			{
				m_CurStatus = QuestStatus.Selecting;
				SelectionProcedure();
				m_Controller.BarbaAppear();
				TransitionTo(QuestStatus.InProgress);
				break;
			}
			}
			break;
		}
		case QuestStatus.Selecting:
		{
			switch(_to)
			{
			case QuestStatus.InProgress:
			{
				m_CurStatus = QuestStatus.InProgress;
				
				// Progress is saved as 0 here even though m_CurAmount was just cleared in
				// SelectionProcedure.
				SaveDataManager.Instance.SaveQuestType((int)m_CurQuestType);
				SaveDataManager.Instance.SaveQuestIteration(m_QuestIteration);
				SaveDataManager.Instance.SaveQuestCurAmount(0);
				SaveDataManager.Instance.SaveQuestAmountNeeded(m_NeededAmount);
				SaveDataManager.Instance.SaveQuestStatus((int)QuestStatus.InProgress);
				
				UpdateButtons();
				break;
			}
			}
			break;
		}
		case QuestStatus.InProgress:
		{
			switch(_to)
			{
			case QuestStatus.Complete:
			{
				m_CurStatus = QuestStatus.Complete;
				
				SaveDataManager.Instance.SaveQuestCurAmount(m_CurAmount);
				SaveDataManager.Instance.SaveQuestStatus((int)QuestStatus.Complete);
				
				UpdateButtons();
				break;
			}
			case QuestStatus.Selecting:
			{
				m_CurStatus = QuestStatus.Selecting;
				SelectionProcedure();
				TransitionTo(QuestStatus.InProgress);
				break;
			}
			}
			break;
		}
		case QuestStatus.Complete:
		{
			switch(_to)
			{
			case QuestStatus.Animating:
			{
				m_CurStatus = QuestStatus.Animating;
				UpdateButtons();
				break;
			}
			}
			break;
		}
		case QuestStatus.Animating:
		{
			switch(_to)
			{
			case QuestStatus.Selecting:
			{
				// Normal next quest: forced progress advances and the cycle index grows by one.
				IncreaseForcedQuests();
				m_CurStatus = QuestStatus.Selecting;
				m_QuestIteration++;
				SelectionProcedure();
				TransitionTo(QuestStatus.InProgress);
				break;
			}
			case QuestStatus.Collect:
			{
				m_CurStatus = QuestStatus.Collect;
				UpdateButtons();
				break;
			}
			}
			break;
		}
		case QuestStatus.Collect:
		{
			switch(_to)
			{
			case QuestStatus.Selecting:
			{
				// The prize has been collected, so the cycle index goes back to 0 for a new cycle.
				IncreaseForcedQuests();
				m_CurStatus = QuestStatus.Selecting;
				m_QuestIteration = 0;
				SelectionProcedure();
				TransitionTo(QuestStatus.InProgress);
				break;
			}
			}
			break;
		}
		}
	}
	#endregion

	/// <summary>
	/// Picks the next quest type (the debug type when forced), sets its goal and updates the cycle
	/// lights.
	/// </summary>
	void SelectionProcedure()
	{
		m_CurAmount = 0;
		if (DEBUGFORCEQUEST)
		{
			m_CurQuestType = DEBUGQUESTTYPE;
		}
		else
		{
			m_CurQuestType = (QuestType)ChooseQuest ();
		}
		FillData(m_CurQuestType);
		m_Controller.UpdateLights (m_QuestIteration);
	}

	QuestType ChooseQuest()
	{
		// While fewer than six forced quests are done, the saved progress counter selects the next
		// fixed quest instead of a random one.
		if (ItsAForcedQuest()) 
		{
			return m_ForcedQuests [SaveDataManager.Instance.GetQuestProgress ()];
		} 
		else
		{
			UpdateProbs();
			return (QuestType)Choose(m_QuestProbs);
		}
	}

	/// <summary>
	/// Decides which quest types may be rolled next. Example: with a daily chili coin cap of 20 and
	/// 16 already earned this day, 4 is not above 5, so chili coin quests get weight 0. Restaurant
	/// upgrades need at least 5 remaining, and the ingredient quests follow
	/// SetIngredientPermissions.
	/// </summary>
	void UpdateProbs()
	{
		if (GameData.Instance.MaxChilicoinPerDay - GameData.Instance.m_PremiumCoinThisDay > m_ChiliCoinRequirement) 
		{
			m_QuestProbs[(int)QuestType.FindChilicoinPinata] = 5;
		} 
		else 
		{
			m_QuestProbs[(int)QuestType.FindChilicoinPinata] = 0;
		}
		
		if (CityBuilder.Instance.GetRemainingUpgrades() >= m_RemainingUpgradesRequirements) 
		{
			m_QuestProbs[(int)QuestType.LevelUpRestaurant] = 5;
		} 
		else 
		{
			m_QuestProbs[(int)QuestType.LevelUpRestaurant] = 0;
		}
		
		if (m_IngredientPermission) 
		{
			m_QuestProbs[(int)QuestType.FindIngredientPinata] = 5;
			m_QuestProbs[(int)QuestType.UseIngredient] = 5;
		} else 
		{
			m_QuestProbs[(int)QuestType.FindIngredientPinata] = 0;
			m_QuestProbs[(int)QuestType.UseIngredient] = 0;
		}

		m_QuestProbs[(int)QuestType.OpenPinata] = 5;
		m_QuestProbs[(int)QuestType.DragTaco] = 5;
		m_QuestProbs[(int)QuestType.WakeUpRestaurant] = 5;
		m_QuestProbs[(int)QuestType.CollectTacoDrop] = 5;
		m_QuestProbs[(int)QuestType.ActivateFiesta] = 5;
		m_QuestProbs[(int)QuestType.IncreaseHappy] = 5;
		m_QuestProbs[(int)QuestType.ActivateLucky] = 5;
		
		// Clears the weight of the quest just finished so the same type cannot be rolled twice in
		// a row.
		if (m_CurQuestType != QuestType.NONE) 
		{
			m_QuestProbs[(int)m_CurQuestType] = 0;
		}
	}

	void FillData(QuestType _type)
	{
		if (ItsAForcedQuest ()) 
		{
			m_NeededAmount = m_ForcedQuestsAmounts[SaveDataManager.Instance.GetQuestProgress()];
		} 
		else 
		{
			switch (_type) 
			{
			case QuestType.LevelUpRestaurant: 
			{
				// Example: with 8 restaurants and a rolled value of 2, the goal is ceil(sqrt(25) *
				// 2) = 10. More restaurants give a smaller goal.
				m_NeededAmount = Mathf.CeilToInt (Mathf.Sqrt(33 - (float)CityBuilder.Instance.m_RestaurantCount) * m_Quests [(int)_type].GetRandomValue ());
				break;
			}
			case QuestType.FindIngredientPinata: 
			{
				m_NeededAmount = Mathf.CeilToInt (Inventory.Instance.GetIngredientLimits(0) * m_Quests [(int)_type].GetRandomValue ());
				break;
			}
			case QuestType.UseIngredient: 
			{
				// Example: with 10 restaurants and a rolled value of 3, the goal is ceil(1 + 10 *
				// 0.3) = 4.
				m_NeededAmount = Mathf.CeilToInt (1 + CityBuilder.Instance.m_RestaurantCount * (m_Quests [(int)_type].GetRandomValue ()/(10*1)));
				break;
			}
			case QuestType.WakeUpRestaurant: 
			{
				m_NeededAmount = Mathf.CeilToInt (1 + CityBuilder.Instance.m_RestaurantCount * (m_Quests [(int)_type].GetRandomValue ()/(10*1)));
				break;
			}
			case QuestType.IncreaseHappy:
			{
				// Example: with a chef level of 6 and a rolled value of 4, the goal is ceil(1 + 6
				// * 4/12) = 3.
				m_NeededAmount = Mathf.CeilToInt(1+CityBuilder.Instance.GetChefLevel(0)*(m_Quests [(int)_type].GetRandomValue()/12));
				break;
			}
			default: 
			{
				m_NeededAmount = Mathf.CeilToInt (m_Quests [(int)_type].GetRandomValue ());
				break;
			}
			}
		}
		m_CurAmount = 0;
	}

	/// <summary>
	/// On the prize quest it steps the cycle index past 2, so the prize is not offered again, and
	/// waits in Collect while the pinata is shown. Otherwise it moves straight to the next quest
	/// and lifts the UI block set on entering Animating.
	/// </summary>
	public void AnimationFinish()
	{
		if (m_QuestIteration == m_IterationWithPrize) 
		{
			m_QuestIteration++;
			StartCoroutine(DisplayPrize());
			TransitionTo(QuestStatus.Collect);
		}else
		{
			TransitionTo(QuestStatus.Selecting);
			UIOverlayManager.Instance.SetUIObstruction (false);
		}
	}

	IEnumerator DisplayPrize()
	{
		// Marks the next overlay close so ClosingOverlay also hides the taco display.
		m_CloseAndDisplayPinata = true;
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		yield return new WaitForSeconds(0.5f);
		PinataManager.Instance.DisplayChozaPinata ();
		yield return new WaitForSeconds(0.5f);
		UIOverlayManager.Instance.SetUIObstruction (false);
	}

	public void SetIngredientPermissions(bool _permission)
	{
		m_IngredientPermission = _permission;
	}

	/// <summary>
	/// From Collect this starts a new cycle. From InProgress it replaces the current quest with a
	/// newly rolled one.
	/// </summary>
	public void PinataWasBroken()
	{
		TransitionTo (QuestStatus.Selecting);
	}
	
	/// <summary>
	/// Paying the skip cost fills the goal, moves the quest to Complete and refreshes the panel. If
	/// the coins cannot be spent, a buy-more-coins popup is shown instead.
	/// </summary>
	public void RefreshQuestClick()
	{
		if(GameData.Instance.SpendPremiumCoin(GameData.Instance.m_ResetQuestCost))
		{
			IncreaseForcedQuests();
			m_CurAmount = m_NeededAmount;
			TransitionTo(QuestStatus.Complete);
			QuestButtonClick();
		}
		else
		{
			PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Chilicoins);
		}
	}

	/// <summary>
	/// Redraws the quest panel for the current state; Collect and Selecting leave it as it is.
	/// Beyond the text, the Animating branch pays the chili coin reward (except on the prize
	/// quest), counts the completion and reports it to achievements, the leaderboard and analytics,
	/// so these effects run on each call made while in Animating.
	/// </summary>
	public void UpdateButtons()
	{
		// Skipping is possible only while a quest is in progress.
		m_SkipQuestBtn.interactable = m_CurStatus == QuestStatus.InProgress;
		switch(m_CurStatus)
		{
		case QuestStatus.Disabled:
		{
			m_QuestDescription.text = string.Empty;
			m_QuestReward.text = string.Empty;
			m_QuestProgressLabel.text = string.Empty;
			m_QuestBtnLabel.text = string.Empty;
			m_CompleteButton.enabled = false;
			m_ButtonImage.sprite = SpriteResources.Instance.m_InfoHolders[2];
			m_QuestProgress.text = string.Empty;
			
			break;
		}
		case QuestStatus.InProgress:
		{
			
			m_QuestDescription.text = LanguageData.Instance.GetInfo("Quests", ((int)m_CurQuestType).ToString());
			if (m_QuestIteration == m_IterationWithPrize) 
			{
				m_QuestReward.text = LanguageData.Instance.GetInfo("Label", "reward:") + " " + GetInlineStr(InlineGraphID.PINATA_2) + " SUPER PIÑATA";
			} else 
			{
				m_QuestReward.text = LanguageData.Instance.GetInfo("Label", "reward:") + " " + GetInlineStr(InlineGraphID.CHILICOIN) + " CHILI COIN";
			}
			m_QuestProgressLabel.text = LanguageData.Instance.GetInfo("Label", m_Subgroups[(int)m_CurQuestType]);
			m_QuestBtnLabel.text = string.Empty;
			m_CompleteButton.enabled = false;
			m_ButtonImage.sprite = SpriteResources.Instance.m_InfoHolders[2];
			m_QuestProgress.text = GetInlineForQuest(m_CurQuestType) + " " + To4DFormat((float)m_CurAmount) + " / " + To4DFormat((float)m_NeededAmount);
			
			break;
		}
		case QuestStatus.Complete:
		{
			m_QuestDescription.text = LanguageData.Instance.GetInfo("Quests", ((int)m_CurQuestType).ToString());
			if (m_QuestIteration == m_IterationWithPrize) 
			{
				m_QuestReward.text = LanguageData.Instance.GetInfo("Label", "reward:") + " " + GetInlineStr(InlineGraphID.PINATA_2) + " SUPER PIÑATA";
			} else 
			{
				m_QuestReward.text = LanguageData.Instance.GetInfo("Label", "reward:") + " " + GetInlineStr(InlineGraphID.CHILICOIN) + " CHILI COIN";
			}
			m_QuestProgressLabel.text = string.Empty;
			m_QuestBtnLabel.text = LanguageData.Instance.GetInfo("Button", "complete");
			m_CompleteButton.enabled = true;
			m_ButtonImage.sprite = SpriteResources.Instance.m_ButtonColors[1];
			m_QuestProgress.text = string.Empty;
			break;
		}
		case QuestStatus.Animating:
		{
			UIOverlayManager.Instance.SetUIObstruction(true);
			m_QuestDescription.text = LanguageData.Instance.GetInfo("Quests", "complete_quest");
			m_QuestReward.text = string.Empty;
			m_CompleteButton.enabled = false;
			m_ButtonImage.sprite = SpriteResources.Instance.m_InfoHolders[2];
			if (m_QuestIteration == m_IterationWithPrize) 
			{
				m_Controller.DisplayPinata();
				m_QuestBtnLabel.text = LanguageData.Instance.GetInfo("Quests", "openpinata");
			}else
			{
				GameData.Instance.AddPremiumCoins(m_ChilicoinsPerQuest + PerkManager.Instance.GetQuestChiliCoins, false);
				m_Controller.ReturnToIdle(m_QuestIteration);
				m_QuestBtnLabel.text = string.Empty;
			}

			GameData.Instance.m_QuestsCompleted++;
			AchievementManager.Instance.TryUnlockAchievement (AchievementType.COMPLETE_QUESTS, GameData.Instance.m_QuestsCompleted);
			GameSaveManager.Instance.ReportScoreToLeaderBoard(GSLeaderBoardType.LB_QUESTS, GameData.Instance.m_QuestsCompleted);
			
			Dictionary<string,string>	_paramDict = new Dictionary<string, string>();
			_paramDict.Add(AnalyticParam.TYPE.ToString(), m_CurQuestType.ToString());
			FlurryManager.logEventWithExtraParameters("_V2_COMPLETED_QUEST", _paramDict);

			AvisosController.Instance.TryUnsuscribeAviso(AvisosController.AvisoID.QuestFinished);
			
			break;
		}
		}
	}
	
	public string GetInlineForQuest(QuestType _type)
	{
		switch(_type)
		{
		case QuestType.CollectTacoDrop:
		{
			return GetInlineStr(InlineGraphID.TACODROP);
		}
		case QuestType.DragTaco:
		{
			return GetInlineStr(InlineGraphID.SWIPE);
		}
		case QuestType.FindChilicoinPinata:
		{
			return GetInlineStr(InlineGraphID.CHILICOIN);
		}
		case QuestType.FindIngredientPinata:
		{
			return GetInlineStr(InlineGraphID.SALSABONUS);
		}
		case QuestType.LevelUpRestaurant:
		{
			return GetInlineStr(InlineGraphID.LEVELUP);
		}
		case QuestType.OpenPinata:
		{
			return GetInlineStr(InlineGraphID.PINATA_1);
		}
		case QuestType.UseIngredient:
		{
			return GetInlineStr(InlineGraphID.SALSABONUS);
		}
		case QuestType.WakeUpRestaurant:
		{
			return GetInlineStr(InlineGraphID.COLLECT);
		}
		case QuestType.ActivateFiesta:
		{
			return GetInlineStr(InlineGraphID.FIESTA);
		}
		case QuestType.IncreaseHappy:
		{
			return GetInlineStr(InlineGraphID.HAPPY_3);
		}
		case QuestType.ActivateLucky:
		{
			return GetInlineStr(InlineGraphID.LUCKY);
		}
		}
		// Reached for NONE, which has no icon.
		return string.Empty;
	}
	
	/// <summary>
	/// Debug forcing turns off the fixed sequence so the debug type is not replaced.
	/// </summary>
	bool ItsAForcedQuest()
	{
		if (DEBUGFORCEQUEST) 
		{
			return false;
		}
		return SaveDataManager.Instance.GetQuestProgress() < m_ForcedQuests.Length;
	}
	
	/// <summary>
	/// The counter stops at the number of forced quests, so ItsAForcedQuest stays false once the
	/// sequence is done.
	/// </summary>
	void IncreaseForcedQuests()
	{
		if (ItsAForcedQuest ()) 
		{
			SaveDataManager.Instance.SaveQuestProgress(SaveDataManager.Instance.GetQuestProgress()+1);
		}
	}
	#region Inputs
	public void QuestButtonClick()
	{
		// Ignored while a pinata click is being checked.
		if (GameData.Instance.ValidatingPinataClick) 
		{
			return;
		}

		// When initialized, it redraws the panel and resets the mini-game bar to empty. Otherwise
		// it reports the press to the tutorial and hides the character.
		if(m_Initialized)
		{
			UpdateButtons();
			m_Controller.UpdateLights(m_QuestIteration);
			m_Controller.UpdateBarSprite(m_QuestIteration);
			m_MiniGameProgress = 0;
			m_CurAnimCheckTime = 0f;
			m_Controller.UpdateBarValue(0f);
			m_Controller.AllIdle();
		}else
		{
			m_SkipQuestBtn.interactable = m_CurStatus == QuestStatus.InProgress;
			TutorialManager.Instance.m_TUTOChoza.IncidentCheck(TUTOBase.Incident.QuestButtonPressed);
			m_Controller.UpdateLights(0);
			m_Controller.UpdateBarSprite(m_QuestIteration);
			m_MiniGameProgress = 0;
			m_CurAnimCheckTime = 0f;
			m_Controller.UpdateBarValue(0f);
			m_Controller.BarbaHide();
			m_Controller.AllIdle();
		}
	}
	
	/// <summary>
	/// Each tap in Complete pushes the mini-game bar forward; taps in any other state are ignored.
	/// </summary>
	public void CompleteButtonClick()
	{
		if (m_CurStatus != QuestStatus.Complete) 
		{
			return;
		}
		IncreaseQuestBar(m_ClickValue);
	}
	#endregion

	/// <summary>
	/// UpdateQuestStatus keeps progress only in memory, so this saves the current count while a
	/// quest is in progress; completion saves it on its own.
	/// </summary>
	public void ExitProtocol()
	{
		if(m_CurStatus == QuestStatus.InProgress)
		{
			SaveDataManager.Instance.SaveQuestCurAmount(m_CurAmount);
		}
	}
	
	#region Flash
	public void SetFlashEnabled(bool _enable)
	{
		m_AlertImage.enabled = _enable;
		m_AlertFlash.Flash (_enable);
	}
	
	public void OpeningOverlay()
	{
		// Both are turned on together; ClosingOverlay turns off input at once but delays hiding
		// the canvas.
		m_OverlayCanvas.enabled = true;
		m_GraphRay.enabled = true;
		m_OverlayDisplayed = true;
	}
	
	public void ClosingOverlay()
	{
		if (m_CloseAndDisplayPinata) 
		{
			m_CloseAndDisplayPinata = false;
			UIDisplayController.Instance.DisplayTaco (false);
		}
		m_GraphRay.enabled = false;
		m_OverlayDisplayed = false;
		StartCoroutine(TryHideOverlay());
	}

	/// <summary>
	/// Hides the canvas 0.5 s after closing unless OpeningOverlay ran in the meantime.
	/// </summary>
	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.5f);
		if(!m_OverlayDisplayed)
		{
			m_OverlayCanvas.enabled = false;
		}
	}
	#endregion

	/// <summary>
	/// Counts only actions of the current quest's type while it is in progress. Example: with a
	/// goal of 5, a count of 4 and an amount of 3, the count would reach 7, so it is clamped to 5
	/// and the quest completes.
	/// </summary>
	public void UpdateQuestStatus(QuestType _type, int _amount = 1)
	{
		if (_type == m_CurQuestType && m_CurStatus == QuestStatus.InProgress) 
		{
			m_CurAmount+=_amount;
			if(m_CurAmount >= m_NeededAmount)
			{
				m_CurAmount = m_NeededAmount;
				TransitionTo(QuestStatus.Complete);
				TutorialManager.Instance.m_TUTOChoza.IncidentCheck(TUTOBase.Incident.QuestCompletion);
				AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.QuestFinished);
			}
		}
	}
	
	/// <summary>
	/// From an empty bar the first tap jumps to the starting value for this cycle index (40, 50 or
	/// 60); later taps add m_ClickValue. Example at index 0: 40, then eight taps of 20 reach the
	/// 200 target if no decay occurs. Reaching the target moves the quest to Animating.
	/// </summary>
	void IncreaseQuestBar(int _value)
	{
		if(m_MiniGameProgress <= 0)
		{
			m_MiniGameProgress = m_InitClickValues[m_QuestIteration];
		}else
		{
			m_MiniGameProgress+=_value;
		}
		AudioManager.Instance.StoppableSFXFromGroup (SFXGroups.OvenWorking);
		m_Controller.m_ChozaParticles.Play (true);
		m_CurTimeWithoutClicks = 0f;
		// Stops before the target lookup when the cycle index is past the end of m_MiniGamePoints.
		if(m_QuestIteration >= m_MiniGamePoints.Length)
			return;
		if(m_MiniGameProgress >= m_MiniGamePoints[m_QuestIteration])
		{
			AudioManager.Instance.StopSFXStoppable ();
			m_Controller.UpdateBarValue(1f);
			TransitionTo(QuestStatus.Animating);
		}
	}

	/// <summary>
	/// Runs only in Complete. It flashes the button, drives the shake animation and drains the
	/// mini-game bar.
	/// </summary>
	void Update()
	{
		if(m_CurStatus != QuestStatus.Complete)
			return;
		m_FlashETA+=Time.deltaTime;
		if(m_FlashETA>m_FlashInterval)
		{
			m_ButtonImage.sprite = m_Flashing? SpriteResources.Instance.m_ButtonColors[1] : SpriteResources.Instance.m_ButtonColors[11];
			m_Flashing = !m_Flashing;
			m_FlashETA = 0;
		}
		
		if(m_QuestIteration >= m_TimeToDecrease.Length)
			return;
		
		// With an empty bar, the machine idles and its sound stops until the next tap.
		if(m_MiniGameProgress <= 0)
		{
			m_Controller.PlayAnimation(ChozaAnimController.AnimID.Idle);
			AudioManager.Instance.StopSFXStoppable ();
			return;
		}
		
		m_CurAnimCheckTime += Time.deltaTime;
		m_CurTimeWithoutClicks += Time.deltaTime;

		// Every 0.3 s the animation is chosen: a hard shake after a recent tap, and a soft shake
		// with fading sound after 0.5 s without one.
		if(m_CurAnimCheckTime >= m_AnimCheckTime)
		{
			m_CurAnimCheckTime = 0f;
			if(m_CurTimeWithoutClicks >= m_TimeWithoutClicks)
			{
				m_Controller.PlayAnimation(ChozaAnimController.AnimID.ShakeSoft);
				AudioManager.Instance.SFXStoppableFadeout ();
			}
			else
				m_Controller.PlayAnimation(ChozaAnimController.AnimID.Shake);
		}
		
		
		
		// The bar drains by 1 each step while the player is tapping and by 5 after 0.5 s idle.
		// Example at index 0: idle decay is 5 every 0.075 s, about 67 per second, never below 0.
		m_CurTimeToDecrease += Time.deltaTime;
		if(m_CurTimeToDecrease >= m_TimeToDecrease[m_QuestIteration])
		{
			m_CurTimeToDecrease = 0f;
			if(m_CurTimeWithoutClicks >= m_TimeWithoutClicks)
			{
				m_MiniGameProgress = Mathf.Max(m_MiniGameProgress-5, 0);
			}else
			{
				m_MiniGameProgress = Mathf.Max(m_MiniGameProgress-1, 0);
			}
		}
		m_Controller.UpdateBarValue ((float)m_MiniGameProgress / (float)m_MiniGamePoints [m_QuestIteration]);
	}
}

/*
 * Bootstraps the game and re-initializes it on every resume. Start picks a frame rate, decrypts or
 * migrates old saves, then runs the Initialize coroutine, which loads data and starts the game
 * managers in a fixed order before choosing between normal play, tutorial and reset animations.
 * Pause saves the played time and runs the exit protocol; resume reloads played time and runs
 * Initialize again in its lighter resume mode. Ad, analytics and news SDKs are started from
 * Initialize, and a group of public debug helpers edit game data directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using Prime31;

public class Conductor : MonoBehaviour 
{
	private bool 				m_CheetosFound 			= false;
	private	bool 				m_LoadingDone 			= false;
	private TimeSpan			m_TimePlayedHelper;

	private	bool 				m_InitializedFlurry		= false;
	private	bool 				m_InitializedHeyzap		= false;

	// Private Funcs
	void Start()
	{
		// Devices reporting more than 700 MB of memory run at 60 frames per second, others at 30.
		if (SystemInfo.systemMemorySize > 700)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 30;

		if (PlayerPrefs.HasKey("V2_GAMESAVE"))
		{
			Debug.Log("DECRIPTING SAVED GAME...");
			// Decryption runs before any manager reads player prefs.
			SaveDataManager.Instance.DecriptSavedGame();
		}
		// Setting the version key afterwards means the migration runs once per install.
		if (PlayerPrefs.GetString("CreatedData") == "DONE" && PlayerPrefs.GetInt("V2_VERSION") != 2)
		{
			Debug.Log("OLD VERSION DETECTED: SOLVING SAVE ISSUES...");
			ClearSaveNGiveLoyaltyBonuses();
			PlayerPrefs.SetInt("V2_VERSION", 2);
		}

		// StartCoroutine runs Initialize up to its first yield at once, so saved data is loaded
		// before SessionStart reads played times.
		StartCoroutine(Initialize(false));
		SessionStart();
	}

	private	void	ClearSaveNGiveLoyaltyBonuses()
	{
		// These values are read before the wipe below erases them.
		int			tLanguage		= PlayerPrefs.GetInt("Language");
		string		tTacos			= PlayerPrefs.GetString("Tacos");
		int			tPremiumCoins	= PlayerPrefs.GetInt("PremiumCoin");
		int			tRestaurants	= PlayerPrefs.GetInt("RestaurantCount");
		int			tCarnes			= PlayerPrefs.GetInt("TacoLevel");

		int			tSlotsCoins		= 0;
		int			tTacosCoins		= 0;
		int			tSlots			= 0;

		for (int i = 0; i < tRestaurants; i++)
		{
			for (int t = 0; t < 3; t++)
			{
				// Each stored slot key for slot 0 to 2 of each restaurant counts as a bought slot
				// and adds that restaurant's price for it.
				if (PlayerPrefs.HasKey("IngredientSlot" + t.ToString() + i.ToString()))
				{
					tSlotsCoins += CityBuilder.Instance.m_RestaurantRefs[i].m_SlotPrices[t];
					tSlots ++;
				}
			}
		}

		Debug.Log("Slots: " + tSlots + " SlotsCoins:" + tSlotsCoins);
		tTacosCoins = TacosToChilicoins(tTacos);
		Debug.Log("Tacos made " + tTacosCoins + " chilicoins");

		// Everything is erased; only the loyalty keys, install date and language written afterward
		// survive.
		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt("V2_LoyaltyCoins",			tPremiumCoins);
		PlayerPrefs.SetInt("V2_LoyaltySlots",			tSlots);
		PlayerPrefs.SetInt("V2_LoyaltySlotsCoins",		tSlotsCoins);
		PlayerPrefs.SetString("V2_LoyaltyTacos",		tTacos);
		PlayerPrefs.SetInt("V2_LoyaltyTacosCoins",		tTacosCoins);
		PlayerPrefs.SetInt("V2_LoyaltyRestaurants",		tRestaurants);
		PlayerPrefs.SetInt("V2_LoyaltyCarnes",			tCarnes);
		PlayerPrefs.SetInt("V2_LoyaltyEnabled",			1);
		PlayerPrefs.SetString("V2_InstallDate",			DateTime.Today.ToShortDateString());
		SaveDataManager.Instance.SaveLanguage(tLanguage);
	}

	private	int		TacosToChilicoins(string _tacos)
	{
		// Any taco count shorter than 10 characters is worth one coin.
		if (_tacos.Length < 10)
		{
			return 1;
		}

		double		tTacos = 0.0d;
		double.TryParse(_tacos, out tTacos);
		// Roughly one coin per hundred million tacos, rounded up: "1500000000" gives 15. A string
		// that fails to parse gives 0.
		return (int)System.Math.Ceiling(tTacos * 0.00000001f);
	}
		
	IEnumerator Initialize(bool _cameFromPause) 
	{
		// While this flag is set, pausing skips saving and the exit protocol.
		GameData.Instance.m_IsLoading = true;
		
		// SAVE DATA
		SaveDataManager.Instance.LoadSavedData();

		// LANGUAGE
		LanguageData.Instance.SetLanguage(SaveDataManager.Instance.GetLanguage());
		
		// TIME MANAGEMENT
		yield return new WaitForEndOfFrame();
			
		//	FAKE START NEEDED ON RESET === PREVENT NOT FOUND EXCEPTION
		if (_cameFromPause == false)
		{
			// Resumes skip these one-time starts, which have already run.
			AchievementManager.Instance.FakeStart();
			PlanetController.Instance.FakeStart();
		}

		TimeManager.Instance.LoadCheckoutTime();

		// CHECK FOR CHEETOS
		m_CheetosFound = TimeManager.Instance.IsUserUsingCheetos();
		// When the cheat flag is set, daily flags are neither reset nor restored, and the flag is
		// passed on to GetSaveData.
		if (m_CheetosFound)
			Debug.Log("CHEETOS DETECTED!!");
		else 
		{
			if (TimeManager.Instance.ItsANewDay())
				GameData.Instance.ResetNewDayFlags();
			else
				GameData.Instance.m_PremiumCoinThisDay = SaveDataManager.Instance.GetChilicoinThisDay();
		}

		// GAME DATA
		GameData.Instance.GetSaveData(m_CheetosFound);
		TalismanPinata.Instance.FakeStart();
		AutoTapper.Instance.FakeStart(0);
		StatsManager.Instance.Initialize();

		if (_cameFromPause == false)
		{
			TacoStatueManager.Instance.FakeStart();
		}

		yield return new WaitForEndOfFrame();

		// CREATE RESTAURANTS
		CityBuilder.Instance.CreateCity(_cameFromPause);

		// TAQUILLAS
		CrowdManager.Instance.FakeStart();

		// GUISOS
		TacoDropManager.Instance.FakeStart();

		// GAMESAVE -- MUST BE REALLY LATE
		if (_cameFromPause == false)
		{
			GameSaveManager.Instance.Init();
		}

		UIPrestigeManager.Instance.FakeStart();

		// GAME DATA - CONTROLADOR
		GameData.Instance.FakeStart();

		// INVENTORY
		Inventory.Instance.CalculateCurrentIngredientsInInventory();

		UICarneManager.Instance.Initialize();

		// STORE
		UIStoreManager.Instance.Initialize();		
		
		// PINATA
		PinataManager.Instance.FakeStart();

		if (_cameFromPause == false)
		{
			ResetAnimManager.Instance.Initialize();
			AudioManager.Instance.FakeStart();
		}
		
		// Status 0 is normal play; 1 plays the reset animation, any other value the space
		// animation.
		if (SaveDataManager.Instance.GetResetStatus() == 0)
		{
			if (_cameFromPause == false)
			{
				TimeManager.Instance.StartTimeManager();
			}

			yield return new WaitForSeconds(1.0f);
			// QUEST / AVISOS
			QuestManager.Instance.FakeStart();
			PremiumStoreManager.Instance.Initialize();
			
			// ADS
			InitializeHeyzap();
			InitializeFlurry();
			InitializeNoodleNews();

			// GAME RESUMES
			if (SaveDataManager.Instance.GetTutoMainMecs() == 0)
			{
				TutorialManager.Instance.LoadTutorialFeatures(true);
				if (_cameFromPause == false)
				{
					AudioManager.Instance.IS_IN_TUTORIAL = true;
					AudioManager.Instance.PlayMusic(AudioManager.MusicID.IntroMainTheme);
				}
			}
			else if (TutorialManager.Instance.ItsAResetIntroPart(SaveDataManager.Instance.GetTutoMainMecs()) == true)
			{
				IntroAnimManager.Instance.m_ResetCount = GameData.Instance.m_GameResets;
				TutorialManager.Instance.LoadTutorialFeatures(true);
				AudioManager.Instance.IS_IN_TUTORIAL = true;
				AudioManager.Instance.PlayMusic(AudioManager.MusicID.IntroMainTheme);
			}
			else
			{
				if (_cameFromPause == false)
				{
					UIDisplayController.Instance.DisplayTaco(true);
					TutorialManager.Instance.LoadTutorialFeatures(true);
					if (_cameFromPause == false)
					{
						AudioManager.Instance.PlayMusic(AudioManager.MusicID.IntroMainThemeFlutes);
					}
				}
				else
				{
					if (TutorialManager.Instance.ShouldIgnorePause() == false)
					{
						TutorialManager.Instance.LoadTutorialFeatures(false);
					}

					if (_cameFromPause == false)
					{
						AudioManager.Instance.PlayMusic(AudioManager.MusicID.IntroMainThemeFlutes);
					}
				}

				// GAME WELCOME MESSAGE
				if (TutorialManager.Instance.ItsAPopupPart() == false && 	
						TimeManager.Instance.GetOfflineTicks() > GameData.Instance.GetMinTicksForWelcomScreen() && 
						EventManager.Instance.IsProccesingAnEvent() == false &&
						PopUpManager.Instance.TryDisplayWelcomeScreen() == true)
				{
					UIDisplayController.Instance.DisplayTaco(true);
				}

				// NEW DAWN AVISO IF
				if (GameData.Instance.GetSleepingRestaurants() >  GameData.Instance.m_NewDawnMinRestForAviso)
				{
					AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.OfferNewDawn, 0);
				}
			}

			// On a fresh start the loading screen stays up while the event's jarrones are shown,
			// and in any case while a purchase is connecting.
			if (!EventManager.Instance.IsJarronesBeingDisplayed() || _cameFromPause)
			{
				if (!GameData.Instance.IsIAPConnecting)
				{
					LoadingManager.Instance.Hide();	
				}
			}
		}
		else
		{
			if (_cameFromPause == false)
			{
				UIDisplayController.Instance.KillTacoInputsBecauseReset();

				if (SaveDataManager.Instance.GetResetStatus() == 1)
				{
					ResetAnimManager.Instance.LoadReset();
				}
				else
				{
					ResetAnimManager.Instance.LoadSpace();
				}
			}

			LoadingManager.Instance.Hide();
		}

		GameData.Instance.m_IsLoading = false;
		// Resume handling waits for this, so a second resume during a load starts no new
		// Initialize.
		m_LoadingDone = true;
	}
		
	void OnApplicationPause(bool paused) 
	{
		if (!paused) 
		{
			SessionStart();

			if (m_LoadingDone)
			{
				// Resumes during the intro sequence or a purchase connection keep the current
				// state instead of reloading.
				if (TutorialManager.Instance.IsInIntroSequece() == true)
				{
					return;
				}

				if (GameData.Instance.IsIAPConnecting)
				{
					return;
				}
				
				LoadingManager.Instance.Show();
				m_LoadingDone = false;
			
				StartCoroutine(Initialize(true));
			}
		}
		else
		{
			// PARA QUE NO ARRUINE EL TUTORIAL
			if (TutorialManager.Instance.IsInIntroSequece() == true)
			{
				return;
			}

			// A pause during loading skips saving, leaving the last saved state in place.
			if (GameData.Instance.m_IsLoading == true)
			{
				return;
			}

			SessionEnd();
			GameData.Instance.ExitProtocol(false);
		}
	}

	void OnApplicationQuit() 
	{ 
		// IMPORTANT !!!
		PlayerPrefs.Save();
	}

	// Session Stuff
	private void	SessionStart()
	{
		// A string that fails to parse leaves a zero time span.
		TimeSpan.TryParse(SaveDataManager.Instance.GetPlayedTime(), out m_TimePlayedHelper);
		TimeManager.Instance.m_PlayedTimeThisReset = m_TimePlayedHelper;
		
		TimeSpan.TryParse(SaveDataManager.Instance.GetTotalPlayedTime(), out m_TimePlayedHelper);
		TimeManager.Instance.m_TotalPlayedTime = m_TimePlayedHelper;
	}

	private void	SessionEnd()
	{
		// The played time held by TimeManager is written to the save data.
		SaveDataManager.Instance.SavePlayedTime(TimeManager.Instance.GetNClearPlayedTime());
	}

	// DEBUG STUFF ======================================================
	public void HardReset()
	{
		PlayerPrefs.DeleteAll();
		// Reloading scene 0 restarts everything with empty prefs.
		SceneManager.LoadScene(0);
	}

	public void NoTacos()
	{
		GameData.Instance.m_TacosAmount = 0.0d;	
	}	

	public void NoCoins()
	{
		GameData.Instance.m_PremiumCoinAmout = 0;
	}
	
	public void MoarCoins()
	{		
		GameData.Instance.AddPremiumCoins(10, false, Vector2.zero);
	}
	
	public void MoarTacos()
	{
		// Each call passes the amount read at that moment, so the first call adds the current
		// total plus one.
		GameData.Instance.AddSlideTacos((float)GameData.Instance.m_TacosAmount + 1.0f, true);		
		GameData.Instance.AddSlideTacos((float)GameData.Instance.m_TacosAmount, true);		
		GameData.Instance.AddSlideTacos((float)GameData.Instance.m_TacosAmount, true);		
		GameData.Instance.AddSlideTacos((float)GameData.Instance.m_TacosAmount, true);		
	}

	public void EventNow()
	{
		EventManager.Instance.m_RemainingCountTime = 6;
	}

	public void HeyzapTest()
	{
		Heyzap.HeyzapAds.ShowMediationTestSuite();
	}

	public void MoarStars()
	{
		GameData.Instance.AddMedals(1000);
	}

	// ads
	public void InitializeHeyzap()
	{
		if (m_InitializedHeyzap == false)
		{
			// The first call starts the ad SDK and fetches a rewarded ad; later calls only fetch
			// again when none is available.
			Heyzap.HeyzapAds.Start("HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
			Heyzap.HZIncentivizedAd.Fetch();
			m_InitializedHeyzap = true;
		}
		else if (Heyzap.HZIncentivizedAd.IsAvailable() == false)
		{
			Heyzap.HZIncentivizedAd.Fetch();
		}
	}
	
	public void InitializeFlurry()
	{		
		if (m_InitializedFlurry == false)
		{
			FlurryAnalytics.startSession("FLURRY_API_KEY", false);
			m_InitializedFlurry = true;
		}
	}
	
	public void InitializeNoodleNews()
	{		
		NoodleNewsClient.StartSession("google");
		// Invoke calls by method name, so renaming ShowNoodleNewsCreative breaks this delayed
		// call.
		Invoke("ShowNoodleNewsCreative", 3.0f);
	}

	public void ShowNoodleNewsCreative()
	{	
		Debug.Log("[Zalmevel] CHECKING NOODLE NEWS CREATIVES");
		// A push campaign takes priority; the general creative shows only when no push campaign is
		// shown.
		bool showPush = NoodleNewsClient.ShowPushCampaign();
		if (showPush == false)
		{
			NoodleNewsClient.ShowCreative();
		}
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menus and screens around the game: options, notifications, language, cloud save, rating,
// links and credits, stats, achievements, overlay navigation, the tutorial and the debug commands.
public class MenuTests : GameTest
{
	[Fact]
	public void OptionsMuteMusicAndSoundsAndSaveTheNotificationTogglesOnClose()
	{
		PlayerPrefs.SetInt("V2_NotifPermission", 1);
		StartFinishedTutorial();
		Run(65);	// the flutes theme loops twice, then the main theme comes
		Assert.Equal(AudioManager.MusicID.MainTheme, AudioManager.Instance.m_CurState);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Options);
		Run(1);
		UIOptionsManager l_Options = Get<UIOptionsManager>();
		Assert.True(l_Options.m_OverlayCanvas.enabled);
		Assert.Equal("Notifications", l_Options.m_NotificationLabel.text);

		AudioManager.Instance.MusicButtonPressed();
		AudioManager.Instance.SFXButtonPressed();
		Run(2);
		Assert.Equal(0, PlayerPrefs.GetInt("V2_UnmutedMusic"));
		Assert.Equal(0, PlayerPrefs.GetInt("V2_UnmutedSounds"));
		Assert.All(AudioManager.Instance.m_MusicSources, s => Assert.Equal(0f, s.volume));

		l_Options.FirstNotifClick();
		Assert.False(PlayerPrefs.HasKey("V2_NotifFirstRestaurant"));
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("V2_NotifFirstRestaurant"));
		Assert.False(l_Options.m_OverlayCanvas.enabled);
	}

	[Fact]
	public void NotificationPromptOkGrantsThePermissionAndOptionsShowTheToggles()
	{
		StartFinishedTutorial();
		Assert.True(PopUpManager.Instance.DisplayNotificationsPopup());
		Run(1);
		NotificationsPopup l_Popup = Get<NotificationsPopup>();
		Assert.True(l_Popup.m_PopupCanvas.enabled);

		l_Popup.OKButtonClick();
		Run(1);
		Assert.False(l_Popup.m_PopupCanvas.enabled);
		Assert.False(PopUpManager.Instance.IsPopupActive());
		Assert.Equal(1, PlayerPrefs.GetInt("V2_NotifPermission"));
		Assert.Equal(1, PlayerPrefs.GetInt("V2_NotifLastRestaurant"));
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Options);
		Run(1);
		Assert.True(Get<UIOptionsManager>().m_NotificationBelt.enabled);
	}

	[Fact]
	public void ChangingTheLanguageReloadsTheGameInSpanish()
	{
		StartFinishedTutorial();
		PopUpManager.Instance.DisplayChangeLanguagePopup(1);
		Run(1);
		LanguageChangePopup l_Popup = Get<LanguageChangePopup>();
		Assert.True(l_Popup.m_LanguageChangeCanvas.enabled);

		l_Popup.AcceptButtonClick();
		Run(4);
		Assert.NotSame(l_Popup, Get<LanguageChangePopup>());
		Assert.Equal(1, PlayerPrefs.GetInt("V2_Language"));
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Options);
		Run(1);
		Assert.Equal("Guardar en la nube", Get<UIOptionsManager>().m_CloudSaveBtnTxt.text);
	}

	[Fact]
	public void CloudSaveBringsTheSavedGameBackAfterTheGameChanged()
	{
		StartFinishedTutorial(1, 500);
		UIOptionsManager.Instance.CloudSaveClick();
		Run(1);
		CloudSavePopup l_Popup = Get<CloudSavePopup>();
		Assert.True(l_Popup.m_Canvas.enabled);
		Assert.False(l_Popup.m_SaveBtn.interactable);
		l_Popup.ConnectButtonClick();
		Assert.True(l_Popup.m_SaveBtn.interactable);
		l_Popup.SaveClick();
		Run(1);
		Assert.Equal(LanguageData.Instance.GetInfo("GameSave", "android_save_success"), Get<CloudSaveErrorPopup>().m_ErrorTxt.text);
		Get<CloudSaveErrorPopup>().CloseButtonClick();

		CityBuilder.Instance.BuyNextRestaurant();
		Assert.Equal(2, PlayerPrefs.GetInt("V2_RestaurantCount"));
		l_Popup.LoadClick();
		Run(1);
		Get<CloudSaveConfirmationPopup>().OkButtonClick();
		Run(4);
		Assert.NotSame(l_Popup, Get<CloudSavePopup>());
		Assert.Equal(1, CityBuilder.Instance.m_RestaurantCount);
		Assert.True(CityBuilder.Instance.m_RestaurantRefs[1].m_ForSale);

		// A saved game cut short is not loaded: the game stays as it is.
		double l_Tacos = GameData.Instance.m_TacosAmount;
		PlayerPrefs.SetString("V2_GAMESAVE", SaveDataManager.Instance.PackSavedGame().Substring(0, 400));
		Start();
		Assert.False(PlayerPrefs.HasKey("V2_GAMESAVE"));
		Assert.Equal(l_Tacos, GameData.Instance.m_TacosAmount);
		Assert.Equal(1, CityBuilder.Instance.m_RestaurantCount);
	}

	[Fact]
	public void CloudLoadFailsWhenSignedOutOrWithoutASavedGame()
	{
		StartFinishedTutorial();
		UIOptionsManager.Instance.CloudSaveClick();
		Run(1);
		CloudSavePopup l_Popup = Get<CloudSavePopup>();
		CloudSaveErrorPopup l_Error = Get<CloudSaveErrorPopup>();
		l_Popup.LoadClick();
		Run(1);
		Assert.True(l_Error.m_Canvas.enabled);
		Assert.Equal(LanguageData.Instance.GetInfo("GameSave", "android_load_error"), l_Error.m_ErrorTxt.text);
		l_Error.CloseButtonClick();
		Run(1);

		l_Popup.ConnectButtonClick();
		l_Popup.LoadClick();
		Run(1);
		Assert.True(l_Error.m_Canvas.enabled);
		Assert.Equal(LanguageData.Instance.GetInfo("GameSave", "android_save_nFound"), l_Error.m_ErrorTxt.text);
	}

	[Fact]
	public void RatePopupAfterTheFifthRestaurantPaysTheBribeWhenThePlayerRates()
	{
		StartFinishedTutorial(4, 1e9);
		CityBuilder.Instance.BuyNextRestaurant();
		Run(2);
		RatePopup l_Rate = Get<RatePopup>();
		Assert.True(l_Rate.m_RateCanvas.enabled);
		int l_Chili = GameData.Instance.m_PremiumCoinAmout;

		l_Rate.YesClicked();
		l_Rate.YesClicked();
		l_Rate.YesClicked();
		Assert.Equal(1, PlayerPrefs.GetInt("V2_HasRated"));
		Assert.Equal(l_Chili + 10, GameData.Instance.m_PremiumCoinAmout);
		l_Rate.YesClicked();
		Run(1);
		Assert.False(l_Rate.m_RateCanvas.enabled);
		Assert.False(PopUpManager.Instance.IsPopupActive());

		// In a new game whose fifth restaurant comes while another popup is open, the rate dialog is not shown over it.
		PlayerPrefs.DeleteAll();
		StartFinishedTutorial(4, 1e9);
		PopUpManager.Instance.DisplayExternalLinkPopup();
		Run(1);
		CityBuilder.Instance.BuyNextRestaurant();
		Run(2);
		Assert.False(Get<RatePopup>().m_RateCanvas.enabled);
	}

	[Fact]
	public void ExternalLinksOpenTheirPagesAndCreditsUnlockTheirAchievement()
	{
		StartFinishedTutorial();
		PopUpManager.Instance.DisplayExternalLinkPopup();
		Run(1);
		ExternalLinksPopup l_Links = Get<ExternalLinksPopup>();
		Assert.True(l_Links.m_Canvas.enabled);
		StringWriter l_Out = new StringWriter();
		TextWriter l_Console = Console.Out;
		Console.SetOut(l_Out);
		l_Links.FacebookClick();
		l_Links.MoreGamesClick();
		Console.SetOut(l_Console);
		Assert.Contains("OpenURL: https://www.facebook.com/", l_Out.ToString());
		l_Links.RedditClick();
		Run(1);
		Assert.True(Get<RedditAdvicePopup>().m_PopupCanvas.enabled);
		Get<RedditAdvicePopup>().CancelButtonClick();
		Run(1);

		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Options);
		Run(1);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Credits);
		Run(1);
		Assert.True(Get<UICreditsManager>().m_OverlayCanvases[0].enabled);
		Assert.Equal(1, GameData.Instance.m_MedalsAmount);
		Assert.Equal("1", PlayerPrefs.GetString("V2_AchvLevels").Split('#')[(int)TacoBase.AchievementType.OPEN_CREDITS]);
	}

	[Fact]
	public void StatsScreenShowsTheGamesStats()
	{
		StartFinishedTutorial(1, 0);
		Swipe(3);
		Run(2);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Stats);
		Run(1);
		Assert.True(Get<UIStatsOverlayManager>().m_OverlayCanvas.enabled);
		UIStatsManager l_Stats = Get<UIStatsManager>();
		Assert.Equal(LanguageData.Instance.GetInfo("Stats", "SwipesSinceReset"), l_Stats.m_StatLabels[3].text);
		Assert.Equal(StatsManager.Instance.m_SwipesSinceReset.GetText(), l_Stats.m_StatValues[3].text);
		Assert.EndsWith(">3", l_Stats.m_StatValues[3].text);
		Assert.StartsWith(StatsManager.Instance.GetInlineStr(TacoBase.InlineGraphID.CHILICOIN), l_Stats.m_StatValues[0].text);
		// The all-time rows wait for the first ritual.
		Assert.False(l_Stats.m_StatLabels[17].enabled);
		Assert.Equal(string.Empty, l_Stats.m_StatValues[17].text);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		Run(1);
		Assert.False(Get<UIStatsOverlayManager>().m_OverlayCanvas.enabled);
	}

	[Fact]
	public void QuickSwipesUnlockAnAchievementWithMedalsBannerAndCloudReport()
	{
		StartFinishedTutorial();
		UIOptionsManager.Instance.CloudSaveClick();
		Run(1);
		Get<CloudSavePopup>().ConnectButtonClick();
		Get<CloudSavePopup>().CloseButtonClick();
		Run(1);

		EngineHost.FrameStep = 1f / 28f;                      // 7 swipes a second: the first level alone
		Swipe(25);
		Run(1);
		Assert.Equal(3, GameData.Instance.m_MedalsAmount);
		Assert.Equal("1", PlayerPrefs.GetString("V2_AchvLevels").Split('#')[(int)TacoBase.AchievementType.DRAG_TORTILLA_FAST]);
		AchievementAlertManager l_Banner = Get<AchievementAlertManager>();
		Assert.True(l_Banner.m_AchievementNameTxt.enabled);
		Assert.Equal(LanguageData.GetLanguage("Achievements", (int)TacoBase.AchievementType.DRAG_TORTILLA_FAST), l_Banner.m_AchievementNameTxt.text);
		Assert.Contains("achievement.QUICK_DRAW=unlocked", File.ReadAllText(Path.Combine(Path.GetDirectoryName(m_PrefsFile), "cloudsave.txt")));
		l_Banner.OnTouchAchievement();
		Run(2);
		Assert.False(l_Banner.m_AchievementNameTxt.enabled);

		UIAchievementManager.Instance.DisplayOverlay(true);
		UIAchievementManager.Instance.SelectAnAchievement((int)TacoBase.AchievementType.DRAG_TORTILLA_FAST);
		Assert.Contains("3/9", Get<UIAchievementManager>().m_TextStarMedals.text);
	}

	[Fact]
	public void MenuAndOverlaysOpenCloseAndSwitch()
	{
		StartFinishedTutorial();
		UIMoreButtons l_More = Get<UIMoreButtons>();
		l_More.OnBtnMenuClicked();
		Run(2);
		Assert.True(GameData.Instance.m_MoreButtonsDisplayed);
		Assert.True(l_More.m_ButtonImgs[0].enabled);

		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Menu);
		Run(1);
		Assert.True(Get<UIMenuManager>().m_OverlayCanvas.enabled);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Options);
		Run(1.5f);
		Assert.False(Get<UIMenuManager>().m_OverlayCanvas.enabled);
		Assert.True(Get<UIOptionsManager>().m_OverlayCanvas.enabled);
		Assert.True(UIOverlayManager.Instance.TryCloseOverlays());
		Run(1);
		Assert.False(Get<UIOptionsManager>().m_OverlayCanvas.enabled);
		Assert.False(GameData.Instance.m_MenuDisplayed);
		Assert.False(UIOverlayManager.Instance.TryCloseOverlays());
	}

	[Fact]
	public void DebugCommandsChangeTacosChiliAndMedals()
	{
		StartFinishedTutorial(1, 100);
		Conductor l_Debug = Get<Conductor>();
		l_Debug.MoarTacos();
		Assert.True(GameData.Instance.m_TacosAmount >= 800);
		l_Debug.NoTacos();
		Assert.Equal(0, GameData.Instance.m_TacosAmount);
		int l_Chili = GameData.Instance.m_PremiumCoinAmout;
		l_Debug.MoarCoins();
		Assert.Equal(l_Chili + 10, GameData.Instance.m_PremiumCoinAmout);
		l_Debug.NoCoins();
		Assert.Equal(0, GameData.Instance.m_PremiumCoinAmout);
		l_Debug.MoarStars();
		Assert.Equal(1000, PlayerPrefs.GetInt("V2_Medals"));
		l_Debug.HardReset();
		Run(2);
		Assert.Equal(0, GameData.Instance.m_TacosAmount);
		Assert.Equal(0, SaveDataManager.Instance.GetTutoMainMecs());
	}

	static int TutorialPart { get { return SaveDataManager.Instance.GetTutoMainMecs(); } }

	// Barbacoatl's dialog: the player presses OK once per window, then it closes.
	static void PressOkThroughTheDialog(int _windows = 3)
	{
		Run(1.5f);
		for (int i = 0; i < _windows; i++)
		{
			TutorialManager.Instance.OkButtonPressed();
			Run(0.3f);
		}
		Run(1.5f);
	}

	[Fact]
	public void NewGameTutorialLeadsFromTheSpaceIntroToTheSecondRestaurant()
	{
		Start();
		Run(19);
		for (int i = 0; i < 4; i++)
		{
			Swipe();
			Run(1.1f);
		}
		Run(2.5f);
		Assert.Equal(1, TutorialPart);
		PressOkThroughTheDialog();
		Assert.Equal(2, TutorialPart);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Carne);      // the recipes button, as the BuyCarne aviso presses it
		UICarneManager.Instance.UpdateCarneIcons();
		Run(1);
		UICarneManager.Instance.Upgrade(1);
		Assert.Equal(1, CarneManager.Instance.m_Carnes[1].m_Level);
		Assert.Equal(4, TutorialPart);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		Run(1);
		UIDisplayController.Instance.DisplayCity(false);
		PressOkThroughTheDialog();
		Assert.Equal(7, TutorialPart);

		UIDisplayController.Instance.DisplayTaco(false);
		Swipe(15);
		UIDisplayController.Instance.DisplayCity(false);
		CityBuilder.Instance.BuyNextRestaurant();
		Assert.Equal(1, CityBuilder.Instance.m_RestaurantCount);
		PressOkThroughTheDialog();
		Assert.Equal(9, TutorialPart);
		UIDisplayController.Instance.DisplayTaco(false);
		Swipe(20);
		UIDisplayController.Instance.DisplayCity(false);
		CityBuilder.Instance.BuyNextRestaurant();
		Run(1);
		Assert.Equal(10, TutorialPart);
		Assert.Equal(2, CityBuilder.Instance.m_RestaurantCount);
		Assert.False(AudioManager.Instance.IS_IN_TUTORIAL);
	}

	[Fact]
	public void LoyalPlayersTutorialDialogPaysTheirLoyaltyBonus()
	{
		PlayerPrefs.SetInt("V2_TutoMainMecs", 1);
		PlayerPrefs.SetInt("V2_LoyaltyEnabled", 1);
		PlayerPrefs.SetInt("V2_LoyaltyCoins", 20);
		PlayerPrefs.SetInt("V2_LoyaltySlotsCoins", 5);
		Start();
		int l_Chili = GameData.Instance.m_PremiumCoinAmout;
		PressOkThroughTheDialog(10);
		Assert.Equal(2, TutorialPart);
		Assert.Equal(l_Chili + 25, GameData.Instance.m_PremiumCoinAmout);
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start: a new game boots into the intro tutorial, ticks, saves on quit,
// and comes back as a returning game with its offline earnings.
public class StartTests : GameTest
{
	[Fact]
	public void NewGameBootsIntoTheTutorialTicksAndSavesOnQuit()
	{
		Start(4);
		Assert.True(Program.Run("wait soon"));          // a line the start can't read is an error, not the end
		Assert.True(Program.Run("swipe two"));

		Assert.False(GameData.Instance.m_IsLoading);
		Assert.Equal(0, SaveDataManager.Instance.GetTutoMainMecs());
		Assert.True(AudioManager.Instance.IS_IN_TUTORIAL);
		Assert.True(Heyzap.HZIncentivizedAd.IsAvailable());
		Assert.False(EngineHost.Find<WelcomePopup>().m_WelcomeCanvas.enabled);
		int l_Tick = PlayerPrefs.GetInt("V2_LastSavedTick");
		Run(3);
		Assert.True(PlayerPrefs.GetInt("V2_LastSavedTick") >= l_Tick + 2);

		GameData.Instance.AddTacos(42, false);
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();
		Assert.Contains("V2_Tacos\t42", File.ReadAllText(m_PrefsFile));

		EngineHost.SendApplicationPause(false);
		Run(3);
		Assert.False(GameData.Instance.m_IsLoading);
		Assert.Equal(42, GameData.Instance.m_TacosAmount);
	}

	[Fact]
	public void AnOlderVersionsSaveIsClearedIntoLoyaltyBonuses()
	{
		PlayerPrefs.SetString("CreatedData", "DONE");
		PlayerPrefs.SetInt("PremiumCoin", 30);
		PlayerPrefs.SetInt("RestaurantCount", 2);
		PlayerPrefs.SetInt("IngredientSlot00", 1);
		PlayerPrefs.SetString("Tacos", "123456789012");
		Start();

		Assert.False(PlayerPrefs.HasKey("CreatedData"));
		Assert.Equal(2, PlayerPrefs.GetInt("V2_VERSION"));
		Assert.Equal(30, PlayerPrefs.GetInt("V2_LoyaltyCoins"));
		Assert.Equal(5, PlayerPrefs.GetInt("V2_LoyaltySlotsCoins"));
		Assert.Equal(1235, PlayerPrefs.GetInt("V2_LoyaltyTacosCoins"));
		Assert.Equal(0, CityBuilder.Instance.m_RestaurantRefs[1].GetLevelUpCost());
		Assert.NotEqual(0, CityBuilder.Instance.m_RestaurantRefs[2].GetLevelUpCost());
	}

	[Fact]
	public void ReturningGameShowsTheWelcomeScreenWithOfflineEarnings()
	{
		StartFinishedTutorial(0, 1000);
		CityBuilder.Instance.BuyNextRestaurant();
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();

		// Two hours away: the restaurant worked until it closed.
		RestartAfter(2);

		Assert.True(CityBuilder.Instance.m_OfflineCityProfits > 0);
		Assert.True(EngineHost.Find<WelcomePopup>().m_WelcomeCanvas.enabled);
		Assert.False(CityBuilder.Instance.m_RestaurantRefs[0].m_IsAwake);
	}
}

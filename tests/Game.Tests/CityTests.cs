/*
 * Plays the game through whole sessions on the test engine host, then checks the game state, the
 * saved PlayerPrefs and the UI that the session leaves. Most tests start with
 * StartFinishedTutorial, whose first argument is the number of owned restaurants and whose second
 * is the starting tacos; the purchase tests bear this out. Each test acts through the game's own
 * handlers, such as swipes, button clicks, pause and quit, lets game time pass with Run, and then
 * asserts. Some tests seed PlayerPrefs before starting, which restores a saved state: a
 * restaurant's V2_R{n}DATA is '#'-separated, as level#open-state#storage#chef level#happiness, and
 * -1 in the second field means closed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The taco and the city: swipes and combos, the two screens,
// buying, waking and levelling restaurants, chefs, drops, the map, avisos, the HUD, production by day and while away.
public class CityTests : GameTest
{
	/// <summary>
	/// Gets a restaurant by its index in CityBuilder's list. The index is the same as the
	/// restaurant's m_ID, which the pinata test relies on.
	/// </summary>
	static Restaurant Rest(int _idx) { return CityBuilder.Instance.m_RestaurantRefs[_idx]; }

	[Fact]
	public void SwipingTheTacoEarnsTacosCountsTheSwipesAndSavesThem()
	{
		StartFinishedTutorial(1);
		// The taco screen must be shown for the swipes to land on the taco.
		UIDisplayController.Instance.DisplayTaco(false);

		Swipe(3);
		Run(1.5f);

		Assert.True(GameData.Instance.m_TacosAmount > 0);
		Assert.Equal(3, GameData.Instance.m_UserDrags);
		Assert.Equal(3, GameData.Instance.m_SwipesThisReset);
		// The taco count is saved as an invariant-culture number, and field 3 of V2_Stats holds
		// the swipe count.
		Assert.Equal(GameData.Instance.m_TacosAmount, double.Parse(PlayerPrefs.GetString("V2_Tacos"), CultureInfo.InvariantCulture));
		Assert.Equal("3", PlayerPrefs.GetString("V2_Stats").Split('#')[3]);
	}

	[Fact]
	public void FastSwipesRaiseTheComboWhichMultipliesTheSwipeAndDecaysWhenIdle()
	{
		StartFinishedTutorial(1);
		UIDisplayController.Instance.DisplayTaco(false);
		Assert.Equal(1, ComboManager.Instance.GetCurCombo());

		// Twelve quick swipes are enough to push the combo above its resting value of 1.
		Swipe(12);
		Assert.True(ComboManager.Instance.GetCurCombo() > 1);
		double l_Before = GameData.Instance.m_TacosAmount;
		Swipe();
		// The next swipe earns the base slide production times the current combo, compared to 3
		// decimal places.
		Assert.Equal(TacoManager.Instance.GetSlideBaseProduction() * ComboManager.Instance.GetCurCombo(), GameData.Instance.m_TacosAmount - l_Before, 3);

		// Thirty idle seconds let the combo decay back to 1.
		Run(30);
		Assert.Equal(1, ComboManager.Instance.GetCurCombo());
	}

	[Fact]
	public void TheScreenButtonsSwitchBetweenTacoAndCity()
	{
		StartFinishedTutorial(1);
		UIDisplayController l_Display = UIDisplayController.Instance;

		l_Display.DisplayCity(false);
		Assert.False(l_Display.IsTacoDisplayed());
		Assert.True(l_Display.m_CityCamera.enabled);
		Assert.False(l_Display.m_Taco3DCamera.enabled);
		Assert.True(UIMapManager.Instance.m_OverlayCanvas.enabled);

		l_Display.DisplayTaco(false);
		Assert.True(l_Display.IsTacoDisplayed());
		Assert.False(l_Display.m_CityCamera.enabled);
		Assert.True(l_Display.m_Taco3DCamera.enabled);
		Assert.False(UIMapManager.Instance.m_OverlayCanvas.enabled);
	}

	[Fact]
	public void BuyingTheNextRestaurantPaysItsCostOpensItAndSavesIt()
	{
		// The player starts with no restaurants and 1000 tacos. The first restaurant costs 25, so
		// 975 tacos should remain.
		StartFinishedTutorial(0, 1000);
		double l_Cost = CityBuilder.Instance.GetRestaurantCost(0);
		Assert.Equal(25, l_Cost);

		CityBuilder.Instance.BuyNextRestaurant();

		Assert.Equal(1, CityBuilder.Instance.m_RestaurantCount);
		Assert.Equal(1000 - l_Cost, GameData.Instance.m_TacosAmount);
		Assert.True(Rest(0).m_IsAwake);
		Assert.False(Rest(0).m_ForSale);
		Assert.True(Rest(1).m_ForSale);
		Assert.Equal(1, PlayerPrefs.GetInt("V2_RestaurantCount"));
		// The saved data starts with the level, and a newly bought restaurant is at level 1.
		Assert.StartsWith("1#", PlayerPrefs.GetString("V2_R0DATA"));
	}

	[Fact]
	public void ARestaurantThePlayerCannotAffordIsNotBoughtAndMoreTacosAreOffered()
	{
		// Ten tacos are below the first restaurant's cost of 25, so the purchase must leave every
		// value untouched.
		StartFinishedTutorial(0, 10);

		CityBuilder.Instance.BuyNextRestaurant();
		// This gives the MoreCoinsPopup time to open.
		Run(1);

		Assert.Equal(0, CityBuilder.Instance.m_RestaurantCount);
		Assert.Equal(10, GameData.Instance.m_TacosAmount);
		Assert.True(Rest(0).m_ForSale);
		Assert.Equal(0, PlayerPrefs.GetInt("V2_RestaurantCount"));
		Assert.True(EngineHost.Find<MoreCoinsPopup>().m_MoreCoinsCanvas.enabled);
	}

	[Fact]
	public void TappingAClosedRestaurantWakesItAndDrainsItsStorageIntoTheTacos()
	{
		// This seeds a closed level-1 restaurant holding 500 tacos, with chef level 1 and
		// happiness 5.
		PlayerPrefs.SetString("V2_R0DATA", "1#-1#500#1#5");
		StartFinishedTutorial(1);
		Assert.False(Rest(0).m_IsAwake);
		Assert.Equal(500, Rest(0).m_TacoStorage);

		UIDisplayController.Instance.DisplayCity(false);
		// The restaurant is centred first, so that TryToCollectCurRestaurant acts on restaurant 0.
		UIMapManager.Instance.MapButtonPressed(0);
		CityBuilder.Instance.TryToCollectCurRestaurant();

		Assert.True(Rest(0).m_IsAwake);
		Assert.Equal(0, Rest(0).m_TacoStorage);
		Assert.Equal(500, GameData.Instance.m_TacosAmount);
		// Waking the restaurant refills its open time to the full tick count.
		Assert.Equal(Rest(0).GetMaxTicks(), Rest(0).GetRemainingTicks());
		string[] l_Saved = PlayerPrefs.GetString("V2_R0DATA").Split('#');
		Assert.NotEqual("-1", l_Saved[1]);
		Assert.Equal("0", l_Saved[2]);
	}

	[Fact]
	public void UpgradingARestaurantInItsEditScreenRaisesItsLevelForTheTacosItCosts()
	{
		StartFinishedTutorial(0, 1000);
		CityBuilder.Instance.BuyNextRestaurant();
		double l_Tacos = GameData.Instance.m_TacosAmount;
		// After the purchase, GetRestaurantCost(0) gives the cost of the next level of the owned
		// restaurant.
		double l_Cost = CityBuilder.Instance.GetRestaurantCost(0);

		Rest(0).m_Controller.m_BlockData.RestaurantIconClick();
		UIRestaurantEditManager.Instance.UpgradeClick();

		Assert.Equal(2, Rest(0).m_RestaurantLevel);
		Assert.Equal(l_Tacos - l_Cost, GameData.Instance.m_TacosAmount);
		Assert.StartsWith("2#", PlayerPrefs.GetString("V2_R0DATA"));
		// The level label in the edit screen ends with the new level.
		Assert.EndsWith("2", UIRestaurantEditManager.Instance.m_RestLevel.text);
		Assert.True(CityBuilder.Instance.GetRestaurantCost(0) > l_Cost);
	}

	[Fact]
	public void AnUpgradeThePlayerCannotAffordChangesNothingAndOffersMoreTacos()
	{
		// Buying the first restaurant for 25 of the 30 tacos leaves 5, which is less than the
		// upgrade costs.
		StartFinishedTutorial(0, 30);
		CityBuilder.Instance.BuyNextRestaurant();

		Rest(0).m_Controller.m_BlockData.RestaurantIconClick();
		UIRestaurantEditManager.Instance.UpgradeClick();
		Run(1);

		Assert.Equal(1, Rest(0).m_RestaurantLevel);
		Assert.Equal(5, GameData.Instance.m_TacosAmount);
		Assert.False(CityBuilder.Instance.TryUpgradeRestaurant(0));
		Assert.True(EngineHost.Find<MoreCoinsPopup>().m_MoreCoinsCanvas.enabled);
	}

	[Fact]
	public void ATacoDropFallsOnTheShownRestaurantAndATapCollectsIt()
	{
		// Exactly 25 tacos buy the first restaurant and leave 0, so any tacos counted later come
		// from the drop.
		StartFinishedTutorial(0, 25);
		CityBuilder.Instance.BuyNextRestaurant();
		UIDisplayController.Instance.DisplayCity(false);
		UIMapManager.Instance.MapButtonPressed(0);
		// Seven seconds give a drop time to fall on the centred restaurant.
		Run(7);

		TacoDrop l_Drop = EngineHost.FindAll<TacoDrop>().FirstOrDefault(d => d.ALIVE);
		Assert.NotNull(l_Drop);
		l_Drop.ClickTaco();

		Assert.False(l_Drop.ALIVE);
		Assert.True(GameData.Instance.m_TacosAmount >= 1);
		Assert.Equal(1, GameData.Instance.m_DropsCollectedThisReset);
	}

	[Fact]
	public void TheMapButtonsSlideTheCityToARestaurantButNotPastTheOneForSale()
	{
		// With three owned restaurants, the restaurant at index 3 is the one for sale.
		StartFinishedTutorial(3);
		UIDisplayController.Instance.DisplayCity(false);
		UICenterOnChild l_Slider = UIMapManager.Instance.m_CityCenterOnChild;

		UIMapManager.Instance.MapButtonPressed(1);
		Run(2);
		Assert.Equal(1, l_Slider.GetGoalIndex());
		Assert.False(l_Slider.IsMovingToLookPosition());
		// Once the slide ends, the bar rests on the point stored for restaurant 1.
		Assert.Equal(l_Slider.m_Points[1], l_Slider.m_Bar.value);
		Assert.True(UIMapManager.Instance.m_ButtonsData[1].m_Highlight.enabled);
		Assert.Equal(1, UIMapManager.Instance.GetCenteredObject());

		// Restaurant 10 lies past the one for sale, so the goal stays at 1.
		UIMapManager.Instance.MapButtonPressed(10);
		Run(2);
		Assert.Equal(1, l_Slider.GetGoalIndex());

		// The city slides to the restaurant for sale, and the map follows the slider.
		UIMapManager.Instance.GoToForSaleRestaurant();
		Run(2);
		Assert.Equal(3, UIMapManager.Instance.GetCenteredObject());
		// The 10th restaurant brings the first piece of the temple's map: its icon shows the gift.
		Assert.Same(SpriteResources.Instance.m_MapIcon_Gift, UIMapManager.Instance.m_ButtonsData[9].m_StatusImage.sprite);
	}

	[Fact]
	public void TappingTheSleepingAvisoShowsTheCityAtASleepingRestaurant()
	{
		// A closed restaurant with empty storage is what subscribes the SleepRest aviso.
		PlayerPrefs.SetString("V2_R0DATA", "1#-1#0#1#5");
		StartFinishedTutorial(1);
		UIDisplayController.Instance.DisplayTaco(false);
		AvisosController.AvisoData l_Aviso = Array.Find(AvisosController.Instance.m_SubscribedAvisos, a => a.m_Occupied && a.m_ID == AvisosController.AvisoID.SleepRest);
		Assert.True(l_Aviso.m_Occupied);

		// An aviso is clicked through the id of its animator.
		AvisosController.Instance.OnClickAviso(l_Aviso.m_RecTAnimID);
		Run(2);

		Assert.True(UIDisplayController.Instance.IsCityDisplayed());
		Assert.Equal(0, UIMapManager.Instance.m_CityCenterOnChild.GetGoalIndex());

		// An aviso that runs out in the last slot frees it, and its animator once.
		AvisosController l_Avisos = AvisosController.Instance;
		// These three avisos fill the remaining slots.
		foreach (AvisosController.AvisoID l_ID in new[] { AvisosController.AvisoID.QuestFinished, AvisosController.AvisoID.OfferNewDawn, AvisosController.AvisoID.FinishedIngredient })
			l_Avisos.TrySubscribeAviso(l_ID);
		Assert.All(l_Avisos.m_SubscribedAvisos, a => Assert.True(a.m_Occupied));	// with the sleeping restaurant's and the recipe's
		Assert.Equal(AvisosController.AvisoID.FinishedIngredient, l_Avisos.m_SubscribedAvisos[4].m_ID);
		// After 23 seconds the FinishedIngredient aviso in slot 4 has run out.
		Run(23);
		Assert.False(l_Avisos.m_SubscribedAvisos[4].m_Occupied);
		// Exactly one animator has gone back to the pool, so it was freed only once.
		Assert.Single(l_Avisos.m_AvailableAnimators);
	}

	[Fact]
	public void TheHudToggleCyclesWhichCountersTheScoreShows()
	{
		StartFinishedTutorial(1);
		ScoreDisplay l_Score = ScoreDisplay.Instance;

		// The first click leaves only the drag rate showing. Run(1) lets the score display refresh
		// its text.
		UIPurpleManager.Instance.PurpleStateClick();
		Run(1);
		Assert.NotEqual(string.Empty, l_Score.m_DragTPS.text);
		Assert.Equal(string.Empty, l_Score.m_CityTPS.text);
		Assert.Equal(string.Empty, l_Score.m_Bank.text);

		// Two more clicks show the city rate and the bank.
		UIPurpleManager.Instance.PurpleStateClick();
		UIPurpleManager.Instance.PurpleStateClick();
		Run(1);
		Assert.NotEqual(string.Empty, l_Score.m_CityTPS.text);
		Assert.NotEqual(string.Empty, l_Score.m_Bank.text);

		// The fourth click hides the drag rate and the bank again.
		UIPurpleManager.Instance.PurpleStateClick();
		Run(1);
		Assert.Equal(string.Empty, l_Score.m_DragTPS.text);
		Assert.Equal(string.Empty, l_Score.m_Bank.text);
	}

	[Fact]
	public void AnOpenRestaurantFillsItsStorageEachTickAndClosesAfterItsOpenTime()
	{
		StartFinishedTutorial(0, 1000);
		CityBuilder.Instance.BuyNextRestaurant();
		// The open time of the restaurant just opened, in ticks.
		int l_OpenTicks = Rest(0).GetRemainingTicks();
		Run(10);
		Assert.InRange(Rest(0).m_TacoStorage, 9, 11);
		Assert.True(Rest(0).m_IsAwake);

		EngineHost.FrameStep = 0.5f;
		// The restaurant runs on until its open time is spent.
		Run(l_OpenTicks);

		Assert.False(Rest(0).m_IsAwake);
		// Storage ends at one taco for each tick of open time, which includes the roughly 10 tacos
		// counted earlier.
		Assert.Equal(l_OpenTicks, Rest(0).m_TacoStorage);
		string[] l_Saved = PlayerPrefs.GetString("V2_R0DATA").Split('#');
		Assert.Equal("-1", l_Saved[1]);
		Assert.Equal(l_OpenTicks.ToString(), l_Saved[2]);
		Assert.Contains(AvisosController.Instance.m_SubscribedAvisos, a => a.m_Occupied && a.m_ID == AvisosController.AvisoID.SleepRest);
	}

	[Fact]
	public void AnOpenRestaurantKeepsProducingWhileThePlayerIsAway()
	{
		StartFinishedTutorial(0, 1000);
		CityBuilder.Instance.BuyNextRestaurant();
		int l_OpenTicks = Rest(0).GetRemainingTicks();
		// Pausing and then quitting saves the session, including V2_LastSavedTick.
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();

		// A checkout time 100 seconds in the past makes the restart count about 100 ticks spent
		// away.
		PlayerPrefs.SetString("V2_CheckoutTime", DateTime.Now.AddSeconds(-100).ToString("o", CultureInfo.InvariantCulture));
		int l_Tick = PlayerPrefs.GetInt("V2_LastSavedTick");		// more coins in two slots: the first ends while away, the second later
		// The last field is the tick at which the slot ends: 50 ticks ends while away, and 500
		// ticks outlasts the time away.
		PlayerPrefs.SetString("V2_R0SLOT0", "1#2#1#8#1.00#1#" + (l_Tick + 50));
		PlayerPrefs.SetString("V2_R0SLOT1", "1#2#1#8#1.00#1#" + (l_Tick + 500));
		Start(3);

		Restaurant l_Rest = Rest(0);
		Assert.Equal(SlotStatus.Inactive, l_Rest.m_BonusSlots[0].m_UseStatus);
		Assert.Equal(SlotStatus.Active, l_Rest.m_BonusSlots[1].m_UseStatus);
		Assert.True(l_Rest.m_IsAwake);
		// The open time drops by the roughly 100 ticks spent away.
		Assert.InRange(l_Rest.GetRemainingTicks(), l_OpenTicks - 105, l_OpenTicks - 95);
		Assert.InRange(l_Rest.m_OfflineProduction, 24, 26);	// 100 ticks x 1 taco a tick x happiness 5 x 5%
		Assert.True(l_Rest.m_TacoStorage >= l_Rest.m_OfflineProduction);
		Run(5);
		Assert.Equal(SlotStatus.Active, l_Rest.m_BonusSlots[1].m_UseStatus);
		// Slot 1 ends 500 ticks after the save. About 100 ticks away plus 5 more seconds leave
		// about 395.
		Assert.InRange(l_Rest.m_RemainingTicksPerSlot[1], 390, 400);
	}

	[Fact]
	public void APinataChefPrizeLevelsUpAChefAndAHappinessDropCheersItsRestaurant()
	{
		// Two pinatas are in stock, and the chef levels of the three restaurants are 1, 1 and 3.
		PlayerPrefs.SetInt("V2_PinatasInStock", 2);
		PlayerPrefs.SetString("V2_R0DATA", "1#-1#0#1#2");
		PlayerPrefs.SetString("V2_R1DATA", "1#-1#0#1#2");
		PlayerPrefs.SetString("V2_R2DATA", "1#-1#0#3#4");
		StartFinishedTutorial(3);
		int[] l_ChefWhenAllowed = { 0, 0, 0, 0, 1, 1000000 };	// a chef level whenever the city may still have one
		PinataManager.Instance.m_NormalPrizeProbs = l_ChefWhenAllowed;
		// Three clicks, 2.5 seconds apart, break the pinata, and accepting takes the prize.
		Action l_BreakPinata = () =>
		{
			for (int i = 0; i < 3; i++)
			{
				PinataManager.Instance.PinataClick(false);
				Run(2.5f);
			}
			Run(3);
			PinataManager.Instance.AcceptButtonClick();
		};

		l_BreakPinata();
		// One chef level is added, bringing the count to 6.
		Assert.Equal(6, CityBuilder.Instance.GetLeveledChefs());
		int[] l_Before = { 1, 1, 3 };
		// Finds the restaurant whose chef level rose above its seeded value.
		Restaurant l_Chef = Enumerable.Range(0, 3).Select(Rest).First(r => r.ChefLevel > l_Before[r.m_ID]);
		// After a chef level-up, happiness becomes the chef level plus 1.
		Assert.Equal(l_Chef.ChefLevel + 1, l_Chef.CurHappiness);
		Assert.EndsWith("#" + l_Chef.ChefLevel + "#" + l_Chef.CurHappiness, PlayerPrefs.GetString("V2_R" + l_Chef.m_ID + "DATA"));

		TacoDropManager.Instance.DropHappiness(l_Chef.m_ID);
		Run(1.5f);
		EngineHost.FindAll<TacoDrop>().First(d => d.ALIVE).ClickTaco();
		// Collecting the happiness drop adds one more point of happiness.
		Assert.Equal(l_Chef.ChefLevel + 2, l_Chef.CurHappiness);

		// Three restaurants hold at most 2 x 3 chef levels between them: the next pinata pays no chef.
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationQuit();
		RestartAfter(0);
		// The probabilities are set again on the PinataManager of the new session.
		PinataManager.Instance.m_NormalPrizeProbs = l_ChefWhenAllowed;
		l_BreakPinata();
		// The second pinata is used up, but the chef count stays at 6.
		Assert.Equal(0, PlayerPrefs.GetInt("V2_PinatasInStock"));
		Assert.Equal(6, CityBuilder.Instance.GetLeveledChefs());
	}

	// The crowd in front of an open restaurant says the phrases of its state.
	[Fact]
	public void TheCrowdOfAnOpenRestaurantSpeaksItsPhrases()
	{
		StartFinishedTutorial(0, 100);
		CityBuilder.Instance.BuyNextRestaurant();
		UIDisplayController.Instance.DisplayCity(false);
		Run(30);
		// At least one crowd shows a phrase that is not one of the strings beginning with "#" or
		// "E:".
		Assert.Contains(EngineHost.FindAll<CrowdInstantiator>(), c => !string.IsNullOrEmpty(c.messageToDisplay) && !c.messageToDisplay.StartsWith("#") && !c.messageToDisplay.StartsWith("E:"));
	}

	// A restaurant's sky follows its day, morning when it opens and night once it closes.
	[Fact]
	public void ARestaurantsSkyTurnsFromMorningToNight()
	{
		StartFinishedTutorial(0, 100);
		CityBuilder.Instance.BuyNextRestaurant();
		Run(2);
		SkyController l_Sky = CityBuilder.Instance.m_RestaurantRefs[0].m_Controller.m_SkyController;
		SpriteResources.LandscapeTransition[] l_Day = SpriteResources.Instance.m_LandscapResources[0].m_LSTransitions;
		// Two seconds after opening, the sky shows the EARLY sprite of landscape 0.
		Assert.Same(l_Day[(int)LandscapeState.EARLY].m_Sky, l_Sky.m_SkySpriteBase.sprite);
		GameObject l_Block = CityBuilder.Instance.m_RestaurantRefs[0].m_Controller.gameObject;	// hidden and shown again, as the map's blocks are
		l_Block.SetActive(false);
		l_Block.SetActive(true);
		// After 250 more seconds, the restaurant's day has reached the NIGHT sky.
		Run(250);
		Assert.Same(l_Day[(int)LandscapeState.NIGHT].m_Sky, l_Sky.m_SkySpriteBase.sprite);
	}
}

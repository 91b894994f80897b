using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The items: inventory, recipes, pinatas and their refill, quests.
public class ItemTests : GameTest
{
	// Opens the edit overlay of the first restaurant as its city block's icon does.
	static void OpenRestaurantEdit()
	{
		// This is the same click the icon gives, on the block of restaurant 0.
		EngineHost.FindAll<BlockData>().First(b => b.m_RestaurantID == 0).RestaurantIconClick();
		Run(1);
	}

	// Breaks the normal (or super) pinata with the player's taps and returns the chili the prize popup shows.
	static int BreakThePinata(bool _super = false)
	{
		PinataManager.Instance.m_NormalPrizeProbs = new[] { 0, 0, 0, 1, 0, 0 };  // the scene's prize tables, chili only
		PinataManager.Instance.m_SpecialPrizeProbs = new[] { 0, 0, 0, 1, 0, 0 };
		// Three taps break it.
		for (int i = 0; i < 3; i++)
			PinataManager.Instance.PinataClick(_super);
		// Four seconds let the prize popup open.
		Run(4);
		Assert.True(PinataManager.Instance.m_Popup.m_PinataCanvas.enabled);
		// The prize is the number at the end of the popup's text; the parse throws if there is
		// none.
		return int.Parse(Regex.Match(PinataManager.Instance.m_Popup.m_DynamicPrizeText.text, @"\d+$").Value);
	}

	[Fact]
	public void BoughtIngredientGoesIntoAnUnlockedSlotAndRaisesTheSalsaBonus()
	{
		// 12 chili: 5 unlock the slot, leaving 7, and 5 buy the cilantro, leaving 2.
		PlayerPrefs.SetInt("V2_PremiumCoins", 12);
		StartFinishedTutorial(1, 0);
		Restaurant l_Rest = CityBuilder.Instance.m_RestaurantRefs[0];
		EngineHost.FindAll<BlockData>().First(b => b.m_RestaurantID == 0).WakeUP();
		double l_Bonus = l_Rest.GetSalsaBonus();
		OpenRestaurantEdit();

		UIRestaurantEditManager.Instance.SlotClick(0);      // locked: unlocked for 5 chili
		Assert.True(l_Rest.m_BonusSlots[0].m_IsUnlocked);
		Assert.Equal(7, GameData.Instance.m_PremiumCoinAmout);
		UIRestaurantEditManager.Instance.SlotClick(0);      // empty: the inventory opens on the ingredients
		Run(1);
		Assert.True(UIInventoryManager.Instance.m_StaticCanvas.enabled);

		UIInventoryManager.Instance.ItemClick(0);           // cilantro, 5 chili
		UIInventoryManager.Instance.PurchaseClick();
		Assert.Equal(2, GameData.Instance.m_PremiumCoinAmout);
		// Field 0 of the ingredient stock counts cilantro.
		Assert.Equal("1", PlayerPrefs.GetString("V2_InventoryIngredients").Split('#')[0]);
		UIInventoryManager.Instance.UseCLick();
		Run(1);

		Assert.Equal(TacoBase.SlotType.Ingredient, l_Rest.m_BonusSlots[0].m_CurType);
		// Using it takes it out of the stock.
		Assert.Equal("0", PlayerPrefs.GetString("V2_InventoryIngredients").Split('#')[0]);
		Assert.Equal(1, GameData.Instance.m_IngrUsedThisReset);
		// The slot's save leaves "0" once it holds the ingredient.
		Assert.NotEqual("0", PlayerPrefs.GetString("V2_R0SLOT0"));
		Assert.True(l_Rest.GetSalsaBonus() > l_Bonus);
		Assert.True(UIRestaurantEditManager.Instance.m_OverlayCanvas.enabled);
	}

	[Fact]
	public void SlotsAndIngredientsThePlayerCannotPayAreRefused()
	{
		// 5 chili: enough for slot 0 only.
		PlayerPrefs.SetInt("V2_PremiumCoins", 5);
		StartFinishedTutorial(1, 0);
		Restaurant l_Rest = CityBuilder.Instance.m_RestaurantRefs[0];
		OpenRestaurantEdit();

		UIRestaurantEditManager.Instance.SlotClick(1);      // 15 chili: refused, the more-coins popup shows
		Assert.False(l_Rest.m_BonusSlots[1].m_IsUnlocked);
		Assert.True(PopUpManager.Instance.IsPopupActive());
		Assert.Equal(5, GameData.Instance.m_PremiumCoinAmout);

		UIRestaurantEditManager.Instance.SlotClick(0);      // 5 chili: the last coins
		UIRestaurantEditManager.Instance.SlotClick(0);
		Run(1);
		UIInventoryManager.Instance.ItemClick(0);
		UIInventoryManager.Instance.PurchaseClick();        // no chili left for the cilantro
		UIInventoryManager.Instance.UseCLick();             // and none in stock to use
		Assert.Equal(0, GameData.Instance.m_PremiumCoinAmout);
		Assert.Equal(0, Inventory.Instance.GetIngredientAmount(0));
		// Nothing bought, so nothing used, and the slot stays free.
		Assert.False(l_Rest.IsSlotBusy(0));
	}

	[Fact]
	public void RelicIsBoughtWithMedalsAndTakesTheSlot()
	{
		// 12 medals less the relic's 10 leave 2; the 5 chili unlock the slot.
		PlayerPrefs.SetInt("V2_Medals", 12);
		PlayerPrefs.SetInt("V2_PremiumCoins", 5);
		StartFinishedTutorial(1, 0);
		Restaurant l_Rest = CityBuilder.Instance.m_RestaurantRefs[0];
		OpenRestaurantEdit();
		UIRestaurantEditManager.Instance.SlotClick(0);
		UIRestaurantEditManager.Instance.SlotClick(0);
		Run(1);

		UIInventoryManager.Instance.SetUpPermissionLevel(3);  // the relics tab
		UIInventoryManager.Instance.ItemClick(0);
		UIInventoryManager.Instance.PurchaseClick();
		Assert.Equal(2, GameData.Instance.m_MedalsAmount);
		Assert.True(Inventory.Instance.IsRelicAvailable(0));
		UIInventoryManager.Instance.UseCLick();
		Run(1);

		Assert.Equal(TacoBase.SlotType.Relic, l_Rest.m_BonusSlots[0].m_CurType);
		Assert.Equal(2, PlayerPrefs.GetInt("V2_Medals"));
		Assert.StartsWith("2", PlayerPrefs.GetString("V2_InventoryRelics"));
	}

	[Fact]
	public void RecipeLevelsUpForTacosAndSwipesMakeMore()
	{
		// 100 tacos: enough for both levels but not the third.
		StartFinishedTutorial(1, 100);
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Carne);      // the recipes button, as the BuyCarne aviso presses it
		UICarneManager.Instance.UpdateCarneIcons();
		Run(1);

		UICarneManager.Instance.m_ButtonsData[1].Upgrade();  // the second recipe: the first one is free
		Run(1);
		Assert.Equal(1, CarneManager.Instance.GetCarneLevel(1));
		Assert.Contains("92", UICarneManager.Instance.m_ButtonsData[1].m_Content_Btn.text);
		UICarneManager.Instance.m_ButtonsData[1].Upgrade();  // level 2 for 92 tacos
		Run(1);
		Assert.Equal(2, CarneManager.Instance.GetCarneLevel(1));
		// 100 less the 92 leaves 8, so the first level cost nothing.
		Assert.Equal(8, GameData.Instance.m_TacosAmount, 3);
		// The recipe levels in order: first 1, second 2, third 0.
		Assert.StartsWith("1#2#0", PlayerPrefs.GetString("V2_TacoLevel"));

		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);
		Run(1);
		Swipe();                                            // 1 (first recipe) + 2 x 3 (second)
		// 8 plus the swipe's 7.
		Assert.Equal(15, GameData.Instance.m_TacosAmount, 3);

		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Carne);
		UICarneManager.Instance.UpdateCarneIcons();
		Run(1);
		UICarneManager.Instance.m_ButtonsData[1].Upgrade();  // 106 tacos: refused
		Assert.Equal(2, CarneManager.Instance.GetCarneLevel(1));
		Assert.True(PopUpManager.Instance.IsPopupActive());
	}

	[Fact]
	public void BrokenPinataPaysItsPrizeButNoDoubleWithoutChili()
	{
		PlayerPrefs.SetInt("V2_PinatasInStock", 1);
		StartFinishedTutorial(1, 0);
		int l_Prize = BreakThePinata();
		Assert.Equal(0, PlayerPrefs.GetInt("V2_PinatasInStock"));

		PinataManager.Instance.PremiumButtonClick();         // 5 chili to double: refused
		Assert.Equal(0, GameData.Instance.m_PremiumCoinAmout);
		PinataManager.Instance.AcceptButtonClick();
		Run(1);

		Assert.Equal(l_Prize, GameData.Instance.m_PremiumCoinAmout);
		Assert.Equal(l_Prize, PlayerPrefs.GetInt("V2_PremiumCoins"));
		Assert.False(PinataManager.Instance.m_Popup.m_PinataCanvas.enabled);
	}

	[Fact]
	public void PinataPrizeIsDoubledForChiliOrForAVideo()
	{
		PlayerPrefs.SetInt("V2_PinatasInStock", 1);
		PlayerPrefs.SetInt("V2_MultiPinataPending", 1);     // a second pinata on its way
		// 5 chili, all spent on the double: 5 − 5 + 2 × prize.
		PlayerPrefs.SetInt("V2_PremiumCoins", 5);
		StartFinishedTutorial(1, 0);

		int l_Prize = BreakThePinata();
		PinataManager.Instance.PremiumButtonClick();
		Run(1);
		Assert.Equal(2 * l_Prize, GameData.Instance.m_PremiumCoinAmout);

		int l_Second = BreakThePinata();
		PinataManager.Instance.FreeButtonClick();            // the rewarded video plays, then its success popup
		Run(1);
		// The video's double is paid only when its success popup's OK is pressed.
		Assert.Equal(2 * l_Prize, GameData.Instance.m_PremiumCoinAmout);
		EngineHost.Find<SuccessPopup>().OKButtonClick();
		Run(1);
		// The chili double and the video double together.
		Assert.Equal(2 * l_Prize + 2 * l_Second, PlayerPrefs.GetInt("V2_PremiumCoins"));
	}

	[Fact]
	public void PinataRefillsOverTimeAndTheWaitIsSaved()
	{
		PlayerPrefs.SetFloat("V2_TimeToPinata", 295);       // 300 s a pinata
		StartFinishedTutorial(1, 0);
		Assert.False(PinataManager.Instance.IsPinataReady());
		EngineHost.SendApplicationPause(true);
		// About 297: the 295 saved plus the start's two seconds, written on pause.
		Assert.InRange(PlayerPrefs.GetFloat("V2_TimeToPinata"), 296, 299);
		EngineHost.SendApplicationPause(false);

		Run(5);
		// Five more seconds pass 300, so a pinata is ready.
		Assert.True(PinataManager.Instance.IsPinataReady());
		Assert.True(PinataManager.Instance.m_NormalPinataButton.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("V2_PinatasInStock"));
		Assert.Equal(300, PlayerPrefs.GetFloat("V2_TimeToPinata"));
	}

	// A returning player's quest in progress (the six first, forced quests done).
	static void SaveQuest(QuestManager.QuestType _type, int _needed, int _iteration)
	{
		PlayerPrefs.SetInt("V2_QuestStatus", (int)QuestManager.QuestStatus.InProgress);
		PlayerPrefs.SetInt("V2_QuestType", (int)_type);
		PlayerPrefs.SetInt("V2_QuestAmountNeeded", _needed);
		PlayerPrefs.SetInt("V2_QuestIteration", _iteration);
		// Progress 6: past the six forced quests.
		PlayerPrefs.SetInt("V2_QuestProgress", 6);
	}

	// The player opens the quest overlay and taps the oven until it animates; the animation then finishes.
	static void FireTheOven()
	{
		UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Missions);
		QuestManager.Instance.QuestButtonClick();
		Run(1);
		// Fifteen taps are enough for the oven to start animating.
		for (int i = 0; i < 15; i++)
			QuestManager.Instance.CompleteButtonClick();
		Assert.Equal(QuestManager.QuestStatus.Animating, QuestManager.Instance.m_CurStatus);
		// Three seconds let the animation finish and pay.
		Run(3);
	}

	[Fact]
	public void QuestDoneBySwipesPaysChiliAtTheOvenAndSkippingCostsChili()
	{
		SaveQuest(QuestManager.QuestType.DragTaco, 3, 0);
		// 4 chili, one short of the 5 a skip costs.
		PlayerPrefs.SetInt("V2_PremiumCoins", 4);
		StartFinishedTutorial(1, 0);

		QuestManager.Instance.RefreshQuestClick();           // the skip costs 5 chili: refused
		Assert.Equal(4, GameData.Instance.m_PremiumCoinAmout);
		Assert.Equal(QuestManager.QuestStatus.InProgress, QuestManager.Instance.m_CurStatus);
		// Closes the popup the refused skip opened.
		EngineHost.Find<MoreCoinsPopup>().CancelButtonClick();
		Run(1);
		// Three swipes meet the 3 the quest needs.
		Swipe(3);
		Assert.Equal((int)QuestManager.QuestStatus.Complete, PlayerPrefs.GetInt("V2_QuestStatus"));

		FireTheOven();                                       // pays 5 chili, then the next quest
		// 4 plus the 5 the oven paid.
		Assert.Equal(9, PlayerPrefs.GetInt("V2_PremiumCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("V2_QuestIteration"));
		Assert.Equal((int)QuestManager.QuestStatus.InProgress, PlayerPrefs.GetInt("V2_QuestStatus"));

		QuestManager.Instance.RefreshQuestClick();           // skipped for 5 chili
		// 9 less the 5 the skip costs.
		Assert.Equal(4, PlayerPrefs.GetInt("V2_PremiumCoins"));
		// A skipped quest counts as complete.
		Assert.Equal(QuestManager.QuestStatus.Complete, QuestManager.Instance.m_CurStatus);
	}

	[Fact]
	public void ThirdQuestGivesTheSuperPinata()
	{
		// Iteration 2 is the third quest, and it needs a single swipe.
		SaveQuest(QuestManager.QuestType.DragTaco, 1, 2);
		StartFinishedTutorial(2, 0);
		Swipe(1);
		FireTheOven();                                       // the oven shows the super pinata, the overlay closes
		Run(2);
		Assert.True(PinataManager.Instance.m_SpecialPinataButton.enabled);
		// The third quest pays no chili.
		Assert.Equal(0, GameData.Instance.m_PremiumCoinAmout);

		PinataManager.Instance.m_SpecialPrizeProbs = new[] { 0, 0, 0, 0, 0, 1 };  // the chef prize
		for (int i = 0; i < 3; i++)
			PinataManager.Instance.PinataClick(true);
		Run(4);
		PinataManager.Instance.AcceptButtonClick();
		Run(1);

		Assert.Equal(4, CityBuilder.Instance.GetLeveledChefs());   // two chefs at 1, one up the prize's 2 levels
		Assert.Equal(0, PlayerPrefs.GetInt("V2_QuestIteration"));    // a new round of quests
		Assert.Equal((int)QuestManager.QuestStatus.InProgress, PlayerPrefs.GetInt("V2_QuestStatus"));
	}
}

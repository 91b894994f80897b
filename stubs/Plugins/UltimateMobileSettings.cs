// Stand-in for Stan's Assets Ultimate Mobile (UltimateMobileSettings, a settings asset in the real plug-in):
// the list of the store's in-app products. Ids are the game's TacoBase.PremiumItemType names
// (PremiumStoreManager.LoadItemPrices matches them to its items); prices are plain US prices.
using System.Collections.Generic;

public class UltimateMobileSettings
{
	private static UltimateMobileSettings _instance = new UltimateMobileSettings();
	public static UltimateMobileSettings Instance { get { return _instance; } }

	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>
	{
		new UM_InAppProduct("WelcomePack", "0.99"),
		new UM_InAppProduct("BasicPack", "1.99"),
		new UM_InAppProduct("TacoCloner", "4.99"),
		new UM_InAppProduct("ChiliCoin0", "1.99"),
		new UM_InAppProduct("ChiliCoin1", "4.99"),
		new UM_InAppProduct("ChiliCoin2", "9.99"),
		new UM_InAppProduct("ChiliCoin3", "19.99"),
		new UM_InAppProduct("TacoTap", "1.99"),
		new UM_InAppProduct("TacoTap2", "2.99"),
		new UM_InAppProduct("TacoTap3", "3.99"),
		new UM_InAppProduct("AutoTap", "4.99"),
		new UM_InAppProduct("ChiliCoinCloner", "9.99"),
		new UM_InAppProduct("TalismanSuerte", "4.99"),
		new UM_InAppProduct("TalismanSeed", "4.99"),
		new UM_InAppProduct("TalismanPinata", "4.99"),
	};
}

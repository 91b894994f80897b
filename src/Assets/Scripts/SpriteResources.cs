/*
 * Holds the sprites and colors assigned in the scene and shared across the game. The static
 * Instance points to whichever object ran Awake last. Nothing is loaded or checked here: callers
 * index the arrays directly. Each index scheme (restaurant id, landscape type and state, enum
 * values) must therefore match how the arrays were filled in the scene.
 */
using UnityEngine;

// The game's shared art. The arrays are sized and filled by the scene.
public class SpriteResources : MonoBehaviour
{
	/// <summary>
	/// One sky sprite and one city sprite for a single landscape state.
	/// </summary>
	[System.Serializable]
	public class LandscapeTransition
	{
		public Sprite m_Sky;
		public Sprite m_City;
	}

	// one per LandscapeType; its transitions by LandscapeState
	[System.Serializable]
	public class LandscapeResource
	{
		/// <summary>
		/// Indexed by LandscapeState value. A state past the end of the array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public LandscapeTransition[] m_LSTransitions;
	}

	private static SpriteResources _instance;
	public static SpriteResources Instance
	{
		get { return _instance; }
	}

	// restaurants (by restaurant id)
	public Sprite[] m_SpriteRestaurants;
	public Sprite[] m_ForSaleRestaurants;
	public Sprite[] m_PrestigeRestaurants;
	public Sprite[] m_RelicRestaurants;
	public Sprite[] m_RestaurantIcons;
	public Sprite[] m_RestChefs;
	/// <summary>
	/// Single sprites for the legacy restaurant, kept outside the per-id arrays above.
	/// </summary>
	public Sprite m_LegacyRestaurantNormal;
	public Sprite m_LegacyRestaurantForSale;
	public Sprite m_LegacyRestaurantPrestige;
	public Sprite m_LegacyRestaurantIcon;

	// city
	public LandscapeResource[] m_LandscapResources;
	/// <summary>
	/// Sky colors, kept apart from the sky sprites.
	/// </summary>
	public Color[] m_SkyTints;
	public Sprite m_MapIcon_Gift;
	public Sprite m_MapIcon_OnSale;
	public Sprite m_MapIcon_OnSale_Gift;
	public Sprite m_MapIcon_Sleep;
	public Sprite[] m_TacoDrop;
	public Sprite[] m_Carnes;
	public Sprite[] m_BarbacoatlSprites;

	// UI
	public Sprite[] m_ButtonColors;
	public Sprite[] m_PopupHolders;
	public Sprite[] m_InfoHolders;
	public Sprite[] m_Numbers;
	public Sprite[] m_NumberNames;
	public Sprite[] m_Arrows;
	public Sprite[] m_AvisosSprites;
	public Sprite[] m_WelcomeLabels;
	public Sprite[] m_LoyaltyIcons;
	public Sprite[] m_AchievementLevelsBig;
	public Sprite m_CrispEmpty;
	public Sprite m_MaxUpgradeButton;

	// events
	public Sprite[] m_EventIcons;
	public Sprite[] m_EventLabels;
	public Sprite[] m_AlternativeEventIcons;
	public Sprite[] m_TacoTapperSprites;
	public Sprite[] m_IngredientRedux;

	// pinatas
	public Sprite[] m_PinataSprites;
	public Sprite[] m_NPinataLabels;
	public Sprite[] m_NPinataPrizes;
	public Sprite[] m_SPinataLabels;
	public Sprite[] m_SPinataPrizes;
	public Sprite[] m_BoostLabels;
	public Sprite[] m_BoostPrizes;
	public Sprite[] m_IngredientSprites;

	// store and inventory
	public Sprite[] m_StoreLabels;
	public Sprite[] m_BoostStoreIcons;
	public Sprite[] m_PremiumConsIcons;
	public Sprite[] m_PremiumPermIcons;
	public Sprite[] m_PremiumItems;
	public Sprite[] m_PrestigeIcons;
	public Sprite[] m_InventoryBGs;
	public Sprite[] m_RelicIcons;
	public Sprite[] m_SalsaIcons;

	void Awake()
	{
		// Instance stays null until this runs, so another script's Awake may read null, depending
		// on script execution order.
		_instance = this;
	}
}

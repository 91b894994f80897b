/*
 * Base class that gives its subclasses shared enums and text helpers. The helpers build
 * TextMeshPro rich-text tags for inline sprites and colors, shorten large numbers, format second
 * counts, draw weighted random indexes, bucket values for analytics and count days since install.
 * They keep no state of their own and read only the static read-only tables for scale suffixes and
 * colors.
 */
using System;
using UnityEngine;

public class TacoBase : MonoBehaviour
{
	#region -- Enums --

	// TextMeshPro inline sprites: each value is the name of a sprite of the game's sprite asset
	public enum InlineGraphID
	{
		TACO = 0,
		TPSTACO,
		SUNTACO,
		CHILICOIN,
		MEDAL,
		SEED,
		/// <summary>
		/// PLANET_SEED and PLANETSEED are separate values, so each needs its own sprite name.
		/// </summary>
		PLANET_SEED,
		PLANETSEED,
		PLANETSEED_ACTIVE,
		PLANETSEED_EMPTY,
		PLANETSEED_TALISMAN,
		CRYSTAL,
		HAPPY_1,
		HAPPY_2,
		HAPPY_3,
		LEVEL,
		LEVELUP,
		RESTAURANT,
		RECIPE,
		PRESTIGE,
		RITUAL,
		EARNINGS,
		COLLECT,
		COUNTDOWN,
		OPENTIME,
		FIESTA,
		LUCKY,
		PINATA_1,
		PINATA_2,
		SALSABONUS,
		SUNBONUS,
		SWIPE,
		TACODROP,
		TAPPER_1,
		TAPPER_2,
		TAPPER_3,
		TAPPER_4
	}

	public enum ErrorType
	{
		Ignore = 0,
		NoVideosAvailable,
		CancelVideoAd,
		SuccessVideoAdPinata,
		SuccessVideoAdEvent,
		CancelPurchase,
		PurchaseError,
		SuccessPurchase,
		RestoreSuccess,
		RestoreFail,
		GameSaveSuccess,
		GameSaveFail,
		GameSaveNFound,
		GameLoadFail
	}

	// 0 = no event; 1..12 index (minus 1) SpriteResources.m_EventIcons/m_EventLabels and MuchaSuertePopup.m_EventNames;
	// EventManager.m_PositiveIdxs = {1,2,3,4,5,11,12}, m_NegativeIdxs = {6..10}
	public enum TacoEventType
	{
		NONE = 0,
		MUCHOTACO,
		CHILI_COINS,
		FIESTA,
		GOURMET,
		RAINING_TACOS,
		ECLIPSE,
		BANDIDO_1,
		ACCIDENTE,
		TACO_TAXES,
		BANDIDO_2,
		TACOTAPPER,
		MULTIPINATAS
	}

	// names are the analytics parameter keys (.ToString())
	public enum AnalyticParam
	{
		TYPE = 0,
		AMOUNT,
		REST_ID,
		CARNE_ID,
		EVENT_TYPE,
		PINATA_TYPE,
		REWARD_TYPE,
		IAP_TYPE,
		IAP_AMOUNT,
		TIER_SUM,
		GAME_TIME,
		REAL_TIME,
		RESETS
	}

	// index of PremiumStoreManager.m_PremiumItems and SpriteResources.m_PremiumItems; names are the store product ids
	public enum PremiumItemType
	{
		WelcomePack = 0,
		BasicPack,
		ChiliCoin0,
		ChiliCoin1,
		ChiliCoin2,
		ChiliCoin3,
		TacoCloner,
		TacoTap,
		TacoTap2,
		TacoTap3,
		AutoTap,
		ChiliCoinCloner,
		TalismanPinata,
		TalismanSuerte,
		TalismanSeed
	}

	// global clip index over AudioManager.m_SFXClips (the groups' clips one after another, in SFXGroups order):
	// group RestaurantLevelUp holds clip 0, group Specific holds clips 1..20
	public enum SFXID
	{
		/// <summary>
		/// The numbers double as indexes: each value is its clip's position, so inserting a name
		/// shifts every later clip.
		/// </summary>
		RestaurantLevelUpFX0 = 0,
		PositiveEvent0,
		Earnings0,
		AchievementBanner0,
		ItemPrize0,
		ItemPenalty0,
		PremiumPurchase0,
		RelicPurchase0,
		JarronBreak0,
		BarrelHit0,
		BarrelExplode0,
		PinataHit0,
		PinataBreak0,
		ResetIntro0,
		ResetTap0,
		ResetLevel1,
		ResetLevel2,
		ResetLevel3,
		ResetLevel4,
		ResetLevel5,
		ResetOutro0
	}

	public enum CoinType
	{
		Tacos = 0,
		Chilicoins,
		MiniPremiumStore
	}

	public enum SpecialFX
	{
		BUY_RESTAURANT = 0,
		LEVELUP_RESTAURANT,
		LEVELUP_UI_RESTAURANT,
		LEVELDOWN_RESTAURANT,
		WAKEUP_RESTAURANT,
		LEVELUP_CHEF,
		GOURMET,
		RAINING_TACOS,
		CARNAVAL,
		MUCHO_TACO,
		MUCHO_TIP,
		PRESTIGE,
		PINATA_TIME,
		TACO_TAPPER,
		AUTO_TAPPER,
		LUCKY_HAPPY,
		LUCKY_TACODROP,
		LUCKY_CHILIDROP
	}

	public enum FiestaType
	{
		Fiesta1 = 0,
		Fiesta2,
		Fiesta3,
		Fiesta4,
		Fiesta1D,
		Fiesta2D,
		Fiesta3D
	}

	// map1..map3 = map index for CityGift.DisplayMap
	public enum GiftType
	{
		map1 = 0,
		map2,
		map3,
		none
	}

	public enum MapIconStatus
	{
		UNKNOWN = 0,
		FORSALE,
		SLEEP,
		AWAKE
	}

	public enum SergeColor
	{
		/// <summary>
		/// Each value indexes m_SergeHex, so the enum and the table must stay aligned: nine values,
		/// nine hex codes.
		/// </summary>
		WHITE = 0,
		CREAM,
		YELLOW,
		MUSTARD,
		GREENPASTEL,
		BLUESKY,
		PINK,
		REDPASTEL,
		SILVER
	}

	public enum NorberiaColor
	{
		/// <summary>
		/// Seven values match the seven entries of m_NorberiaHex. MUSTARD and SILVER are absent, so
		/// a shared name such as GREENPASTEL has a different number here (3) than in SergeColor
		/// (4).
		/// </summary>
		WHITE = 0,
		CREAM,
		YELLOW,
		GREENPASTEL,
		BLUESKY,
		PINK,
		RED
	}

	// 0..29: the level achievement of restaurant m_ID (Restaurant casts its m_ID)
	public enum AchievementType
	{
		RESTAURANT_0 = 0, RESTAURANT_1, RESTAURANT_2, RESTAURANT_3, RESTAURANT_4, RESTAURANT_5, RESTAURANT_6, RESTAURANT_7, RESTAURANT_8, RESTAURANT_9,
		RESTAURANT_10, RESTAURANT_11, RESTAURANT_12, RESTAURANT_13, RESTAURANT_14, RESTAURANT_15, RESTAURANT_16, RESTAURANT_17, RESTAURANT_18, RESTAURANT_19,
		RESTAURANT_20, RESTAURANT_21, RESTAURANT_22, RESTAURANT_23, RESTAURANT_24, RESTAURANT_25, RESTAURANT_26, RESTAURANT_27, RESTAURANT_28, RESTAURANT_29,
		/// <summary>
		/// Starts at 30, right after the per-restaurant range.
		/// </summary>
		DRAG_TORTILLA_FAST,
		COLLECT_TACODROPS,
		COMPLETE_QUESTS,
		OPEN_PINATAS,
		ACTIVATE_LUCKY_CHANCE,
		ACTIVATE_FIESTA_ECLIPSE,
		ALL_CHEFS_MAX_LEVEL,
		ALL_RECIPES_LEVELUP,
		ALL_SALSA_SLOTS_GET,
		ALL_PRESTIGE_GET,
		MAKE_SEEDS_AT_ONCE,
		MAKE_TOTAL_SEEDS,
		NO_INGREDIENTS,
		LAST_RECIPE_LESS_TACOS,
		LAST_RECIPE_NO_RESTAURANT,
		DUPLICATE_CHILICOIN_WITH_CHILICOIN,
		AVOCADO_TOMATO_LIME,
		CILANTRO_ONION_LEMON,
		TOMATILLO_GARLIC_JALAPENO,
		TOMATO_ONION_SERRANO,
		OPEN_CREDITS
	}

	public enum UnitType
	{
		NONE = 0,
		SECONDS
	}

	public enum GSLeaderBoardType
	{
		LB_SWIPES = 0,
		LB_NORMAL_PINATA,
		LB_SUPER_PINATA,
		LB_QUESTS
	}

	// index of BarbacoatlAnimController.m_Animations; EventManager picks PARTY2..CHAIR3 and NOPARTY1..NOPARTY3 at random
	public enum BAnimID
	{
		PARTY2 = 0,
		CHAIR3,
		NOPARTY1,
		NOPARTY2,
		NOPARTY3
	}

	public enum SpendType
	{
		Other = 0,
		BuyRestaurant,
		UpgradeRestaurant,
		BuyCarne
	}

	// saved as int in Restaurant.BonusSlot
	public enum SlotType
	{
		None = 0,
		Ingredient,
		Relic
	}

	public enum GSAchvType
	{
		QUICK_DRAW = 0,
		BATTER_UP,
		CANT_TOUCH_THIS,
		LOOK_MA_NO_HANDS,
		WE_HAVE_LIFT_OFF,
		IM_BONAFIDE,
		ANTI_CAPITALISM,
		GUACAMOLE,
		THE_GREEN_ONE
	}

	#endregion

	/// <summary>
	/// One suffix per power of 1000: index 0 for values under a thousand, 1 for thousands, and so
	/// on up to 16. To4DFormat clamps to that last entry.
	/// </summary>
	private static readonly string[] m_Scales = { string.Empty, "k", "M", "B", "T", "C", "Q", "S", "Z", "O", "N", "D", "U", "V", "W", "F", "G" };

	// by SergeColor / NorberiaColor value
	private static readonly string[] m_SergeHex = { "FFFFFF", "FFF4D6", "FFE14D", "E0A526", "9EE09E", "7FD4FF", "FF9ECF", "FF8A80", "C8D2DC" };
	private static readonly string[] m_NorberiaHex = { "FFFFFF", "FFF4D6", "FFE14D", "9EE09E", "7FD4FF", "FF9ECF", "FF3B30" };

	public string GetInlineStr(InlineGraphID _id)
	{
		// The tag uses the enum name, so renaming a value breaks its lookup in the sprite asset.
		return "<sprite name=\"" + _id.ToString() + "\">";
	}

	public string GetBracesFormat(InlineGraphID _id, string _text)
	{
		return "(" + GetInlineStr(_id) + _text + ")";
	}

	public string GetStringColorized(string _text, SergeColor _color)
	{
		// The color is cast to index the hex table, and a value outside the table throws.
		return "<color=#" + m_SergeHex[(int)_color] + ">" + _text + "</color>";
	}

	public string GetStringColorized(string _text, NorberiaColor _color)
	{
		return "<color=#" + m_NorberiaHex[(int)_color] + ">" + _text + "</color>";
	}

	// at most 4 digits, the scale letters of ScoreDisplay: 1234 -> "1234", 12345 -> "12.34k", 1.5e6 -> "1.500M"
	public string To4DFormat(double _value)
	{
		// Under 10000 the value is rounded to a whole number, so 9999.6 prints as 10000 with no
		// suffix.
		if (_value < 10000) return _value.ToString("F0");

		// The exponent divided by 3 picks the suffix. For 12345, log10 is 4.09, floor 4, so scale
		// 1 (k). From 1e48 upward every value uses G and can print more than four digits.
		int scale = Mathf.Min((int)Math.Floor(Math.Log10(_value)) / 3, m_Scales.Length - 1);
		double scaled = _value / Math.Pow(1000, scale);
		// Fewer decimals as the integer part grows keeps about four digits: 12.345 gets 2.
		int decimals = scaled < 10 ? 3 : (scaled < 100 ? 2 : (scaled < 1000 ? 1 : 0));
		// Truncates instead of rounding, so 12.349 shows 12.34, not 12.35.
		double cut = Math.Floor(scaled * Math.Pow(10, decimals)) / Math.Pow(10, decimals);
		return cut.ToString("F" + decimals) + m_Scales[scale];
	}

	// ticks are seconds: "1h 02m" or "05m 03s"
	public string ToTimeFormat(int _ticks)
	{
		// For 3723: 1 hour, 2 minutes, 3 seconds, printed as 1h 02m with the seconds dropped.
		int hours = _ticks / 3600;
		int mins = (_ticks % 3600) / 60;
		int secs = _ticks % 60;

		if (hours > 0)
			return hours.ToString() + "h " + mins.ToString("D2") + "m";
		// Under an hour, minutes never exceed 59: 65 gives 01m 05s.
		return mins.ToString("D2") + "m " + secs.ToString("D2") + "s";
	}

	// weighted random: returns the index i with chance probs[i] / sum(probs)
	public int Choose(int[] _probs)
	{
		int total = 0;
		for (int i = 0; i < _probs.Length; i++)
			total += _probs[i];

		// The integer Random.Range excludes the upper bound, so point runs from 0 to total-1. For
		// weights {1,3}, point 0 returns 0 and points 1 to 3 return 1.
		int point = UnityEngine.Random.Range(0, total);
		for (int i = 0; i < _probs.Length; i++)
		{
			if (point < _probs[i])
				return i;
			point -= _probs[i];
		}
		// Reached only when no weight exceeds the remaining point, for example with all-zero
		// weights. An empty array returns -1.
		return _probs.Length - 1;
	}

	// bucket label for analytics: (12, 5) -> "10-15"
	public string ToAnalyticInterval(double _value, int _interval)
	{
		// Floor keeps negatives in the lower bucket: -3 with interval 5 gives -5-0.
		int low = (int)Math.Floor(_value / _interval) * _interval;
		return low.ToString() + "-" + (low + _interval).ToString();
	}

	// days since the install date, saved as DateTime.Today.ToShortDateString() (Conductor, SaveDataManager)
	public string GetDaysPassed(string _installDate)
	{
		// Compares dates only, since the time of day is dropped. DateTime.Parse uses the current
		// culture, so the saved string must be read under the culture it was written in.
		return ((int)(UnbiasedTime.Instance.Now().Date - DateTime.Parse(_installDate)).TotalDays).ToString();
	}
}

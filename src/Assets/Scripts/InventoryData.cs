/*
 * Holds the fixed tables of ingredients, relics and perks, indexed by id, with plain getters over
 * them. Inventory sizes its arrays from these tables and reads costs, pinata weights, durations
 * and bonuses from them; duration and bonus also feed the item descriptions. Ingredient costs are
 * chili coins and relic costs are medals.
 */
using System;
using UnityEngine;

public class InventoryData : TacoBase
{
	/// <summary>
	/// Serializable so the Inspector shows and can edit the table entries; values saved on the
	/// component in the scene take over from the defaults below.
	/// </summary>
	[Serializable]
	public class IngredientData
	{
		public IngredientType	m_Type;
		/// <summary>
		/// Spent through GameData.SpendPremiumCoin when Inventory buys one; the entries with 0 cost
		/// nothing.
		/// </summary>
		public int				m_Cost;			//chilicoins
		/// <summary>
		/// Inventory tests only the sign, so any negative value means until the restaurant sleeps
		/// and 0 means neither.
		/// </summary>
		public int				m_Duration;		//ticks per unit, -1 = until the restaurant sleeps
		/// <summary>
		/// Its unit depends on m_Type: for BonusSalsa Inventory multiplies it by the restaurant
		/// level, for ExtraSalsa it is added as it stands.
		/// </summary>
		public double			m_Bonus;
		public bool				m_SingleUse;
		public int				m_SpriteID;
		/// <summary>
		/// Weights need not total 100; this table's weights add up to 271.
		/// </summary>
		public int				m_PinataProb;	//weight in the pinata stock

		/// <summary>
		/// Arguments follow the table's column order: type, cost, duration, bonus, single use,
		/// sprite, pinata weight.
		/// </summary>
		public IngredientData(IngredientType _type, int _cost, int _duration, double _bonus, bool _singleUse, int _spriteID, int _pinataProb)
		{
			m_Type = _type; m_Cost = _cost; m_Duration = _duration; m_Bonus = _bonus; m_SingleUse = _singleUse; m_SpriteID = _spriteID; m_PinataProb = _pinataProb;
		}
	}

	[Serializable]
	public class RelicData
	{
		/// <summary>
		/// Checked against and taken from GameData's medals by Inventory.TryPurchaseARelic.
		/// </summary>
		public int				m_Cost;			//medals
		public double			m_Bonus;
		public ItemVisualMod	m_VisualMod;		//a botarga in the crowd (RLC{m_VisualID}) or a change on the restaurant
		public int				m_VisualID;
		public int				m_SpriteID;

		/// <summary>
		/// Columns in the table: cost, bonus, visual kind, visual id, sprite.
		/// </summary>
		public RelicData(int _cost, double _bonus, ItemVisualMod _visualMod, int _visualID, int _spriteID)
		{
			m_Cost = _cost; m_Bonus = _bonus; m_VisualMod = _visualMod; m_VisualID = _visualID; m_SpriteID = _spriteID;
		}
	}

	[Serializable]
	public class PerkData
	{
		public int				m_SpriteID;

		public PerkData(int _spriteID)
		{
			m_SpriteID = _spriteID;
		}
	}

	/// <summary>
	/// Set in Awake; every lookup from Inventory goes through it.
	/// </summary>
	private static InventoryData _instance;
	public static InventoryData Instance { get { return _instance; } }

	//ids 0..25 (the salsa achievements of Restaurant.ApplyItemToSlot name 0,1,4,6,10,12,15,17,20,25); durations in ticks, -1 = until the restaurant sleeps
	public IngredientData[] m_Ingredients = new IngredientData[]
	{
		new IngredientData(IngredientType.ExtraSalsa,	5,	1800,	0.10,	false,	0,	20),	//0 cilantro
		new IngredientData(IngredientType.ExtraSalsa,	5,	1800,	0.10,	false,	1,	20),	//1 onion
		new IngredientData(IngredientType.ExtraTime,	5,	-1,	600,	false,	2,	15),
		new IngredientData(IngredientType.MoreHappy,	5,	1800,	1,	false,	3,	15),
		new IngredientData(IngredientType.ExtraSalsa,	5,	1800,	0.10,	false,	4,	20),	//4 tomato
		new IngredientData(IngredientType.BonusSalsa,	10,	3600,	0.02,	true,	5,	10),
		new IngredientData(IngredientType.ExtraSalsa,	8,	2700,	0.15,	false,	6,	15),	//6 avocado
		new IngredientData(IngredientType.ExtraTime,	8,	-1,	900,	false,	7,	10),
		new IngredientData(IngredientType.MoreCoins,	0,	600,	1,	true,	8,	5),
		new IngredientData(IngredientType.MoreTacos,	10,	600,	600,	true,	9,	10),
		new IngredientData(IngredientType.ExtraSalsa,	8,	2700,	0.15,	false,	10,	15),	//10 tomatillo
		new IngredientData(IngredientType.BonusTime,	10,	-1,	0.25,	true,	11,	10),
		new IngredientData(IngredientType.ExtraSalsa,	8,	2700,	0.15,	false,	12,	15),	//12 lime
		new IngredientData(IngredientType.MoreHappy,	8,	2700,	2,	false,	13,	10),
		new IngredientData(IngredientType.ExtraTime,	10,	-1,	1200,	false,	14,	8),
		new IngredientData(IngredientType.ExtraSalsa,	12,	3600,	0.20,	false,	15,	10),	//15 serrano
		new IngredientData(IngredientType.BonusSalsa,	15,	5400,	0.03,	true,	16,	6),
		new IngredientData(IngredientType.ExtraSalsa,	12,	3600,	0.20,	false,	17,	10),	//17 garlic
		new IngredientData(IngredientType.MoreTacos,	15,	600,	1200,	true,	18,	6),
		new IngredientData(IngredientType.MoreCoins,	0,	600,	2,	true,	19,	3),
		new IngredientData(IngredientType.ExtraSalsa,	12,	3600,	0.20,	false,	20,	10),	//20 lemon
		new IngredientData(IngredientType.BonusTime,	15,	-1,	0.50,	true,	21,	5),
		new IngredientData(IngredientType.MoreHappy,	12,	3600,	3,	false,	22,	6),
		new IngredientData(IngredientType.ExtraTime,	15,	-1,	1800,	false,	23,	5),
		new IngredientData(IngredientType.BonusSalsa,	20,	7200,	0.05,	true,	24,	4),
		new IngredientData(IngredientType.ExtraSalsa,	15,	4500,	0.25,	false,	25,	8),	//25 jalapeno
	};

	//relic id == (int)RelicType; the bonus is what Restaurant.ApplyItemToSlot sets; 8 restaurant visuals (m_RelicRestaurants) and 7 botargas (RLC0..RLC6)
	public RelicData[] m_Relics = new RelicData[]
	{
		new RelicData(10,	0.5,	ItemVisualMod.RestaurantRelic,	0,	0),	//ExtraSalsa: salsa ingredients last 50% longer
		new RelicData(10,	0.5,	ItemVisualMod.RestaurantRelic,	1,	1),	//BonusSalsa
		new RelicData(10,	0.5,	ItemVisualMod.RestaurantRelic,	2,	2),	//ExtraTime: +50% extra open time
		new RelicData(10,	0.5,	ItemVisualMod.RestaurantRelic,	3,	3),	//BonusTime
		new RelicData(15,	1,	ItemVisualMod.BotargaRelic,	0,	4),	//MoreHappy: +1 happiness per ingredient
		new RelicData(15,	1,	ItemVisualMod.BotargaRelic,	1,	5),	//MoreCoins: +1 chilicoin
		new RelicData(15,	0.5,	ItemVisualMod.BotargaRelic,	2,	6),	//MoreTacos: +50%
		new RelicData(25,	1,	ItemVisualMod.RestaurantRelic,	4,	7),	//OpenMult: open time x2
		new RelicData(10,	1800,	ItemVisualMod.RestaurantRelic,	5,	8),	//LessOpen: fixed open time (ticks)
		new RelicData(20,	300,	ItemVisualMod.BotargaRelic,	3,	9),	//OpenPrestige: open time (ticks)
		new RelicData(20,	600,	ItemVisualMod.BotargaRelic,	4,	10),	//OpenChefLevel: open time (ticks)
		new RelicData(20,	2,	ItemVisualMod.RestaurantRelic,	6,	11),	//PermHappy: minimum happiness
		new RelicData(20,	0.1,	ItemVisualMod.BotargaRelic,	5,	12),	//LuckyChance
		new RelicData(5,	1,	ItemVisualMod.BotargaRelic,	6,	13),	//NoLuckyChance
		new RelicData(30,	0.1,	ItemVisualMod.RestaurantRelic,	7,	14),	//DirectTPS: 10% of the production straight to the bank
	};

	//one entry per perk of PerkManager.m_Perks
	public PerkData[] m_Perks = new PerkData[]
	{
		new PerkData(0), new PerkData(1), new PerkData(2), new PerkData(3), new PerkData(4), new PerkData(5),
		new PerkData(6), new PerkData(7), new PerkData(8), new PerkData(9), new PerkData(10), new PerkData(11),
		new PerkData(12), new PerkData(13), new PerkData(14), new PerkData(15), new PerkData(16), new PerkData(17),
		new PerkData(18), new PerkData(19), new PerkData(20), new PerkData(21), new PerkData(22), new PerkData(23),
	};

	/// <summary>
	/// Awake runs before any Start, so lookups made from Start find the instance.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Ingredient ids run 0..25; any other id throws IndexOutOfRangeException, as in the other
	/// getters.
	/// </summary>
	public IngredientType GetIngredientType(int _ingredientID)
	{
		return m_Ingredients[_ingredientID].m_Type;
	}

	/// <summary>
	/// Returned as int so callers test the sign: above 0 timed, below 0 until the restaurant
	/// sleeps.
	/// </summary>
	public int GetIngredientDuration(int _ingredientID)
	{
		return m_Ingredients[_ingredientID].m_Duration;
	}

	public double GetIngredientBonus(int _ingredientID)
	{
		return m_Ingredients[_ingredientID].m_Bonus;
	}

	public bool ItsSingleUse(int _itemID)
	{
		return m_Ingredients[_itemID].m_SingleUse;
	}

	public double GetRelicBonus(int _relicID)
	{
		// The unit depends on the relic: a share such as 0.5, or ticks such as 1800.
		return m_Relics[_relicID].m_Bonus;
	}

	public int GetVisualID(int _relicID)
	{
		// Values 0..7 index restaurant visuals and 0..6 botargas; GetVisualMod tells which set
		// applies.
		return m_Relics[_relicID].m_VisualID;
	}

	public ItemVisualMod GetVisualMod(int _relicID)
	{
		return m_Relics[_relicID].m_VisualMod;
	}

	/// <summary>
	/// Relic reads m_Relics; any other SlotType, Ingredient included, reads m_Ingredients.
	/// </summary>
	public int GetSpriteID(SlotType _type, int _itemID)
	{
		return _type == SlotType.Relic ? m_Relics[_itemID].m_SpriteID : m_Ingredients[_itemID].m_SpriteID;
	}
}

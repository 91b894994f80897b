/*
 * Tracks the stock of each ingredient and the state of each relic as int arrays, stored in
 * PlayerPrefs as "#"-joined strings and sized from InventoryData's tables.
 * CalculateCurrentIngredientsInInventory must run first, after the city is built: it loads both
 * arrays, then re-marks the relics that sit in restaurant slots. Each purchase, use, gift, theft
 * or return calls Save at once. Chili coins and medals are spent through GameData.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : TacoBase
{
	private static Inventory _instance;
	public static Inventory Instance { get { return _instance; } }

	private const string INGREDIENTS_KEY	= "V2_InventoryIngredients";	//amount per ingredient, "#"-joined
	private const string RELICS_KEY			= "V2_InventoryRelics";			//status per relic, "#"-joined

	/// <summary>
	/// Stored relic states: 0 not owned, 1 owned and free to place, 2 placed in a restaurant slot.
	/// </summary>
	private const int RELIC_LOCKED		= 0;
	private const int RELIC_AVAILABLE	= 1;
	private const int RELIC_IN_USE		= 2;

	private int[]	m_IngredientAmounts;
	private int[]	m_RelicStatus;

	//amount of one ingredient found in a normal pinata: [min, max], +1 per Bigger Pantry perk; a super pinata gives m_SuperPinataMult times more
	public float[]	m_IngredientLimits = new float[] { 1f, 3f };
	public float	m_SuperPinataMult = 3f;

	void Awake()
	{
		_instance = this;
	}

	//after the city is built: the saved stock, and each relic acquired is in use if a restaurant slot holds it
	public void CalculateCurrentIngredientsInInventory()
	{
		// Load pads to the table lengths, so a fresh install gives zeros: no ingredients and every
		// relic locked.
		m_IngredientAmounts	= Load(INGREDIENTS_KEY, InventoryData.Instance.m_Ingredients.Length);
		m_RelicStatus		= Load(RELICS_KEY, InventoryData.Instance.m_Relics.Length);
		// Acquired relics first go back to available, dropping any saved in-use mark; the slot
		// scan below then marks only relics actually placed.
		for (int i = 0; i < m_RelicStatus.Length; i++)
		{
			if (IsRelicAcquired(i)) { m_RelicStatus[i] = RELIC_AVAILABLE; }
		}
		foreach (Restaurant _restaurant in CityBuilder.Instance.m_RestaurantRefs)
		{
			foreach (Restaurant.BonusSlot _slot in _restaurant.m_BonusSlots)
			{
				if (_slot.m_CurType == SlotType.Relic && IsRelicAcquired(_slot.m_ContentID)) { m_RelicStatus[_slot.m_ContentID] = RELIC_IN_USE; }
			}
		}
	}

	private int[] Load(string _key, int _length)
	{
		int[] _values = new int[_length];
		// A missing key splits into one empty part; failed or missing parses leave 0, and parts
		// beyond _length are ignored.
		string[] _parts = PlayerPrefs.GetString(_key, string.Empty).Split('#');
		for (int i = 0; i < _length && i < _parts.Length; i++)
		{
			int.TryParse(_parts[i], out _values[i]);
		}
		return _values;
	}

	private void Save()
	{
		// For example, amounts {3,0,5} are stored as "3#0#5", the form Load splits.
		PlayerPrefs.SetString(INGREDIENTS_KEY, string.Join("#", m_IngredientAmounts));
		PlayerPrefs.SetString(RELICS_KEY, string.Join("#", m_RelicStatus));
	}

	#region INGREDIENTS

	public int GetIngredientAmount(int _ingredientID)
	{
		return m_IngredientAmounts[_ingredientID];
	}

	public int GetIngredientCost(int _ingredientID)
	{
		return InventoryData.Instance.m_Ingredients[_ingredientID].m_Cost;
	}

	public float GetIngredientDuration(int _ingredientID)
	{
		return InventoryData.Instance.GetIngredientDuration(_ingredientID);
	}

	public float GetIngredientLimits(int _idx)
	{
		return m_IngredientLimits[_idx];
	}

	public bool ThereAreIngredientsOnInventory()
	{
		for (int i = 0; i < m_IngredientAmounts.Length; i++)
		{
			if (m_IngredientAmounts[i] > 0) { return true; }
		}
		return false;
	}

	public void AddIngredientToInventory(short _ingredientID, byte _amount)
	{
		m_IngredientAmounts[_ingredientID] += _amount;
		Save();
	}

	public bool TryPurchaseAnIngredient(int _ingredientID)
	{
		if (!GameData.Instance.SpendPremiumCoin(GetIngredientCost(_ingredientID)))
		{
			return false;
		}
		m_IngredientAmounts[_ingredientID]++;
		Save();
		return true;
	}

	public bool TryConsumeIngredients(int _ingredientID, int _amount)
	{
		// All or nothing: holding 2 and asking for 3 takes nothing and returns false; a success
		// also adds to this reset's used-ingredient count.
		if (m_IngredientAmounts[_ingredientID] < _amount)
		{
			return false;
		}
		m_IngredientAmounts[_ingredientID] -= _amount;
		GameData.Instance.m_IngrUsedThisReset += _amount;
		Save();
		return true;
	}

	//Bandido event: takes half of the stock of that ingredient
	public void StealIngredientFromInventory(int _ingredientID)
	{
		// The half taken rounds down, so 5 leaves 3 and a single unit stays.
		m_IngredientAmounts[_ingredientID] -= Mathf.FloorToInt(m_IngredientAmounts[_ingredientID] / 2f);
		Save();
	}

	public int GetRandomIngredientID()
	{
		List<int> _held = new List<int>();
		for (int i = 0; i < m_IngredientAmounts.Length; i++)
		{
			if (m_IngredientAmounts[i] > 0) { _held.Add(i); }
		}
		// Uniform among ingredients in stock; with none held, falls back to id 0.
		return _held.Count > 0 ? _held[Random.Range(0, _held.Count)] : 0;
	}

	//Pinata prize: an ingredient of the stock (weighted) and its amount
	public short GetIngredientFromStock(out float _amount, bool _superPinata)
	{
		// Float Random.Range includes both ends, so the default 1..3 rounds to 2 half the time and
		// to 1 or 3 a quarter each; GetBigPantry is then added, e.g. 2 + 1 = 3, tripled to 9 for a
		// super pinata.
		_amount = Mathf.Round(Random.Range(m_IngredientLimits[0], m_IngredientLimits[1])) + PerkManager.Instance.GetBigPantry;
		if (_superPinata)
		{
			_amount *= m_SuperPinataMult;
		}
		// The amount is set before this check, so the tutorial's forced cilantro (id 0) keeps it.
		if (TutorialManager.Instance.ForceIngredientToBeCilantro())
		{
			return 0;
		}
		int[] _probs = new int[InventoryData.Instance.m_Ingredients.Length];
		for (int i = 0; i < _probs.Length; i++)
		{
			_probs[i] = InventoryData.Instance.m_Ingredients[i].m_PinataProb;
		}
		return (short)Choose(_probs);
	}

	public bool IsAnItemWithDuration(int _itemID, SlotType _type)
	{
		// Only the sign of the duration counts: positive is timed, negative lasts until the
		// restaurant sleeps, and relics never match.
		return _type == SlotType.Ingredient && InventoryData.Instance.GetIngredientDuration(_itemID) > 0;
	}

	public bool IsAnItemUntilDawn(int _itemID, SlotType _type)
	{
		return _type == SlotType.Ingredient && InventoryData.Instance.GetIngredientDuration(_itemID) < 0;
	}

	public bool IsAnItemBonusMod(int _itemID, SlotType _type)
	{
		if (_type != SlotType.Ingredient) { return false; }
		IngredientType _ingr = InventoryData.Instance.GetIngredientType(_itemID);
		return _ingr == IngredientType.ExtraSalsa || _ingr == IngredientType.BonusSalsa;
	}

	public float GetProductionBonusPerIngredient(int _ingredientID, int _amount, short _restaurantLevel)
	{
		switch (InventoryData.Instance.GetIngredientType(_ingredientID))
		{
			case IngredientType.ExtraSalsa:	return (float)InventoryData.Instance.GetIngredientBonus(_ingredientID);
			// Scaled by level: bonus 0.02 at level 5 gives 0.1; other types return 0.
			case IngredientType.BonusSalsa:	return (float)InventoryData.Instance.GetIngredientBonus(_ingredientID) * _restaurantLevel;
			default:						return 0f;
		}
	}

	#endregion

	#region RELICS

	public int GetRelicCost(int _relicID)
	{
		return InventoryData.Instance.m_Relics[_relicID].m_Cost;
	}

	public bool IsRelicAcquired(int _relicID)
	{
		return m_RelicStatus[_relicID] != RELIC_LOCKED;
	}

	public bool IsRelicAvailable(int _relicID)
	{
		return m_RelicStatus[_relicID] == RELIC_AVAILABLE;
	}

	public int GetRelicsUnlocked()
	{
		int _count = 0;
		for (int i = 0; i < m_RelicStatus.Length; i++)
		{
			if (IsRelicAcquired(i)) { _count++; }
		}
		return _count;
	}

	public bool TryPurchaseARelic(int _relicID)
	{
		if (IsRelicAcquired(_relicID) || GameData.Instance.m_MedalsAmount < GetRelicCost(_relicID))
		{
			return false;
		}
		GameData.Instance.AddMedals(-GetRelicCost(_relicID));
		AddRelicToInventory(_relicID);
		return true;
	}

	public bool TryTakeRelicFromInventory(int _relicID)
	{
		// Only an available relic can be placed; a locked or in-use one fails.
		if (!IsRelicAvailable(_relicID))
		{
			return false;
		}
		m_RelicStatus[_relicID] = RELIC_IN_USE;
		Save();
		return true;
	}

	//bought, or given back by the slot it was in
	public void AddRelicToInventory(int _relicID)
	{
		m_RelicStatus[_relicID] = RELIC_AVAILABLE;
		Save();
	}

	#endregion

	public string GetDescription(SlotType _type, int _itemIdx)
	{
		if (_type == SlotType.Relic)
		{
			return string.Format(LanguageData.Instance.GetInfo("RelicsDesc", _itemIdx.ToString()), InventoryData.Instance.GetRelicBonus(_itemIdx));
		}
		// The localized text is a format whose {0} takes the bonus; timed ingredients append the
		// countdown icon and duration, while -1 adds nothing.
		int _duration = InventoryData.Instance.GetIngredientDuration(_itemIdx);
		return string.Format(LanguageData.Instance.GetInfo("IngredientsDesc", _itemIdx.ToString()), InventoryData.Instance.GetIngredientBonus(_itemIdx))
			+ (_duration > 0 ? " " + GetInlineStr(InlineGraphID.COUNTDOWN) + ToTimeFormat(_duration) : string.Empty);
	}
}

/*
 * A persistence layer over Unity's PlayerPrefs: the Awake call publishes the singleton, and
 * LoadSavedData writes a few first-run keys. The typed getters and setters read and write one key
 * each, and return a fixed default when the key is absent. SavedKeys is the single table of which
 * keys exist and how each is typed. PackSavedGame walks that table to build the cloud string.
 * DecriptSavedGame goes the other way: it parses the string stored under V2_GAMESAVE and, if
 * parsing succeeds, wipes PlayerPrefs and rewrites it from the parsed lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// Every saved value of the game is one PlayerPrefs key ("V2_..."): each GetX/SaveX pair reads/writes its key.
// PackSavedGame packs every saved key into one string (cloud save); DecriptSavedGame unpacks the V2_GAMESAVE key.
// Pack format: base64 (UTF-8) of lines "key\ttype\tvalue", type i = int, f = float (invariant "R"), s = string.
public class SaveDataManager : MonoBehaviour
{
	private static SaveDataManager _instance;
	public static SaveDataManager Instance { get { return _instance; } }

	/// <summary>
	/// Each name becomes a "V2_Tuto" + name key in SavedKeys, which is what lets the
	/// GetTuto/SaveTuto keys below travel in a packed save; a new tutorial key that is not listed
	/// here is left out of PackSavedGame and is lost when DecriptSavedGame clears PlayerPrefs.
	/// </summary>
	private static readonly string[] m_TutoParts = { "MainMecs", "Probs", "Pinata", "Edit", "Ingredients", "Choza", "Blocks", "PopupVideoAds",
		"PopupCityInfoBtn", "ExtraCarne", "MuchaSuerte", "Menu", "Stats", "Achievements", "NotifPopup", "GameReset", "Chefs",
		"ZeroEnergy", "Relics", "Prestige", "MapPieces", "GodStatue" };

	/// <summary>
	/// Sets the static Instance; callers that use Instance before this Awake has run get null.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}

	#region Helpers
	private int GetI(string _key, int _default = 0) { return PlayerPrefs.GetInt(_key, _default); }
	private void SetI(string _key, int _value) { PlayerPrefs.SetInt(_key, _value); }
	/// <summary>
	/// Only a stored 1 reads as true: a stored 0 or 2 both give false, and an absent key falls back
	/// to _default.
	/// </summary>
	private bool GetB(string _key, bool _default) { return GetI(_key, _default ? 1 : 0) == 1; }
	private void SetB(string _key, bool _value) { SetI(_key, _value ? 1 : 0); }
	private float GetF(string _key, float _default = 0f) { return PlayerPrefs.GetFloat(_key, _default); }
	private void SetF(string _key, float _value) { PlayerPrefs.SetFloat(_key, _value); }
	private string GetS(string _key, string _default) { return PlayerPrefs.GetString(_key, _default); }
	private void SetS(string _key, string _value) { PlayerPrefs.SetString(_key, _value); }
	/// <summary>
	/// Doubles have no PlayerPrefs type, so they are stored as strings. If the text can't be
	/// parsed, TryParse leaves _value at 0, so the method returns 0 rather than throwing.
	/// </summary>
	private double GetD(string _key) { double _value; double.TryParse(GetS(_key, "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out _value); return _value; }
	/// <summary>
	/// The "R" format with the invariant culture writes a string that parses back to the same
	/// double, whatever the device locale; GetD reads it back with the same culture.
	/// </summary>
	private void SetD(string _key, double _value) { SetS(_key, _value.ToString("R", CultureInfo.InvariantCulture)); }
	#endregion

	#region Load / Pack
	// first-run defaults; the rest of the keys default when read
	public void LoadSavedData()
	{
		// Each first-run key is written only if it is missing, so calling LoadSavedData again
		// never moves the install date or checkout time.
		if (!PlayerPrefs.HasKey("V2_InstallDate"))
			SetS("V2_InstallDate", DateTime.Today.ToShortDateString());
		// This branch needs UnbiasedTime.Instance to exist, because it stores the unbiased current
		// time as the first checkout.
		if (!PlayerPrefs.HasKey("V2_CheckoutTime"))
			SaveCheckoutTime(UnbiasedTime.Instance.Now());
		if (!PlayerPrefs.HasKey("V2_VERSION"))
			SetI("V2_VERSION", 2);
	}

	/// <summary>
	/// Maps every key to pack onto its type letter. The indexer assigns rather than adds, so if a
	/// key were listed twice the later type would win instead of throwing.
	/// </summary>
	private Dictionary<string, char> SavedKeys()
	{
		Dictionary<string, char> _keys = new Dictionary<string, char>();
		foreach (string _part in m_TutoParts)
			_keys["V2_Tuto" + _part] = 'i';
		// All these are read and written as PlayerPrefs ints, bools included (stored as 0/1
		// through SetB).
		foreach (string _k in new[] { "V2_Language", "V2_LastSavedTick", "V2_ThisDay", "V2_ThisYear", "V2_ChilicoinThisDay",
			"V2_ResetStatus", "V2_RestaurantCount", "V2_EventState", "V2_EventCounterTime", "V2_ActiveEvent", "V2_EventGoodChanceIDx",
			"V2_MuchaSuertePlus", "V2_ForceMuchaSuerteCount", "V2_HasRated", "V2_IAPItemBought", "V2_IAPsSum", "V2_TierSum",
			"V2_NotifPermission", "V2_NotifFirstRestaurant", "V2_NotifLastRestaurant", "V2_PinatasInStock", "V2_MultiPinataPending",
			"V2_QuestStatus", "V2_QuestType", "V2_QuestCurAmount", "V2_QuestAmountNeeded", "V2_QuestIteration", "V2_QuestProgress",
			"V2_UnmutedMusic", "V2_UnmutedSounds", "V2_WelcomePackExpired", "V2_WelcomePackTicks", "V2_PremiumCoins", "V2_Medals", "V2_GameResets",
			// written directly by other classes
			"V2_VERSION", "V2_LoyaltyCoins", "V2_LoyaltySlots", "V2_LoyaltySlotsCoins", "V2_LoyaltyTacosCoins", "V2_LoyaltyRestaurants",
			"V2_LoyaltyCarnes", "V2_LoyaltyEnabled" })
			_keys[_k] = 'i';
		// Values stored as PlayerPrefs strings, including the doubles written by SetD and the
		// "#"-joined lists.
		foreach (string _k in new[] { "V2_CheckoutTime", "V2_PlayedTime", "V2_TotalPlayedTime", "V2_TacoLevel", "V2_BoostsTicks", "V2_Tacos",
			"V2_CosmicSeeds", "V2_Stats", "V2_PremiumItems",
			// written directly by other classes
			"V2_ExpeditionInfo", "V2_InventoryIngredients", "V2_InventoryRelics", "V2_AchvLevels", "V2_LoyaltyTacos", "V2_InstallDate" })
			_keys[_k] = 's';
		// Only these two keys are stored with PlayerPrefs.SetFloat, so they are the only ones
		// packed with type letter f.
		_keys["V2_EventBonus"] = 'f';
		_keys["V2_TimeToPinata"] = 'f';
		// Restaurant ids 0 to 29, each with one DATA, one PRESTIGE and three SLOT keys, add 150
		// keys. For example, restaurant 5 gives "V2_R5DATA", "V2_R5PRESTIGE" and "V2_R5SLOT0" to
		// "V2_R5SLOT2", matching the key shapes built by GetRestaurantData and GetBonusSlot.
		for (int i = 0; i < 30; i++)
		{
			_keys["V2_R" + i + "DATA"] = 's';
			_keys["V2_R" + i + "PRESTIGE"] = 'i';
			for (int s = 0; s < 3; s++)
				_keys["V2_R" + i + "SLOT" + s] = 's';
		}
		// Perk keys V2_PERK0 to V2_PERK99 are packed; a perk index of 100 or more would not be.
		for (int i = 0; i < 100; i++)
			_keys["V2_PERK" + i] = 'i';
		return _keys;
	}

	/// <summary>
	/// V2_GAMESAVE itself is not in SavedKeys, so the pack never contains an older packed save.
	/// </summary>
	public string PackSavedGame()
	{
		StringBuilder _sb = new StringBuilder();
		foreach (KeyValuePair<string, char> _key in SavedKeys())
		{
			// Keys that were never written are skipped, so after a restore they are absent again
			// and their getters return defaults, as on a fresh install.
			if (!PlayerPrefs.HasKey(_key.Key))
				continue;
			string _value;
			switch (_key.Value)
			{
				// The type letter decides which PlayerPrefs getter is used; reading with a getter
				// of another type would return its default instead of the value.
				case 'i': _value = PlayerPrefs.GetInt(_key.Key).ToString(CultureInfo.InvariantCulture); break;
				case 'f': _value = PlayerPrefs.GetFloat(_key.Key).ToString("R", CultureInfo.InvariantCulture); break;
				default: _value = PlayerPrefs.GetString(_key.Key); break;
			}
			// One line per key, each ending in '\n'. For example, 12 medals gives
			// "V2_Medals\ti\t12\n". DecriptSavedGame relies on this trailing newline to tell a
			// full pack from one that was cut short.
			_sb.Append(_key.Key).Append('\t').Append(_key.Value).Append('\t').Append(_value).Append('\n');
		}
		// Base64 keeps tabs, newlines and non-ASCII text intact inside one plain string.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_sb.ToString()));
	}

	// the saved game replaces the current one; a packed save that is cut short or can't be read leaves the current one as it is
	public void DecriptSavedGame()
	{
		// If the key is absent this is an empty string. That decodes to no lines, fails the
		// trailing-newline check, and ends in the early return below.
		string _packed = PlayerPrefs.GetString("V2_GAMESAVE");
		// Parsing is done into this list first, so PlayerPrefs is only touched once the whole pack
		// has been read.
		List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();
		try
		{
			// A malformed base64 string throws FormatException here, which the catch turns into an
			// empty list.
			string _text = Encoding.UTF8.GetString(Convert.FromBase64String(_packed));
			foreach (string _line in _text.Split('\n'))
			{
				// The limit of 3 keeps any tabs in a string value inside _parts[2]. The empty
				// piece after the final '\n' has one part and is skipped.
				string[] _parts = _line.Split(new[] { '\t' }, 3);
				if (_parts.Length < 3)
					continue;
				switch (_parts[1])
				{
					// An int beyond Int32 range throws OverflowException and a non-number throws
					// FormatException. Both are caught, so one bad line discards the whole pack.
					case "i": _values.Add(new KeyValuePair<string, object>(_parts[0], int.Parse(_parts[2], CultureInfo.InvariantCulture))); break;
					// Floats were packed with "R" and the invariant culture, so they parse back to
					// the same value.
					case "f": _values.Add(new KeyValuePair<string, object>(_parts[0], float.Parse(_parts[2], CultureInfo.InvariantCulture))); break;
					// Any type letter other than i or f is restored as a string, matching the
					// default branch of PackSavedGame.
					default: _values.Add(new KeyValuePair<string, object>(_parts[0], _parts[2])); break;
				}
			}
			// For example, "V2_Medals\ti\t12\nV2_Lang" parses its first line, but the missing
			// final '\n' clears everything.
			if (!_text.EndsWith("\n"))		// each line ends with one: the save was cut short
				_values.Clear();
		}
		catch (Exception _e) when (_e is FormatException || _e is OverflowException)
		{
			// Only these two exception types are caught; any other exception leaves this method
			// with PlayerPrefs unchanged.
			_values.Clear();
		}
		// A failed or empty pack only removes V2_GAMESAVE, so the same bad pack is not parsed
		// again.
		if (_values.Count == 0)
		{
			// The current save stays intact here because DeleteAll below has not been reached.
			PlayerPrefs.DeleteKey("V2_GAMESAVE");
			return;
		}
		// Everything is wiped first, so keys missing from the pack come back as defaults. This
		// includes V2_GAMESAVE, which is never packed.
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<string, object> _value in _values)
		{
			// The boxed runtime type, chosen from the type letter during parsing, picks the
			// matching setter.
			if (_value.Value is int)
				PlayerPrefs.SetInt(_value.Key, (int)_value.Value);
			else if (_value.Value is float)
				PlayerPrefs.SetFloat(_value.Key, (float)_value.Value);
			else
				PlayerPrefs.SetString(_value.Key, (string)_value.Value);
		}
		// Writes to disk immediately instead of waiting for Unity to flush PlayerPrefs.
		PlayerPrefs.Save();
	}
	#endregion

	#region Time
	/// <summary>
	/// The default argument is evaluated on every call, even when the key exists, so
	/// UnbiasedTime.Instance must be available. The round-trip "o" format matches what
	/// SaveCheckoutTime writes.
	/// </summary>
	public string GetCheckoutTime() { return GetS("V2_CheckoutTime", UnbiasedTime.Instance.Now().ToString("o")); }
	public void SaveCheckoutTime(DateTime _time) { SetS("V2_CheckoutTime", _time.ToString("o")); }
	public int GetLastSavedTick() { return GetI("V2_LastSavedTick"); }
	public void SaveLastSavedTick(int _tick) { SetI("V2_LastSavedTick", _tick); }
	public int GetThisDay() { return GetI("V2_ThisDay"); }
	public int GetThisYear() { return GetI("V2_ThisYear"); }
	/// <summary>
	/// Day and year are stored as a pair so a day number is always compared together with its year.
	/// </summary>
	public void SaveThisDay(int _day, int _year) { SetI("V2_ThisDay", _day); SetI("V2_ThisYear", _year); }
	/// <summary>
	/// The default is TimeSpan.Zero in its standard string form, "00:00:00".
	/// </summary>
	public string GetPlayedTime() { return GetS("V2_PlayedTime", TimeSpan.Zero.ToString()); }
	public void SavePlayedTime(string _time) { SetS("V2_PlayedTime", _time); }
	public string GetTotalPlayedTime() { return GetS("V2_TotalPlayedTime", TimeSpan.Zero.ToString()); }
	public void SaveTotalPlayedTime(string _time) { SetS("V2_TotalPlayedTime", _time); }
	/// <summary>
	/// The default uses the device's current culture date format, as does the value LoadSavedData
	/// writes on first run.
	/// </summary>
	public string GetInstallDate() { return GetS("V2_InstallDate", DateTime.Today.ToShortDateString()); }
	#endregion

	#region Economy
	/// <summary>
	/// Read through GetD, so a missing or unparseable value gives 0 tacos.
	/// </summary>
	public double GetTacosAmount() { return GetD("V2_Tacos"); }
	public void SaveTacosAmount(double _amount) { SetD("V2_Tacos", _amount); }
	public int GetPremiumCoins() { return GetI("V2_PremiumCoins"); }
	public void SavePremiumCoins(int _amount) { SetI("V2_PremiumCoins", _amount); }
	public int GetChilicoinThisDay() { return GetI("V2_ChilicoinThisDay"); }
	public void SaveChilicoinThisDay(int _amount) { SetI("V2_ChilicoinThisDay", _amount); }
	public int GetMedals() { return GetI("V2_Medals"); }
	public void SaveMedals(int _amount) { SetI("V2_Medals", _amount); }
	/// <summary>
	/// Stored as a string double like the tacos; see GetD and SetD.
	/// </summary>
	public double GetCosmicSeedsAmount() { return GetD("V2_CosmicSeeds"); }
	public void SaveCosmicSeedsAmount(double _amount) { SetD("V2_CosmicSeeds", _amount); }
	public int GetGameResets() { return GetI("V2_GameResets"); }
	public void SaveGameResets(int _resets) { SetI("V2_GameResets", _resets); }
	// the statistics counters, "#"-joined (GameData decides the order)
	public string GetStats() { return GetS("V2_Stats", string.Empty); }
	public void SaveStats(string _stats) { SetS("V2_Stats", _stats); }
	// the bought premium items, "#"-joined (GameData decides the order)
	public string GetPremiumItems() { return GetS("V2_PremiumItems", string.Empty); }
	public void SavePremiumItems(string _items) { SetS("V2_PremiumItems", _items); }
	public int GetResetStatus() { return GetI("V2_ResetStatus"); }
	public void SaveResetStatus(int _status) { SetI("V2_ResetStatus", _status); }
	#endregion

	#region City
	public int GetRestaurantCount() { return GetI("V2_RestaurantCount"); }
	public void SaveRestaurantCount(int _restaurantCount) { SetI("V2_RestaurantCount", _restaurantCount); }
	// level # globalTickEndTime # storage # chefLevel # chefHappiness
	public string GetRestaurantData(int _restaurantID) { return GetS("V2_R" + _restaurantID + "DATA", "0#-1#0#0#0"); }
	public void SaveRestaurantData(int _restaurantID, string _data) { SetS("V2_R" + _restaurantID + "DATA", _data); }
	/// <summary>
	/// Note the argument order: slot comes first, then restaurant id. Slot 2 of restaurant 5 is
	/// "V2_R5SLOT2".
	/// </summary>
	public string GetBonusSlot(int _slot, int _restaurantID) { return GetS("V2_R" + _restaurantID + "SLOT" + _slot, "0"); }
	public void SaveBonusSlot(int _slot, int _restaurantID, string _data) { SetS("V2_R" + _restaurantID + "SLOT" + _slot, _data); }
	// carne levels "#"-joined; the first carne is owned from the start
	public string GetTacoLevel() { return GetS("V2_TacoLevel", "1"); }
	public void SaveTacoLevel(string _data) { SetS("V2_TacoLevel", _data); }
	/// <summary>
	/// The default holds four zero tick counts, one per "#"-separated entry.
	/// </summary>
	public string GetBoostsTicks() { return GetS("V2_BoostsTicks", "0#0#0#0"); }
	public void SaveBoostsTicks(string _ticks) { SetS("V2_BoostsTicks", _ticks); }
	#endregion

	#region Events
	public int GetEventManagerState() { return GetI("V2_EventState"); }
	public void SaveEventManagerState(int _state) { SetI("V2_EventState", _state); }
	public int GetEventCounterTime() { return GetI("V2_EventCounterTime"); }
	public void SaveEventCounterTime(int _remainingCountTime) { SetI("V2_EventCounterTime", _remainingCountTime); }
	public int GetActiveEvent() { return GetI("V2_ActiveEvent"); }
	public void SaveActiveEvent(int _eventType) { SetI("V2_ActiveEvent", _eventType); }
	/// <summary>
	/// An absent key reads as a bonus of 0f; this and V2_TimeToPinata are packed as floats.
	/// </summary>
	public float GetEventBonus() { return GetF("V2_EventBonus"); }
	public void SaveEventCalculatedBonus(float _bonus) { SetF("V2_EventBonus", _bonus); }
	public int GetEventGoodChanceIDx() { return GetI("V2_EventGoodChanceIDx"); }
	public void SaveEventGoodChanceIDx(int _goodLuckChanceIDx) { SetI("V2_EventGoodChanceIDx", _goodLuckChanceIDx); }
	/// <summary>
	/// Defaults to available when never saved.
	/// </summary>
	public bool GetMuchaSuertePlusAvailable() { return GetB("V2_MuchaSuertePlus", true); }
	public void SaveMuchaSuertePlusAvailable(bool _value) { SetB("V2_MuchaSuertePlus", _value); }
	public int GetForceMuchaSuerteCount() { return GetI("V2_ForceMuchaSuerteCount"); }
	public void SaveForceMuchaSuerteCount(int _count) { SetI("V2_ForceMuchaSuerteCount", _count); }
	#endregion

	#region Pinatas / Quests
	public int GetPinatasInStock() { return GetI("V2_PinatasInStock"); }
	public void SavePinatasInStock(int _pinatasInStock) { SetI("V2_PinatasInStock", _pinatasInStock); }
	/// <summary>
	/// Read as a PlayerPrefs float, with a default of 0f when absent.
	/// </summary>
	public float GetTimeToPinata() { return GetF("V2_TimeToPinata"); }
	public void SaveTimeToNextPinata(float _time) { SetF("V2_TimeToPinata", _time); }
	public int GetMultiPinataPending() { return GetI("V2_MultiPinataPending"); }
	public void SaveMultiPinataPending(int _pending) { SetI("V2_MultiPinataPending", _pending); }
	public int GetQuestStatus() { return GetI("V2_QuestStatus"); }
	public void SaveQuestStatus(int _status) { SetI("V2_QuestStatus", _status); }
	public int GetQuestType() { return GetI("V2_QuestType"); }
	public void SaveQuestType(int _type) { SetI("V2_QuestType", _type); }
	public int GetQuestCurAmount() { return GetI("V2_QuestCurAmount"); }
	public void SaveQuestCurAmount(int _curAmount) { SetI("V2_QuestCurAmount", _curAmount); }
	public int GetQuestAmountNeeded() { return GetI("V2_QuestAmountNeeded"); }
	public void SaveQuestAmountNeeded(int _neededAmount) { SetI("V2_QuestAmountNeeded", _neededAmount); }
	public int GetQuestIteration() { return GetI("V2_QuestIteration"); }
	public void SaveQuestIteration(int _questIteration) { SetI("V2_QuestIteration", _questIteration); }
	public int GetQuestProgress() { return GetI("V2_QuestProgress"); }
	public void SaveQuestProgress(int _progress) { SetI("V2_QuestProgress", _progress); }
	#endregion

	#region Store
	public bool GetIAPItemBought() { return GetB("V2_IAPItemBought", false); }
	public void SaveIAPItemBought(bool _value) { SetB("V2_IAPItemBought", _value); }
	public int GetIAPsSum() { return GetI("V2_IAPsSum"); }
	public void SaveIAPsSum(int _value) { SetI("V2_IAPsSum", _value); }
	public int GetTierSum() { return GetI("V2_TierSum"); }
	public void SaveTierSum(int _value) { SetI("V2_TierSum", _value); }
	public bool GetWelcomePackStatus() { return GetB("V2_WelcomePackExpired", false); }
	public void SaveWelcomePack(bool _expired) { SetB("V2_WelcomePackExpired", _expired); }
	// the welcome pack is offered for 3 days of play
	public int GetWelcomPackTicks() { return GetI("V2_WelcomePackTicks", 259200); }
	public void SaveWelcomePackTicks(int _ticks) { SetI("V2_WelcomePackTicks", _ticks); }
	#endregion

	#region Options
	public int GetLanguage() { return GetI("V2_Language"); }
	public void SaveLanguage(int _lang) { SetI("V2_Language", _lang); }
	/// <summary>
	/// Both sound flags default to unmuted; the setters take an int, and only 1 reads back as true.
	/// </summary>
	public bool GetUnmutedMusic() { return GetB("V2_UnmutedMusic", true); }
	public void SaveUnmutedMusic(int _value) { SetI("V2_UnmutedMusic", _value); }
	public bool GetUnmutedSounds() { return GetB("V2_UnmutedSounds", true); }
	public void SaveUnmutedSounds(int _value) { SetI("V2_UnmutedSounds", _value); }
	public bool GetNotificationPermission() { return GetB("V2_NotifPermission", false); }
	public void SaveNotificationPermission(bool _value) { SetB("V2_NotifPermission", _value); }
	public bool GetNotificationFirstRestaurant() { return GetB("V2_NotifFirstRestaurant", false); }
	public void SaveNotificationFirstRestaurant(bool _value) { SetB("V2_NotifFirstRestaurant", _value); }
	public bool GetNotificationLastRestaurant() { return GetB("V2_NotifLastRestaurant", false); }
	public void SaveNotificationLastRestaurant(bool _value) { SetB("V2_NotifLastRestaurant", _value); }
	public int GetHasRated() { return GetI("V2_HasRated"); }
	public void SaveHasRated(int _value) { SetI("V2_HasRated", _value); }
	#endregion

	#region Loyalty (written by Conductor.ClearSaveNGiveLoyaltyBonuses)
	/// <summary>
	/// These getters have no setters here; their keys are still in SavedKeys, so whatever value is
	/// stored is packed with the rest.
	/// </summary>
	public bool GetLoyaltyEnabled() { return GetB("V2_LoyaltyEnabled", false); }
	public int GetLoyaltyCoins() { return GetI("V2_LoyaltyCoins"); }
	public int GetLoyaltySlots() { return GetI("V2_LoyaltySlots"); }
	public int GetLoyaltySlotsCoins() { return GetI("V2_LoyaltySlotsCoins"); }
	/// <summary>
	/// Unlike GetD, this parses with the current culture. Text that does not parse gives 0.
	/// </summary>
	public double GetLoyaltyTacos() { double _tacos; double.TryParse(GetS("V2_LoyaltyTacos", "0"), out _tacos); return _tacos; }
	public int GetLoyaltyTacosCoins() { return GetI("V2_LoyaltyTacosCoins"); }
	public int GetLoyaltyRestaurants() { return GetI("V2_LoyaltyRestaurants"); }
	public int GetLoyaltyCarnes() { return GetI("V2_LoyaltyCarnes"); }
	#endregion

	#region Tutorial parts
	/// <summary>
	/// Each tutorial pair reads and writes its int progress under "V2_Tuto" plus the name listed in
	/// m_TutoParts; an absent key reads as part 0.
	/// </summary>
	public int GetTutoMainMecs() { return GetI("V2_TutoMainMecs"); }
	public void SaveTutoMainMecs(int _part) { SetI("V2_TutoMainMecs", _part); }
	public int GetTutoProbs() { return GetI("V2_TutoProbs"); }
	public void SaveTutoProbs(int _part) { SetI("V2_TutoProbs", _part); }
	public int GetTutoPinata() { return GetI("V2_TutoPinata"); }
	public void SaveTutoPinata(int _part) { SetI("V2_TutoPinata", _part); }
	public int GetTutoEdit() { return GetI("V2_TutoEdit"); }
	public void SaveTutoEdit(int _part) { SetI("V2_TutoEdit", _part); }
	public int GetTutoIngredients() { return GetI("V2_TutoIngredients"); }
	public void SaveTutoIngredients(int _part) { SetI("V2_TutoIngredients", _part); }
	public int GetTutoChoza() { return GetI("V2_TutoChoza"); }
	public void SaveTutoChoza(int _part) { SetI("V2_TutoChoza", _part); }
	public int GetTutoBlocks() { return GetI("V2_TutoBlocks"); }
	public void SaveTutoBlocks(int _part) { SetI("V2_TutoBlocks", _part); }
	public int GetTutoPopupVideoAds() { return GetI("V2_TutoPopupVideoAds"); }
	public void SaveTutoPopupVideoAds(int _part) { SetI("V2_TutoPopupVideoAds", _part); }
	public int GetTutoPopupCityInfoBtn() { return GetI("V2_TutoPopupCityInfoBtn"); }
	public void SaveTutoPopupCityInfoBtn(int _part) { SetI("V2_TutoPopupCityInfoBtn", _part); }
	public int GetTutoExtraCarne() { return GetI("V2_TutoExtraCarne"); }
	public void SaveTutoExtraCarne(int _part) { SetI("V2_TutoExtraCarne", _part); }
	public int GetTutoMuchaSuerte() { return GetI("V2_TutoMuchaSuerte"); }
	public void SaveTutoMuchaSuerte(int _part) { SetI("V2_TutoMuchaSuerte", _part); }
	public int GetTutoMenu() { return GetI("V2_TutoMenu"); }
	public void SaveTutoMenu(int _part) { SetI("V2_TutoMenu", _part); }
	public int GetTutoStats() { return GetI("V2_TutoStats"); }
	public void SaveTutoStats(int _part) { SetI("V2_TutoStats", _part); }
	public int GetTutoAchievements() { return GetI("V2_TutoAchievements"); }
	public void SaveTutoAchievements(int _part) { SetI("V2_TutoAchievements", _part); }
	public int GetTutoNotifPopup() { return GetI("V2_TutoNotifPopup"); }
	public void SaveTutoNotifPopup(int _part) { SetI("V2_TutoNotifPopup", _part); }
	public int GetTutoGameReset() { return GetI("V2_TutoGameReset"); }
	public void SaveTutoGameReset(int _part) { SetI("V2_TutoGameReset", _part); }
	public int GetTutoChefs() { return GetI("V2_TutoChefs"); }
	public void SaveTutoChefs(int _part) { SetI("V2_TutoChefs", _part); }
	public int GetTutoZeroEnergy() { return GetI("V2_TutoZeroEnergy"); }
	public void SaveTutoZeroEnergy(int _part) { SetI("V2_TutoZeroEnergy", _part); }
	public int GetTutoRelics() { return GetI("V2_TutoRelics"); }
	public void SaveTutoRelics(int _part) { SetI("V2_TutoRelics", _part); }
	public int GetTutoPrestige() { return GetI("V2_TutoPrestige"); }
	public void SaveTutoPrestige(int _part) { SetI("V2_TutoPrestige", _part); }
	public int GetTutoMapPieces() { return GetI("V2_TutoMapPieces"); }
	public void SaveTutoMapPieces(int _part) { SetI("V2_TutoMapPieces", _part); }
	public int GetTutoGodStatue() { return GetI("V2_TutoGodStatue"); }
	public void SaveTutoGodStatue(int _part) { SetI("V2_TutoGodStatue", _part); }
	#endregion
}

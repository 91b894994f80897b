using UnityEngine;

// What the people say. The texts are in LanguageData, group "TacoPhrase" (the current language; _lang is that language's id).
public class TacoPhrases : MonoBehaviour
{
	// TACO = a visitor of the taco screen (TacoPeopleManager)
	public enum RestaurantStates
	{
		SALE = 0,
		OPENED,
		CLOSED,
		TACO
	}

	// the events are ints in the game code (CrowdManager.MakeMessageEvent(0) when a restaurant is bought)
	public enum RestaurantEvents
	{
	}

	public const int BARBACOATL_ID = 15;	// the person id TacoPeopleManager gives Barbacoatl
	private const int PHRASES_PER_STATE = 3;
	private const int SPECIAL_PHRASES = 2;
	private const int TIPS = 3;
	private const int ALL_TIPS = 6;
	private const int EVENT_PHRASES = 3;

	private static TacoPhrases _instance;
	public static TacoPhrases Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	// _id: 0 = anyone, 1..14 = a special person, 15 = Barbacoatl (tips; _allTips adds the later ones)
	public string GetFromRestState(int _restState, int _id, int _lang, bool _allTips)
	{
		// An out-of-range state or id returns a short error text instead of throwing, so a bad
		// call shows up on screen.
		if (_restState < 0 || _restState > (int)RestaurantStates.TACO) return "E: SOR";
		if (_id < 0 || _id > BARBACOATL_ID) return "E: IOR";

		// Random.Range with ints excludes the max: TIP_0..TIP_2 normally, and TIP_0..TIP_5 with
		// _allTips.
		if (_id == BARBACOATL_ID)
			return LanguageData.Instance.GetInfo("TacoPhrase", "TIP_" + Random.Range(0, _allTips ? ALL_TIPS : TIPS));
		// Every special person (1..14) draws from the same two lines per state, for example
		// "SP_1_0" or "SP_1_1".
		if (_id > 0)
			return LanguageData.Instance.GetInfo("TacoPhrase", "SP_" + _restState + "_" + Random.Range(0, SPECIAL_PHRASES));
		return LanguageData.Instance.GetInfo("TacoPhrase", "RS_" + _restState + "_" + Random.Range(0, PHRASES_PER_STATE));
	}

	public string GetFromRestEvent(int _restEvent, int _lang)
	{
		// The event is not range-checked; the key is built as is, for example "RE_0_2".
		return LanguageData.Instance.GetInfo("TacoPhrase", "RE_" + _restEvent + "_" + Random.Range(0, EVENT_PHRASES));
	}

	// Barbacoatl's tutorial lines: -2 fiesta profits, -1 eclipse, 0 chili coins of the day, 5 taco tapper
	public string GetFromTutorial(int _idx, int _lang)
	{
		// There is no random pick here: one fixed line per index.
		return LanguageData.Instance.GetInfo("TacoPhrase", "TUTO_" + _idx);
	}
}

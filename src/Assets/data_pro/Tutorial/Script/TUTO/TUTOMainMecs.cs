/*
 * Drives the main tutorial through saved parts 0 to 9, then FINISHED (10). m_ResetTutoPart (11 by
 * default) is a separate part that replays an intro after a reset and jumps to FINISHED.
 * LoadTutoPart sets the global tutorial locks (taco people phase, audio flag, notices, map,
 * options, store, score switch) from whether the part has reached FINISHED. It then hides every
 * hand and shows the single hand or popup of the current part. IncidentCheck moves the part on the
 * game's reports, and MoveToPart saves and reloads.
 */
using UnityEngine;

// The main tutorial: the space intro, the first recipe and the first two restaurants
public class TUTOMainMecs : TUTOBase
{
	public const int FINISHED = 10;

	/// <summary>
	/// Because it is above FINISHED, every &gt;= FINISHED check, MainTutorialDone included, treats
	/// the reset part as done.
	/// </summary>
	public int m_ResetTutoPart = 11;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		TutorialManager _tm = TutorialManager.Instance;
		int _part = GetCurTutoPart();
		bool _done = _part >= FINISHED;

		if (_done)
			TacoPeopleManager.Instance.EndTutorialPhase();
		else
			TacoPeopleManager.Instance.StartTutorialPhase();
		AudioManager.Instance.IS_IN_TUTORIAL = !_done;
		AvisosController.Instance.LockAvisosPermission(!_done);
		UIMapManager.Instance.m_MapPermission = _done;
		UIOptionsManager.Instance.EnableCactusAndRestore(_done);

		_tm.m_ButtonCarne.SetActive(_part >= 2);
		_tm.m_CarneBtn.interactable = _part >= 2;
		_tm.m_CarneBtn_Icon.enabled = _part >= 2;
		_tm.m_ButtonStore.SetActive(_done);
		_tm.m_StoreBtn.interactable = _done;
		_tm.m_StoreBtn_Icon.enabled = _done;
		_tm.m_ScoreLayerSwitchBtn.interactable = _done;

		// All hands are hidden first, so a hand from an earlier part never stays on screen.
		HideHands();
		switch (_part)
		{
			case 0:
				// Only a load coming from offline starts the intro, and not while it is already
				// running.
				if (_cameFromOffline && !_tm.IsInIntroSequece())
					_tm.StartIntroSequence();
				break;
			case 1:
				DisplayPopup(1, _cameFromOffline);
				break;
			case 2:
				_tm.m_Carne_ManoTap.gameObject.SetActive(true);
				break;
			case 3:
				_tm.m_BuyCarne_ManoTap.gameObject.SetActive(true);
				break;
			case 4:
				_tm.m_CloseBtn_ManoTap.gameObject.SetActive(true);
				break;
			case 5:
				_tm.m_CityBtn_ManoTap.gameObject.SetActive(true);
				break;
			case 6:
				DisplayPopup(6, _cameFromOffline);
				break;
			case 7:
				_tm.m_BuyRest0_ManoTap.gameObject.SetActive(true);
				break;
			case 8:
				// Part 8 uses popup 5 while part 6 uses popup 6; popup ids do not follow the part
				// numbers.
				DisplayPopup(5, _cameFromOffline);
				break;
			case 9:
				_tm.m_Rest0_ManoSwipe.gameObject.SetActive(true);
				_tm.m_BuyRest1_ManoTap.gameObject.SetActive(true);
				break;
		}
		if (_part == m_ResetTutoPart && _cameFromOffline && !_tm.IsInIntroSequece())
			_tm.StartIntroSequenceAfterReset();
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		switch (_incident)
		{
			case Incident.SpaceDone:
				if (_part == 0)
					MoveToPart(1);
				else if (_part == m_ResetTutoPart)
					MoveToPart(FINISHED);
				break;
			case Incident.PopupFinished:
				// Any finished popup advances parts 1, 6 and 8 by one, without checking which
				// popup it was.
				if (ItsAPopupPart())
					MoveToPart(_part + 1);
				break;
			// Opening the options during the tutorial hides the hands; closing them reloads the
			// part, which shows the hands again.
			case Incident.OverlayOpened:
				if (_value == (int)UIOverlayManager.OverlayID.Carne && _part == 2)
					MoveToPart(3);
				else if (_value == (int)UIOverlayManager.OverlayID.Options && _part < FINISHED)
					HideHands();
				break;
			case Incident.BuyCarne:
				if (_part == 3)
					MoveToPart(4);
				break;
			case Incident.OverlayClosed:
				// Closing the recipe overlay before buying sends part 3 back to 2, so the hand
				// points at the recipe button again; closing it after the purchase (part 4) moves
				// on to 5.
				if (_value == (int)UIOverlayManager.OverlayID.Carne && (_part == 3 || _part == 4))
					MoveToPart(_part == 3 ? 2 : 5);
				else if (_value == (int)UIOverlayManager.OverlayID.Options && _part < FINISHED)
					LoadTutoPart(false);
				break;
			case Incident.SceneChange:
				if (_value == 0 && _part == 5)
					MoveToPart(6);
				break;
			case Incident.BuyRestaurant:
				if (_value == 0 && _part == 7)
					MoveToPart(8);
				else if (_value == 1 && _part == 9)
				{
					MoveToPart(FINISHED);
					// Called after MoveToPart, so the features load with FINISHED already saved.
					TutorialManager.Instance.LoadTutorialFeatures(false);
				}
				break;
		}
	}

	public override bool ItsAPopupPart()
	{
		int _part = GetCurTutoPart();
		return _part == 1 || _part == 6 || _part == 8;
	}

	// The first recipe is free while the tutorial points at it
	public bool IsPurchasingFirstCarne()
	{
		int _part = GetCurTutoPart();
		return _part == 2 || _part == 3;
	}

	public bool CanDisplayCarneAviso()
	{
		return MainTutorialDone();
	}

	public bool ItsAResetIntroPart(int _part)
	{
		return _part == m_ResetTutoPart;
	}

	public bool ItsCactusUnlocked()
	{
		return MainTutorialDone();
	}

	void HideHands()
	{
		TutorialManager _tm = TutorialManager.Instance;
		_tm.m_Carne_ManoTap.gameObject.SetActive(false);
		_tm.m_BuyCarne_ManoTap.gameObject.SetActive(false);
		_tm.m_CloseBtn_ManoTap.gameObject.SetActive(false);
		_tm.m_CityBtn_ManoTap.gameObject.SetActive(false);
		_tm.m_BuyRest0_ManoTap.gameObject.SetActive(false);
		_tm.m_BuyRest1_ManoTap.gameObject.SetActive(false);
		_tm.m_Rest0_ManoSwipe.gameObject.SetActive(false);
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoMainMecs(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoMainMecs();
	}
}

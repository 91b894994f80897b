/*
 * Saved parts are 0 (waiting for a restaurant value of 8 or more), 1 (popup 19), 2 (relics button
 * on and its alert flashing) and 3 (done). Any OverlayOpened incident in part 2 finishes it,
 * whichever overlay opened.
 */
using UnityEngine;

// Relics: discovered with the ninth restaurant; the menu flashes until the player opens the relics
public class TUTORelics : TUTOBase
{
	const int POPUP = 19;
	const int UNLOCK_RESTAURANT = 8;
	const int DONE = 3;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		UIMoreButtons _menu = TutorialManager.Instance.m_MenuButtons;
		_menu.EnableRelicsButton(RelicsDiscovered());
		_menu.EnableRelicsAlert(NeedTheMenuAlert());
		// The main menu alert is refreshed from TutorialManager on each load, so it follows this
		// part as it moves from 2 to 3.
		_menu.EnableMainAlert(TutorialManager.Instance.IsMenuAlertNeeded());
		if (_part == 1)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		switch (_incident)
		{
			case Incident.BuyRestaurant:
				if (_part == 0 && _value >= UNLOCK_RESTAURANT)
					MoveToPart(1);
				break;
			case Incident.PopupFinished:
				if (_part == 1)
					MoveToPart(2);
				break;
			case Incident.OverlayOpened:
				if (_part == 2)
					MoveToPart(DONE);
				break;
		}
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public bool NeedTheMenuAlert()
	{
		return GetCurTutoPart() == 2;
	}

	public bool RelicsDiscovered()
	{
		return GetCurTutoPart() >= 2;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoRelics(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoRelics();
	}
}

/*
 * Saved parts are 0 (waiting for the main tutorial), 1 (menu button on and flashing), 2 (popup 11)
 * and 3 (done). Finishing the popup also moves TUTOStats and TUTOAchievements to part 2, which
 * turns off their own menu alerts. Any OverlayOpened during part 1 advances it, whichever overlay
 * was opened.
 */
using UnityEngine;

// The menu button opens after the main tutorial and flashes until the player opens it; Barbacoatl then presents it
public class TUTOMenu : TUTOBase
{
	const int POPUP = 11;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (OpenAfterMainTutorial(_part))
			return;
		UIMoreButtons _menu = TutorialManager.Instance.m_MenuButtons;
		_menu.EnableMainButton(_part > 0);
		// The alert also stays on while TutorialManager reports that it is needed.
		_menu.EnableMainAlert(_part == 1 || TutorialManager.Instance.IsMenuAlertNeeded());
		if (_part == 2)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.OverlayOpened && _part == 1)
			MoveToPart(2);
		else if (_incident == Incident.PopupFinished && _part == 2)
		{
			TutorialManager.Instance.m_TUTOStats.MoveToPart(2);
			TutorialManager.Instance.m_TUTOAchievements.MoveToPart(2);
			MoveToPart(3);
		}
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoMenu(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoMenu();
	}
}

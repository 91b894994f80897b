/*
 * Saved parts are 0 (waiting), 1 (popup 14), 2 (the notifications popup) and 3 (done). Either a
 * bought or a woken restaurant with a value of 5 or more starts it.
 */
using UnityEngine;

// Notifications: with six restaurants Barbacoatl offers them, then the permission prompt (NotificationsPopup) asks
public class TUTONotifPopup : TUTOBase
{
	const int POPUP = 14;
	const int UNLOCK_RESTAURANT = 5;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		switch (GetCurTutoPart())
		{
			case 1:
				DisplayPopup(POPUP, _cameFromOffline);
				break;
			case 2:
				PopUpManager.Instance.DisplayNotificationsPopup();
				break;
		}
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		switch (_incident)
		{
			case Incident.BuyRestaurant:
			case Incident.WakeUpRestaurant:
				if (_part == 0 && _value >= UNLOCK_RESTAURANT)
					MoveToPart(1);
				break;
			// Part 2 advances on any finished popup, since the notifications popup is not matched
			// by index.
			case Incident.PopupFinished:
				if (_part == 1 && _value == POPUP - 1)
					MoveToPart(2);
				else if (_part == 2)
					MoveToPart(3);
				break;
		}
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoNotifPopup(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoNotifPopup();
	}
}

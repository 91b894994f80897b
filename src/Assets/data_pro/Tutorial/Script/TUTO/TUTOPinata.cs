/*
 * Saved parts are 0 (waiting for the main tutorial), 1 (popup 2), 2 (a pinata spawned with a tap
 * hand on its button), 3 (waiting for a finished popup after it breaks) and 4 (done). Pinatas are
 * given only from part 4 on, and buying a talisman at any earlier part skips straight to done.
 */
using UnityEngine;

// Pinatas: locked during the main tutorial, then Barbacoatl presents the first one, which always gives a Fiesta
public class TUTOPinata : TUTOBase
{
	const int POPUP = 2;
	const int DONE = 4;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (OpenAfterMainTutorial(_part))
			return;
		PinataManager.Instance.SetPinataPermissions(_part > 0);
		TutorialManager.Instance.m_PinataBtn_ManoTap.gameObject.SetActive(_part == 2);
		switch (_part)
		{
			case 1:
				DisplayPopup(POPUP, _cameFromOffline);
				break;
			case 2:
				// The pinata spawns at once in part 2, the only part where ForcePinataToGiveFiesta
				// holds.
				PinataManager.Instance.InstaSpawnPinata();
				break;
		}
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		switch (_incident)
		{
			case Incident.PopupFinished:
				if (_part == 1 && _value == POPUP - 1)
					MoveToPart(2);
				else if (_part == 3)
					MoveToPart(DONE);
				break;
			case Incident.PinataBroken:
				if (_part == 2)
					MoveToPart(3);
				break;
			case Incident.TalismanBought:
				if (_part < DONE)
					MoveToPart(DONE);
				break;
		}
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public bool CanGivePinatas()
	{
		return GetCurTutoPart() >= DONE;
	}

	public bool ForcePinataToGiveFiesta()
	{
		return GetCurTutoPart() == 2;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoPinata(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoPinata();
	}
}

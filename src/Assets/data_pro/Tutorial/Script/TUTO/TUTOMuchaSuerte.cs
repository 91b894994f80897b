/*
 * Saved parts are 0 (waiting for a TalismanBought incident), 1 (popup 10) and 2 (done). MoveToPart
 * saves and reloads, so part 1 shows its popup at once. ItsAPopupPart is not overridden here and
 * stays false.
 */
using UnityEngine;

// The Mucha Suerte talisman: Barbacoatl explains it once it is bought
public class TUTOMuchaSuerte : TUTOBase
{
	const int POPUP = 10;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		if (GetCurTutoPart() == 1)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.TalismanBought && _part == 0)
			MoveToPart(1);
		else if (_incident == Incident.PopupFinished && _part == 1)
			MoveToPart(2);
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoMuchaSuerte(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoMuchaSuerte();
	}
}

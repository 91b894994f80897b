/*
 * Saved parts are 0 (happiness-dependent store items disabled), 1 (set by TUTOChefs: happiness
 * allowed, waiting for NoHappiness), 2 (popup 18) and 3 (done).
 */
using UnityEngine;

// Chef happiness: ignored until the chefs are presented; Barbacoatl explains the first restaurant that runs out of it
public class TUTOZeroEnergy : TUTOBase
{
	const int POPUP = 18;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		// Only part 0 disables the items; enabling them is left to TUTOChefs, so later parts leave
		// the store untouched.
		if (_part == 0)
			UIStoreManager.Instance.EnableHappinessDependentItems(false);
		else if (_part == 2)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.NoHappiness && _part == 1)
			MoveToPart(2);
		else if (_incident == Incident.PopupFinished && _part == 2)
			MoveToPart(3);
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 2;
	}

	public bool HappinessAllowed()
	{
		return GetCurTutoPart() > 0;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoZeroEnergy(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoZeroEnergy();
	}
}

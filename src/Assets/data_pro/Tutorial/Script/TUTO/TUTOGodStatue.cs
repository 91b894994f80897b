/*
 * Saved parts are 0 (waiting for a FinishedExpedition incident), 1 (popup 22) and 2 (done).
 * MoveToPart saves and reloads, so reaching part 1 shows the popup right away.
 */
using UnityEngine;

// The solar temple: Barbacoatl presents it when the first expedition comes back
public class TUTOGodStatue : TUTOBase
{
	const int POPUP = 22;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		if (GetCurTutoPart() == 1)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.FinishedExpedition && _part == 0)
			MoveToPart(1);
		else if (_incident == Incident.PopupFinished && _part == 1)
			MoveToPart(2);
	}

	/// <summary>
	/// While part 1 shows the popup, GetDeactivateObstructionPermission is false.
	/// </summary>
	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoGodStatue(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoGodStatue();
	}
}

/*
 * Saved parts are 0 (waiting), 1 (popup 9) and 2 (done). A recipe bought before the main tutorial
 * is finished does not count, so buying the first recipe inside the main tutorial never starts
 * this part.
 */
using UnityEngine;

// The first recipe bought after the main tutorial: Barbacoatl explains recipes
public class TUTOExtraCarne : TUTOBase
{
	const int POPUP = 9;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		if (GetCurTutoPart() == 1)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.BuyCarne && _part == 0 && MainTutorialDone())
			MoveToPart(1);
		else if (_incident == Incident.PopupFinished && _part == 1)
			MoveToPart(2);
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoExtraCarne(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoExtraCarne();
	}
}

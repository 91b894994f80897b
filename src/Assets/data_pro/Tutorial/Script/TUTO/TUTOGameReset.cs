using UnityEngine;

// The perks button of the menu opens once the first reset ritual is done
public class TUTOGameReset : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		TutorialManager.Instance.m_MenuButtons.EnablePerksButton(GetCurTutoPart() > 0);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		if (_incident == Incident.RitualDone && GetCurTutoPart() == 0)
			MoveToPart(1);
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoGameReset(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoGameReset();
	}
}

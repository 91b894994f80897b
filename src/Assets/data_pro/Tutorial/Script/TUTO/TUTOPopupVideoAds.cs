using UnityEngine;

// The first tap on a "free (video)" button shows VideoAdTutoPopup, which explains the rewarded videos
public class TUTOPopupVideoAds : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		if (_incident == Incident.PopupFinished && GetCurTutoPart() == 0)
			MoveToPart(1);
	}

	public bool GetTutoVideoAdPopupPermission()
	{
		return GetCurTutoPart() == 0;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoPopupVideoAds(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoPopupVideoAds();
	}
}

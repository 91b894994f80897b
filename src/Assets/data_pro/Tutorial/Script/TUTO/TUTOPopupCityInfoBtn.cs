using UnityEngine;

// After the first wake-up, tapping one of the first two restaurants explains its earnings (MessagePopup)
public class TUTOPopupCityInfoBtn : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		if (_incident == Incident.WakeUpRestaurant && GetCurTutoPart() == 0)
			MoveToPart(1);
	}

	public bool GetTutoPopupCityInfoPermissions()
	{
		return GetCurTutoPart() > 0;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoPopupCityInfoBtn(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoPopupCityInfoBtn();
	}
}

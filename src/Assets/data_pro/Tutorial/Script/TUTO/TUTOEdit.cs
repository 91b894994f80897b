using UnityEngine;

// The upgrade arrows over the restaurants stay hidden during the main tutorial
public class TUTOEdit : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (OpenAfterMainTutorial(_part))
			return;
		CityBuilder.Instance.m_ArrowsPermission = _part > 0;
		CityBuilder.Instance.UpdateUpgradeArrows();
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoEdit(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoEdit();
	}
}

using UnityEngine;

// The Stats button of the menu opens after the main tutorial and flashes until the menu has been presented (TUTOMenu)
public class TUTOStats : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (OpenAfterMainTutorial(_part))
			return;
		TutorialManager.Instance.m_MenuButtons.EnableStatsButton(_part > 0);
		TutorialManager.Instance.m_MenuButtons.EnableStatsAlert(NeedTheMenuAlert());
	}

	public bool NeedTheMenuAlert()
	{
		return GetCurTutoPart() == 1;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoStats(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoStats();
	}
}

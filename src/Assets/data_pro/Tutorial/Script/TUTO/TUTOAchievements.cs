using UnityEngine;

// The Achievements button of the menu opens after the main tutorial and flashes until the menu has been presented (TUTOMenu)
public class TUTOAchievements : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (OpenAfterMainTutorial(_part))
			return;
		TutorialManager.Instance.m_MenuButtons.EnableAchievementsButton(_part > 0);
		TutorialManager.Instance.m_MenuButtons.EnableAchievementsAlert(NeedTheMenuAlert());
	}

	public bool NeedTheMenuAlert()
	{
		return GetCurTutoPart() == 1;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoAchievements(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoAchievements();
	}
}

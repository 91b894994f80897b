using UnityEngine;

// While the main tutorial runs, a purchase the player cannot afford does not open the "more coins" popup (PopUpManager.DisplayMoreCoinsPopup)
public class TUTOHELPBlocks : TUTOBase
{
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		OpenAfterMainTutorial(GetCurTutoPart());
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoBlocks(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoBlocks();
	}
}

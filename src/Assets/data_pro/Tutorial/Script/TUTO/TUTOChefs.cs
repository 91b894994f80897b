/*
 * Steps through saved parts 0 (waiting), 1 (popup 17 shown) and 2 (done). Each MoveToPart saves
 * the part and reloads it, so entering part 1 displays the popup at once.
 */
using UnityEngine;

// Chefs: presented with the fifth restaurant; afterwards happiness counts (TUTOZeroEnergy)
public class TUTOChefs : TUTOBase
{
	const int POPUP = 17;
	const int UNLOCK_RESTAURANT = 4;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		if (GetCurTutoPart() == 1)
			DisplayPopup(POPUP, _cameFromOffline);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.BuyRestaurant && _part == 0 && _value >= UNLOCK_RESTAURANT)
		{
			MoveToPart(1);
		}
		else if (_incident == Incident.PopupFinished && _part == 1)
		{
			MoveToPart(2);
			// Hands over to TUTOZeroEnergy, whose part 1 allows happiness and waits for a
			// NoHappiness incident.
			TutorialManager.Instance.m_TUTOZeroEnergy.MoveToPart(1);
			UIStoreManager.Instance.EnableHappinessDependentItems(true);
		}
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoChefs(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoChefs();
	}
}

/*
 * Walks the quest introduction through saved parts 0 to 5: unlock, Barbacoatl appearing at the
 * quest controller, popup 23, the first quest completion, one more finished popup, then done. The
 * quest button is usable from part 1 on, and every step goes through MoveToPart, which saves and
 * reloads.
 */
using UnityEngine;

// Quests (the Choza oven): unlocked with the third restaurant; the first super pinata always gives Mucho Taco
public class TUTOChoza : TUTOBase
{
	const int POPUP = 23;
	const int UNLOCK_RESTAURANT = 2;
	const int DONE = 5;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		TutorialManager.Instance.m_QuestBtn.interactable = _part > 0;
		TutorialManager.Instance.m_QuestBtn_Icon.enabled = _part > 0;
		switch (_part)
		{
			case 1:
				QuestManager.Instance.m_Controller.BarbaAppear();
				break;
			case 2:
				DisplayPopup(POPUP, _cameFromOffline);
				break;
		}
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		switch (_incident)
		{
			case Incident.BuyRestaurant:
				if (_part == 0 && _value >= UNLOCK_RESTAURANT)
					MoveToPart(1);
				break;
			case Incident.QuestButtonPressed:
				if (_part == 1)
				{
					QuestManager.Instance.Initialize();
					MoveToPart(2);
				}
				break;
			case Incident.PopupFinished:
				// Popups report their 0-based index, so popup 23 comes back as 22; other popups
				// finishing during part 2 are ignored.
				if (_part == 2 && _value == POPUP - 1)
					MoveToPart(3);
				else if (_part == 4)
					MoveToPart(DONE);
				break;
			case Incident.QuestCompletion:
				if (_part == 3)
					MoveToPart(4);
				break;
		}
	}

	public bool ForceSuperPinataToGiveFiesta()
	{
		int _part = GetCurTutoPart();
		// Parts 1 to 4 give true; 0 and 5 give false.
		return _part > 0 && _part < DONE;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoChoza(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoChoza();
	}
}

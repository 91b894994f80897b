/*
 * Saved parts are 0 (waiting for a restaurant value of 6 or more), 1 (popup 20), 2 (the prestige
 * button enabled with a tap hand on buy) and 3 (done after a PrestigePurchased incident).
 * ForcePrestigeFree is true only in part 2, so the purchase that ends the tutorial is the free
 * one.
 */
using UnityEngine;

// Restaurant prestige: presented with the seventh restaurant; the first barrel is free
public class TUTOPrestige : TUTOBase
{
	const int POPUP = 20;
	const int UNLOCK_RESTAURANT = 6;
	const int DONE = 3;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		// Part 2 and later keep the button on; parts 0 and 1 hide it.
		UIStoreManager.Instance.EnablePrestigeButton(_part >= 2);
		TutorialManager.Instance.m_PrestigeBuyBtn_ManoTap.gameObject.SetActive(_part == 2);
		if (_part == 1)
			DisplayPopup(POPUP, _cameFromOffline);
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
			case Incident.PopupFinished:
				if (_part == 1)
					MoveToPart(2);
				break;
			case Incident.PrestigePurchased:
				if (_part == 2)
					MoveToPart(DONE);
				break;
		}
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public bool ForcePrestigeFree()
	{
		return GetCurTutoPart() == 2;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoPrestige(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoPrestige();
	}
}

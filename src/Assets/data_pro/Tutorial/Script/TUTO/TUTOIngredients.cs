/*
 * Runs saved parts 0 to 4: unlock with a restaurant value of 3 or more, popup 4, tap hands on the
 * free slot and the ingredient selection, a hand on the inventory use button, then done.
 * LoadTutoPart sets every permission and hand from the part alone, so it can be rerun after any
 * MoveToPart or reload.
 */
using UnityEngine;

// Ingredients: unlocked with the fourth restaurant; Barbacoatl gives a cilantro and shows how to put it in a slot
public class TUTOIngredients : TUTOBase
{
	const int POPUP = 4;
	const int UNLOCK_RESTAURANT = 3;
	const int DONE = 4;

	public override void LoadTutoPart(bool _cameFromOffline)
	{
		TutorialManager _tm = TutorialManager.Instance;
		int _part = GetCurTutoPart();
		PinataManager.Instance.SetMuchaSalsaPermissions(_part > 0);
		QuestManager.Instance.SetIngredientPermissions(_part >= DONE);
		_tm.m_MenuButtons.EnableIngredientsButton(_part > 0);
		_tm.m_FreeSlotBtn_ManoTap.gameObject.SetActive(_part == 2);
		_tm.m_SelectIngr_ManoTap.gameObject.SetActive(_part == 2);
		_tm.m_InventoryUseIngrBtn_ManoTap.gameObject.SetActive(_part == 3);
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
				{
					// Adds one of ingredient 0 before moving on, so it is already in the inventory
					// when the tap hands appear in part 2.
					Inventory.Instance.AddIngredientToInventory(0, 1);
					MoveToPart(1);
				}
				break;
			case Incident.PopupFinished:
				if (_part == 1 && _value == POPUP - 1)
					MoveToPart(2);
				break;
			case Incident.SelectIngredient:
				if (_part == 2)
					MoveToPart(3);
				break;
			case Incident.UseIngredient:
				// Using the ingredient straight from part 2 skips part 3 and ends the tutorial.
				if (_part == 2 || _part == 3)
					MoveToPart(DONE);
				break;
		}
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() == 1;
	}

	public bool CanPurchaseIngredients()
	{
		return GetCurTutoPart() >= DONE;
	}

	public bool ForceIngredientToBeCilantro()
	{
		int _part = GetCurTutoPart();
		return _part > 0 && _part < DONE;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoIngredients(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoIngredients();
	}
}

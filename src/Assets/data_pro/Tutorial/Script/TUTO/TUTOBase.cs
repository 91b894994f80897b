using UnityEngine;

// Base of every part of the tutorial: each part keeps its step in the save (SaveDataManager) and moves on at the incidents the game reports
public abstract class TUTOBase : TacoBase
{
	public enum Incident
	{
		SpaceDone,
		SceneChange,
		OverlayOpened,
		OverlayClosed,
		BuyCarne,
		BuyRestaurant,
		WakeUpRestaurant,
		PopupFinished,
		PinataBroken,
		TalismanBought,
		QuestButtonPressed,
		QuestCompletion,
		SelectIngredient,
		UseIngredient,
		NoHappiness,
		PrestigePurchased,
		RitualDone,
		FinishedExpedition,
	}

	public abstract void LoadTutoPart(bool _cameFromOffline);
	public abstract void MoveToPart(int _part);
	public abstract int GetCurTutoPart();

	public virtual void IncidentCheck(Incident _incident, int _value = 0)
	{
	}

	public virtual bool ItsAPopupPart()
	{
		return false;
	}

	// After a Barbacoatl popup: keep the UI obstructed if the part that follows shows another popup
	public bool GetDeactivateObstructionPermission()
	{
		return !ItsAPopupPart();
	}

	protected bool MainTutorialDone()
	{
		return SaveDataManager.Instance.GetTutoMainMecs() >= TUTOMainMecs.FINISHED;
	}

	// A part whose part 0 waits for the end of the main tutorial: moves on to part 1 (which loads it again); true when it did
	protected bool OpenAfterMainTutorial(int _part)
	{
		if (_part != 0 || !MainTutorialDone())
			return false;
		MoveToPart(1);
		return true;
	}

	// _popupID is 1-based: m_PopupsData[_popupID - 1], and PopupFinished comes back with _popupID - 1
	protected void DisplayPopup(int _popupID, bool _initialDelay, GiftType _gift = GiftType.none)
	{
		TutorialManager.Instance.DisplayBarbacoatlPopup(_popupID, this, _gift, true, _initialDelay);
	}
}

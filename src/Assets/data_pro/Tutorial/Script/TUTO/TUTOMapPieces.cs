using UnityEngine;

// The three pieces of the map to the solar temple, given with the 10th, 20th and 30th restaurants
public class TUTOMapPieces : TUTOBase
{
	const int POPUP = 21;
	static readonly int[] m_PieceRestaurants = new int[] { 9, 19, 29 };
	static readonly GiftType[] m_Pieces = new GiftType[] { GiftType.map1, GiftType.map2, GiftType.map3 };

	// Parts: 0 wait piece 1, 1 show piece 1, 2 wait piece 2, 3 show piece 2, 4 wait piece 3, 5 show piece 3, 6 done
	public override void LoadTutoPart(bool _cameFromOffline)
	{
		int _part = GetCurTutoPart();
		if (_part % 2 == 1)
			DisplayPopup(POPUP, _cameFromOffline, m_Pieces[_part / 2]);
	}

	public override void IncidentCheck(Incident _incident, int _value = 0)
	{
		int _part = GetCurTutoPart();
		if (_incident == Incident.BuyRestaurant && _part % 2 == 0 && _part < 6 && _value >= m_PieceRestaurants[_part / 2])
			MoveToPart(_part + 1);
		else if (_incident == Incident.PopupFinished && _part % 2 == 1)
			MoveToPart(_part + 1);
	}

	public override bool ItsAPopupPart()
	{
		return GetCurTutoPart() % 2 == 1;
	}

	public override void MoveToPart(int _part)
	{
		SaveDataManager.Instance.SaveTutoMapPieces(_part);
		LoadTutoPart(false);
	}

	public override int GetCurTutoPart()
	{
		return SaveDataManager.Instance.GetTutoMapPieces();
	}
}

using UnityEngine;
using UnityEngine.UI;

// The map to Xibalba, assembled from three pieces given as city gifts
public class MapToXibalba : MonoBehaviour
{
	public Image m_MapBG;
	public Image[] m_Pieces = new Image[3];

	/// <summary>
	/// Pieces 0.._lastPiece are shown. With -1 only the background shows; with 2 or more all three
	/// show.
	/// </summary>
	public void ShowMap(int _lastPiece)
	{
		m_MapBG.enabled = true;
		for (int i = 0; i < m_Pieces.Length; i++)
			m_Pieces[i].enabled = i <= _lastPiece;
	}

	public void HideMap()
	{
		m_MapBG.enabled = false;
		for (int i = 0; i < m_Pieces.Length; i++)
			m_Pieces[i].enabled = false;
	}
}

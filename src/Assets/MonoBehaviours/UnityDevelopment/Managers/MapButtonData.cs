using UnityEngine;
using UnityEngine.UI;

// One icon of the city map (30 restaurants + the temple)
public class MapButtonData : MonoBehaviour
{
	public Image m_ButtonImage;
	public Image m_IconRestImage;
	public Image m_StatusImage;
	public Image m_Highlight;
	public Image m_GiftImage;

	// The map piece this (not yet bought) restaurant gives
	public TacoBase.GiftType m_Gift = TacoBase.GiftType.none;

	// Whether the gift is shown on the icon
	public bool m_HasAGift;

	public bool HasAGift { get { return m_Gift != TacoBase.GiftType.none; } }

	public void DisplayGift(bool _show)
	{
		m_HasAGift = _show;
		m_GiftImage.enabled = _show;
	}
}

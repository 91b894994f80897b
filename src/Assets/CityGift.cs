using UnityEngine;
using UnityEngine.UI;

// The gift box of the city gift popup; it opens to a piece of the map to Xibalba
public class CityGift : MonoBehaviour
{
	public Animator m_GiftAnim;
	public Image m_GiftImage;
	public MapToXibalba m_Map;
	public float m_OpenAnimTime = 1.5f;

	// Returns how long the opening lasts
	public float StartAnim(TacoBase.GiftType _type)
	{
		m_GiftImage.enabled = true;
		m_GiftAnim.Play("Gift_Open");
		return m_OpenAnimTime;
	}

	// Shows the map with the pieces found so far (0.._piece)
	public void DisplayMap(int _gift, int _piece)
	{
		m_GiftImage.enabled = false;
		m_Map.ShowMap(_piece);
	}

	public void ClosingProcedure()
	{
		m_GiftAnim.Play("Gift_Idle");
		m_GiftImage.enabled = false;
	}
}

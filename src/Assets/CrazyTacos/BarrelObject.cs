using UnityEngine;
using UnityEngine.UI;

public class BarrelObject : MonoBehaviour
{
	public Image m_BarrelImage;
	// One balloon per bonus slot of the restaurant
	public Image[] m_Balloons = new Image[3];

	[HideInInspector] public Restaurant m_Restaurant;
	[HideInInspector] public bool m_IsGhosting;

	int[] m_Order = new int[] { 0, 1, 2 };

	// A balloon floats over the barrel for every slot holding an item while the restaurant is awake;
	// _shuffle deals the slots to the balloons in a new random order
	public void UpdateBalloons(bool _shuffle = false)
	{
		if (_shuffle)
		{
			for (int i = m_Order.Length - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				int t = m_Order[i]; m_Order[i] = m_Order[j]; m_Order[j] = t;
			}
		}

		bool _visible = !m_IsGhosting && m_Restaurant != null && !m_Restaurant.m_ForSale;
		m_BarrelImage.enabled = _visible;
		for (int i = 0; i < m_Balloons.Length; i++)
		{
			int _slot = m_Order[i];
			m_Balloons[i].enabled = _visible && m_Restaurant.m_IsAwake && _slot < m_Restaurant.m_BonusSlots.Length
				&& m_Restaurant.m_BonusSlots[_slot].m_IsUnlocked && m_Restaurant.IsSlotBusy(_slot);
		}
	}
}

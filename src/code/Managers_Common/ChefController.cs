using UnityEngine;
using UnityEngine.UI;

// A chef in a restaurant's window; it works when the restaurant's chef level reaches its own
public class ChefController : MonoBehaviour
{
	public Restaurant m_Restaurant;
	public int m_MinChefLevel = 1;
	public bool m_IsSpecial;
	public Image m_Image;
	public Animator m_Anim;

	public void Sleep()
	{
		m_Image.enabled = false;
		m_Anim.Play("Chef_Sleep");
	}

	public void WakeUp(out bool _chefWorks, out bool _chefIsSpecial)
	{
		_chefWorks = m_Restaurant.ChefLevel >= m_MinChefLevel;
		_chefIsSpecial = _chefWorks && m_IsSpecial;
		m_Image.enabled = _chefWorks;
		m_Anim.Play(_chefWorks ? "Chef_Work" : "Chef_Sleep");
	}
}

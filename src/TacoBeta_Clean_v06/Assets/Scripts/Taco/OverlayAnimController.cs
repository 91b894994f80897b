using UnityEngine;

// Slides the overlays in and out
public class OverlayAnimController : MonoBehaviour
{
	public Animator m_Anim;
	public bool[] m_Displayed = new bool[(int)UIOverlayManager.OverlayID.MAX];

	public void DisplayOverlay(UIOverlayManager.OverlayID _overlay, bool _show)
	{
		m_Displayed[(int)_overlay] = _show;
		m_Anim.Play(_overlay.ToString() + (_show ? "_In" : "_Out"));
	}
}

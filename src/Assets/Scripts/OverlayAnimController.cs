using UnityEngine;

// Slides the overlays in and out
public class OverlayAnimController : MonoBehaviour
{
	public Animator m_Anim;

	public void DisplayOverlay(UIOverlayManager.OverlayID _overlay, bool _show)
	{
		// State names are the overlay enum name plus _In or _Out, so renaming an enum value breaks
		// its animation.
		m_Anim.Play(_overlay.ToString() + (_show ? "_In" : "_Out"));
	}
}

using UnityEngine;

// Slides an overlay panel up or down
public class TacoLegacyAnimController : MonoBehaviour
{
	public enum AnimID { OverlayUp, OverlayDown }

	public Animator m_Anim;

	public void Play(AnimID _id)
	{
		// The enum member's name must match an Animator state name exactly.
		m_Anim.Play(_id.ToString());
	}
}

/*
 * Plays the idle and show states of the tutorial hand, and enables or freezes its animator.
 */
using UnityEngine;

public class ResetTutoHand : MonoBehaviour
{
    public Animator m_Anim;

    public void EnableAnimator(bool _enable)
    {
        m_Anim.enabled = _enable;
    }

    public void PlayIdle()
    {
        m_Anim.Play("TutoHand_Idle");
    }

    public void ShowHand()
    {
        m_Anim.Play("TutoHand_Show");
    }
}

/*
 * When assigned, passes m_Amount truncated to int to PerkManager.AddToAfterHours.
 */
using UnityEngine;

public class PerkAfterHoursBonus : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToAfterHours((int)m_Amount);
    }
}

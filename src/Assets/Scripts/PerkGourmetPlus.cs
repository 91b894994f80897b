/*
 * When assigned, passes m_Amount truncated to int to PerkManager.AddToGourmetBonus.
 */
using UnityEngine;

public class PerkGourmetPlus : PerkBase

{
    public override void AssignToController()
    {
        PerkManager.Instance.AddToGourmetBonus((int)m_Amount);
    }

}

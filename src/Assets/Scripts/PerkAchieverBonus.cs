/*
 * When assigned, passes this perk's m_Amount to PerkManager.AddAchieverBonus.
 */
using UnityEngine;

public class PerkAchieverBonus : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddAchieverBonus(m_Amount);
    }
}

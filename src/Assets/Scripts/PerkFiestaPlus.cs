/*
 * When assigned, passes this perk's m_Amount to PerkManager.AddToFiestaBonus.
 */
using UnityEngine;

public class PerkFiestaPlus : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToFiestaBonus(m_Amount);
    }
}

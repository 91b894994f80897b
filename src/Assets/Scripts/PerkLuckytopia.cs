/*
 * When assigned, passes this perk's m_Amount to PerkManager.AddToLuckytopia.
 */
using UnityEngine;

public class PerkLuckytopia : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToLuckytopia(m_Amount);
    }
}

/*
 * When assigned, calls PerkManager.AddChiliDrop without passing this perk's m_Amount.
 */
using UnityEngine;

public class PerkChiliCoinDrop : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddChiliDrop();
    }
}

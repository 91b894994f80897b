/*
 * When assigned, calls PerkManager.AddFastCombos without passing this perk's m_Amount.
 */
using UnityEngine;

public class PerkFasterCombos : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddFastCombos();
    }
}

/*
 * When assigned, passes this perk's m_Amount to PerkManager.SubstractFromCarneCost.
 */
using UnityEngine;

public class PerkCheaperRecipes : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.SubstractFromCarneCost(m_Amount);
    }
}

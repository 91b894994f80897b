/*
 * When assigned, passes this perk's m_Amount to PerkManager.SubstractFromRestaurantCost.
 */
using UnityEngine;

public class PerkCheaperRestaurants : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.SubstractFromRestaurantCost(m_Amount);
    }

}

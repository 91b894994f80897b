/*
 * Calls PerkManager.AddToRestaurantOnStart both when assigned to the controller and at purchase
 * time.
 */
using UnityEngine;

public class PerkFreeRestaurant : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToRestaurantOnStart();
    }

    public override void OnBuy()
    {
        PerkManager.Instance.AddToRestaurantOnStart();
    }
}

/*
 * Calls PerkManager.AddToCarneOnStart both when assigned to the controller and when bought.
 */
using UnityEngine;

public class PerkFreeRecipe : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToCarneOnStart();
    }

    public override void OnBuy()
    {
        PerkManager.Instance.AddToCarneOnStart();
    }
}

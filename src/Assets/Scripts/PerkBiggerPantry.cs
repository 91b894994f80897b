/*
 * When assigned, calls PerkManager.AddToBigPantry without passing this perk's m_Amount.
 */
using UnityEngine;

public class PerkBiggerPantry : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToBigPantry();


    }
}

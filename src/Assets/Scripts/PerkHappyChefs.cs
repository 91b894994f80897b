/*
 * When assigned, passes m_Amount truncated to int to PerkManager.AddToChefHappiness.
 */
using UnityEngine;

public class PerkHappyChefs : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToChefHappiness((int)m_Amount);
    }
}

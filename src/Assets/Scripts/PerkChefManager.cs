/*
 * When assigned, passes m_Amount truncated to int to PerkManager.AddToChefExtraLevel.
 */
using UnityEngine;

public class PerkChefManager : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToChefExtraLevel((int)m_Amount);
    }
}

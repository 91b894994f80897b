/*
 * When assigned, passes this perk's m_Amount to PerkManager.AddToCosmicSeedMultiplier.
 */
using UnityEngine;

public class PerkCosmicGenerator : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToCosmicSeedMultiplier(m_Amount);
    }
}

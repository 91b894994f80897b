/*
 * When assigned, passes this perk's m_Amount to PerkManager.AddToEmpireSalsa.
 */
using UnityEngine;

public class PerkEmpireBonus : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToEmpireSalsa(m_Amount);
    }
}

/*
 * When assigned, passes m_Amount truncated to int to PerkManager.AddToQuestChiliCoins.
 */
using UnityEngine;

public class PerkChiliQuest : PerkBase
{

    public override void AssignToController()
    {
        PerkManager.Instance.AddToQuestChiliCoins((int)m_Amount);


    }
}

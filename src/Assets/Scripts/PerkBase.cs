using UnityEngine;
using UnityEngine.UI;

public class PerkBase : TacoBase
{
    //Base class to hold the basic information that each PerkSlot must have

    public float m_PerkCost;
    public float m_Amount;

    public bool m_IsBought;
    public int m_TypeOfPerk;
    public int m_PerkCount;

    //overwritteable methods go here
    public virtual void AssignToController()
    {

    }

    /// <summary>
    /// Both hooks do nothing by default, so subclasses override only the ones they need.
    /// </summary>
    public virtual void FakeStart()
    {

    }

    public virtual void OnBuy()
    {
        
    }
}

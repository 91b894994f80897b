/*
 * Runs a tutorial step sequence whose current part lives in SaveDataManager. LoadTutoPart reads
 * that part and switches game features on or off to match; MoveToPart saves the new part first and
 * then reloads, so the saved part and the applied permissions stay in step.
 */
using UnityEngine;
using _ProjectRocket;

public class TUTOHELPProbs : TUTOBase
{
    public override void LoadTutoPart(bool _cameFromOffline)
    {
        // Parts outside 0 to 3 match no case and change nothing.
        switch (this.GetCurTutoPart())
        {
            case 0:
                {
                    PinataManager.Instance.SetMuchaSalsaPermissions(false);
                    QuestManager.Instance.SetIngredientPermissions(false);
                    UIStoreManager.Instance.EnableIngredientBoosts(false);
                    TutorialManager.Instance.m_EditAnimController.UseHalfAnimations(true);
                    BarrelManager.Instance.HideAll();
                }
                break;
            case 1:
                {
                    // Part 1 differs from part 0 only by allowing MuchaSalsa.
                    PinataManager.Instance.SetMuchaSalsaPermissions(true);
                    QuestManager.Instance.SetIngredientPermissions(false);
                    UIStoreManager.Instance.EnableIngredientBoosts(false);
                    TutorialManager.Instance.m_EditAnimController.UseHalfAnimations(true);
                    BarrelManager.Instance.HideAll();
                }
                break;
            case 2:
                {
                    QuestManager.Instance.SetIngredientPermissions(true);
                    UIStoreManager.Instance.EnableIngredientBoosts(true);
                    TutorialManager.Instance.m_EditAnimController.UseHalfAnimations(false);
                    BarrelManager.Instance.ShowAll();
                    // Part 2 is only a pass-through: after enabling everything it saves part 3 and
                    // reloads, which runs case 3 and stops there.
                    this.MoveToPart(3);
                }
                break;
            case 3:
                {
                    UIStoreManager.Instance.EnableIngredientBoosts(true);
                }
                break;
        }
    }

    public override void MoveToPart(int _part)
    {
        SaveDataManager.Instance.SaveTutoProbs(_part);
        this.LoadTutoPart(false);
    }

    public override int GetCurTutoPart()
    {
        return SaveDataManager.Instance.GetTutoProbs();
    }
}

/*
 * Drives the achievements overlay. Showing it points the camera scroll at the target, fills the
 * levels progress bar and the medal count, then resets the slider and selection. Hiding only
 * resets and disables the group, canvases and raycaster. The selected index is kept in
 * m_PreviousSelected, and the labels and level image are refreshed from AchievementManager
 * whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementManager : TacoBase
{
    //Singleton
    private static UIAchievementManager _instance;

    //General
    public Canvas m_StaticCanvas;
    public Canvas m_SliderCanvas;
    public GraphicRaycaster m_SliderGraphRay;
    public RectTransform m_SliderMovilCanvasRect;
    public CanvasGroup m_InfoGroup;
    public UICameraScroll m_CameraScroll;
    public RectTransform m_Target;
    public TextMeshAnimated m_MedalsCount;

    //Achievement Text Fields
    public TMPro.TextMeshProUGUI m_TextAchName;
    public TMPro.TextMeshProUGUI m_TextAchDesc;
    public TMPro.TextMeshProUGUI m_TextStarMedals;
    public Image m_ImageAchLevel;

    //Progress Bar
    public Image m_ProgressionBarFiller;
    public TMPro.TextMeshProUGUI m_TexProgressionVal;
    /// <summary>
    /// Anchored position the slider returns to on reset, also handed to the camera scroll as its
    /// offset.
    /// </summary>
    private Vector2 m_Offset = new Vector2(0.0f, -395.0f);
    /// <summary>
    /// -1 means no achievement is selected, which shows the prompt text.
    /// </summary>
    int m_PreviousSelected = -1;

    //Aux
    public static UIAchievementManager Instance
    {
        get { return _instance; }
    }
    private void Awake()
    {
        // Each Awake overwrites the instance, so the last one to wake is the one returned.
        _instance = this;
    }
    
    public void ResetOverlaySlider()
    {
        m_SliderMovilCanvasRect.anchoredPosition = new Vector2(m_Offset.x,m_Offset.y);
        m_PreviousSelected = -1;
        AchievementManager.Instance.DeselectAllAchv();
        UpdateSelection();
    }
    private void UpdateSelection()
    {
        if(m_PreviousSelected == -1)
        {
            m_TextAchName.text = string.Empty;
            m_TextAchDesc.text = LanguageData.GetLanguage("Label", "select_achiev");
            m_TextStarMedals.text = string.Empty;
            m_ImageAchLevel.sprite = SpriteResources.Instance.m_CrispEmpty;
        }
        else
        {
            m_TextAchName.text = LanguageData.GetLanguage("Achievements", m_PreviousSelected);
            m_TextAchDesc.text = AchievementManager.Instance.GetAchvDesc(m_PreviousSelected);
            m_TextStarMedals.text = AchievementManager.Instance.GetAchvStar(m_PreviousSelected);
            // Achievements without levels show the empty sprite, and the rest index the big level
            // sprites through GetIdForLevels.
            m_ImageAchLevel.sprite = AchievementManager.Instance.HasntLevels(m_PreviousSelected) ? SpriteResources.Instance.m_CrispEmpty : SpriteResources.Instance.m_AchievementLevelsBig[AchievementManager.Instance.GetIdForLevels(m_PreviousSelected)];
        }
    }
    public void SelectAnAchievement(int _idx)
    {
        // Picking the same index again returns early, so nothing is deselected or redrawn.
        if(m_PreviousSelected == _idx)
        {
            return;
        }
        else
        {
            // Deselects the old index, which is -1 on the first pick after a reset.
            AchievementManager.Instance.DeselectAchv(m_PreviousSelected);
            m_PreviousSelected = _idx;
            UpdateSelection();
        }
    }
    public void DisplayOverlay(bool _display)
    {
        if(_display)
        {
            //First updating proper Values
            m_CameraScroll.m_Target = m_Target;
            m_CameraScroll.m_Offset = m_Offset;
            m_ProgressionBarFiller.fillAmount = AchievementManager.Instance.GetLevelsProgress;
            // The "0%" format scales by 100, so a progress of 0.375 shows as "38%".
            m_TexProgressionVal.text = AchievementManager.Instance.GetLevelsProgress.ToString("0%");
            UpdateMedals();
        }

        // Runs on show and on hide, so each opening starts at the offset with nothing selected.
        ResetOverlaySlider();

        m_InfoGroup.alpha = _display ? 1 : 0;
        m_SliderCanvas.enabled = _display;
        m_StaticCanvas.enabled = _display;
        m_SliderGraphRay.enabled = _display;
    }
    public void UpdateMedals()
    {
        m_MedalsCount.text = GetInlineStr(InlineGraphID.MEDAL) + To4DFormat(GameData.Instance.m_MedalsAmount);
    }

}

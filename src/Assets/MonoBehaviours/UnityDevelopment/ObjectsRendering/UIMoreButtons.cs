/*
 * Slides a "more" menu panel between a hidden and a shown y position and gates five sub-buttons
 * plus a debug button. Clicking the main button starts a timed move. Images turn on before
 * opening, buttons turn off before closing, and when the move ends FinishProtocol enables buttons
 * or hides images and flips m_IsShowing. Each sub-button has a persistent enabled flag, an
 * enabled/disabled sprite pair and a flashing alert. The enabled flag limits which buttons
 * EnableButtons may turn on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMoreButtons : MonoBehaviour
{
    /// <summary>
    /// Order matches the indices 0–4 used by the Enable*Button and Enable*Alert methods for the
    /// per-button arrays.
    /// </summary>
    public enum MoreButtons
    {
        STATS,
        ACHIEVEMENTS,
        PERKS,
        RELICS,
        INGREDIENTS
    }

    public RectTransform m_MenuBackground;
    public Image[] m_ImagesArray;
    public Button m_BtnMenu;
    public Image m_ImgMenu;
    public Button[] m_ButtonsBtns;
    public Image[] m_ButtonImgs;
    public Image[] m_ButtonIcons;
    public Sprite[] m_EnabledIcons;
    public Sprite[] m_DisabledIcons;
    public FlashingImage m_MenuAlert;
    public FlashingImage[] m_ButtonAlerts;
    public Image m_MainBelt;
    public Button m_DebugButton;
    public TextMeshProUGUI m_DebugBtnText;

    /// <summary>
    /// Every button starts allowed; EnableButtons turns a button on only if its flag here is true.
    /// </summary>
    private bool[] m_ButtonsEnabled = new bool[] { true, true, true, true, true };
    private bool m_IsShowing = false;
    private float m_targetTime = 0.15f;       // Time to complete the transition
    private float m_ETA = 0;
    private bool m_InTransit = false;
    private Vector2 m_TargetPosition;
    private Vector2 m_OriginPosition;
    /// <summary>
    /// The hidden y is -66. The shown y is m_ShowPosition, which nothing in this class assigns, so
    /// it keeps its default of 0.
    /// </summary>
    private float m_HidePosition = -66;
    private float m_ShowPosition;
    private float m_TimeSpeed;


    // Init parameters
    void Start()
    {
        // With m_targetTime 0.15, m_TimeSpeed is about 6.67, so m_ETA goes from 0 to 1 in roughly
        // 0.15 seconds.
        m_TimeSpeed = 1 / m_targetTime;
        m_MenuBackground.anchoredPosition = new Vector2(0, m_HidePosition);
        EnableImages(false);
        EnableButtons(false);
        m_TargetPosition = m_MenuBackground.anchoredPosition;
        m_OriginPosition = m_MenuBackground.anchoredPosition;
    }

    void Update()
    {
        if (!m_InTransit) return;
        // The lerp runs from the current position with a growing t, so the motion eases out. For
        // example, at t 0.5 the panel covers half of the remaining distance.
        m_ETA += Time.deltaTime * m_TimeSpeed;
        // On completion the panel snaps to the target and FinishProtocol runs; the following Lerp
        // with t ≥ 1 clamps to the same target.
        if (m_ETA >= 1)
        {
            m_InTransit = false;
            m_MenuBackground.anchoredPosition = m_TargetPosition;
            FinishProtocol();
        }
        m_MenuBackground.anchoredPosition = Vector2.Lerp(m_MenuBackground.anchoredPosition, m_TargetPosition, m_ETA);
    }

    public void OnBtnMenuClicked()
    {
        // Clicks during a move are ignored so FinishProtocol flips m_IsShowing exactly once per
        // move.
        if (m_InTransit) return;
        m_InTransit = true;
        m_ETA = 0;
        if (m_IsShowing)
        {
            EnableButtons(false);
        }
        else
        {
            EnableImages(true);
            TutorialManager.Instance.m_TUTOMenu.IncidentCheck(TUTOBase.Incident.OverlayOpened);
        }
        // The target is chosen from the state before the flip, while m_MoreButtonsDisplayed is set
        // to the coming state at the start of the move, not at its end.
        m_TargetPosition.y = m_IsShowing ? m_HidePosition : m_ShowPosition;
        GameData.Instance.m_MoreButtonsDisplayed = !m_IsShowing;
        m_OriginPosition = m_MenuBackground.anchoredPosition;
    }

    private void FinishProtocol()
    {
        if (m_IsShowing)
            EnableImages(false);
        else
            EnableButtons(true);
        m_IsShowing = !m_IsShowing;
    }

    private void EnableImages(bool _menuShowing)
    {
        // The main belt is shown exactly when the menu images are hidden. m_ButtonIcons must be at
        // least as long as m_ButtonImgs.
        m_MainBelt.enabled = !_menuShowing;
        for (int i = 0; i < m_ImagesArray.Length; i++)
        {
            m_ImagesArray[i].enabled = _menuShowing;
        }
        for (int i = 0; i < m_ButtonImgs.Length; i++)
        {
            m_ButtonImgs[i].enabled = _menuShowing;
            m_ButtonIcons[i].enabled = _menuShowing;
        }
    }

    private void EnableButtons(bool _enabled)
    {
        for (int i = 0; i < m_ButtonsBtns.Length; i++)
        {
            // A button whose flag is false stays off even when the menu asks for buttons to be
            // enabled.
            m_ButtonsBtns[i].enabled = (m_ButtonsEnabled[i] ? _enabled : false);
        }

        m_DebugButton.enabled = _enabled;
        // The debug label is filled only while the buttons are enabled and cleared otherwise.
        if (_enabled)
            m_DebugBtnText.text = "CHEATS MENU";
        else
            m_DebugBtnText.text = string.Empty;
    }

    public void EnableMainButton(bool _enabled)
    {
        m_BtnMenu.enabled = _enabled;
        m_ImgMenu.enabled = _enabled;
    }

    public void EnableMainAlert(bool _enabled)
    {
        m_MenuAlert.Flash(_enabled);
    }

    public void EnableStatsButton(bool _enabled)
    {
        m_ButtonsEnabled[0] = _enabled;
        // Sets sprite 9 when enabled and 5 when disabled. The button's interactivity only changes
        // on the next EnableButtons call, which happens when the menu finishes opening.
        m_ButtonImgs[0].sprite = SpriteResources.Instance.m_ButtonColors[(_enabled ? 9 : 5)];
        m_ButtonIcons[0].sprite = (_enabled ? m_EnabledIcons[0] : m_DisabledIcons[0]);
    }

    public void EnableStatsAlert(bool _enabled)
    {
        m_ButtonAlerts[0].Flash(_enabled);
    }

    public void EnableAchievementsButton(bool _enabled)
    {
        m_ButtonsEnabled[1] = _enabled;
        m_ButtonImgs[1].sprite = SpriteResources.Instance.m_ButtonColors[(_enabled ? 9 : 5)];
        m_ButtonIcons[1].sprite = (_enabled ? m_EnabledIcons[1] : m_DisabledIcons[1]);
    }

    public void EnableAchievementsAlert(bool _enabled)
    {
        m_ButtonAlerts[1].Flash(_enabled);
    }

    public void EnablePerksButton(bool _enabled)
    {
        m_ButtonsEnabled[2] = _enabled;
        m_ButtonImgs[2].sprite = SpriteResources.Instance.m_ButtonColors[(_enabled ? 9 : 5)];
        m_ButtonIcons[2].sprite = (_enabled ? m_EnabledIcons[2] : m_DisabledIcons[2]);
    }

    public void EnablePerksAlert(bool _enabled)
    {
        m_ButtonAlerts[2].Flash(_enabled);
    }

    public void EnableRelicsButton(bool _enabled)
    {
        m_ButtonsEnabled[3] = _enabled;
        m_ButtonImgs[3].sprite = SpriteResources.Instance.m_ButtonColors[(_enabled ? 9 : 5)];
        m_ButtonIcons[3].sprite = (_enabled ? m_EnabledIcons[3] : m_DisabledIcons[3]);
        // Unlike stats, achievements and perks, this reruns EnableButtons while the menu is open,
        // so the change takes effect immediately.
        if (m_IsShowing)
            EnableButtons(true);
    }

    public void EnableRelicsAlert(bool _enabled)
    {
        m_ButtonAlerts[3].Flash(_enabled);
    }

    public void EnableIngredientsButton(bool _enabled)
    {
        m_ButtonsEnabled[4] = _enabled;
        m_ButtonImgs[4].sprite = SpriteResources.Instance.m_ButtonColors[(_enabled ? 9 : 5)];
        m_ButtonIcons[4].sprite = (_enabled ? m_EnabledIcons[4] : m_DisabledIcons[4]);
        // Same immediate refresh as relics when the menu is already showing.
        if (m_IsShowing)
            EnableButtons(true);
    }

    public void EnableIngredientsAlert(bool _enabled)
    {
        m_ButtonAlerts[4].Flash(_enabled);
    }
}

/*
 * Asks the player to confirm a reset ritual on the Mid popup layer. DisplayResetConfirmPopup asks
 * PopUpManager to open a 540px frame and, unless it gets -1, waits the returned delay before
 * enabling the canvas and every header, button and text element. ForceQuit disables those elements
 * again, hides the canvas and releases the Mid layer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ResetConfirmPopup : BasePopup
{
    // Canvas for the Ritual Popup
    public Canvas m_ResetRitualCanvas = null;
    /// <summary>
    /// Optional: SetCanvasVisible skips it when it is unassigned.
    /// </summary>
    public GraphicRaycaster m_Raycaster = null;

    public Image m_ResetHeader = null;
    public Image m_BtnCancel = null;
    public Image m_BtnStart = null;

    // Reset Popup resources
    public TextMeshProUGUI m_ResetInfo = null;
    public TextMeshProUGUI m_TxtBtnCancel = null;
    public TextMeshProUGUI m_TxtBtnStart = null;

    private void Start()
    {
        // Default texts
        m_ResetInfo.text = LanguageData.Instance.GetInfo("EventPopups", "ritual_confirm_pop");
        m_TxtBtnCancel.text = LanguageData.Instance.GetInfo("Button", "back");
        m_TxtBtnStart.text = LanguageData.Instance.GetInfo("Button", "do_it");
    }

    // responding to shit loosing user
    public override void ForceQuit()
    {
        ClosingPopupProcedure();
        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, UIDisplayController.Instance.IsTacoDisplayed());
    }

    public void ClosingPopupProcedure()
    {
        ShowHideReset(false);
    }

    public void DisplayResetConfirmPopup(bool _forced)
    {
        float displayWait = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px540,
            PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Mid, _forced);

        // A result of -1 means the frame was not opened, so no coroutine starts and the popup
        // stays hidden.
        if (displayWait != -1)
            StartCoroutine(ShowResetDelay(displayWait));
    }

    IEnumerator ShowResetDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ShowResetPopup();
    }

    void ShowResetPopup()
    {
        SetCanvasVisible(true);
        ShowHideReset(true);
    }

    /// <summary>
    /// Disabling the raycaster along with the canvas keeps a hidden popup from catching clicks.
    /// </summary>
    public void SetCanvasVisible(bool _visible)
    {
        m_ResetRitualCanvas.enabled = _visible;

        if (m_Raycaster != null)
            m_Raycaster.enabled = _visible;
    }

    /// <summary>
    /// Toggles only the Image and text components, so their GameObjects stay active while the popup
    /// is hidden.
    /// </summary>
    void ShowHideReset(bool _show)
    {
        m_ResetHeader.enabled = _show;
        m_BtnCancel.enabled = _show;
        m_BtnStart.enabled = _show;

        m_ResetInfo.enabled = _show;
        m_TxtBtnCancel.enabled = _show;
        m_TxtBtnStart.enabled = _show;
    }
}

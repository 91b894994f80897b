/*
 * Shows a help advice popup after a delay and closes it from either button, with OK also opening
 * an external page in the system browser.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RedditAdvicePopup : BasePopup
{
    // Canvas for the Error messages
    public Canvas m_PopupCanvas = null;

    // Rug to deny any touch
    public GraphicRaycaster m_GraphRaycaster = null;

    // Histrionic Error label
    public TextMeshProUGUI m_Description = null;

    /// <summary>
    /// Sets the localized help text at once but shows the canvas only after _secs; it has to run
    /// through StartCoroutine, because calling it directly runs none of its body.
    /// </summary>
    public IEnumerator SetCanvasVisibleIn(float _secs)
    {
        m_Description.text = LanguageData.Instance.GetInfo("MiscPopups", "Help");
        yield return new WaitForSeconds(_secs);

        SetCanvasVisible(true);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_PopupCanvas.enabled = _visible;
        m_GraphRaycaster.enabled = _visible;
    }

    public void OKButtonClick()
    {
        SetCanvasVisible(false);
        // Releases the Bot popup layer after this popup's own canvas is hidden, so the player is
        // not left with an empty frame.
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        Application.OpenURL("https://forum.example/community");
    }

    public void CancelButtonClick()
    {
        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
    }

}

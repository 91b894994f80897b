/*
 * Confirmation popup before a video ad: it remembers whether it was opened from the piñata, and on
 * confirm hides itself, reports the tutorial incident and starts the ad through the matching
 * manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VideoAdTutoPopup : BasePopup
{
    public Canvas m_VideoAdTutoCanvas;
    public GraphicRaycaster m_GraphRay;
    public TextMeshProUGUI m_VideoAdTutoDescription;

    bool m_CameFromPinata;

    /// <summary>
    /// Does nothing, so a forced quit leaves this popup's canvas as it is.
    /// </summary>
    public override void ForceQuit()
    {
        return;
    }

    public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible, bool _cameFromPinata)
    {
        // The source flag and description are set at once, before the delay; only the visibility
        // change waits.
        m_CameFromPinata = _cameFromPinata;
        m_VideoAdTutoDescription.text = LanguageData.Instance.GetInfo("MiscPopups", "ConfirmVideoAd");
        yield return new WaitForSeconds(_secs);
        SetCanvasVisible(_visible);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_VideoAdTutoCanvas.enabled = _visible;
        m_GraphRay.enabled = _visible;
    }

    public void CancelButtonClick()
    {
        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, false);
    }

    /// <summary>
    /// Both buttons hide the popup; only confirming reports PopupFinished to the tutorial and then
    /// asks the piñata or event manager to show the ad.
    /// </summary>
    public void OkButtonClick()
    {
        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, false);
        TutorialManager.Instance.m_TUTOPopupVideoAd.IncidentCheck(TUTOBase.Incident.PopupFinished);
        if(m_CameFromPinata)
            PinataManager.Instance.TryShowVideoAd();
        else
            EventManager.Instance.TryShowVideoAd();
    }
}

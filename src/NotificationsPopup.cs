/*
 * Asks the player about notification permissions. Either button passes the choice to the options
 * manager, hides the canvas and its raycaster, closes the bottom popup layer, and reports
 * PopupFinished to the notification tutorial step.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationsPopup : BasePopup {

    [Header("NotificationsPopup")]
     public Canvas m_PopupCanvas;
     public GraphicRaycaster m_GraphRaycaster;

    public override void ForceQuit()
    {
        
    }

    public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible)
    {
        yield return new WaitForSeconds(_secs);
        SetCanvasVisible(_visible);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_PopupCanvas.enabled = _visible;
        m_GraphRaycaster.enabled = _visible;
    }

    /// <summary>
    /// OK passes true and Cancel passes false. After that, both buttons run the same close
    /// sequence.
    /// </summary>
    public void OKButtonClick()
    {
        UIOptionsManager.Instance.UnlockNotificationPermissions(true);
        SetCanvasVisible(false);

        if (UIDisplayController.Instance.IsTacoDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        }

        // The tutorial is notified only after the popup layer has been hidden.
        TutorialManager.Instance.m_TUTONotifPopup.IncidentCheck(TUTOBase.Incident.PopupFinished);
    }

    public void CancelButtonClick()
    {
        UIOptionsManager.Instance.UnlockNotificationPermissions(false);
        SetCanvasVisible(false);

        if (UIDisplayController.Instance.IsTacoDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        }
        TutorialManager.Instance.m_TUTONotifPopup.IncidentCheck(TUTOBase.Incident.PopupFinished);
    }

}

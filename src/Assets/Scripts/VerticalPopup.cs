/*
 * Welcome popup showing offline taco production under a header picked by time of day; canvas and
 * raycaster are toggled together, optionally after a delay.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WelcomePopup : BasePopup
{
    public Canvas m_WelcomeCanvas;
    public GraphicRaycaster m_GraphRay;
    public TextMeshProUGUI m_OfflineProduction;
    public Image m_WelcomeHeader;

    public override void ForceQuit()
    {
        SetCanvasVisible(false);
        return;
    }

    /// <summary>
    /// A coroutine, so it only waits when run through StartCoroutine.
    /// </summary>
    public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible)
    {
        yield return new WaitForSeconds(_secs);
        SetCanvasVisible(_visible);
    }

    public void SetCanvasVisible(bool _show)
    {
        m_WelcomeCanvas.enabled = _show;
        m_GraphRay.enabled = _show;
    }

    public void SetTexts(double _offlineProd)
    {
        
        // The daytime range returned by TimeManager indexes the welcome header sprites.
        m_WelcomeHeader.sprite = SpriteResources.Instance.m_WelcomeLabels[TimeManager.Instance.GetDaytimeRange()];
        m_WelcomeHeader.SetNativeSize();
        m_OfflineProduction.text = GetInlineStr(TacoBase.InlineGraphID.TACO)
            + To4DFormat(_offlineProd);
    }

    public void OkButtonClick()
    {
        SetCanvasVisible(false);
        // Whether the taco display is showing decides the second argument passed when hiding the
        // bottom popup layer.
        if (UIDisplayController.Instance.IsTacoDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        }
    }
}

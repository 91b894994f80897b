using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SuccessPopup : BasePopup
{
    // Canvas for the Error messages
    public Canvas m_PopupCanvas = null;

    // Rug to deny any touch
    public GraphicRaycaster m_GraphRaycaster = null;

    // Histrionic Error label
    public TextMeshProUGUI m_Description = null;

    // The message to know what is the reason of this error
    // to execute some tweaks in the OK button click
    private TacoBase.ErrorType m_CurType;

    public override void ForceQuit()
    {
    }

    public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible, TacoBase.ErrorType _type)
    {
        m_CurType = _type;
        m_Description.text = LanguageData.Instance.GetInfo("MiscPopups", "VideoSuccess");
        yield return new WaitForSeconds(_secs);

        SetCanvasVisible(_visible);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_PopupCanvas.enabled = _visible;
        m_GraphRaycaster.enabled = _visible;
    }

    public void OKButtonClick()
    {
        SetCanvasVisible(false);

        if (UIDisplayController.Instance.IsTacoDisplayed())
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, true);
        else
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, false);

        switch (m_CurType)
        {
            case TacoBase.ErrorType.SuccessVideoAdPinata:
                PinataManager.Instance.ApplyPrizesByVideoAd();
                break;
            case TacoBase.ErrorType.SuccessVideoAdEvent:
                EventManager.Instance.ApplyEventByVideoAdd();
                break;
        }
    }

}

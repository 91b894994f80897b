/*
 * Shows a MiscPopups message keyed by the error type's name, and on OK clears state tied to that
 * type. The type and text are set at once, but the cancel-purchase images and the canvas change
 * only after the delay. On OK, cancel or purchase errors clear the IAP connecting flag. A restore
 * success clears the restore flag and shows the next waiting premium store popup, if any.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class ErrorPopup : BasePopup {

	public Canvas m_PopupCanvas;
	public GraphicRaycaster m_GraphRaycaster;
	public TextMeshProUGUI m_Description;
    private TacoBase.ErrorType m_CurError = TacoBase.ErrorType.SuccessVideoAdPinata;
    public Image[] m_OnPurchaseCanceled;

    public override void ForceQuit()
	{ }
	
	public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible, TacoBase.ErrorType _type)
	{
        m_CurError = _type;
        m_Description.text = LanguageData.Instance.GetInfo("MiscPopups", _type.ToString() );

		yield return new WaitForSeconds(_secs);

        // The images are shown only for CancelPurchase and hidden for every other type, so state
        // from an earlier call does not carry over.
        for (int i = 0; i < m_OnPurchaseCanceled.Length; i++)
        {
            m_OnPurchaseCanceled[i].enabled = _type == TacoBase.ErrorType.CancelPurchase;
		}
		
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
        for (int i = 0; i < m_OnPurchaseCanceled.Length; i++)
        {
            m_OnPurchaseCanceled[i].enabled = false;
        }

		if( UIDisplayController.Instance.IsTacoDisplayed() )
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, false);

        // Error types not listed need no cleanup beyond closing.
        switch (m_CurError)
        {
            case TacoBase.ErrorType.CancelPurchase:
            case TacoBase.ErrorType.PurchaseError:
                GameData.Instance.IsIAPConnecting = false;
                break;
            case TacoBase.ErrorType.RestoreSuccess:
                GameData.Instance.RestoreInProcess = false;
                if (PremiumStoreManager.Instance.ItemWaitingForPopup())
                    PremiumStoreManager.Instance.DisplayNextWaitingPopup();
                break;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Offer popup of the New Dawn aviso: buy the New Dawn boost without going to the store
public class AlertNewDawnPopup : BasePopup
{
	public Canvas m_PopupCanvas;
	public GraphicRaycaster m_GraphRay;

	public TextMeshProUGUI m_Description;
	public TextMeshProUGUI m_Cost;
	public TextMeshProUGUI m_TxtBtnAccept;
	public TextMeshProUGUI m_TxtBtnCancel;

	public void SetTexts(int _cost)
	{
		m_Description.text = LanguageData.Instance.GetInfo("BoostItems", "nuevo_dia");
		m_Cost.text = GetInlineStr(InlineGraphID.CHILICOIN) + _cost.ToString();
		m_TxtBtnAccept.text = LanguageData.Instance.GetInfo("Button", "purchase");
		m_TxtBtnCancel.text = LanguageData.Instance.GetInfo("Button", "back");
	}

	public void SetCanvasVisible(bool _visible)
	{
		m_PopupCanvas.enabled = _visible;
		m_GraphRay.enabled = _visible;
	}

	// Both outcomes (golden pinata or "more coins") take over the Bot popup layer
	public void AcceptButtonClick()
	{
		SetCanvasVisible(false);
		UIStoreManager.Instance.BuyBoostNoStore(0);
	}

	public void CancelButtonClick()
	{
		SetCanvasVisible(false);
		PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
	}
}

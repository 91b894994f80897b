/*
 * Connecting notice on the top popup layer: a coroutine shows or hides it after a delay, and OK
 * hides it and frees the top layer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class ConnectingPopup : BasePopup {

    public Canvas m_PopupCanvas;

	public override void ForceQuit()
	{
    }
	
	/// <summary>
	/// The _visible flag lets the same delayed call hide the popup as well as show it.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn( float _secs, bool _visible )
	{
		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(_visible);
	}
	
    public void SetCanvasVisible(bool _visible)
	{
		m_PopupCanvas.enabled = _visible;
    }

	public void OKButtonClick()
	{
		SetCanvasVisible(false);
		if(UIDisplayController.Instance.IsTacoDisplayed())
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, false);
	}
}

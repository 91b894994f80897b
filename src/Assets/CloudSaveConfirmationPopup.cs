/*
 * Asks the player to confirm loading a cloud save whose date text comes from SetupGameSaveDate.
 * Either button hides the canvas, reports to GameSaveManager.LoadConfirmation and frees the middle
 * popup layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class CloudSaveConfirmationPopup : BasePopup {
	public Canvas m_Canvas;
	public GraphicRaycaster m_GraphRay;
	public TextMeshProUGUI m_LoadDateTxt;

	public override void ForceQuit() {
	}
	
	public void SetupGameSaveDate(string _date)
	{
		m_LoadDateTxt.text = _date;
    }
	
	/// <summary>
	/// This is a coroutine, so the caller must run it with StartCoroutine or nothing waits or
	/// shows.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn( float _secs )
	{
		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(true);
	}
	
	public void SetCanvasVisible(bool _visible)
	{
		m_Canvas.enabled = _visible;
		m_GraphRay.enabled = _visible;
    }
	
	public void CloseButtonClick()
	{
		SetCanvasVisible( false );
		GameSaveManager.Instance.LoadConfirmation(false);
		if( UIDisplayController.Instance.IsTacoDisplayed() )
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, false);
	}

	/// <summary>
	/// OK reports true and then reuses the close path, which itself reports false, so
	/// LoadConfirmation receives true followed by false.
	/// </summary>
	public void OkButtonClick()
	{
		GameSaveManager.Instance.LoadConfirmation(true);
		CloseButtonClick();
	}
}

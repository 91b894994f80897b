/*
 * Reports the result of a cloud save or load by mapping an error type to a localized GameSave
 * message, and keeps that type until the popup closes. Closing hides it, disables the close
 * button, sets a loading placeholder text and frees the top layer. It then passes the stored type
 * to GameSaveManager.ErrorPopupClosed and resets the type to Ignore.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class CloudSaveErrorPopup : BasePopup {
	public Canvas m_Canvas;
	public GraphicRaycaster m_GraphRay;
	public TextMeshProUGUI m_ErrorTxt;
	public Button m_CloseBtn;
	private TacoBase.ErrorType m_ErrorType;
	
	public override void ForceQuit() {
	}
	
	public void SetupGameSaveError(TacoBase.ErrorType _error)
	{
		m_ErrorType = _error;
		// Types not listed leave the previous text in place, though the type is still stored and
		// the button re-enabled.
		switch(_error)
		{
			case TacoBase.ErrorType.GameSaveSuccess:
				m_ErrorTxt.text = LanguageData.Instance.GetInfo("GameSave", "android_save_success");
				break;
			case TacoBase.ErrorType.GameSaveFail:
				m_ErrorTxt.text = LanguageData.Instance.GetInfo("GameSave", "android_save_error");
				break;
			case TacoBase.ErrorType.GameLoadFail:
				m_ErrorTxt.text = LanguageData.Instance.GetInfo("GameSave", "android_load_error");
				break;
			case TacoBase.ErrorType.GameSaveNFound:
				m_ErrorTxt.text = LanguageData.Instance.GetInfo("GameSave", "android_save_nFound");
				break;
		}
		m_CloseBtn.interactable = true;
	}
	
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
		// The button stays disabled, showing the loading text, until the next SetupGameSaveError
		// enables it.
		m_CloseBtn.interactable = false;
		m_ErrorTxt.text = LanguageData.Instance.GetInfo ("Label", "loading");
		if( UIDisplayController.Instance.IsTacoDisplayed() )
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Top, false);
		
		// The type is passed before the reset, so the manager learns which result was dismissed.
		GameSaveManager.Instance.ErrorPopupClosed(m_ErrorType);
		m_ErrorType = TacoBase.ErrorType.Ignore;
	}
}

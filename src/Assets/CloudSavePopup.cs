/*
 * Cloud save panel on the bottom popup layer, with load, save and connect buttons whose state
 * follows the game service connection. Save, load and connect clicks go straight to
 * GameSaveManager. Button state is refreshed here only when SetCanvasVisibleIn runs or
 * SetButtonsActive is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class CloudSavePopup : BasePopup
{
	public GraphicRaycaster m_Raycaster;
	public Canvas m_Canvas;

	
	public TextMeshProUGUI m_Instructions;
	
	public Button m_LoadBtn;
	public Button m_SaveBtn;
	public Button m_ConnectBtn;
	public TextMeshProUGUI m_ConnectBtn_txt;
	
	/// <summary>
	/// When connected, load and save are interactable and the connect button reads disconnect;
	/// otherwise both are disabled and it reads connect.
	/// </summary>
	public void SetButtonsActive(bool _active)
	{
		m_LoadBtn.interactable = _active;
		m_SaveBtn.interactable = _active;
		if(_active)
			m_ConnectBtn_txt.text = LanguageData.Instance.GetInfo ("Button", "disconnect");
		else
			m_ConnectBtn_txt.text = LanguageData.Instance.GetInfo ("Button", "connect");
	}

	public override void ForceQuit()
	{
		SetCanvasVisible(false);
	}

	/// <summary>
	/// Instructions and button states are set before the wait, so they are ready when the canvas
	/// appears.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn( float _secs )
	{
		m_Instructions.text = LanguageData.Instance.GetInfo ("GameSave", "android_instructions");
		SetButtonsActive( SA_Singleton<UM_GameServiceManager>.Instance.IsConnected );
		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(true);
	}

	public void SetCanvasVisible(bool _visible)
	{
		m_Canvas.enabled = _visible;
		m_Raycaster.enabled = _visible;
	}

	public void CloseButtonClick()
	{
		SetCanvasVisible( false );
		if( UIDisplayController.Instance.IsTacoDisplayed() )
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
	}

	public void SaveClick()
	{
		GameSaveManager.Instance.SaveGame();
	}

	public void LoadClick()
	{
        GameSaveManager.Instance.LoadGame();
	}
	
	public void DebugShowGameSaveUI()
	{
		// Opens the Android saved-games UI directly through the manager's binding.
		GameSaveManager.Instance.m_AndroidGameSaveBinding.ShowSavedGamesUI();
	}
	
	public void ConnectButtonClick()
	{
		GameSaveManager.Instance.AndroidConnect();
	}
}

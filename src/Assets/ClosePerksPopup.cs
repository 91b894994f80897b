/*
 * Asks for confirmation before a game reset. Its texts are localized once at Start. To show it,
 * PopUpManager is asked for a 480-px bottom-layer frame, and after the wait time it returns, the
 * canvas and its images and texts are enabled. Continue closes the popup and starts a new game
 * after reset; ForceQuit only closes it and releases the bottom layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class ClosePerksPopup : BasePopup {
	public Canvas m_ClosePerksCanvas;
	public GraphicRaycaster m_Raycaster;

	public Image m_ClosePerksHeader;
	public Image m_BtnCancel;
	public Image m_BtnContinue;

	public TextMeshProUGUI m_ClosePerksInfo;
	public TextMeshProUGUI m_TxtBtnCancel;
	public TextMeshProUGUI m_TxtBtnContinue;
	
	private void Start()
	{
		m_ClosePerksInfo.text = LanguageData.Instance.GetInfo ("EventPopups", "ritual_finish_pop");
		m_TxtBtnCancel.text = LanguageData.Instance.GetInfo ("Button", "back");
		m_TxtBtnContinue.text = LanguageData.Instance.GetInfo ("Button", "continue");
	}

	public override void ForceQuit()
	{
		ClosingPopupProcedure();
		SetCanvasVisible(false);

		// Frees the bottom layer, passing whether the taco is currently displayed.
		PopUpManager.Instance.HidePopup( PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed() );
	}

	/// <summary>
	/// ForceQuit runs first so the popup is hidden and its layer released before the new game
	/// starts.
	/// </summary>
	public void ContinueClick()
	{
		ForceQuit();
		GameData.Instance.StartNewGameAfterReset();
	}

	public void ClosingPopupProcedure()
	{
		ShowHideClosePerks(false);
	}

	public void DisplayClosePerksPopup(bool _forced )
	{
		float waitTime = PopUpManager.Instance.DisplayPopupOfSize( PopUpManager.PopUpSize.px480, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced );
		// A return of -1 skips showing the popup; any other value is the delay before its contents
		// appear.
		if( waitTime != -1 )
		{
			StartCoroutine( ShowClosePerksDelay( waitTime ) );
		}
	}

	private IEnumerator ShowClosePerksDelay(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		ShowClosePerksPopup();
	}

	private void ShowClosePerksPopup()
	{
		SetCanvasVisible(true);
		ShowHideClosePerks(true);
	}

	public void SetCanvasVisible(bool _visible)
	{
		m_ClosePerksCanvas.enabled = _visible;
		if (m_Raycaster != null)
			m_Raycaster.enabled = _visible;
	}

	/// <summary>
	/// Each graphic is toggled separately from the canvas, so after closing they stay disabled
	/// until the popup is shown again.
	/// </summary>
	private void ShowHideClosePerks(bool _show)
	{
		m_ClosePerksHeader.enabled = _show;
		m_BtnCancel.enabled = _show;
		m_BtnContinue.enabled = _show;
		m_ClosePerksInfo.enabled = _show;
		m_TxtBtnCancel.enabled = _show;
		m_TxtBtnContinue.enabled = _show;
	}
}

/*
 * Shows an earnings tutorial message with a restaurant's current work time, refreshed every second
 * while it stays open. Each show increments m_CallID and starts a refresh loop tagged with that
 * value. An older loop stops after its next tick once a newer show or an OK click (which clears
 * m_Displayed) has happened.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MessagePopup : BasePopup {

	public Canvas m_PopupCanvas;
	public GraphicRaycaster m_GraphRaycaster;
	public TextMeshProUGUI m_Description;

	public TextMeshProUGUI m_WorkTime;
	private bool m_Displayed = false;
	private byte m_CallID = 0;
	private int m_ResID         = 0;

	public override void ForceQuit()
	{}
	
	public IEnumerator SetCanvasVisibleIn(float _secs, int _idx)
	{
		m_ResID = _idx;
		m_Description.text = LanguageData.Instance.GetInfo ("MiscPopups", "EarningsTutorial");
		m_WorkTime.text = CityBuilder.Instance.GetCurWorkTimeFromRestaurant(m_ResID);
		m_Displayed = true;
		// m_CallID is a byte, so it wraps from 255 back to 0.
		m_CallID++;
		yield return new WaitForSeconds (_secs);
		StartCoroutine(RefreshWorkTime(m_CallID));
		SetCanvasVisible(true);
	}

	/// <summary>
	/// The loop updates once after each one-second wait before checking its tag. For example, a
	/// loop started with ID 3 still updates the text once more after a new show raises the ID to 4,
	/// then ends.
	/// </summary>
	private IEnumerator RefreshWorkTime(byte _callID)
	{
		byte callID = _callID;
		do
		{
			yield return new WaitForSeconds (1f);
			m_WorkTime.text = CityBuilder.Instance.GetCurWorkTimeFromRestaurant(m_ResID);
		}while(m_Displayed && callID == m_CallID);
	}

	public void SetCanvasVisible(bool _visible)
	{
		m_PopupCanvas.enabled = _visible;
		m_GraphRaycaster.enabled = _visible;
	}

	public void OKButtonClick()
	{
		m_Displayed = false;
		SetCanvasVisible(false);

		if(UIDisplayController.Instance.IsTacoDisplayed())
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
	}
}

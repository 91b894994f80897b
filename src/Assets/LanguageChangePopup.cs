/*
 * Confirms a language switch, holding the chosen language until the player answers. Accept sets it
 * on LanguageData, saves it as an int, shows the loading screen and one second later loads scene
 * index 0. Cancel only hides the popup and frees the bottom layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class LanguageChangePopup : BasePopup
{
    public Canvas m_LanguageChangeCanvas;
    public GraphicRaycaster m_GraphRay;

	public TextMeshProUGUI m_LangChangeDescription;
	public TextMeshProUGUI m_Cancel;
	public TextMeshProUGUI m_Accept;

	private XMLFileReader.GameLanguages m_ChangeTo;
    public Button[] m_Buttons;
    private int[] m_LayerIDs = { 18, 19, 26 };

	public override void ForceQuit()
	{
	}

	/// <summary>
	/// Texts and the target language are set before the wait, so they are in place when the canvas
	/// appears.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn(float _secs, XMLFileReader.GameLanguages _lang, PopUpManager.PopUpLayer _layer )
	{
		//Texts
		m_LangChangeDescription.text        = LanguageData.Instance.GetInfo ("MiscPopups", "confirm_lang");
		m_Accept.text                       = LanguageData.Instance.GetInfo ("Button", "yes");
		m_ChangeTo = _lang;
		m_Cancel.text                   = LanguageData.Instance.GetInfo ("Button", "no");



		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(true);
	}

    public void SetCanvasVisible(bool _visible)
	{
		m_LanguageChangeCanvas.enabled = _visible;
        m_GraphRay.enabled = _visible;
    }

    public void OptionButtonClick()
    {
        // Uses the saved language int as an index into m_Buttons, so the array order must match
        // the language values.
        m_Buttons[SaveDataManager.Instance.GetLanguage()].interactable = false;
    }

	public void CancelButtonClick()
	{
		SetCanvasVisible(false);
		PopUpManager.Instance.HidePopup( PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed() );
	}

	public void AcceptButtonClick()
	{
		LanguageData.Instance.m_lang = m_ChangeTo;
		SetCanvasVisible(false);

		SaveDataManager.Instance.SaveLanguage((int)m_ChangeTo);
        LoadingManager.Instance.Show();
        // The one-second Invoke delay lets the loading screen show before the reload.
        Invoke("ReloadScene", 1f);
    }

    private void ReloadScene()
    {
        Application.LoadLevel(0);
    }
}

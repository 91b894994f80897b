/*
 * Shows a gift reward in two steps. After a delay it clears the texts, hides the next button and
 * starts the gift animation. Once the animation's returned duration has passed, it enables the
 * button and shows a localized description. The first next click shows a map for map gifts. The
 * second click, or any gift type that is not a map, closes the popup and flags the tutorial gift
 * as finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class CityGiftPopup : BasePopup
{
	public Canvas m_CityGiftCanvas;
	public GraphicRaycaster m_Raycaster;
	public MapToXibalba m_MapToXibalba;
	public CityGift m_CityGift;

	public TextMeshProUGUI m_Txt_NextBtn;
	public TextMeshProUGUI m_Txt_Description;

	public Button m_NextBtn;
    public int m_Scene;
    public TacoBase.GiftType m_GiftType;

	/// <summary>
	/// Closing hides the map, runs the gift's closing steps, hides the canvas and sets the tutorial
	/// manager's gift-finished flag.
	/// </summary>
	public override void ForceQuit()
	{
		ClosingPopupProcedure();
		SetCanvasVisible(false);

        TutorialManager.Instance.m_GiftFinished = true;
    }

	public void ClosingPopupProcedure()
	{
		m_MapToXibalba.HideMap();
		m_CityGift.ClosingProcedure();
	}

	/// <summary>
	/// The gift type is stored before the coroutine starts because InitializePopup and
	/// SetGiftDescription read m_GiftType when the delay ends.
	/// </summary>
	public void SetCanvasVisibleIn(float _delay, TacoBase.GiftType _giftID)
	{
        m_GiftType = _giftID;
        StartCoroutine(WaitNShowPopup(_delay));
	}

	private IEnumerator WaitNShowPopup(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		ShowPopup();
	}

	private void ShowPopup()
	{
		InitializePopup();
		SetCanvasVisible(true);
	}

	/// <summary>
	/// The raycaster is optional, so only the canvas is required here.
	/// </summary>
	public void SetCanvasVisible(bool _visible)
	{
		m_CityGiftCanvas.enabled = _visible;
		if (m_Raycaster != null)
			m_Raycaster.enabled = _visible;
	}

	/// <summary>
	/// m_Scene counts clicks since InitializePopup reset it to 0. On the first click, a map gift
	/// clears the description and calls DisplayMap with the gift type as an int and a second index
	/// (0 for map1, 1 for map2, 2 for map3). Other types close at once. Every later click closes.
	/// </summary>
	public void NextButtonCLick()
	{
        if (m_Scene == 0)
        {
            switch (m_GiftType)
            {
                case TacoBase.GiftType.map1:
                    m_Txt_Description.text = string.Empty;
                    m_CityGift.DisplayMap((int)m_GiftType , 0);
                    break;
                case TacoBase.GiftType.map2:
                    m_Txt_Description.text = string.Empty;
                    m_CityGift.DisplayMap((int)m_GiftType, 1);
                    break;
                case TacoBase.GiftType.map3:
                    m_Txt_Description.text = string.Empty;
                    m_CityGift.DisplayMap((int)m_GiftType, 2);
                    break;
                default:
                    ForceQuit();
                    break;
            }
            m_Scene++;
        }
        else
            ForceQuit();
    }

	private void InitializePopup()
	{
        m_Scene = 0;
		m_NextBtn.interactable = false;
		m_NextBtn.image.enabled = false;

		m_Txt_NextBtn.text = string.Empty;
		m_Txt_Description.text = string.Empty;

		m_MapToXibalba.HideMap();
		// StartAnim returns how long to wait, and the button stays hidden and non-interactable
		// until then, so it cannot be clicked during the animation.
		float waitTime = m_CityGift.StartAnim(m_GiftType);
		StartCoroutine(SwitchToResult(waitTime));
	}

	private IEnumerator SwitchToResult(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		m_NextBtn.interactable = true;
		m_NextBtn.image.enabled = true;
		m_Txt_NextBtn.text = LanguageData.Instance.GetInfo("Button", "next");
		SetGiftDescription();
	}

	private void SetGiftDescription()
	{
		// The key is the enum name, so map2 looks up "map2" in the TutorialPopups group.
		m_Txt_Description.text = LanguageData.Instance.GetInfo("TutorialPopups", m_GiftType.ToString() );
    }
}

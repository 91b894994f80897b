/*
 * A popup of outward links that is shown or hidden by switching its canvas and raycaster together.
 * Closing it hides the canvas and then asks PopUpManager to hide the bottom layer, passing whether
 * UIDisplayController reports the taco as displayed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class ExternalLinksPopup : BasePopup
{
    public GraphicRaycaster m_Raycaster;
    public Canvas m_Canvas;
	
	public override void ForceQuit()
	{
		SetCanvasVisible(false);
	}
	
	/// <summary>
	/// This is a coroutine, so it only runs when started with StartCoroutine. After the delay it
	/// can only show the popup, never hide it.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn( float _secs )
	{
		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(true);
	}
	
	/// <summary>
	/// The raycaster is switched along with the canvas, so a hidden popup also stops receiving
	/// clicks.
	/// </summary>
	public void SetCanvasVisible(bool _visible)
	{
		m_Canvas.enabled = _visible;
		m_Raycaster.enabled = _visible;
	}
	
	public void CancelButtonClick()
	{
		SetCanvasVisible( false );
		if( UIDisplayController.Instance.IsTacoDisplayed() )
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
		else
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
	}
	
	public void MoreGamesClick()
	{
		NoodleNewsClient.ShowMoreGames ();
	}
	
	public void FacebookClick()
	{
        Application.OpenURL( "https://www.facebook.com/SampleGamePage" );
	}
	
	public void TwitterClick()
	{
        Application.OpenURL( "https://twitter.com/sample_game" );
	}
	
	public void RedditClick()
	{
		SetCanvasVisible( false );
		PopUpManager.Instance.DisplayRedditAdvice();
	}
	
	public void WebSiteClick()
	{
        Application.OpenURL( "http://game.example/" );
	}

    /// <summary>
    /// The popup is closed first, and then the credits overlay is opened by passing its enum id
    /// cast to int.
    /// </summary>
    public void CreditsClick()
    {
        CancelButtonClick();
        UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Credits);
    }
}

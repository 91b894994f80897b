/*
 * A popup that prompts the player to get more of one coin type. The SetCanvasVisibleIn coroutine
 * sets it up: it fills in the localized description, stores the coin type and popup layer, and
 * moves the canvas onto that layer's render layer. The cancel and store buttons rely on the stored
 * type and layer, so the coroutine must have run before either button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class MoreCoinsPopup : BasePopup
{
    public Canvas m_MoreCoinsCanvas;
    public GraphicRaycaster m_GraphRay;
	public TacoBase.CoinType m_CurType;
	/// <summary>
	/// Set only in SetCanvasVisibleIn, so it keeps its default value until that coroutine runs.
	/// </summary>
	private PopUpManager.PopUpLayer m_CurLayer;

	public TextMeshProUGUI m_MoreCoinDescription;
	
	public override void ForceQuit()
	{ }
	
	/// <summary>
	/// Setup runs before the wait, so the text, type and layer take effect at once and only the
	/// visibility change is delayed by _secs. A type with no matching case keeps the previous
	/// description text.
	/// </summary>
	public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible, PopUpManager.PopUpLayer _layer, TacoBase.CoinType _type)
	{
		switch(_type)
		{
			case TacoBase.CoinType.Chilicoins:
                //Buscar en XML por "jalapenos"
				m_MoreCoinDescription.text = LanguageData.Instance.GetInfo ("CorePopups", "morejalapenos");
				break;
				
			case TacoBase.CoinType.MiniPremiumStore:
                //Buscar en XML por "ministore"
				m_MoreCoinDescription.text = LanguageData.Instance.GetInfo ("CorePopups", "ministore");
				break;
				
			case TacoBase.CoinType.Tacos:
                //Buscar en XML por "moretacos"
				m_MoreCoinDescription.text = LanguageData.Instance.GetInfo ("CorePopups", "moretacos");
				break;
		}
		
		m_CurType = _type;
		m_CurLayer = _layer;
		
		// The layer enum value is used as an index into GameData's layer ID table, so that table
		// needs an entry for every PopUpLayer this popup is opened on.
		m_MoreCoinsCanvas.gameObject.layer = GameData.Instance.m_PopupLayerIDs[(int)_layer];
		
		yield return new WaitForSeconds(_secs);
		SetCanvasVisible(_visible);
	}

    public void SetCanvasVisible(bool _visible)
	{
		m_MoreCoinsCanvas.enabled = _visible;
        m_GraphRay.enabled = _visible;
    }

	public void CancelButtonClick()
	{
		// Only Bot and Mid are handled, so any other stored layer does nothing and leaves the
		// popup visible.
		switch(m_CurLayer)
		{
		case PopUpManager.PopUpLayer.Bot:
			SetCanvasVisible( false );
			if( UIDisplayController.Instance.IsTacoDisplayed() )
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
			else
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
			break;
			
		case PopUpManager.PopUpLayer.Mid:
			SetCanvasVisible( false );
			PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, false);
			break;
		}
	}

	/// <summary>
	/// Tacos and Chilicoins close the popup on the bottom layer regardless of the stored layer,
	/// then open the matching store section and the store overlay.
	/// </summary>
	public void GoStoreButtonClick()
	{
		switch(m_CurType)
		{
		case TacoBase.CoinType.Tacos:
			SetCanvasVisible( false );
			if( UIDisplayController.Instance.IsTacoDisplayed() )
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
			else
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
			
			UIStoreManager.Instance.DisplayBoostStore();
			UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Store);
			break;
			
		case TacoBase.CoinType.Chilicoins:
			SetCanvasVisible( false );
			if( UIDisplayController.Instance.IsTacoDisplayed() )
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
			else
				PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
			
			UIStoreManager.Instance.DisplayPremiumStore(true);
			UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Store);
			break;
			
		// The purchase is attempted first, and then the popup is closed on the layer it was opened
		// on; this case does not open the store.
		case TacoBase.CoinType.MiniPremiumStore:
			PremiumStoreManager.Instance.TryPurchaseItem(TacoBase.PremiumItemType.ChiliCoin0);
			CancelButtonClick();
			break;
		}
	}
}

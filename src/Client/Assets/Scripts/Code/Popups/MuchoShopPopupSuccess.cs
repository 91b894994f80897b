/*
 * Shows the confirmation popup after a premium-store purchase. A coroutine fills in a localized
 * description and icon for the bought item type, waits, then turns the canvas and its raycaster on
 * or off together. Each item type gets one of two layouts: a small description with a chili-coin
 * reward line built from the passed value, or a big description with the reward area hidden. On
 * closing, the popup hands off to the store manager when more purchases are queued for popups.
 * Otherwise it hides the mid-layer popup and clears the IAP-connecting flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class MuchoShopPopupSuccess : BasePopup {

    [Header("MuchoShopPopup")]
     public Canvas m_MuchoShopCanvas;
     public GraphicRaycaster m_GraphRaycaster;

     public TextMeshProUGUI m_SmallDescription;
     public TextMeshProUGUI m_BigDescription;
     public TextMeshProUGUI m_InfoHeader;
     public TextMeshProUGUI m_InfoAmount;
     public Image           m_ItemICon;
     public Image       m_InfoHolder;

    public override void ForceQuit()
    {
        
    }
    /// <summary>
    /// Run as a coroutine. The content is set before the wait, so the text and icon are already in
    /// place when the canvas becomes visible after _secs. A type with no case leaves the text
    /// fields as they were last set.
    /// </summary>
    public IEnumerator SetCanvasVisibleIn(float _secs, bool _visible, PopUpManager.PopUpLayer _layer, TacoBase.PremiumItemType _type, float _value)
    {
        switch (_type)
        {
            case TacoBase.PremiumItemType.WelcomePack:
                SetDescription("basicpack", false, _value);
                break;
            case TacoBase.PremiumItemType.BasicPack:
                SetDescription("basicpack", false, _value);
                break;
            case TacoBase.PremiumItemType.TacoCloner:
                SetDescription("tacocloner", true);
                break;
            case TacoBase.PremiumItemType.ChiliCoin0:
                SetDescription("coinpack", false, _value);
                break;
            case TacoBase.PremiumItemType.ChiliCoin1:
                SetDescription("coinpack", false, _value);
                break;
            case TacoBase.PremiumItemType.ChiliCoin2:
                SetDescription("coinpack", false, _value);
                break;
            case TacoBase.PremiumItemType.ChiliCoin3:
                SetDescription("coinpack", false, _value);
                break;
            case TacoBase.PremiumItemType.TacoTap:
                SetDescription("tapper1", true);
                break;
            case TacoBase.PremiumItemType.TacoTap2:
                SetDescription("tapper2", true);
                break;
            case TacoBase.PremiumItemType.TacoTap3:
                SetDescription("tapper3", true);
                break;
            case TacoBase.PremiumItemType.AutoTap:
                SetDescription("tapper4", true);
                break;

            case TacoBase.PremiumItemType.ChiliCoinCloner:
                SetDescription("coin_cloner", true);
                break;

            case TacoBase.PremiumItemType.TalismanPinata:
                SetDescription("pinata_talisman", true);
                break;

            case TacoBase.PremiumItemType.TalismanSeed:
                SetDescription("cosmic_talisman", true);
                break;

            case TacoBase.PremiumItemType.TalismanSuerte:
                SetDescription("suerte_talisman", true);
                break;
        }

        // The enum's integer value indexes the sprite array, so the array order must match
        // PremiumItemType. A value beyond the array length throws.
        m_ItemICon.sprite = SpriteResources.Instance.m_PremiumItems[(int)_type];
        m_ItemICon.SetNativeSize();

        yield return new WaitForSeconds(_secs);
        SetCanvasVisible(_visible);
    }

    /// <summary>
    /// _value is only read in the small-text layout. Big-text callers omit it, so it defaults to 0.
    /// </summary>
    void SetDescription(string _subgroup, bool _useBigText, float _value = 0)
    {
        if(!_useBigText)
        {
            m_SmallDescription.text = LanguageData.Instance.GetInfo("CorePopups", _subgroup);
            m_BigDescription.text = string.Empty;
            m_InfoHolder.enabled = true;
            m_InfoHeader.text = LanguageData.Instance.GetInfo("Label", "reward:");
            // The coin inline graphic comes first, then the formatted amount. For example, a coin
            // pack passes its value here.
            m_InfoAmount.text = GetInlineStr(TacoBase.InlineGraphID.CHILICOIN) + To4DFormat(_value);
        }
        else
        {
            m_BigDescription.text = LanguageData.Instance.GetInfo("CorePopups", _subgroup);
            m_SmallDescription.text = string.Empty;
            m_InfoHolder.enabled = false;
            m_InfoAmount.text = string.Empty;
            m_InfoHeader.text = string.Empty;           
        }

    }

    /// <summary>
    /// The raycaster is toggled along with the canvas, so a hidden popup does not keep receiving
    /// clicks.
    /// </summary>
    public void SetCanvasVisible(bool _visible)
    {
        m_MuchoShopCanvas.enabled = _visible;
        m_GraphRaycaster.enabled = _visible;
    }

    public void OKButtonClick()
    {
           SetCanvasVisible(false);

        // With more purchases queued, the next popup is shown and the method returns early. The
        // Mid layer stays open and IsIAPConnecting stays unchanged until the last queued popup is
        // dismissed.
        if(PremiumStoreManager.Instance.ItemWaitingForPopup())
        {
            PremiumStoreManager.Instance.DisplayNextWaitingPopup();
            Debug.Log("ITEMS WAITING FOR POPUP");
            return;
        }

        if (UIDisplayController.Instance.IsTacoDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Mid, false);
        }
        GameData.Instance.IsIAPConnecting = false;
    }

}

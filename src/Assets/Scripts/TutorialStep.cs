/*
 * Shows the tutorial popup in two forms: SetTexts for plain tutorial steps and SetLoyaltyTexts for
 * loyalty messages with an optional info row. Each places the button at one of two heights from
 * m_ButtonPositions, routes the description into exactly one of three text fields through
 * SetCoreTxts, and shows or hides the info holder and icon through SetupHolderNIcon.
 * SetCanvasVisible toggles the canvas and its raycaster together.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialPopup : BasePopup
{
    public TextMeshProUGUI m_BigText;
    public TextMeshProUGUI m_MidText;
    public TextMeshProUGUI m_TopText;
    public TextMeshProUGUI m_ButtonText;
    public GraphicRaycaster m_GraphRay;
    public Canvas m_TutoSmallCanvas;
    public TextMeshProUGUI m_InfoText;
    public Image m_InfoHolder, m_InfoIcon;
    public RectTransform m_BtnRekt;
    public Vector2 m_ButtonPositions;

    /// <summary>
    /// Chooses the description field; MAX has no case in SetCoreTxts, so passing it leaves all
    /// three fields unchanged.
    /// </summary>
    enum TxtType
    {
        Mid = 0, Top, Big,
        MAX
    }

    public override void ForceQuit()
    {
        SetCanvasVisible(false);
        return;
    }

    public void SetTexts(string _descriptionTxt, string _buttonTxt)
    {
        // The x component of m_ButtonPositions is the button's vertical position for plain steps;
        // loyalty layouts use the y component.
        m_BtnRekt.anchoredPosition = new Vector2(0f, m_ButtonPositions.x);

        SetCoreTxts(_descriptionTxt, TxtType.Mid);
        m_ButtonText.text = _buttonTxt;

        m_InfoText.text = string.Empty;
        SetupHolderNIcon(false);
    }

    /// <summary>
    /// Writes the description into the chosen field and clears the other two, so an earlier step's
    /// text never stays beside the new one.
    /// </summary>
    private void SetCoreTxts(string _description, TxtType _type)
    {
        switch(_type)
        {
            case TxtType.Mid:
            {
                m_MidText.text = _description;
                m_TopText.text = string.Empty;
                m_BigText.text = string.Empty;
            }
            break;

            case TxtType.Top:
            {
                m_MidText.text = string.Empty;
                m_TopText.text = _description;
                m_BigText.text = string.Empty;
            }
            break;

            case TxtType.Big:
            {
                m_MidText.text = string.Empty;
                m_TopText.text = string.Empty;
                m_BigText.text = _description;
            }
            break;
        }
    }

    public void SetLoyaltyTexts(string _descriptionTxt, string _buttonTxt, int _layout)
    {
        m_BtnRekt.anchoredPosition = new Vector2(0f, m_ButtonPositions.y);

        m_ButtonText.text = _buttonTxt;
        // Layouts 0 to 2 and 9 show large text with no info row; 3 to 8 show top text with an info
        // row and icon. Any other value only changes the button text and position, leaving the
        // earlier description and info row in place.
        switch (_layout)
        {
            case 0:
            case 1:
            case 2:
            case 9:
            {
                // Info holder is deactivated.
                m_InfoText.text = string.Empty;
                SetCoreTxts(_descriptionTxt, TxtType.Big);
                SetupHolderNIcon(false);
            }
            break;

            case 3:
            {
                // Reads as taco icon and loyalty taco count, then "=", then chili coin icon and
                // the coins they earned.
                m_InfoText.text = GetInlineStr(TacoBase.InlineGraphID.TACO)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltyTacos())
                    + " = " + GetInlineStr(TacoBase.InlineGraphID.CHILICOIN)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltyTacosCoins());
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true);
            }
            break;

            case 4:
            {
                m_InfoText.text = LanguageData.Instance.GetInfo("Label", "chili_coins")
                    + " = " + GetInlineStr(TacoBase.InlineGraphID.CHILICOIN)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltyCoins());
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true, 1);
            }
            break;

            case 5:
            {
                m_InfoText.text = SaveDataManager.Instance.GetLoyaltySlots()
                    + " " + LanguageData.Instance.GetInfo("Label", "slots_purchased")
                    + " = " + GetInlineStr(TacoBase.InlineGraphID.CHILICOIN)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltySlotsCoins());
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true, 2);
            }
            break;

            case 6:
            {
                m_InfoText.text = LanguageData.Instance.GetInfo("Label", "purchased_restaurants")
                    + " = " + GetInlineStr(TacoBase.InlineGraphID.RESTAURANT)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltyRestaurants());
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true, 3);
            }
            break;

            case 7:
            {
                // The recipe count shown is one less than the stored carnes count.
                m_InfoText.text = LanguageData.Instance.GetInfo("Label", "purchased_recipes")
                    + " = " + GetInlineStr(TacoBase.InlineGraphID.RECIPE)
                    + To4DFormat(SaveDataManager.Instance.GetLoyaltyCarnes() - 1);
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true, 4);
            }
            break;

            case 8:
            {
                m_InfoText.text = LanguageData.Instance.GetInfo("Label", "new_restaurant");
                SetCoreTxts(_descriptionTxt, TxtType.Top);
                SetupHolderNIcon(true, 5);
            }
            break;
        }
    }

    /// <summary>
    /// Holder and icon are shown or hidden together; layouts 3 to 8 pass icon indices 0 to 5, and
    /// the image takes the sprite's native size.
    /// </summary>
    private void SetupHolderNIcon(bool _enabled, int _iconIdx = 0)
    {
        m_InfoHolder.enabled = _enabled;
        m_InfoIcon.enabled = _enabled;

        if (_enabled)
        {
            m_InfoIcon.sprite = SpriteResources.Instance.m_LoyaltyIcons[_iconIdx];
            m_InfoIcon.SetNativeSize();
        }
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_TutoSmallCanvas.enabled = _visible;
        m_GraphRay.enabled = _visible;
    }
}

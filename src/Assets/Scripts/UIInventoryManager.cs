/*
 * Runs an inventory overlay that pages ingredients, relics or perks across a fixed pool of item
 * buttons, shows details for the selected item, and lets the player buy it or place it in a
 * restaurant slot. SetUpPermissionLevel is the entry point: it picks the item type and whether the
 * overlay serves restaurant editing, draws the layout with nothing selected, then loads page zero.
 * The click handlers and the Refresh/Set methods share the selection fields and re-read the
 * Inventory singleton on each redraw. m_BtnToRelicPermission, set by SetupUsageData, is read
 * during SetUpPermissionLevel, so calling SetupUsageData first makes the relic switch match the
 * chosen restaurant.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class UIInventoryManager : TacoBase
{
    #region -- ACCESS

    /// <summary>
    /// Assigned in Awake and null before it; a later instance waking overwrites it.
    /// </summary>
    private static UIInventoryManager _instance;
    public static UIInventoryManager Instance { get { return _instance; } }

    #endregion

    #region -- VARIABLES - PRIVATE

    /// <summary>
    /// Guard for the page click handlers; it is set and cleared inside one synchronous call.
    /// </summary>
    private bool            m_BtnPressed;
    /// <summary>
    /// Number of buttons used per page: the length of m_ItemButtons, or m_DebugMaxPerPage when
    /// m_UseDebug is set and that value is smaller.
    /// </summary>
    private int             m_MaxButtonsPerPage;
    /// <summary>
    /// Total number of data entries for the current item type, across all pages.
    /// </summary>
    private int             m_MaxButtonsToDisplay;

    /// <summary>
    /// Zero-based index of the last page, computed in LoadFirstPage.
    /// </summary>
    private int             m_MaxPossiblePages           = 0;
    private int             m_PageNum                    = 0;
    /// <summary>
    /// Scratch value written for each button in RefreshVisualButtons.
    /// </summary>
    private int             m_DataIdx                    = 0;

    /// <summary>
    /// -2 marks "nothing selected"; the layout methods test for exactly -2, while PurchaseClick
    /// rejects any negative value.
    /// </summary>
    private int             m_SelectedItemIdx            = -2;
    private int             m_BtnSelectedIdx             = -2;
    /// <summary>
    /// Ingredient units chosen for the slot. Add and subtract keep it at most m_MaxItemsPerSlot and
    /// never above stock; UseCLick resets it to 0.
    /// </summary>
    private int             m_ItemsAssigned              = 0;
    private int             m_MaxItemsPerSlot            = 3;
    private int             m_SlotSelected               = 0;
    private int             m_RestaurantSelected         = 0;

    private InventoryItemType m_DataType;

    /// <summary>
    /// True only for permission levels 2 and 3; it enables the activate button, the amount controls
    /// and the overlay switch buttons.
    /// </summary>
    private bool            m_CameFromRestEditOverlay = false;
    /// <summary>
    /// Cleared when closing, so the delayed hide can tell whether the overlay was reopened in the
    /// meantime.
    /// </summary>
    private bool            m_OverlayDisplayed = false;
    /// <summary>
    /// True when the selected restaurant holds no relic; it gates switching to the relic list.
    /// </summary>
    private bool            m_BtnToRelicPermission;

    #endregion

    #region -- VARIABLES - PROTECTED

    /// <summary>
    /// Used only when m_UseDebug is set, and only if it is not larger than the button pool.
    /// </summary>
    public int              m_DebugMaxPerPage = 8;

    #endregion


    #region -- VARIABLES - PUBLIC

    [Header("\n--- UIInventoryManager References ---\n")]
    public Canvas             m_StaticCanvas;
    public GraphicRaycaster   m_StaticGraphRay;
    public Button             m_ButtonNext;
    public Button             m_ButtonPrevious;
    public Image              m_ArrowNext;
    public Image              m_ArrowPrevious;
    public Image              m_BGSprite;

    [Header("\n OverLay Switch Buttons \n")]
    public Button             m_BtnToIngredients;
    public Button             m_BtnToRelics;
    public Image              m_IconToIngrdients;
    public Image              m_IconToRelics;

    [Header("\n Page Holder \n")]
    public TextMeshProUGUI    m_SpecialCoinTxt;       //around this one the grid of inventory items is distributed
    public TextMeshProUGUI    m_CurPageTxt;

    [Header("\n Top Amount Area \n")]
    public TextMeshProUGUI    m_TA_TopText;
    public TextMeshProUGUI    m_TA_CenterText;
    public TextMeshProUGUI    m_TA_BottomText;
    public Image              m_HolderTopArea;

    [Header("\n  Middle Action Area \n")]
    public Button             m_MA_BtnAction;
    public TextMeshProUGUI    m_MA_ActionText;

    [Header("\n  Bottom Action Area \n")]
    public Button             m_BA_BtnPurchase;
    public TextMeshProUGUI    m_BA_PurchaseText;
    public TextMeshProUGUI    m_BA_CostText;

    [Header("\n  Data Box\n")]
    public TextMeshProUGUI    m_MainHeader;
    public TextMeshProUGUI    m_DescriptionSmall;
    public TextMeshProUGUI    m_DescriptionBig;

    [Header("\n  Amount To Use \n")]
    public Button             m_Btn_AddItem;
    public Button             m_Btn_SubstractItem;
    public Image              m_Icon_AddItem;
    public Image              m_Icon_SubstractItem;
    public Image              m_Holder_ItemAmount;
    public TextMeshProUGUI    m_ItemAmountText;

    [Header("\n Debug Flags \n")]
    public bool               m_UseDebug;
    #endregion



    #region -- REFERENCES

    /// <summary>
    /// Buttons are reused on every page: button i shows data index PageNum * m_MaxButtonsPerPage +
    /// i.
    /// </summary>
    public InventoryButton[]  m_ItemButtons;
    #endregion

    #region -- ACCESSORS/MODIFIERS

    /// <summary>
    /// Indexed by button index, not relic index; the selected button's system plays after a relic
    /// purchase.
    /// </summary>
    public ParticleSystem[] m_RelicParticles;

    /// <summary>
    /// The setter also writes a 1-based "current/total" label, so m_MaxPossiblePages must be
    /// computed before assigning; e.g. PageNum 0 with m_MaxPossiblePages 2 shows "1/3".
    /// </summary>
    private int PageNum
    {
        get { return m_PageNum; }
        set { 
            m_PageNum = value;
            m_CurPageTxt.text = (m_PageNum+1).ToString() + "/" + (m_MaxPossiblePages+1).ToString();
        }
    }

    /// <summary>
    /// Sets the starting amount for a newly selected or purchased ingredient: 1 if any is in stock,
    /// else 0. Other item types leave the count unchanged.
    /// </summary>
    private void RefreshItemAssigned()
    {
        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                if (Inventory.Instance.GetIngredientAmount(m_SelectedItemIdx) > 0)
                {
                    m_ItemsAssigned = 1; 
                }
                else
                {
                    m_ItemsAssigned = 0;
                }
                break;
            default:
                break;

        }
    }

    public bool CameFromRestEditOverlay
    {
        get { return m_CameFromRestEditOverlay; }
    }

    /// <summary>
    /// The restaurant index must be valid in CityBuilder's m_RestaurantRefs, since relic permission
    /// is read from that entry straight away.
    /// </summary>
    public void SetupUsageData(int _slotID, int _restID)
    {
        m_SlotSelected                  = _slotID;
        m_RestaurantSelected            = _restID;
        m_BtnToRelicPermission          = !CityBuilder.Instance.m_RestaurantRefs[m_RestaurantSelected].IsThereARelicHere();
    }
    #endregion


    #region -- ACTIONS - BUTTON CLICK

    /// <summary>
    /// Clicking the already selected item does nothing. Otherwise the count is reset before
    /// RefreshLayout, because SetMidAreaValues shows the activate button only when m_ItemsAssigned
    /// is above zero.
    /// </summary>
    public void ItemClick(int _btnIdx)
    {
        if (m_ItemButtons[_btnIdx].GetCurItemIdx() != m_SelectedItemIdx)
        {
            m_SelectedItemIdx = m_ItemButtons[_btnIdx].GetCurItemIdx();
            m_BtnSelectedIdx = _btnIdx;

            RefreshSelectedStatus();
            RefreshItemAssigned();
            UpdateAmountButtons();
            RefreshLayout();
            
            // The ingredient tutorial is told only when item index 0 is chosen.
            if (m_SelectedItemIdx == 0)
            {
                TutorialManager.Instance.m_TUTOIngredients.IncidentCheck(TUTOBase.Incident.SelectIngredient, 0);
            }
        }

    }

    /// <summary>
    /// Adds a unit only if stock exceeds the current count and the cap is not reached; e.g. stock 2
    /// with 2 assigned, or stock 5 with 3 assigned, leaves the count unchanged.
    /// </summary>
    public void AddItemClick()
    {
        int _stored = Inventory.Instance.GetIngredientAmount(m_SelectedItemIdx);
        if (_stored > m_ItemsAssigned && m_ItemsAssigned < m_MaxItemsPerSlot)
        {
            m_ItemsAssigned++;
            UpdateAmountButtons();
        }
    }

    /// <summary>
    /// The floor is 1, so this button never brings the count to zero; zero only comes from
    /// RefreshItemAssigned with no stock or from UseCLick.
    /// </summary>
    public void SubstractItemClick()
    {
        if (m_ItemsAssigned > 1)
        {
            m_ItemsAssigned--;
            UpdateAmountButtons();
        }
    }

    public int GetItemsAssigned()
    {
        return m_ItemsAssigned;
    }

    /// <summary>
    /// Any negative index, including the -2 "nothing selected" value, ends the click here.
    /// </summary>
    public void PurchaseClick()
    {
        if (m_SelectedItemIdx < 0)
            return;

        switch (m_DataType)
        {
                case InventoryItemType.Ingredient:
                // A purchase changes stock, so the assigned count is recomputed (0 becomes 1 after
                // buying the first unit) before redrawing. If the purchase fails, a popup asks for
                // more chilicoins.
                if (Inventory.Instance.TryPurchaseAnIngredient(m_SelectedItemIdx))
                    {
                        RefreshItemAssigned();
                        UpdateAmountButtons();
                        RefreshLayout();
                        UpdateVisualStatus();
                    }
                    else
                    {
                        PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Chilicoins);
                    }
                    break;
                case InventoryItemType.Relic:
                // A failed relic purchase shows nothing. On success the sound plays, and the
                // particle plays only when the button index is within m_RelicParticles. The
                // buttons are then redrawn and highlighted again.
                if (Inventory.Instance.TryPurchaseARelic(m_SelectedItemIdx))
                    {
                        AudioManager.Instance.PlaySFXSpecific(SFXID.RelicPurchase0);
                        if (m_BtnSelectedIdx >= 0 && m_BtnSelectedIdx < m_RelicParticles.Length)
                        {
                            m_RelicParticles[m_BtnSelectedIdx].Play(true);
                        }
                        RefreshItemAssigned();
                        RefreshLayout();
                        UpdateVisualStatus();
                        RefreshVisualButtons();
                        RefreshSelectedStatus();

                        //- Analytic Event

                        Dictionary<string, string> paramDic = new Dictionary<string, string>();
                        // Analytics parameters carry the relic index and the played time, both as
                        // strings.
                        paramDic.Add(AnalyticParam.TYPE.ToString(), m_SelectedItemIdx.ToString());
                        paramDic.Add(AnalyticParam.GAME_TIME.ToString(), TimeManager.Instance.GetPlayedTime());

                        FlurryManager.logEventWithExtraParameters("_V2_RELIC_PURCHASED", paramDic);
                    }
                    break;
        }
    }

    /// <summary>
    /// Puts the selected item into the stored restaurant slot, then returns to the restaurant edit
    /// overlay. A failed take from inventory returns before any slot change or redraw.
    /// </summary>
    public void UseCLick()
    {
        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                // Single-use ingredients always use exactly one unit; for other ingredients a
                // count of 0 stops the action.
                if (InventoryData.Instance.ItsSingleUse(m_SelectedItemIdx))
                {
                    m_ItemsAssigned = 1;
                }
                else if (m_ItemsAssigned == 0)
                {
                    return;
                }
                    
                if (!Inventory.Instance.TryConsumeIngredients(m_SelectedItemIdx,m_ItemsAssigned))
                {
                    return;
                }
                // The slot is described before ApplyItemInSlot runs, and the slot is then flagged
                // as newly added in the restaurant edit overlay.
                CityBuilder.Instance.SetupSlotInfo(SlotType.Ingredient, m_RestaurantSelected, m_SlotSelected, m_SelectedItemIdx, m_ItemsAssigned);                
                CityBuilder.Instance.ApplyItemInSlot(m_RestaurantSelected, m_SlotSelected, true);
                UIRestaurantEditManager.Instance.m_SlotNewlyAdded[m_SlotSelected] = true;

                //- Tutorial incident
                TutorialManager.Instance.m_TUTOIngredients.IncidentCheck(TUTOBase.Incident.UseIngredient, 0);

                break;
            case InventoryItemType.Relic:
                if(!Inventory.Instance.TryTakeRelicFromInventory(m_SelectedItemIdx))
                {
                    return;
                }
                // Relics always fill a slot with a count of 1.
                CityBuilder.Instance.SetupSlotInfo(SlotType.Relic, m_RestaurantSelected, m_SlotSelected , m_SelectedItemIdx, 1);
                CityBuilder.Instance.ApplyItemInSlot(m_RestaurantSelected, m_SlotSelected, false);
                UIRestaurantEditManager.Instance.m_SlotNewlyAdded[m_SlotSelected] = true;
                // Bonuses are recalculated here only when the restaurant is not awake.
                if (!CityBuilder.Instance.m_RestaurantRefs[m_RestaurantSelected].m_IsAwake)
                {
                    CityBuilder.Instance.RecalculateBonusesForIngredients(m_RestaurantSelected);
                }
                break;
            default:
                break;
        }
        // Every path that gets past the switch, including the empty default case, redraws, clears
        // the count and switches overlays. The count is zeroed before UpdateAmountButtons so the
        // label reads 0.
        RefreshLayout();
        UpdateVisualStatus();
        m_ItemsAssigned = 0;
        UpdateAmountButtons();
        UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.RestaurantEdit);
        UIRestaurantEditManager.Instance.RestaurantClick(m_RestaurantSelected);
    }

    /// <summary>
    /// Resets selection, sizes the pages for the current type, sets the switch buttons'
    /// interactivity and draws page zero. m_MaxButtonsPerPage must be nonzero for the division
    /// below.
    /// </summary>
    private void LoadFirstPage()
    {
        m_SelectedItemIdx = -2;
        m_BtnSelectedIdx = -2;
        m_MaxButtonsPerPage = m_ItemButtons.Length;
        if (m_UseDebug)
        {
            m_MaxButtonsPerPage = m_DebugMaxPerPage <= m_MaxButtonsPerPage ? m_DebugMaxPerPage : m_MaxButtonsPerPage;
        }

        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                // Ingredient view: the ingredient switch is disabled because it is the current
                // list.
                m_MaxButtonsToDisplay = InventoryData.Instance.m_Ingredients.Length;                
                m_BtnToIngredients.interactable = false;
                m_BtnToRelics.interactable = TutorialManager.Instance.RelicsDiscovered() && m_BtnToRelicPermission; //You don't want to inlude the new discovery here unless playing the tutorial
                break;
            case InventoryItemType.Relic:
                // Relic view: the ingredient switch is enabled here even when its image was hidden
                // by SetOverlaySwitchButtons.
                m_MaxButtonsToDisplay = InventoryData.Instance.m_Relics.Length;
                m_BtnToIngredients.interactable = true;
                m_BtnToRelics.interactable = false;

                TutorialManager.Instance.m_TUTORelics.IncidentCheck(TUTOBase.Incident.OverlayOpened, 0);
                break;
            case InventoryItemType.Perk:
                m_MaxButtonsToDisplay = InventoryData.Instance.m_Perks.Length;
                m_BtnToIngredients.interactable = false;
                m_BtnToRelics.interactable = false;
                break;
        }

        // Integer division gives the last page index once exact multiples are corrected; e.g. 20
        // items at 8 per page gives 2 with remainder 4, so pages 0..2, while 16 items gives 2 with
        // remainder 0, which becomes 1.
        m_MaxPossiblePages = m_MaxButtonsToDisplay / m_MaxButtonsPerPage;

        // With zero items this yields -1, so the label reads "1/0".
        if (m_MaxButtonsToDisplay % m_MaxButtonsPerPage == 0)
        {
            m_MaxPossiblePages--;
        }

        // Assigning through the property refreshes the page label with the new total.
        PageNum = 0;

        RefreshVisualButtons();
        RefreshSelectedStatus();

        // The first page never allows going back. Next is allowed only when the tutorial permits
        // ingredient purchases, for every item type, whereas EvaluateDisplacementButtons later
        // ignores that check.
        SetPreviousButton(false);
        if (TutorialManager.Instance.CanPurchaseIngredients())
        {
            SetNextButton(PageNum < m_MaxPossiblePages);
        }
        else
        {
            SetNextButton(false);
        }
    }

    /// <summary>
    /// Checks every button in the pool, not only the first m_MaxButtonsPerPage, so highlighting
    /// follows whichever button now shows the selected item after a page change.
    /// </summary>
    private void RefreshSelectedStatus()
    {
        for (int i = 0; i < m_ItemButtons.Length; i++)
        {
            if (m_SelectedItemIdx == m_ItemButtons[i].GetCurItemIdx())
            {
                m_ItemButtons[i].HighlightButton(true);
            }
            else
            {
                m_ItemButtons[i].HighlightButton(false);
            }
        }
    }

    /// <summary>
    /// Fills the first m_MaxButtonsPerPage buttons; e.g. page 1 with 8 per page and 12 items gives
    /// buttons 0-3 data 8-11, and buttons 4-7 are hidden. Buttons past the debug limit are not
    /// touched.
    /// </summary>
    private void RefreshVisualButtons()
    {
        for (int i = 0; i < m_MaxButtonsPerPage; i++)
        {
            m_DataIdx = (PageNum * m_MaxButtonsPerPage) + i;
            if (m_DataIdx < m_MaxButtonsToDisplay)
            {
                m_ItemButtons[i].SetupVisualInfo(m_DataType, m_DataIdx, i);
            }
            else
            {
                m_ItemButtons[i].Hide();
            }
        }
    }

    /// <summary>
    /// Each button refreshes the status for the current type; this runs after purchases and uses,
    /// when stock or ownership has changed.
    /// </summary>
    private void UpdateVisualStatus()
    {
        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                for (int i =0; i< m_ItemButtons.Length;i++)
                {
                    m_ItemButtons[i].UpdateIngrStatus();
                }
                break;
            case InventoryItemType.Relic:
                for (int i = 0; i < m_ItemButtons.Length; i++)
                {
                    m_ItemButtons[i].UpdateRelicStatus();
                }
                break;
            case InventoryItemType.Perk:
                for (int i = 0; i < m_ItemButtons.Length; i++)
                {
                    m_ItemButtons[i].UpdatePerkStatus();
                }
                break;
        }
    }

    private void EvaluateDisplacementButtons()
    {
        // Next is enabled unless the page equals the last index, and previous unless the page is
        // 0.
        SetNextButton(!(PageNum == m_MaxPossiblePages));
        SetPreviousButton(!(PageNum == 0)); 
    }

    /// <summary>
    /// The arrow sprite is taken from m_Arrows according to the enabled state, so the image matches
    /// interactivity.
    /// </summary>
    private void SetNextButton(bool _enabled)
    {
        m_ButtonNext.interactable = _enabled;
        if (_enabled)
        {
            m_ArrowNext.sprite      = SpriteResources.Instance.m_Arrows[0];
        }
        else
        {
            m_ArrowNext.sprite      = SpriteResources.Instance.m_Arrows[1];
        }
    }

    /// <summary>
    /// Same as SetNextButton, using a separate pair of entries in m_Arrows for the previous arrow.
    /// </summary>
    private void SetPreviousButton(bool _enabled)
    {
        m_ButtonPrevious.interactable = _enabled;
        if (_enabled)
        {
            m_ArrowPrevious.sprite = SpriteResources.Instance.m_Arrows[2];
        }
        else
        {
            m_ArrowPrevious.sprite = SpriteResources.Instance.m_Arrows[3];
        }
    }

    /// <summary>
    /// At the last page only the arrows and highlight are re-evaluated. Highlighting is reapplied
    /// because a different button may now show the selected item.
    /// </summary>
    public void NextPageClick()
    {
        if (m_BtnPressed)
            return;

        m_BtnPressed = true;
        if (PageNum < m_MaxPossiblePages)
        {
            PageNum++;
            RefreshVisualButtons();
        }
        EvaluateDisplacementButtons();
        RefreshSelectedStatus();
        m_BtnPressed = false;
    }

    /// <summary>
    /// Mirrors NextPageClick, stopping at page 0.
    /// </summary>
    public void PreviousButtonClick()
    {
        if (m_BtnPressed)
            return;

        m_BtnPressed = true;
        if (PageNum > 0 )
        {
            PageNum--;
            RefreshVisualButtons();
        }
        EvaluateDisplacementButtons();
        RefreshSelectedStatus();
        m_BtnPressed = false;
    }
    #endregion

    #region -- ACTIONS - SETUP
    /// <summary>
    /// The switch buttons are visible only in restaurant edit mode. LoadFirstPage runs after this
    /// in SetUpPermissionLevel and overwrites the interactable flags set here; the sprites and
    /// visibility set here stay.
    /// </summary>
    private void SetOverlaySwitchButtons()
    {
        m_BtnToIngredients.image.enabled    = m_CameFromRestEditOverlay;
        m_IconToIngrdients.enabled          = m_CameFromRestEditOverlay;

        m_BtnToRelics.image.enabled         = m_CameFromRestEditOverlay;
        m_IconToRelics.enabled              = m_CameFromRestEditOverlay;
        // The ingredient switch is active only while viewing relics, letting the player go back to
        // ingredients.
        if (m_CameFromRestEditOverlay)
        {
            switch (m_DataType)
            {
                case InventoryItemType.Ingredient:
                    {
                        m_BtnToIngredients.interactable         = false;
                        m_BtnToIngredients.image.sprite         = SpriteResources.Instance.m_ButtonColors[4];
                        m_IconToIngrdients.sprite               = SpriteResources.Instance.m_SalsaIcons[1];
                        break;
                    }
                case InventoryItemType.Relic:
                    {
                        m_BtnToIngredients.interactable         = true;
                        m_BtnToIngredients.image.sprite         = SpriteResources.Instance.m_ButtonColors[6];
                        m_IconToIngrdients.sprite               = SpriteResources.Instance.m_SalsaIcons[0];

                        break;
                    }
            }
        }
        else
        {
            m_BtnToIngredients.interactable     = false;
        }

        // The relic switch is usable only when relics are discovered, the overlay serves
        // restaurant editing, the restaurant has no relic yet and relics are not already shown.
        // Before discovery it gets a third set of sprites.
        if (TutorialManager.Instance.RelicsDiscovered())
        {
            if (m_CameFromRestEditOverlay && m_BtnToRelicPermission && m_DataType != InventoryItemType.Relic)
            {
                m_BtnToRelics.image.sprite          = SpriteResources.Instance.m_ButtonColors[2];
                m_IconToRelics.sprite               = SpriteResources.Instance.m_RelicIcons[0];
                m_BtnToRelics.interactable          = true;
            }
            else
            {
                m_BtnToRelics.image.sprite = SpriteResources.Instance.m_ButtonColors[4];
                m_IconToRelics.sprite = SpriteResources.Instance.m_RelicIcons[1];
                m_BtnToRelics.interactable = false;
            }
        }
        else
        {
            m_BtnToRelics.interactable      = false;
            m_BtnToRelics.image.sprite      = SpriteResources.Instance.m_ButtonColors[5];
            m_IconToRelics.sprite           = SpriteResources.Instance.m_RelicIcons[2];
        }
    }

    /// <summary>
    /// The switch buttons depend on m_DataType and m_CameFromRestEditOverlay, which must already be
    /// set.
    /// </summary>
    private void SetupLayout()
    {

        RefreshLayout();
        SetOverlaySwitchButtons();
    }

    /// <summary>
    /// Redraws every panel from the current selection. SetDataBox runs last because it clears and
    /// refills the description texts, which UpdateAmountButtons also writes.
    /// </summary>
    private void RefreshLayout()
    {
        SetListArea();
        SetTopAreaValues();
        SetMidAreaValues();
        SetBottomAreaValues();
        SetDataBox();
    }

    /// <summary>
    /// Sets the background per type. Relics show the medal count; perks show the cosmic seed amount
    /// with an icon chosen by the talisman flag.
    /// </summary>
    private void SetListArea()
    {
        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                {
                    m_BGSprite.sprite       = SpriteResources.Instance.m_InventoryBGs[0];
                    m_SpecialCoinTxt.text   = string.Empty; //ingredients don't include sublevel values to be displayed

                    break;
                }
            case InventoryItemType.Relic:
                {
                    m_BGSprite.sprite       = SpriteResources.Instance.m_InventoryBGs[1];
                    m_SpecialCoinTxt.text   = GetInlineStr(InlineGraphID.MEDAL) + GetStringColorized(To4DFormat(GameData.Instance.m_MedalsAmount), SergeColor.SILVER);

                    break;
                }
            case InventoryItemType.Perk:
                {
                    m_BGSprite.sprite       = SpriteResources.Instance.m_InventoryBGs[2];
                    m_SpecialCoinTxt.text   = GetInlineStr(GameData.Instance.TalismanPlanetSeedActive ? InlineGraphID.PLANET_SEED : InlineGraphID.CRYSTAL) + GetStringColorized(To4DFormat(GameData.Instance.m_CosmicSeedAmount), SergeColor.MUSTARD);

                    break;
                }
        }
    }
    /// <summary>
    /// With no selection, ingredients and relics show a placeholder; perks are excluded from that
    /// test and always get an empty top area, which hides its holder.
    /// </summary>
    private void SetTopAreaValues()
    {
        if (m_SelectedItemIdx == -2 && m_DataType != InventoryItemType.Perk)
        {
            SetupAmountInfo("----");         //Unknown
        }
        else
        {
            switch(m_DataType)
            {
                case InventoryItemType.Ingredient:
                    // Ingredients show the label above and the stock count on the bottom line.
                    SetupAmountInfo(LanguageData.Instance.GetInfo("Label", "inventory"), string.Empty, Inventory.Instance.GetIngredientAmount(m_SelectedItemIdx).ToString());
                    break;
                case InventoryItemType.Relic:
                    // Relics have three states: not acquired shows the placeholder, acquired and
                    // available shows "available", and acquired but placed shows "in use".
                    if (Inventory.Instance.IsRelicAcquired(m_SelectedItemIdx))
                    {
                        if (Inventory.Instance.IsRelicAvailable(m_SelectedItemIdx))
                        {
                            SetupAmountInfo(string.Empty, LanguageData.Instance.GetInfo("Button", "available"));
                        }
                        else
                        {
                            SetupAmountInfo(string.Empty, LanguageData.Instance.GetInfo("Label", "in_use"));
                        }
                    }
                    else
                    {
                        SetupAmountInfo("----");         //Unknown
                    }
                    break;
                case InventoryItemType.Perk:
                    //Info is handled by the perk buttons themselves
                    SetupAmountInfo();
                    break;
            }
        }
    }

    /// <summary>
    /// Activate appears for ingredients only with stock, in restaurant edit mode and a count above
    /// zero, and for relics only when acquired, in edit mode and available. Perks never get it.
    /// </summary>
    private void SetMidAreaValues()
    {
        if (m_SelectedItemIdx == -2 && m_DataType != InventoryItemType.Perk)
        {
            //Nothing goes in here. The Action buttons is not active
            SetupActionButton(false);
        }
        else
        {
            switch (m_DataType)
            {
                case InventoryItemType.Ingredient:
                    if ((Inventory.Instance.GetIngredientAmount(m_SelectedItemIdx) > 0) && m_CameFromRestEditOverlay && m_ItemsAssigned >0)
                    {
                        SetupActionButton(true, LanguageData.Instance.GetInfo("Button", "activate"));
                    }
                    else
                    {
                        //Nothing goes in here. The Action buttons is not active
                        SetupActionButton(false);
                    }
                    break;
                case InventoryItemType.Relic:
                    if (Inventory.Instance.IsRelicAcquired(m_SelectedItemIdx) && m_CameFromRestEditOverlay)
                    { 
                        if (Inventory.Instance.IsRelicAvailable(m_SelectedItemIdx))
                        {
                            SetupActionButton(true, LanguageData.Instance.GetInfo("Button", "activate"));
                        }
                        else
                        {
                            //Nothing goes in here. The Action buttons is not active
                            SetupActionButton(false);
                        }
                    }
                    else
                    {
                        //Nothing goes in here. The Action buttons is not active
                        SetupActionButton(false);
                    }
                    break;
                case InventoryItemType.Perk:
                    SetupActionButton(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Purchase appears for ingredients when the tutorial allows it and the type is not MoreCoins,
    /// priced with the default chilicoin icon. Relics show it only before acquisition, priced in
    /// medals. Perks never show it.
    /// </summary>
    private void SetBottomAreaValues()
    {
        if (m_SelectedItemIdx == -2 && m_DataType != InventoryItemType.Perk)
        {
            //Nothing goes in here. The Action buttons is not active
            SetupPurchaseButton(false);
        }
        else
        {
            switch (m_DataType)
            {
                case InventoryItemType.Ingredient:
                    if (TutorialManager.Instance.CanPurchaseIngredients() && InventoryData.Instance.GetIngredientType(m_SelectedItemIdx) != IngredientType.MoreCoins)
                    {
                        SetupPurchaseButton(true, Inventory.Instance.GetIngredientCost(m_SelectedItemIdx));
                    }
                    else
                    {
                        SetupPurchaseButton(false);
                    }
                    break;
                case InventoryItemType.Relic:
                    if (Inventory.Instance.IsRelicAcquired(m_SelectedItemIdx))
                    {
                        SetupPurchaseButton(false);
                    }
                    else
                    {
                        SetupPurchaseButton(true, Inventory.Instance.GetRelicCost(m_SelectedItemIdx), InlineGraphID.MEDAL);
                    }
                    break;
                case InventoryItemType.Perk:
                    SetupPurchaseButton(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Called at the start of both SetDataBox branches, so each redraw begins with empty texts and
    /// hidden amount controls.
    /// </summary>
    private void HideDataBoxAll()
    {
        m_MainHeader.text       = string.Empty;
        m_DescriptionSmall.text = string.Empty;
        m_DescriptionBig.text   = string.Empty;

        ShowAmountButtons(false);
    }

    /// <summary>
    /// Showing the controls also fills the amount label and small description through
    /// UpdateAmountButtons; hiding clears only the label.
    /// </summary>
    private void ShowAmountButtons(bool _show)
    {
        m_Btn_AddItem.image.enabled         = _show;
        m_Btn_SubstractItem.image.enabled   = _show;
        m_Icon_AddItem.enabled              = _show;
        m_Icon_SubstractItem.enabled        = _show;
        m_Holder_ItemAmount.enabled         = _show;

        if (_show)
        {
            UpdateAmountButtons();
        }
        else
        {
            m_ItemAmountText.text = string.Empty;
        }

    }

    /// <summary>
    /// Subtract needs more than 1 unit; add needs a count below the cap and below stock. E.g. stock
    /// 2, count 1, cap 3 disables subtract and enables add. Other types are left unchanged.
    /// </summary>
    private void UpdateAmountButtons()
    {
        switch (m_DataType)
        {
            case InventoryItemType.Ingredient:
                m_Btn_SubstractItem.interactable    = m_ItemsAssigned > 1;
                m_Btn_AddItem.interactable          = m_ItemsAssigned < m_MaxItemsPerSlot && m_ItemsAssigned <  Inventory.Instance.GetIngredientAmount(m_SelectedItemIdx);
                m_ItemAmountText.text               = m_ItemsAssigned.ToString();
                m_DescriptionSmall.text             = Inventory.Instance.GetDescription(SlotType.Ingredient,m_SelectedItemIdx);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// With no selection a per-type prompt goes in the large text. Otherwise the header and
    /// description come from the localization tables, Inventory or PerkManager, depending on the
    /// type.
    /// </summary>
    private void SetDataBox()
    {
        if (m_SelectedItemIdx == -2)
        {
            HideDataBoxAll();
            switch (m_DataType)
            {
                case InventoryItemType.Perk:
                    m_DescriptionBig.text = LanguageData.Instance.GetInfo("Label", "select_perk");
                    break;
                case InventoryItemType.Ingredient:
                    m_DescriptionBig.text = LanguageData.Instance.GetInfo("Label", "select_ingr");
                    break;
                case InventoryItemType.Relic:
                    m_DescriptionBig.text = LanguageData.Instance.GetInfo("Label", "select_relic");
                    break;
                default:
                    break;
            }
        }
        else
        {
            HideDataBoxAll();
            switch (m_DataType)
            {
                case InventoryItemType.Ingredient:
                    m_MainHeader.text = LanguageData.Instance.GetInfo("Ingredients", m_SelectedItemIdx.ToString());
                    // Single-use ingredients get only the large description. Others use the small
                    // one and show amount controls only in restaurant edit mode, since the count
                    // matters only when filling a slot.
                    if (InventoryData.Instance.ItsSingleUse(m_SelectedItemIdx))
                    {
                        m_DescriptionBig.text = Inventory.Instance.GetDescription(SlotType.Ingredient, m_SelectedItemIdx);
                    }
                    else
                    {
                        m_DescriptionSmall.text   = Inventory.Instance.GetDescription(SlotType.Ingredient, m_SelectedItemIdx);
                        if (m_CameFromRestEditOverlay)
                        {
                            ShowAmountButtons(true);
                        }
                    }
                    break;
                case InventoryItemType.Relic:
                    m_MainHeader.text = LanguageData.Instance.GetInfo("Relics", m_SelectedItemIdx.ToString());
                    m_DescriptionBig.text = Inventory.Instance.GetDescription(SlotType.Relic, m_SelectedItemIdx);
                    break;
                case InventoryItemType.Perk:
                    m_MainHeader.text     = PerkManager.Instance.GetPerkTitle(m_SelectedItemIdx);
                    m_DescriptionBig.text = PerkManager.Instance.GetPerkDescription(m_SelectedItemIdx);
                    break;
            }
        }
    }

    /// <summary>
    /// The three arguments map to the top, center and bottom texts. The holder image shows only if
    /// at least one is non-empty, so calling with no arguments hides the whole area.
    /// </summary>
    private void SetupAmountInfo(string _topContent = "", string _midContent ="", string _bottomContent ="")
    {
        m_TA_TopText.text           = _topContent;
        m_TA_BottomText.text        = _bottomContent;
        m_TA_CenterText.text        = _midContent;
        m_HolderTopArea.enabled     = !(_topContent.Length == 0 && _midContent.Length == 0 && _bottomContent.Length == 0);
    }

    /// <summary>
    /// Interactivity and image visibility always match, and the label is always overwritten, so
    /// hiding with the default clears it.
    /// </summary>
    private void SetupActionButton(bool _show, string _content = "")
    {
        m_MA_BtnAction.interactable     = _show;
        m_MA_BtnAction.image.enabled    = _show;
        m_MA_ActionText.text            = _content;
    }
    /// <summary>
    /// The default cost of -1 is never shown, since cost text is written only when the button is
    /// shown.
    /// </summary>
    private void SetupPurchaseButton(bool _show, int _cost = -1, InlineGraphID _coinInline = InlineGraphID.CHILICOIN)
    {
        m_BA_BtnPurchase.interactable   = _show;
        m_BA_BtnPurchase.image.enabled  = _show;

        if (_show)
        {
            m_BA_PurchaseText.text          = LanguageData.Instance.GetInfo("Button", "purchase");
            m_BA_CostText.text              = GetInlineStr(_coinInline) + _cost.ToString();
        }
        else
        {
            m_BA_PurchaseText.text          = string.Empty;
            m_BA_CostText.text              = string.Empty;
        }
    }
    #endregion

    #region -- ACTIONS - EXTERNAL
    /// <summary>
    /// Levels 0 and 1 pick ingredients or relics, 2 and 3 pick the same types in restaurant edit
    /// mode, and 4 picks perks. Any other value keeps the previous type and flag but still clears
    /// the selection and redraws.
    /// </summary>
    public void SetUpPermissionLevel(int _lvl) // Just in case we would need to show more or less item types OR To Indicate that this is beign called from the city overlay.
    {
        switch (_lvl)
        {
            case 0:
                m_DataType                      = InventoryItemType.Ingredient;
                m_CameFromRestEditOverlay       = false;
                break;

            case 1:
                m_DataType                      = InventoryItemType.Relic;
                m_CameFromRestEditOverlay       = false;
                break;
            case 2:
                m_DataType                      = InventoryItemType.Ingredient;
                m_CameFromRestEditOverlay       = true;
                break;
            case 3:
                m_DataType                      = InventoryItemType.Relic;
                m_CameFromRestEditOverlay       = true;
                break;
            case 4:
                m_DataType                      = InventoryItemType.Perk;
                m_CameFromRestEditOverlay       = false;
                break;
        }

        m_SelectedItemIdx   = -2;
        m_BtnSelectedIdx    = -2;

        // The layout is drawn first with no selection, showing prompts and placeholders.
        // LoadFirstPage then fills the buttons and has the final say on switch interactivity.
        SetupLayout();
        LoadFirstPage();
    }

    /// <summary>
    /// Sets the same fields as SetupUsageData but does not recompute relic permission.
    /// </summary>
    public void SetUpExternalInfo (int _restaurantIdx = 0, int _slotIdx = 0)
    {
        m_RestaurantSelected    = _restaurantIdx;
        m_SlotSelected          = _slotIdx;
    }
    
    #endregion


    #region -- OVERLAY

    /// <summary>
    /// Setting the flag stops a pending delayed hide from disabling the canvas.
    /// </summary>
    public void OpeningOverlay()
    {
        m_StaticCanvas.enabled = true;
        m_StaticGraphRay.enabled = true;
        m_OverlayDisplayed = true;
    }

    /// <summary>
    /// Input stops at once with the raycaster disabled, while the canvas stays visible for 0.3
    /// seconds before TryHideOverlay decides.
    /// </summary>
    public void ClosingOverlay()
    {
        m_StaticGraphRay.enabled = false;
        m_OverlayDisplayed = false;

        StartCoroutine(TryHideOverlay());
    }

    /// <summary>
    /// If OpeningOverlay ran during the wait, the flag is true again and the canvas stays enabled.
    /// </summary>
    IEnumerator TryHideOverlay()
    {
        yield return new WaitForSeconds(0.3f);

        if (!m_OverlayDisplayed)
        {
            m_StaticCanvas.enabled = false;
        }
    }
    #endregion

    #region -- EVENTS - ENGINE

    /// <summary>
    /// Registers this component as the shared instance that other managers reach through Instance.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }
    #endregion

}

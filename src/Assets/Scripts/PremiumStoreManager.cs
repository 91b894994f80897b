/*
 * Runs the premium in-app store. Initialize counts, lays out and prices the store entries, and
 * sets up the time-limited welcome pack from its saved tick count. TryPurchaseItem starts a
 * purchase through the platform binding. PurchaseSuccess grants the item, shows its popup and, for
 * purchases that took longer than a threshold, updates saved IAP totals and sends analytics. The
 * welcome pack's remaining ticks live in m_WelcomePackTicks: CheckTemporaryItems counts them down,
 * ExitProtocol saves them, and reaching zero expires the pack and rebuilds the store.
 */
using System.Collections.Generic;
using UnityEngine;

public class PremiumStoreManager : TacoBase
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake wins. Instance returns
    /// null until some Awake has run.
    /// </summary>
    private static PremiumStoreManager _instance;
    /// <summary>
    /// Threshold in seconds. Purchases that finish this fast or faster are not added to the tier
    /// sums or analytics.
    /// </summary>
    private double m_SuspiciousPurchaseTime = 0.5;
    /// <summary>
    /// Holds the UnbiasedTime time of day, in seconds, when a purchase starts.
    /// NotSuspiciousPurchase then overwrites it with the elapsed seconds.
    /// </summary>
    private double m_TimePurchaseStart;
    public static PremiumStoreManager Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }
    /// <summary>
    /// Layout values. Each visible entry sits m_ItemDistance below the previous one in its column,
    /// starting at m_TopPosition.
    /// </summary>
    private float m_TopPosition = -35f;
    private float m_ItemDistance = 66f;
    /// <summary>
    /// Float counters, so they can be multiplied directly by m_ItemDistance when the store panels
    /// are scaled.
    /// </summary>
    private float m_ActiveConsChildren;
    private float m_ActivePermChildren;
    /// <summary>
    /// Item ids granted during a restore whose success popup is deferred. DisplayNextWaitingPopup
    /// handles them last-in, first-out.
    /// </summary>
    private List<string> m_ItemsWaitingForPopup = new List<string>();
    [SerializeField]
    private bool m_WelcomePackExpired;
    [SerializeField]
    private int m_WelcomePackTicks;
    /// <summary>
    /// Compared with the remaining welcome pack ticks. At or below this value, the limited-offer
    /// aviso is subscribed.
    /// </summary>
    private int m_MinWelcomePacksToDisplayAviso = 28800;
    /// <summary>
    /// Index 0 to 3 match the ChiliCoin0 to ChiliCoin3 cases in PurchaseSuccess.
    /// </summary>
    public int[] m_ChilicoinsValues = new int[4] { 60, 180, 420, 960 };
    public int m_WelcomePackChilicoins = 30;
    /// <summary>
    /// Tier weights. The value for the bought item is stored in m_CurTierPurchased and added to the
    /// saved tier sum by AddTierToSum.
    /// </summary>
    private int m_WelcomePackTier = 1;
    private int m_BasicPackTier = 2;
    private int m_TacoClonerTier = 5;
    private int m_ChiliCoin0Tier = 2;
    private int m_ChiliCoin1Tier = 5;
    private int m_ChiliCoin2Tier = 10;
    private int m_ChiliCoin3Tier = 20;
    private int m_TacoTapTier = 2;
    private int m_TacoTap2Tier = 3;
    private int m_TacoTap3Tier = 4;
    private int m_AutoTapTier = 5;
    private int m_ChiliCoinClonerTier = 10;
    private int m_TalismanSuerteTier = 5;
    private int m_TalismanSeedTier = 5;
    private int m_TalismanPinataTier = 5;
    private int m_CurTierPurchased;
    private string m_ItemToBePurchased;
    public PremiumItem[] m_PremiumItems;

    /// <summary>
    /// Called again after several purchases and after the welcome pack expires, so every step
    /// recomputes its state from scratch. The counters are reset, and the store-binding branch
    /// either starts the store or only reloads prices.
    /// </summary>
    public void Initialize()
    {
        // The expiry flag must be loaded before RefreshWelcomePackStatus, because that method only
        // works on an unexpired pack.
        m_WelcomePackExpired = SaveDataManager.Instance.GetWelcomePackStatus();
        RefreshWelcomePackStatus();
        m_ActiveConsChildren = 0f;
        m_ActivePermChildren = 0f;
        // Only entries whose FillData returns true are counted. Each is counted in the consumable
        // or the permanent column.
        for (int i = 0; i < m_PremiumItems.Length; i++)
        {
            if (m_PremiumItems[i].FillData())
            {
                if (m_PremiumItems[i].IsConsumable())
                {
                    m_ActiveConsChildren++;
                }
                else
                {
                    m_ActivePermChildren++;
                }
            }
        }
        // Panel height is the count times the item spacing. For example, 4 consumables give 4 × 66
        // = 264.
        UIStoreManager.Instance.ScalePremiumConsStore(m_ActiveConsChildren * m_ItemDistance);
        UIStoreManager.Instance.ScalePremiumPermStore(m_ActivePermChildren * m_ItemDistance);
        int permChildren = 0;
        int consChildren = 0;
        // Places visible entries in order within their column. For example, the third visible
        // consumable goes to -35 - 66 × 2 = -167.
        for (int i = 0; i < m_PremiumItems.Length; i++)
        {
            if (m_PremiumItems[i].IsVisible())
            {
                if (m_PremiumItems[i].IsConsumable())
                {
                    m_PremiumItems[i].SetYPosition(m_TopPosition - m_ItemDistance * consChildren);
                    consChildren++;
                }
                else
                {
                    m_PremiumItems[i].SetYPosition(m_TopPosition - m_ItemDistance * permChildren);
                    permChildren++;
                }
            }
        }
        ScoreDisplay.Instance.UpdateTacoClonerUI();
        // If the store binding is not ready yet it is initialized. Otherwise only prices are
        // reloaded, so repeated Initialize calls do not init the binding twice.
        if (!PremiumStorePlatformBinding.Instance.IsStoreInitialized())
        {
            Debug.Log("Store not initialized.");
            PremiumStorePlatformBinding.Instance.Init();
        }
        else
        {
            Debug.Log("Store initialized. Reloading prices");
            PremiumStorePlatformBinding.Instance.ReloadItemPrices();
        }
    }
    /// <summary>
    /// Subtracts the ticks that passed offline from the saved count, clamped at zero. For example,
    /// 30000 saved minus 5000 offline gives 25000, while 40000 offline gives 0, which expires and
    /// saves the pack.
    /// </summary>
    void RefreshWelcomePackStatus()
    {
        if (!m_WelcomePackExpired)
        {
            m_WelcomePackTicks = SaveDataManager.Instance.GetWelcomPackTicks();
            m_WelcomePackTicks = Mathf.Max(m_WelcomePackTicks - TimeManager.Instance.GetOfflineTicks(), 0);
            if (m_WelcomePackTicks == 0)
            {
                m_WelcomePackExpired = true;
                SaveDataManager.Instance.SaveWelcomePack(m_WelcomePackExpired);
            }
            else
            {
                // The aviso check is delayed by 2 seconds through Unity's Invoke, which calls the
                // method by its string name. Renaming TrySubscribeOfferLimitedAlert would silently
                // break this call.
                Invoke("TrySubscribeOfferLimitedAlert", 2f);
            }
        }
    }
    void TrySubscribeOfferLimitedAlert()
    {
        // With 25000 ticks left, 25000 <= 28800, so the aviso is subscribed. With 30000 left,
        // nothing happens.
        if (m_WelcomePackTicks <= m_MinWelcomePacksToDisplayAviso)
        {
            AvisosController.Instance.TrySubscribeAviso(AvisosController.AvisoID.OfferLimited);
        }
    }
    /// <summary>
    /// Counts the welcome pack down by one tick per call, and does nothing while the store binding
    /// is not initialized.
    /// </summary>
    public void CheckTemporaryItems()
    {
        if (!PremiumStorePlatformBinding.Instance.IsStoreInitialized())
        {
            return;
        }
        if (!m_WelcomePackExpired)
        {
            m_WelcomePackTicks--;
            if (m_WelcomePackTicks <= 0)
            {
                m_WelcomePackExpired = true;
                SaveDataManager.Instance.SaveWelcomePack(m_WelcomePackExpired);
                // Rebuilding the store after expiry recounts and repositions the entries. The
                // offer aviso is withdrawn afterwards.
                Initialize();
                AvisosController.Instance.TryUnsuscribeAviso(AvisosController.AvisoID.OfferLimited);
            }
            else
            {
                // The countdown label on entry 0 is only rewritten while the store overlay is
                // shown.
                if (UIStoreManager.Instance.OverlayDisplayed)
                {
                    m_PremiumItems[0].m_ItemBtnLabel.text = ToTimeFormat(m_WelcomePackTicks);
                }
            }
        }
    }
    /// <summary>
    /// Entry 0 is refreshed only while the welcome pack is still live. Entry 1 is refreshed always.
    /// </summary>
    public void RefreshData()
    {
        if (!m_WelcomePackExpired)
        {
            m_PremiumItems[0].FillData();
        }
        m_PremiumItems[1].FillData();
    }
    /// <summary>
    /// Remaining ticks are saved only while the pack is live. Once it has expired, the saved expiry
    /// flag alone matters.
    /// </summary>
    public void ExitProtocol()
    {
        if (!m_WelcomePackExpired)
        {
            SaveDataManager.Instance.SaveWelcomePackTicks(m_WelcomePackTicks);
        }
    }
    public bool IsWelcomePackExpired()
    {
        return m_WelcomePackExpired;
    }
    /// <summary>
    /// For each platform product, finds the first store entry whose m_Type name equals the product
    /// id and sets its price as currency code, a space, then the localized price. Entries with no
    /// matching product keep their previous text, for example the "---" set by ClearItemPrices.
    /// </summary>
    public void LoadItemPrices()
    {
        for (int i = 0; i < UltimateMobileSettings.Instance.InAppProducts.Count; i++)
        {
            for (int j = 0; j < Instance.m_PremiumItems.Length; j++)
            {
                if (Instance.m_PremiumItems[j].m_Type.ToString() == UltimateMobileSettings.Instance.InAppProducts[i].id)
                {
                    Instance.m_PremiumItems[j].SetPrice(UltimateMobileSettings.Instance.InAppProducts[i].CurrencyCode + " " + UltimateMobileSettings.Instance.InAppProducts[i].LocalizedPrice);
                    break;
                }
            }
        }
        Debug.Log("Prices loaded.");
    }
    public void ClearItemPrices()
    {
        for (int i = 0; i < Instance.m_PremiumItems.Length; i++)
        {
            Instance.m_PremiumItems[i].SetPrice("---");
        }
    }
    /// <summary>
    /// Grants the item named by _itemID and shows its success popup. For non-consumables there are
    /// three paths. With _restored set, only the popup is shown. During a restore, the item is
    /// granted and its id is queued for a later popup, and the tier is left unset. Otherwise the
    /// tier is set, the item is granted and the popup is shown. Unknown ids match no case and grant
    /// nothing.
    /// </summary>
    public void PurchaseSuccess(string _itemID, bool _restored = false)
    {
        switch (_itemID)
        {
            case "WelcomePack":
                m_CurTierPurchased = m_WelcomePackTier;
                PurchaseWelcomePack();
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.WelcomePack, m_WelcomePackChilicoins);
                break;
            case "BasicPack":
                m_CurTierPurchased = m_BasicPackTier;
                PurchaseBasicPack();
                // The basic pack popup uses the welcome pack coin amount, matching what
                // PurchaseBasicPack grants.
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.BasicPack, m_WelcomePackChilicoins);
                break;
            case "TacoCloner":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoCloner);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTacoCloner();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TacoClonerTier;
                        PurchaseTacoCloner();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoCloner);
                    }
                }
                break;
            case "ChiliCoin0":
                m_CurTierPurchased = m_ChiliCoin0Tier;
                PurchaseChilicoins(m_ChilicoinsValues[0]);
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoin0, m_ChilicoinsValues[0]);
                break;
            case "ChiliCoin1":
                m_CurTierPurchased = m_ChiliCoin1Tier;
                PurchaseChilicoins(m_ChilicoinsValues[1]);
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoin1, m_ChilicoinsValues[1]);
                break;
            case "ChiliCoin2":
                m_CurTierPurchased = m_ChiliCoin2Tier;
                PurchaseChilicoins(m_ChilicoinsValues[2]);
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoin2, m_ChilicoinsValues[2]);
                break;
            case "ChiliCoin3":
                m_CurTierPurchased = m_ChiliCoin3Tier;
                PurchaseChilicoins(m_ChilicoinsValues[3]);
                PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoin3, m_ChilicoinsValues[3]);
                break;
            case "TacoTap":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTacoTap(1);
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TacoTapTier;
                        PurchaseTacoTap(1);
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap);
                    }
                }
                break;
            case "TacoTap2":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap2, 1f);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTacoTap(2);
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TacoTap2Tier;
                        PurchaseTacoTap(2);
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap2, 1f);
                    }
                }
                break;
            case "TacoTap3":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap3, 2f);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTacoTap(3);
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TacoTap3Tier;
                        PurchaseTacoTap(3);
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TacoTap3, 2f);
                    }
                }
                break;
            case "AutoTap":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.AutoTap);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseAutoTap();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_AutoTapTier;
                        PurchaseAutoTap();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.AutoTap);
                    }
                }
                break;
            case "ChiliCoinCloner":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoinCloner);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseChiliCloner();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_ChiliCoinClonerTier;
                        PurchaseChiliCloner();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.ChiliCoinCloner);
                    }
                }
                break;
            case "TalismanSuerte":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanSuerte);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTalismanSuerte();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TalismanSuerteTier;
                        PurchaseTalismanSuerte();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanSuerte);
                    }
                }
                break;
            case "TalismanSeed":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanSeed);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTalismanSeed();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TalismanSeedTier;
                        PurchaseTalismanSeed();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanSeed);
                    }
                }
                break;
            case "TalismanPinata":
                if (_restored)
                {
                    PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanPinata);
                }
                else
                {
                    if (GameData.Instance.RestoreInProcess)
                    {
                        PurchaseTalismanPinata();
                        m_ItemsWaitingForPopup.Add(_itemID);
                    }
                    else
                    {
                        m_CurTierPurchased = m_TalismanPinataTier;
                        PurchaseTalismanPinata();
                        PopUpManager.Instance.DisplayMuchoShopPopupSuccess(PremiumItemType.TalismanPinata);
                    }
                }
                break;
        }
        // In premium debug mode, the elapsed time is only logged. The method then returns before
        // the connecting popup is hidden and before any totals or analytics are touched.
        if (GameData.Instance.PREMIUMDEBUG)
        {
            NotSuspiciousPurchase();
            return;
        }
        // The connecting popup is hidden only for live purchases, not during a restore or a
        // deferred popup.
        if (!GameData.Instance.RestoreInProcess && !_restored)
        {
            PopUpManager.Instance.HideConnectingPopup(ErrorType.SuccessPurchase);
        }
        // Must run after TryPurchaseItem has stored the start time. For example, a start at 100.0
        // s and a finish at 100.3 s give 0.3, which is not above 0.5, so the totals and events are
        // skipped.
        if (NotSuspiciousPurchase())
        {
            AddTierToSum(m_CurTierPurchased);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(AnalyticParam.IAP_TYPE.ToString(), _itemID);
            // The tier and purchase totals read here already include this purchase, because
            // AddTierToSum ran just before.
            parameters.Add(AnalyticParam.TIER_SUM.ToString(), ToAnalyticInterval(SaveDataManager.Instance.GetTierSum(), 10));
            parameters.Add(AnalyticParam.IAP_AMOUNT.ToString(), ToAnalyticInterval(SaveDataManager.Instance.GetIAPsSum(), 10));
            parameters.Add(AnalyticParam.REAL_TIME.ToString(), GetDaysPassed(SaveDataManager.Instance.GetInstallDate()));
            FlurryManager.logEventWithExtraParameters("_V2_BOUGHT_IAP", parameters);
            // The first-purchase event fires only while the saved flag is false. The flag is then
            // set, so the event fires at most once per save.
            if (!SaveDataManager.Instance.GetIAPItemBought())
            {
                Dictionary<string, string> parameters2 = new Dictionary<string, string>();
                parameters2.Add(AnalyticParam.IAP_TYPE.ToString(), _itemID);
                parameters2.Add(AnalyticParam.GAME_TIME.ToString(), TimeManager.Instance.GetPlayedTime());
                parameters2.Add(AnalyticParam.REAL_TIME.ToString(), GetDaysPassed(SaveDataManager.Instance.GetInstallDate()));
                FlurryManager.logEventWithExtraParameters("_V2_FIRST_IAP", parameters2);
            }
            SaveDataManager.Instance.SaveIAPItemBought(true);
        }
    }
    /// <summary>
    /// Adds one to the saved purchase count and adds the tier weight to the saved tier sum. For
    /// example, a ChiliCoin2 buy adds 1 and 10.
    /// </summary>
    void AddTierToSum(int _tier)
    {
        SaveDataManager.Instance.SaveIAPsSum(SaveDataManager.Instance.GetIAPsSum() + 1);
        SaveDataManager.Instance.SaveTierSum(SaveDataManager.Instance.GetTierSum() + _tier);
    }
    public bool ItemWaitingForPopup()
    {
        return (m_ItemsWaitingForPopup.Count > 0);
    }
    /// <summary>
    /// Takes the most recently queued id and replays it through PurchaseSuccess with _restored set,
    /// so only the popup is shown. The id is removed after the call.
    /// </summary>
    public void DisplayNextWaitingPopup()
    {
        if (m_ItemsWaitingForPopup.Count > 0)
        {
            PurchaseSuccess(m_ItemsWaitingForPopup[m_ItemsWaitingForPopup.Count - 1], true);
            m_ItemsWaitingForPopup.RemoveAt(m_ItemsWaitingForPopup.Count - 1);
        }
    }
    public void PurchaseFailed(ErrorType _error)
    {
        PopUpManager.Instance.HideConnectingPopup(_error);
    }
    /// <summary>
    /// The start time is recorded first, so NotSuspiciousPurchase can measure from here. In debug
    /// mode the purchase completes at once, using the enum name as the item id. Otherwise the
    /// connecting popup is shown before the platform purchase is requested, and an uninitialized
    /// store fails at once.
    /// </summary>
    public void TryPurchaseItem(PremiumItemType _type)
    {
        m_TimePurchaseStart = UnbiasedTime.Instance.Now().TimeOfDay.TotalSeconds;
        if (GameData.Instance.PREMIUMDEBUG)
        {
            PurchaseSuccess(_type.ToString());
        }
        else
        {
            if (PremiumStorePlatformBinding.Instance.IsStoreInitialized())
            {
                PopUpManager.Instance.DisplayConnectingPopup();
                PremiumStorePlatformBinding.Instance.PurchaseProduct(_type.ToString());
            }
            else
            {
                PurchaseFailed(ErrorType.PurchaseError);
            }
        }
    }
    /// <summary>
    /// Overwrites m_TimePurchaseStart with the elapsed seconds, so it gives a correct value only
    /// once per TryPurchaseItem. It returns true when the elapsed time is strictly above
    /// m_SuspiciousPurchaseTime.
    /// </summary>
    public bool NotSuspiciousPurchase()
    {
        m_TimePurchaseStart = UnbiasedTime.Instance.Now().TimeOfDay.TotalSeconds - m_TimePurchaseStart;
        Debug.Log("Purchase TIME WAS: " + m_TimePurchaseStart);
        return m_TimePurchaseStart > m_SuspiciousPurchaseTime;
    }
    /// <summary>
    /// Grants the same coins and tacos as the basic pack. It also marks the welcome pack expired,
    /// saves that, and rebuilds the store.
    /// </summary>
    void PurchaseWelcomePack()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.AddPremiumCoins(m_WelcomePackChilicoins);
        GameData.Instance.AddTacos(UIStoreManager.Instance.GetBasicPackTacoAmount(), true);
        m_WelcomePackExpired = true;
        SaveDataManager.Instance.SaveWelcomePack(m_WelcomePackExpired);
        Initialize();
    }
    void PurchaseBasicPack()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.AddPremiumCoins(m_WelcomePackChilicoins);
        GameData.Instance.AddTacos(UIStoreManager.Instance.GetBasicPackTacoAmount(), true);
    }
    void PurchaseTacoCloner()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.TacoClonerActive = true;
        ScoreDisplay.Instance.UpdateTacoClonerUI();
        // Refreshes the entry at index 6 so it shows the new state. The other permanent grants
        // below do the same for their own fixed indices.
        m_PremiumItems[6].FillData();
    }
    /// <summary>
    /// Ignores levels below the current TacoTapStatus, so a weaker tap cannot replace a stronger
    /// one. For example, with status 2, level 1 returns early. An equal level is applied again. The
    /// caller still shows its popup either way.
    /// </summary>
    void PurchaseTacoTap(int _lvl)
    {
        if (_lvl < GameData.Instance.TacoTapStatus)
        {
            return;
        }
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.TacoTapStatus = _lvl;
        GameData.Instance.TacoTapActive = true;
        EventManager.Instance.TryStopTacoTapperEvent();
        // The store is rebuilt because the tap level changes which entries FillData shows.
        Initialize();
    }
    void PurchaseChilicoins(int _amount)
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.AddPremiumCoins(_amount);
    }
    void PurchaseChiliCloner()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.ChiliClonerActive = true;
        m_PremiumItems[11].FillData();
    }
    void PurchaseAutoTap()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.AutoTapActive = true;
        m_PremiumItems[10].FillData();
        // Starts the auto tapper right away after the flag is set.
        AutoTapper.Instance.FakeStart();
    }
    void PurchaseTalismanSuerte()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.TalismanMuchaSuertePlusActive = true;
        // The tutorial is told about the talisman after the flag is set, so it sees the item as
        // active.
        TutorialManager.Instance.m_TUTOMuchaSuerte.IncidentCheck(TUTOBase.Incident.TalismanBought);
        m_PremiumItems[13].FillData();
    }
    void PurchaseTalismanSeed()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.TalismanPlanetSeedActive = true;
        m_PremiumItems[14].FillData();
    }
    void PurchaseTalismanPinata()
    {
        AudioManager.Instance.PlaySFXSpecific(SFXID.PremiumPurchase0);
        GameData.Instance.TalismanPinataActive = true;
        TutorialManager.Instance.m_TUTOPinata.IncidentCheck(TUTOBase.Incident.TalismanBought);
        m_PremiumItems[12].FillData();
        // Starts the piñata talisman right away after its flag is set and its entry is refreshed.
        TalismanPinata.Instance.FakeStart();
    }
    /// <summary>
    /// Flips only the active flag. TacoTapStatus is left unchanged, so turning it back on restores
    /// the same level.
    /// </summary>
    public void ToggleTacoTap()
    {
        GameData.Instance.TacoTapActive = !GameData.Instance.TacoTapActive;
    }
}

/*
 * Drives an options overlay. Opening it reads the notification permission and two notification
 * settings from SaveDataManager, fills localized texts and toggle states, and then shows the
 * canvas. Toggle clicks only flip local copies and mark them dirty, and ClosingOverlay writes
 * those copies back before hiding. The class also enables or disables the restore-purchase and
 * cactus buttons, starts a purchase restore, and reacts to its result through PopUpManager.
 * Closing removes input immediately and disables the canvas after half a second unless the overlay
 * was reopened meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionsManager : TacoBase
{
    private static UIOptionsManager _instance;

    public Canvas m_OverlayCanvas;
    public GraphicRaycaster m_GraphRay;

    public Button[] m_NotificationBtns;
    public Image[] m_NotificationIcons;
    public UIToggleButton[] m_ToggleBtns;
    public TMPro.TextMeshProUGUI[] m_NotificationDescriptions;
    public Image m_NotificationBelt;
    public TMPro.TextMeshProUGUI m_NotificationLabel;
    public Button m_CloudSaveBtn;
    public TMPro.TextMeshProUGUI m_CloudSaveBtnTxt;
    public Button m_RestorePurchaseBtn;
    public TMPro.TextMeshProUGUI m_RestorePurchaseTxt;
    public Button m_CactusBtn;
    public Image m_CactusImage;

    /// <summary>
    /// Localization keys for the two notification descriptions, index-aligned with m_NotifsValues
    /// and m_ToggleBtns (0 is first restaurant, 1 is last restaurant).
    /// </summary>
    private string[] m_NotifsSubgroups = new string[] { "firstrest", "lastrest" };
    private bool[] m_NotifsValues = new bool[2];

    private bool m_NotifsPermissions;
    /// <summary>
    /// Set by either toggle click and cleared on every opening; ClosingOverlay saves only when it
    /// is set.
    /// </summary>
    private bool m_DirtyNotifs;

    private bool m_OverlayDisplayed;

    public static UIOptionsManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// When _enable is false, the cactus button and image are hidden and the restore button gets
    /// sprite 5 plus a combined "not" + "available" label; when true, it gets sprite 10 and the
    /// restore label.
    /// </summary>
    public void EnableCactusAndRestore(bool _enable)
    {
        m_RestorePurchaseBtn.interactable = _enable;
        m_CactusBtn.interactable = _enable;
        m_CactusBtn.image.enabled = _enable;
        m_CactusImage.enabled = _enable;
        if(_enable)
        {
            m_RestorePurchaseBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[10];
            m_RestorePurchaseTxt.text = LanguageData.Instance.GetInfo("Button", "restorepurchase");
        }
        else
        {
            m_RestorePurchaseBtn.image.sprite = SpriteResources.Instance.m_ButtonColors[5];
            m_RestorePurchaseTxt.text = LanguageData.Instance.GetInfo("Button", "not") + " " + LanguageData.Instance.GetInfo("Button", "available");
        }
    }

    public void OpeningOverlay()
    {
        m_CloudSaveBtn.interactable = true;
        m_CloudSaveBtnTxt.text = LanguageData.Instance.GetInfo("Button", "ios_cloud_save");

        // Without permission, the notification buttons, icons, descriptions, belt and label are
        // hidden or blanked rather than shown disabled. m_NotificationIcons and
        // m_NotificationDescriptions must be at least as long as m_NotificationBtns.
        m_NotifsPermissions = SaveDataManager.Instance.GetNotificationPermission();
        for (int i = 0; i < m_NotificationBtns.Length; i++)
        {
            m_NotificationBtns[i].enabled = m_NotifsPermissions;
            m_NotificationBtns[i].image.enabled = m_NotifsPermissions;
            m_NotificationIcons[i].enabled = m_NotifsPermissions;
            if (m_NotifsPermissions)
                m_NotificationDescriptions[i].text = LanguageData.Instance.GetInfo("Notifications", m_NotifsSubgroups[i]);
            else
                m_NotificationDescriptions[i].text = string.Empty;
        }
        m_NotificationBelt.enabled = m_NotifsPermissions;

        if (m_NotifsPermissions)
            m_NotificationLabel.text = LanguageData.Instance.GetInfo("Label", "notifications");
        else
            m_NotificationLabel.text = string.Empty;

        // The local copies are reloaded from saved data on each opening, so the toggles always
        // start from the stored state.
        m_DirtyNotifs = false;
        m_NotifsValues[0] = SaveDataManager.Instance.GetNotificationFirstRestaurant();
        m_NotifsValues[1] = SaveDataManager.Instance.GetNotificationLastRestaurant();
        m_ToggleBtns[0].DoToggle(m_NotifsValues[0]);
        m_ToggleBtns[1].DoToggle(m_NotifsValues[1]);

        // The stats message controller is turned on only when the cactus is unlocked, but
        // ClosingOverlay turns it off unconditionally.
        if (TutorialManager.Instance.ItsCactusUnlocked())
        {
            UIStatsOverlayManager.Instance.m_StatsMessageController.SetActive(true);
        }

        m_OverlayCanvas.enabled = true;
        m_GraphRay.enabled = true;
        m_OverlayDisplayed = true;
    }

    public void ClosingOverlay()
    {
        // Saving happens before input is cut, so any toggles flipped while open are persisted.
        if (m_DirtyNotifs)
            ProcessNotifStatus();

        UIStatsOverlayManager.Instance.m_StatsMessageController.SetActive(false);
        m_GraphRay.enabled = false;
        m_OverlayDisplayed = false;
        StartCoroutine(TryHideOverlay());
    }

    private IEnumerator TryHideOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        if (!m_OverlayDisplayed)
        {
            m_OverlayCanvas.enabled = false;
        }
    }

    /// <summary>
    /// Grants permission both in memory and in save data. The first-restaurant notification is
    /// always stored as off, and the last-restaurant one as _okPressed. m_NotifsValues is not
    /// touched here and picks up these values on the next OpeningOverlay.
    /// </summary>
    public void UnlockNotificationPermissions(bool _okPressed)
	{
        m_NotifsPermissions = true;
        SaveDataManager.Instance.SaveNotificationPermission(true);
        SaveDataManager.Instance.SaveNotificationFirstRestaurant(false);
        SaveDataManager.Instance.SaveNotificationLastRestaurant(_okPressed);
	}

	private void ProcessNotifStatus()
    {
        SaveDataManager.Instance.SaveNotificationFirstRestaurant(m_NotifsValues[0]);
        SaveDataManager.Instance.SaveNotificationLastRestaurant(m_NotifsValues[1]);
    }

    public void CloudSaveClick()
    {
        PopUpManager.Instance.DisplayCloudSavePopup();
    }

    /// <summary>
    /// Flips only the local value and its toggle visual; nothing is saved until ClosingOverlay.
    /// </summary>
    public void FirstNotifClick()
    {
        m_DirtyNotifs = true;
        m_NotifsValues[0] = !m_NotifsValues[0];
        m_ToggleBtns[0].DoToggle(m_NotifsValues[0]);
    }

    public void LastNotifClick()
    {
        m_DirtyNotifs = true;
        m_NotifsValues[1] = !m_NotifsValues[1];
        m_ToggleBtns[1].DoToggle(m_NotifsValues[1]);
    }

    public void RestorePurchases()
    {
        // RestoreInProcess stays true after a successful restore; only the failure branch of
        // RestoreTransactionsFinishedEvent clears it.
        GameData.Instance.RestoreInProcess = true;
        PopUpManager.Instance.DisplayConnectingPopup();
        PremiumStorePlatformBinding.Instance.RestorePurchases();
    }

    public void RestoreTransactionsFinishedEvent(bool _success)
    {
        if(_success)
            PopUpManager.Instance.HideConnectingPopup(ErrorType.RestoreSuccess);
        else
        {
            GameData.Instance.RestoreInProcess = false;
            PopUpManager.Instance.HideConnectingPopup(ErrorType.RestoreFail);
        }
    }
}

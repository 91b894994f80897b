/*
 * Runs the game's tutorial. It holds one component per tutorial part, passes load calls and many
 * yes/no queries on to them, and plays the opening space intro and the Barbacoatl dialogue popups.
 * The intro starts from StartIntroSequence or StartIntroSequenceAfterReset, which lock input,
 * switch to the intro camera and launch a coroutine. Update and that coroutine share m_GlowState,
 * which climbs from 1 to 5 as the player drags. When it reaches 5, the coroutine restores the
 * normal cameras and reports SpaceDone to the main mechanics part. Popups start at
 * DisplayBarbacoatlPopup, which stores the calling part, shows one window per animation entry
 * while waiting on OkButtonPressed, and then reports PopupFinished back to that caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialManager : TacoBase
{
    // Singleton
    private static TutorialManager _instance;

    // References to Every Tutorial Part
    public TUTOMainMecs m_TUTOMainMecs;
    public TUTOPinata m_TUTOPinata;
    public TUTOEdit m_TUTOEdit;
    public TUTOIngredients m_TUTOIngredients;
    public TUTOChoza m_TUTOChoza;
    public TUTOHELPBlocks m_TUTOBlocks;
    public TUTOPopupVideoAds m_TUTOPopupVideoAd;
    public TUTOPopupCityInfoBtn m_TUTOPopupCityInfoBtn;
    public TUTOExtraCarne m_TUTOExtraCarne;
    public TUTOMuchaSuerte m_TUTOMuchaSuerte;

    public TUTOMenu m_TUTOMenu;
    public TUTOStats m_TUTOStats;
    public TUTOAchievements m_TUTOAchievements;
    public TUTONotifPopup m_TUTONotifPopup;
    public TUTOGameReset m_TUTOGameReset;

    public TUTOChefs m_TUTOChefs;
    public TUTOZeroEnergy m_TUTOZeroEnergy;
    public TUTORelics m_TUTORelics;
    public TUTOPrestige m_TUTOPrestige;
    public TUTOMapPieces m_TUTOMapPieces;
    public TUTOGodStatue m_TUTOGodStatue;

    /// <summary>
    /// The tutorial part that requested the current popup; it receives the PopupFinished incident
    /// and decides whether the UI obstruction is lifted afterwards.
    /// </summary>
    private TUTOBase m_Caller;
    /// <summary>
    /// Index into m_PopupsData of the entry used for the loyalty popup, not a popup id; serialized,
    /// so the inspector value wins over this default.
    /// </summary>
    public int m_LoyaltyID = 14;

    // Barbacoatl Popups
    [System.Serializable]
    public class BarbaPopup
    {
        /// <summary>
        /// Used as a section name in LanguageData; window texts are looked up under it with keys
        /// "1", "2", ... for normal popups and "0", "1", ... for the loyalty popup.
        /// </summary>
        public string name; // Used to locate the correct text data in the language file
        public TacoBase.BAnimID m_AnimIntro;
        /// <summary>
        /// One entry per dialogue window, so its length is the number of windows the player clicks
        /// through; an empty array shows only the intro animation and then closes.
        /// </summary>
        public TacoBase.BAnimID[] m_AnimsPerWindow;
    }
    public BarbaPopup[] m_PopupsData;

    public BarbacoatlAnimController m_BarbaController;

    // Intro
    public SpriteRenderer m_WhiteFade; //To transition to active taco mode
    public SpriteRenderer m_WhiteGlow; //To transition to taco intro animation
    public Animator m_TacoAnim;
    public Animator m_GlowGrowAnim;
    public ParticleSystem m_StarParticles;
    public Camera m_CameraHud;
    public Camera m_CameraSlider;
    public Camera m_CameraTacoUI;
    public Camera m_IntroCamera;
    public Camera m_3DTacoCamera;
    public GameObject m_GlowIntro;
    /// <summary>
    /// Countdown in seconds that Update uses to space out glow growth steps, so the glow grows by
    /// at most one step per second.
    /// </summary>
    private float m_RemainingGlowAnimTime = 0.0f;

    //Intro control
    private int m_GlowState = 1;
    /// <summary>
    /// Seconds without input during the drag phase; it is set to -6 after a hint shows, so the next
    /// hint needs 11 more idle seconds.
    /// </summary>
    public float m_CurTimeForDumbs = 0.0f;
    /// <summary>
    /// Idle seconds before the hand and drag-text hint appear.
    /// </summary>
    private float m_TimeForDumbs = 5.0f;
    /// <summary>
    /// Drag count sampled while the glow countdown is still running; a higher count after the
    /// countdown ends counts as a new drag.
    /// </summary>
    private float m_LastAmountOfDrags = 0.0f;
    public Animator m_DragText;
    public Animator m_Hand;
    public SpriteRenderer m_HandRenderer;
    public MeshRenderer m_TextMeshRendere;

    // Components
    public Button m_ScoreLayerSwitchBtn;
    public GameObject m_ButtonStore;
    public GameObject m_ButtonCarne;
    public BlockData m_BlockDataRes0;
    public BlockData m_BlockDataRes1;
    public Button[] m_CityInfoButtons;
    public Button m_ButtonOptions;
    public UIMoreButtons m_MenuButtons;
    public FlashingImage m_MenuBtnAlert;
    public Button m_CarneBtn;
    public Image m_CarneBtn_Icon;
    public Button m_QuestBtn;
    public Image m_QuestBtn_Icon;
    public Button m_StoreBtn;
    public Image m_StoreBtn_Icon;
    public Image m_InfoHolderRes0;

    /// <summary>
    /// Public flag that other code sets once the city gift popup is done; DisplayPopup polls it
    /// every frame before showing the dialogue.
    /// </summary>
    public bool m_GiftFinished;

    public ManoTap m_Carne_ManoTap;
    public ManoTap m_BuyCarne_ManoTap;
    public ManoTap m_CloseBtn_ManoTap;
    public ManoTap m_CityBtn_ManoTap;
    public ManoTap m_BuyRest0_ManoTap;
    public ManoTap m_BuyRest1_ManoTap;
    public ManoTap m_PinataBtn_ManoTap;
    public ManoTap m_FreeSlotBtn_ManoTap;
    public ManoTap m_InventoryUseIngrBtn_ManoTap;
    public ManoTap m_SelectIngr_ManoTap;
    public ManoTap m_PrestigeBuyBtn_ManoTap;
    public ManoSwipe m_Rest0_ManoSwipe;

    //Internal Manager
    public TutorialPopup m_Popup;
    /// <summary>
    /// True from the start of either intro until its coroutine finishes; it gates the glow logic in
    /// Update and makes ShouldIgnorePause return true.
    /// </summary>
    private bool m_OnIntroSequence;
    private bool m_InputAllowed = true;
    /// <summary>
    /// Set by OkButtonPressed and cleared after each window, so one press advances exactly one
    /// window.
    /// </summary>
    private bool m_OkPressed;
    /// <summary>
    /// True while a Barbacoatl popup is running; new popup requests are dropped, not queued, while
    /// it is set.
    /// </summary>
    private bool m_OnTutorial = false;

    // Aux
    public static TutorialManager Instance
    {
        get { return _instance; }
    }
    private void Awake()
    {
        // Singleton assignment; other scripts reach this manager only through Instance.
        _instance = this;
    }
    private void Update()
    {
        // Used for the intro sequence
        if (m_OnIntroSequence)
        {
            // Glow growth: once the countdown ends, a drag count above the last sampled value
            // moves m_GlowState up by one and restarts the one-second countdown. Example: state 1,
            // countdown over, user drags, so "GlowScale2" plays and four drag steps are needed to
            // reach 5.
            if (m_InputAllowed)
            {
                m_RemainingGlowAnimTime -= Time.deltaTime;
                if (m_RemainingGlowAnimTime <= 0.0f)
                {
                    if (m_LastAmountOfDrags < GameData.Instance.m_UserDrags)
                    {
                        if (m_GlowState < 5)
                        {
                            m_GlowState++;
                            m_GlowGrowAnim.Play("GlowScale" + m_GlowState.ToString());
                            m_RemainingGlowAnimTime = 1.0f;
                        }
                    }
                }
                else
                {
                    // While the countdown runs, the drag count is resampled every frame, so drags
                    // made during a growth step don't count toward the next one.
                    m_LastAmountOfDrags = GameData.Instance.m_UserDrags;
                }
            }
        }
    }

    // Space Intro
    public void StartIntroSequence()
    {
        m_OnIntroSequence = true;
        GameData.Instance.LockInput(true);
        DisplaySpace();
        // Started by method name string, so renaming IntroSequence breaks this call at runtime,
        // not at compile time.
        StartCoroutine("IntroSequence");
    }
    public void StartIntroSequenceAfterReset()
    {
        m_OnIntroSequence = true;
        GameData.Instance.LockInput(true);
        DisplaySpace();
        StartCoroutine("IntroSequenceAfterReset");
    }

    // Tutorial flow Begins

    // Load Flow
    public void LoadTutorialFeatures(bool _cameFromOffline)
    {
        // Gives every one of the 21 part references the same offline flag, so each part can
        // restore its own saved progress.
        m_TUTOMainMecs.LoadTutoPart(_cameFromOffline);
        m_TUTOPinata.LoadTutoPart(_cameFromOffline);
        m_TUTOEdit.LoadTutoPart(_cameFromOffline);
        m_TUTOIngredients.LoadTutoPart(_cameFromOffline);
        m_TUTOChoza.LoadTutoPart(_cameFromOffline);
        m_TUTOBlocks.LoadTutoPart(_cameFromOffline);
        m_TUTOPopupVideoAd.LoadTutoPart(_cameFromOffline);
        m_TUTOPopupCityInfoBtn.LoadTutoPart(_cameFromOffline);
        m_TUTOExtraCarne.LoadTutoPart(_cameFromOffline);
        m_TUTOMuchaSuerte.LoadTutoPart(_cameFromOffline);

        m_TUTOMenu.LoadTutoPart(_cameFromOffline);
        m_TUTOStats.LoadTutoPart(_cameFromOffline);
        m_TUTOAchievements.LoadTutoPart(_cameFromOffline);
        m_TUTONotifPopup.LoadTutoPart(_cameFromOffline);
        m_TUTOGameReset.LoadTutoPart(_cameFromOffline);

        m_TUTOChefs.LoadTutoPart(_cameFromOffline);
        m_TUTOZeroEnergy.LoadTutoPart(_cameFromOffline);
        m_TUTORelics.LoadTutoPart(_cameFromOffline);
        m_TUTOPrestige.LoadTutoPart(_cameFromOffline);
        m_TUTOMapPieces.LoadTutoPart(_cameFromOffline);
        m_TUTOGodStatue.LoadTutoPart(_cameFromOffline);
    }

    // Extern References 
    public bool ItsAPopupPart()
    {
        // Checks only nine of the parts, and it stops at the first one that reports true.
        return m_TUTOMainMecs.ItsAPopupPart()
            || m_TUTOPinata.ItsAPopupPart()
            || m_TUTOChefs.ItsAPopupPart()
            || m_TUTOIngredients.ItsAPopupPart()
            || m_TUTORelics.ItsAPopupPart()
            || m_TUTOZeroEnergy.ItsAPopupPart()
            || m_TUTOPrestige.ItsAPopupPart()
            || m_TUTOMapPieces.ItsAPopupPart()
            || m_TUTOGodStatue.ItsAPopupPart();
    }
    public bool ItsCactusUnlocked()
    {
        return m_TUTOMainMecs.ItsCactusUnlocked();
    }
    public bool CanPurchaseIngredients()
    {
        return m_TUTOIngredients.CanPurchaseIngredients();
    }
    public bool ItsAResetIntroPart(int _value)
    {
        return m_TUTOMainMecs.ItsAResetIntroPart(_value);
    }
    public bool IsInIntroSequece()
    {
        return m_OnIntroSequence;
    }
    public bool ForcePrestigeFree()
    {
        return m_TUTOPrestige.ForcePrestigeFree();
    }
    public bool ForcePinataToGiveFiesta()
    {
        return m_TUTOPinata.ForcePinataToGiveFiesta();
    }
    public bool ForceSuperPinataToGiveMuchoTaco()
    {
        return m_TUTOChoza.ForceSuperPinataToGiveFiesta();
    }
    public bool GetTutoVideoAdPopupPermission()
    {
        return m_TUTOPopupVideoAd.GetTutoVideoAdPopupPermission();
    }
    public bool ForceIngredientToBeCilantro()
    {
        return m_TUTOIngredients.ForceIngredientToBeCilantro();
    }
    public bool GetTutoPopupCityInfoPermissions()
    {
        return m_TUTOPopupCityInfoBtn.GetTutoPopupCityInfoPermissions();
    }

    // Tutorial flow Ends

    // Intro System
    public void HideSpace()
    {
        m_CameraHud.enabled = true;
        m_GlowIntro.SetActive(false);
        m_CameraSlider.enabled = true;
        m_CameraTacoUI.enabled = true;
        m_3DTacoCamera.enabled = true;
        m_IntroCamera.enabled = false;
    }
    private int GetTutoStatus()
    {
        return SaveDataManager.Instance.GetTutoMainMecs();
    }
    public void DisplaySpace(bool _displayTaco = false)
    {
        if (_displayTaco)
        {
            // Limits the intro camera to layers 22 and 23 only, so only the glow content on those
            // layers is drawn.
            m_IntroCamera.cullingMask = (1 << 22) | (1 << 23);
            m_GlowIntro.SetActive(true);
            m_GlowGrowAnim.Play("GlowScale1");
        }
        // Turns off the HUD, slider, taco UI and 3D taco cameras, leaving only the intro camera
        // on; HideSpace reverses this except for the culling mask and the DisplayTaco call.
        UIDisplayController.Instance.DisplayTaco(true);
        m_CameraHud.enabled = false;
        m_CameraSlider.enabled = false;

        m_CameraTacoUI.enabled = false;
        m_3DTacoCamera.enabled = false;
        m_IntroCamera.enabled = true;
    }
    public bool IsPurchasingFirstCarne()
    {
        return m_TUTOMainMecs.IsPurchasingFirstCarne();
    }

    // Intro Seuqence
    private void HideTopSpace()
    {
        m_TacoAnim.Play("TacoIntro");
    }

    // Extern Calls
    public bool RelicsDiscovered()
    {
        return m_TUTORelics.RelicsDiscovered();
    }

    public bool ShouldIgnorePause()
    {
        // The pause is ignored during either intro or while the saved main mechanics tutorial
        // status is below 6.
        return (IsInIntroSequece() || (GetTutoStatus() < 6));
    }

    // Menus Alert
    public bool IsMenuAlertNeeded()
    {
        // Checks stats, achievements and relics in that order and returns on the first one that
        // needs the alert.
        if (m_TUTOStats.NeedTheMenuAlert())
        {
            return true;
        }
        if (m_TUTOAchievements.NeedTheMenuAlert())
        {
            return true;
        }
        if (m_TUTORelics.NeedTheMenuAlert())
        {
            return true;
        }
        return false;
    }

    // Extern Restart Calls
    public void ResetApplyed()
    {
        // Moves the main mechanics part back to the part index it keeps for a game reset.
        m_TUTOMainMecs.MoveToPart(m_TUTOMainMecs.m_ResetTutoPart);
    }
    public bool CanDisplayCarneAviso()
    {
        return m_TUTOMainMecs.CanDisplayCarneAviso();
    }
    public bool CanGivePinatas()
    {
        return m_TUTOPinata.CanGivePinatas();
    }
    public bool ChefsUnlocked()
    {
        // This and LuckyChanceUnlocked both return the zero-energy part's HappinessAllowed result,
        // so they are always equal.
        return m_TUTOZeroEnergy.HappinessAllowed();
    }
    public bool LuckyChanceUnlocked()
    {
        return m_TUTOZeroEnergy.HappinessAllowed();
    }

    // IEnumerator Intro Sequence
    IEnumerator IntroSequenceAfterReset()
    {
        UIOverlayManager.Instance.SetUIObstruction(true);
        LoadingManager.Instance.ShowFadeToBlack();
        IntroAnimManager.Instance.StopAll();
        yield return new WaitForSeconds(1.0f);
        m_StarParticles.Stop(true);
        LoadingManager.Instance.ActivateFadeToBlack();
        IntroAnimManager.Instance.PlayScene03();

        yield return new WaitForSeconds(3.4f);
        HideTopSpace();

        yield return new WaitForSeconds(3.0f);
        // Restarts the glow countdown so Update cannot advance the glow before it appears 0.5 s
        // later.
        m_RemainingGlowAnimTime = 1.0f;
        yield return new WaitForSeconds(0.5f);
        m_GlowIntro.SetActive(true);
        m_GlowGrowAnim.Play("GlowScale1");

        m_TacoAnim.gameObject.SetActive(false);

        m_IntroCamera.cullingMask = (1 << 22) | (1 << 23);

        GameData.Instance.LockInput(false);
        m_InputAllowed = true;

        // Waits until the player's drags grow the glow to state 5. A hint shows after 5 idle
        // seconds, and any input hides it and resets the idle timer.
        while (m_GlowState < 5)
        {
            yield return new WaitForEndOfFrame();
            if (!InputManager.Instance.OnInput())
            {
                m_CurTimeForDumbs += Time.deltaTime;
                if (m_TimeForDumbs <= m_CurTimeForDumbs)
                {
                    m_Hand.Play("Appear");
                    m_CurTimeForDumbs = -6.0f;
                    m_DragText.Play("Appear");
                }
            }
            else
            {
                m_Hand.Play("Empty");
                m_DragText.Play("Empty");
                m_CurTimeForDumbs = 0.0f;
            }
        }

        m_Hand.enabled = false;
        m_DragText.enabled= false;
        m_HandRenderer.enabled = false;
        m_TextMeshRendere.enabled = false;
        // Input is locked again before the white fade, so no drags reach the game while the
        // cameras are switched.
        GameData.Instance.LockInput(true);
        m_InputAllowed = false;
        LoadingManager.Instance.ShowWhiteFade(true);
        yield return new WaitForSeconds(1.0f);
        m_CameraHud.enabled = true;
        m_CameraSlider.enabled = true;
        m_CameraTacoUI.enabled = true;

        //Insert the display taco in here
        UIDisplayController.Instance.DisplayTaco(true);
        m_3DTacoCamera.enabled = true;
        m_IntroCamera.enabled = false;
        m_GlowIntro.SetActive(false);
        LoadingManager.Instance.HideWhiteFade(true);
        yield return new WaitForSeconds(1.0f);

        // SpaceDone is reported here and again after the lock and obstruction are cleared, so the
        // main mechanics part sees it in both states.
        m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.SpaceDone, 0);

        //Remove the obstruction
        GameData.Instance.LockInput(false);
        UIOverlayManager.Instance.SetUIObstruction(false);
        m_OnIntroSequence = false;

        m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.SpaceDone, 0);

        IntroAnimManager.Instance.StopScene04();
    }
    IEnumerator IntroSequence()
    {
        UIOverlayManager.Instance.SetUIObstruction(true);
        LoadingManager.Instance.ShowFadeToBlack();
        IntroAnimManager.Instance.StopAll();
        yield return new WaitForSeconds(1.0f);
        m_StarParticles.Stop(true);
        LoadingManager.Instance.ActivateFadeToBlack();
        IntroAnimManager.Instance.PlayScene01();

        // 14.4 s is the wait between starting intro scene 01 and the taco intro animation; it sets
        // when the taco animation starts.
        yield return new WaitForSeconds(14.4f);
        HideTopSpace();

        yield return new WaitForSeconds(3.0f);
        m_RemainingGlowAnimTime = 1.0f;
        yield return new WaitForSeconds(0.5f);
        m_GlowIntro.SetActive(true);
        m_GlowGrowAnim.Play("GlowScale1");

        m_TacoAnim.gameObject.SetActive(false);

        m_IntroCamera.cullingMask = (1 << 22) | (1 << 23);

        GameData.Instance.LockInput(false);
        m_InputAllowed = true;

        // The drag phase ends only when Update has advanced m_GlowState to 5; nothing else ends
        // this loop.
        while (m_GlowState < 5)
        {
            yield return new WaitForEndOfFrame();
            if (!InputManager.Instance.OnInput())
            {
                m_CurTimeForDumbs += Time.deltaTime;
                if (m_TimeForDumbs <= m_CurTimeForDumbs)
                {
                    m_Hand.Play("Appear");
                    m_CurTimeForDumbs = -6.0f;
                    m_DragText.Play("Appear");
                }
            }
            else
            {
                m_Hand.Play("Empty");
                m_DragText.Play("Empty");
                m_CurTimeForDumbs = 0.0f;
            }
        }

        m_Hand.enabled = false;
        m_DragText.enabled = false;
        m_HandRenderer.enabled = false;
        m_TextMeshRendere.enabled = false;
        GameData.Instance.LockInput(true);
        m_InputAllowed = false;
        LoadingManager.Instance.ShowWhiteFade(true);
        yield return new WaitForSeconds(1.0f);
        m_CameraHud.enabled = true;
        m_CameraSlider.enabled = true;
        m_CameraTacoUI.enabled = true;

        //Insert the display taco in here
        UIDisplayController.Instance.DisplayTaco(true);
        m_3DTacoCamera.enabled = true;
        m_IntroCamera.enabled = false;
        m_GlowIntro.SetActive(false);
        LoadingManager.Instance.HideWhiteFade(true);
        yield return new WaitForSeconds(1.0f);

        // Unlike the reset variant, this coroutine leaves the input lock and UI obstruction as
        // they are after reporting SpaceDone.
        m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.SpaceDone, 0);
        IntroAnimManager.Instance.StopScene04();
        m_OnIntroSequence = false;
    }
    // ############################# Display Barbacoatl Popup ############################
    public void DisplayBarbacoatlPopup(int _popupID, TUTOBase _caller, TacoBase.GiftType _type, bool _forced = false, bool _initialDelay = false)
    {
        // Any popup request arriving while another popup runs is ignored entirely, including its
        // caller.
        if (m_OnTutorial)
        {
            return;
        }

        m_OnTutorial = true;
        m_Caller = _caller;

        // On legacy saves, popup id 1 shows the loyalty popup from m_PopupsData[m_LoyaltyID]
        // instead of the first tutorial popup.
        if (GameData.Instance.m_IsLegacy && _popupID == 1)
        {
            Debug.Log("Displaying Loyalty message");
            StartCoroutine(DisplayLoyaltyPopup(_forced, _initialDelay));
        }
        else
        {
            // Popup ids are one-based: id 3 shows m_PopupsData[2], and the caller later gets 2
            // back in its PopupFinished incident.
            StartCoroutine(DisplayPopup(_popupID - 1, _type, _forced, _initialDelay));
        }
    }
    IEnumerator DisplayPopup(int _popupID, TacoBase.GiftType _type, bool _forced, bool _initialDelay)
    {
        // The optional 1.5 s delay keeps the UI obstructed so the player cannot tap anything
        // before the popup opens.
        if(_initialDelay)
        {
            UIOverlayManager.Instance.SetUIObstruction(true);
            yield return new WaitForSeconds(1.5f);
            UIOverlayManager.Instance.SetUIObstruction(false);
        }
        
        // With a gift, the city gift popup shows first and this coroutine waits until
        // m_GiftFinished is set elsewhere. It then resizes the bottom-layer popup using the px540
        // and px370 sizes instead of opening a new one.
        if (_type != GiftType.none)
        {
            m_GiftFinished = false;
            PopUpManager.Instance.DisplayCityGiftPopup(_type);
            while (!m_GiftFinished)
            {
                yield return new WaitForEndOfFrame();
            }
            PopUpManager.Instance.AdjustPopupSize(PopUpManager.PopUpLayer.Bot, PopUpManager.PopUpSize.px540, PopUpManager.PopUpSize.px370);
        }
        else
        {
            PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px370, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced);
        }

        m_BarbaController.DisplayBarbacoatl(m_PopupsData[_popupID].m_AnimIntro);

        yield return new WaitForSeconds(1.0f);

        // Each window plays its animation and sets texts from the language key i+1. The last
        // window gets the "ok" button and the others "next", so three entries give keys "1", "2",
        // "3" with next, next, ok.
        for (int i = 0; i < (m_PopupsData[_popupID].m_AnimsPerWindow.Length); i++)
        {
            m_BarbaController.DisplayBarbacoatl(m_PopupsData[_popupID].m_AnimsPerWindow[i]);
            if (i == m_PopupsData[_popupID].m_AnimsPerWindow.Length - 1)
            {
                m_Popup.SetTexts(LanguageData.Instance.GetInfo(m_PopupsData[_popupID].name, (i + 1).ToString()), LanguageData.Instance.GetInfo("Button", "ok"));
            }
            else
            {
                m_Popup.SetTexts(LanguageData.Instance.GetInfo(m_PopupsData[_popupID].name, (i + 1).ToString()), LanguageData.Instance.GetInfo("Button", "next"));
            }
            m_Popup.SetCanvasVisible(true);
            while (!m_OkPressed)
            {
                yield return new WaitForEndOfFrame();
            }
            m_OkPressed = false;
        }

        // The UI is obstructed while the popup closes and through the one-second wait, so taps
        // can't reach the UI during the closing animation.
        UIOverlayManager.Instance.SetUIObstruction(true);

        m_Popup.SetCanvasVisible(false);
        // The second HidePopup argument depends on whether the city view is showing.
        if (UIDisplayController.Instance.IsCityDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
        }

        m_BarbaController.HideBarbacoatl();

        yield return new WaitForSeconds(1.0f);

        // m_OnTutorial is cleared before IncidentCheck, so a popup the caller requests from inside
        // that callback is not dropped by the guard.
        m_OnTutorial = false;
        m_Caller.IncidentCheck(TUTOBase.Incident.PopupFinished, _popupID);

        // The caller decides whether the obstruction comes off; if it says no, the UI stays
        // blocked until other code clears it.
        if (m_Caller.GetDeactivateObstructionPermission())
        {
            UIOverlayManager.Instance.SetUIObstruction(false);
        }
    }
    IEnumerator DisplayLoyaltyPopup(bool _forced, bool _initialDelay)
    {
        if (_initialDelay)
        {
            UIOverlayManager.Instance.SetUIObstruction(true);
            yield return new WaitForSeconds(1.5f);
            UIOverlayManager.Instance.SetUIObstruction(false);
        }
        // The loyalty popup opens at px540 size, unlike the px370 used for normal popups.
        PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px540, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced);

        m_BarbaController.DisplayBarbacoatl(m_PopupsData[m_LoyaltyID].m_AnimIntro);
        yield return new WaitForSeconds(1.0f);

        // Loyalty windows use zero-based text keys ("0", "1", ...) and also pass the window index
        // to SetLoyaltyTexts.
        for (int i = 0; i < (m_PopupsData[m_LoyaltyID].m_AnimsPerWindow.Length); i++)
        {
            m_BarbaController.DisplayBarbacoatl(m_PopupsData[m_LoyaltyID].m_AnimsPerWindow[i]);
            if (i == m_PopupsData[m_LoyaltyID].m_AnimsPerWindow.Length - 1)
            {
                m_Popup.SetLoyaltyTexts(LanguageData.Instance.GetInfo(m_PopupsData[m_LoyaltyID].name, i.ToString()), LanguageData.Instance.GetInfo("Button", "ok"), i);
            }
            else
            {
                m_Popup.SetLoyaltyTexts(LanguageData.Instance.GetInfo(m_PopupsData[m_LoyaltyID].name, i.ToString()), LanguageData.Instance.GetInfo("Button", "next"), i);
            }
            m_Popup.SetCanvasVisible(true);
            while (!m_OkPressed)
            {
                yield return new WaitForEndOfFrame();
            }
            m_OkPressed = false;
        }

        UIOverlayManager.Instance.SetUIObstruction(true);

        m_Popup.SetCanvasVisible(false);
        if (UIDisplayController.Instance.IsCityDisplayed())
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, false);
        }
        else
        {
            PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, true);
        }

        m_BarbaController.HideBarbacoatl();

        yield return new WaitForSeconds(1.0f);

        m_OnTutorial = false;
        m_Caller.IncidentCheck(TUTOBase.Incident.PopupFinished, 0);
        // After the popup closes, the sum of the three saved loyalty coin values is added as
        // premium coins, after the caller has been notified.
        GameData.Instance.AddPremiumCoins(SaveDataManager.Instance.GetLoyaltyCoins() + SaveDataManager.Instance.GetLoyaltySlotsCoins() + SaveDataManager.Instance.GetLoyaltyTacosCoins(), false, new Vector2(0.0f, 0.0f));

        if (m_Caller.GetDeactivateObstructionPermission())
        {
            UIOverlayManager.Instance.SetUIObstruction(false);
        }
    }

    // Extern Calls
    public void OkButtonPressed()
    {
        // Called by the popup's button; the running popup coroutine picks this up on its next
        // frame and moves to the next window or closes.
        m_OkPressed = true;
    }
    public void ClosePopupProtocol()
    {
        // Only passes on to the popup's ForceQuit; m_OnTutorial and m_OkPressed are not changed
        // here.
        m_Popup.ForceQuit();
    }
}

/*
 * Drives a three-layer popup system: each PopUpLayer value indexes the same slot in the animator,
 * background image, camera, canvas and raycaster arrays, plus a per-layer busy flag. Callers open
 * a layer with DisplayPopupOfSize, which plays the intro, sizes and colours the background and
 * returns a delay. The Display* helpers then schedule their own popup's content to appear after
 * that delay. HidePopup plays the outro and, after m_Delay, TurnOffLayer disables that layer's
 * components and clears its flag. ProcessIntruderPopups and SolvePopupConflict are a pair: the
 * first saves the current popup type, the second closes that popup and clears every flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : TacoBase
{
    /// <summary>
    /// Assigned in Awake, so Instance is null for any caller that runs before this component has
    /// awoken.
    /// </summary>
    private static PopUpManager _instance;

    public static PopUpManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The five arrays are indexed by (int)PopUpLayer (Bot 0, Mid 1, Top 2), so each needs at least
    /// three entries in that order.
    /// </summary>
    public Animator[] m_Animators;
    public Image[] m_PopupBGs;
    public Camera[] m_PopupCameras;
    public Canvas[] m_PopupBGCanvas;
    public GraphicRaycaster[] m_PopupGraphRays;
    /// <summary>
    /// Only set by SetPopupType and reset to None by HidePopup; ProcessIntruderPopups copies it
    /// into m_SavedPopupRankType.
    /// </summary>
    private PopupRankType m_CurPopupRankType;
    private PopupRankType m_SavedPopupRankType;

    /// <summary>
    /// Indexed by (int)PopUpSize, so it must keep one height per enum member in the same order; for
    /// example px480 is index 2, giving a height of 160.
    /// </summary>
    private int[] m_PopupHeights = { 100, 124, 160, 180, 210, 254 };
    private int m_PopupWidth = 167;

    public WelcomePopup m_WelcomePopup;
    [SerializeField] private MoreCoinsPopup m_MoreCoinsPP;
    [SerializeField] private MuchoShopPopupSuccess m_MuchoShopSuccessPP;
    [SerializeField] private ErrorPopup m_ErrorPP;
    [SerializeField] private VideoAdTutoPopup m_VideoAdTutoPP;
    [SerializeField] private ConnectingPopup m_ConnectingPP;
    [SerializeField] private SuccessPopup m_SucccessPP;
    [SerializeField] private LanguageChangePopup m_LangChangePP;
    [SerializeField] private NotificationsPopup m_NotifsPP;
    [SerializeField] private MessagePopup m_MessagePP;
    [SerializeField] private RedditAdvicePopup m_RedditAdvicePP;
    [SerializeField] private ExternalLinksPopup m_ExternalLinkPP;
    [SerializeField] public CloudSavePopup m_CloudSavePP;
    [SerializeField] private CityGiftPopup m_CityGiftPP;
    public CloudSaveConfirmationPopup m_CloudSaveConfirmPP;
    public CloudSaveErrorPopup m_CloudSaveErrorPP;

    /// <summary>
    /// One busy flag per layer; a flag stays true through the outro until TurnOffLayer or
    /// TurnOffPopupCamera clears it.
    /// </summary>
    private bool[] m_IsDisplaying = new bool[3] { false, false, false };
    public enum PopUpSize
    {
        px300,
        px370,
        px480,
        px540,
        px630,
        px762,
    }

    public enum PopUpColor
    {
        Color0,
        Color1,
        Color2,
        Color3,
        Color4,
        Color5,
        Color6,
        Color7,
        Color8,
    }

    public enum PopUpLayer
    {
        Bot,
        Mid,
        Top,
    }

    /// <summary>
    /// Shared state for the single height animation run by Update; a new AdjustPopupSize call
    /// overwrites it, so only one layer animates at a time.
    /// </summary>
    private float m_From;
    private float m_To;
    private int m_AdjustLayer;
    private bool m_Adjusting;

    private float m_CurTime;
    /// <summary>
    /// Seconds allowed for an intro or outro animation; it is the wait before content appears and
    /// before a layer is switched off.
    /// </summary>
    private float m_Delay = 0.25f;
    private float m_SpeedAdjust = 2f;

    private void Awake()
    {
        _instance = this;
    }
    public bool IsPopupActive()
    {
        // Checks the three flags directly, so it still reports true during the outro window before
        // TurnOffLayer runs.
        return (m_IsDisplaying[0] || m_IsDisplaying[1] || m_IsDisplaying[2]);
    }

    void Update()
    {
        if (m_Adjusting)
        {
            // m_CurTime runs from 0 to 1 over 1/m_SpeedAdjust = 0.5 s. After 0.25 s it is 0.5, so
            // a resize from 100 to 160 is at 130.
            m_CurTime += Time.deltaTime * m_SpeedAdjust;
            m_PopupBGs[m_AdjustLayer].rectTransform.sizeDelta = new Vector2(m_PopupWidth, Mathf.Lerp(m_From, m_To, m_CurTime));
            if (m_CurTime >= 1f)
            {
                m_Adjusting = false;
                // Snaps to the exact target, because the last frame usually pushes m_CurTime past
                // 1.
                m_PopupBGs[m_AdjustLayer].rectTransform.sizeDelta = new Vector2(m_PopupWidth, m_To);
            }
        }
    }


    /// <summary>
    /// Starts an animated height change of one layer's background from one preset to another;
    /// Update performs it, and the width stays fixed.
    /// </summary>
    public void AdjustPopupSize(PopUpLayer _layer, PopUpSize _from, PopUpSize _to)
    {
        m_CurTime = 0f;
        m_From = m_PopupHeights[(int)_from];
        m_To = m_PopupHeights[(int)_to];
        m_AdjustLayer = (int)_layer;
        m_Adjusting = true;
    }

    public void SetPopupType(PopupRankType _rank)
    {
        m_CurPopupRankType = _rank;
    }

    /// <summary>
    /// Returns the seconds until the content can be shown: m_Delay (0.25) on a free layer, twice
    /// that (0.5) when a forced call replaces a busy layer, or -1 when the layer is busy and not
    /// forced. Callers test for -1 to decide whether to schedule content.
    /// </summary>
    public float DisplayPopupOfSize(PopUpSize _size, PopUpColor _color, PopUpLayer _layer, bool _forced = false)
    {
        if (m_IsDisplaying[(int)_layer])
        {
            if (_forced)
            {
                // On the forced path the flag stays true and input locking is left as it is; the
                // new intro starts only after the outro delay.
                m_Animators[(int)_layer].Play("PopupOutro");
                StartCoroutine(WaitAndDisplayLayer(_size, _layer, _color));
                return m_Delay * 2f;
            }
            else
            {
                Debug.LogWarning("Popup was trying to display in layer " + _layer.ToString());
                return -1;
            }
        }
        m_IsDisplaying[(int)_layer] = true;
        // Input is locked only here; it is released only when HidePopup is called with
        // _unlockInput true.
        GameData.Instance.LockInput(true);
        DisplayLayer(_size, _layer, _color);
        return m_Delay;
    }

    private IEnumerator WaitAndDisplayLayer(PopUpSize _size, PopUpLayer _layer, PopUpColor _color)
    {
        yield return new WaitForSeconds(m_Delay);
        DisplayLayer(_size, _layer, _color);
    }

    /// <summary>
    /// Sets the flag again because the forced path reaches this method after a wait; the sprite
    /// comes from SpriteResources indexed by (int)_color.
    /// </summary>
    private void DisplayLayer(PopUpSize _size, PopUpLayer _layer, PopUpColor _color)
    {
        m_IsDisplaying[(int)_layer] = true;
        m_Animators[(int)_layer].enabled = true;
        m_Animators[(int)_layer].Play("PopupIntro");

        m_PopupBGs[(int)_layer].sprite = SpriteResources.Instance.m_PopupHolders[(int)_color];
        m_PopupBGs[(int)_layer].rectTransform.sizeDelta = new Vector2(m_PopupWidth, m_PopupHeights[(int)_size]);

        m_PopupBGs[(int)_layer].enabled = true;
        m_PopupBGCanvas[(int)_layer].enabled = true;
        m_PopupCameras[(int)_layer].enabled = true;
        m_PopupGraphRays[(int)_layer].enabled = true;
    }

    //Custom calls
    public void DisplayMoreCoinsPopup(PopUpLayer _layer, CoinType _type)
    {
        // Returns early when the tutorial part is 0. The Bot case replaces whatever is on that
        // layer and records the MoreCoins type so SolvePopupConflict can cancel it. The Mid case
        // does not force, and Top is not handled.
        if (TutorialManager.Instance.m_TUTOBlocks.GetCurTutoPart() == 0) return;

        switch (_layer)
        {
            case PopUpLayer.Bot:
                SetPopupType(PopupRankType.MoreCoins);
                DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Bot, true);
                StartCoroutine(m_MoreCoinsPP.SetCanvasVisibleIn(m_Delay, true, PopUpLayer.Bot, _type));
                break;
            case PopUpLayer.Mid:
                DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Mid, false);
                StartCoroutine(m_MoreCoinsPP.SetCanvasVisibleIn(m_Delay, true, PopUpLayer.Mid, _type));
                break;
        }
    }
    public bool DisplayNotificationsPopup()
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px540, PopUpColor.Color0, PopUpLayer.Bot);

        // Only a successful background opening schedules the content, and the bool reports whether
        // it opened.
        if (_delay != -1)
        {
            StartCoroutine(m_NotifsPP.SetCanvasVisibleIn(_delay, true));
        }
        return _delay != -1;
    }

    public bool DisplayMuchoShopPopupSuccess(PremiumItemType _type, float _value = 0, bool _forced = false)
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px540, PopUpColor.Color0, PopUpLayer.Mid, _forced);
        if (_delay != -1)
        {
            StartCoroutine(m_MuchoShopSuccessPP.SetCanvasVisibleIn(_delay, true, PopUpLayer.Mid, _type, _value));
            return true;
        }
        else return false;
    }

    public void DisplayErrorPopup(ErrorType _errorType)
    {
        // The return value is not checked; the error content is scheduled after m_Delay in every
        // case.
        DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Top);
        StartCoroutine(m_ErrorPP.SetCanvasVisibleIn(m_Delay, true, _errorType));
    }

    public void DisplayVideoAdTuto(bool _cameFromPinata = false)
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Mid, true);

        if (_delay != -1)
        {
            StartCoroutine(m_VideoAdTutoPP.SetCanvasVisibleIn(_delay, true, _cameFromPinata));
        }
    }

    public void DisplayConnectingPopup()
    {
        // The content is shown at once rather than after the intro, and the flag is left for other
        // code to read.
        GameData.Instance.IsIAPConnecting = true;
        DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Top);
        m_ConnectingPP.SetCanvasVisible(true);
    }

    public void HideConnectingPopup(ErrorType _error)
    {
        m_ConnectingPP.SetCanvasVisible(false);
        // On success the whole Top layer closes. For any other value the Top background stays open
        // and the error content replaces the connecting content with no delay.
        if (_error == ErrorType.SuccessPurchase)
        {
            HidePopup(PopUpLayer.Top);
        }
        else
        {
            StartCoroutine(m_ErrorPP.SetCanvasVisibleIn(0f, true, _error));
        }
    }

    public void DisplaySuccessPopup(ErrorType _notActuallyAnError)
    {
        DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Top);
        StartCoroutine(m_SucccessPP.SetCanvasVisibleIn(m_Delay, true, _notActuallyAnError));
    }

    public void DisplayChangeLanguagePopup(int _changeTo)
    {
        // The background opens before the switch, so it opens for every value of _changeTo.
        DisplayPopupOfSize(PopUpSize.px300, PopUpColor.Color0, PopUpLayer.Bot);

        //0=En,1=Es,2=Fr,3=Pt,4=Pt-br,5=De,6=It
        switch (_changeTo)
        {
            case 0:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.EN, PopUpLayer.Bot));
                break;
            case 1:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.ES, PopUpLayer.Bot));
                break;
            case 2:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.FR, PopUpLayer.Bot));
                break;
            case 3:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.PT, PopUpLayer.Bot));
                break;
            case 4:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.PTBR, PopUpLayer.Bot));
                break;
            case 5:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.DE, PopUpLayer.Bot));
                break;
            case 6:
                StartCoroutine(m_LangChangePP.SetCanvasVisibleIn(m_Delay, XMLFileReader.GameLanguages.IT, PopUpLayer.Bot));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the welcome popup only when no event is being processed, the menu is not displayed, at
    /// least one sleeping restaurant exists and the Bot layer is free. It returns true only in that
    /// case.
    /// </summary>
    public bool TryDisplayWelcomeScreen()
    {
        if (!EventManager.Instance.IsProccesingAnEvent())
        {
            if (!GameData.Instance.m_MenuDisplayed)
            {
                if (GameData.Instance.GetSleepingRestaurants() > 0)
                {
                    float _delay = Instance.DisplayPopupOfSize(PopUpSize.px480, PopUpColor.Color0, PopUpLayer.Bot);

                    if (_delay != -1)
                    {
                        AudioManager.Instance.PlaySFXSpecific(SFXID.Earnings0);
                        // Texts are filled before the content is scheduled, so they are ready when
                        // the canvas appears.
                        m_WelcomePopup.SetTexts(CityBuilder.Instance.m_OfflineCityProfits);
                        StartCoroutine(m_WelcomePopup.SetCanvasVisibleIn(_delay, true));
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Disables only the cameras and raycasters of every layer. Flags, canvases and backgrounds
    /// stay as they are, and the current popup type is saved for SolvePopupConflict.
    /// </summary>
    public void ProcessIntruderPopups()
    {
        m_SavedPopupRankType = m_CurPopupRankType;
        for (int _iter = 0; _iter < m_PopupCameras.Length; ++_iter)
        {
            m_PopupCameras[_iter].enabled = false;
            m_PopupGraphRays[_iter].enabled = false;
        }
    }

    /// <summary>
    /// Must follow ProcessIntruderPopups, which fills m_SavedPopupRankType. It closes the popup
    /// matching that saved type, then clears every busy flag without re-enabling the cameras.
    /// </summary>
    public void SolvePopupConflict()
    {
        switch (m_SavedPopupRankType)
        {
            case PopupRankType.NewDawn:
                AvisosController.Instance.m_AlertNewDawnPopup.SetCanvasVisible(false);
                break;
            case PopupRankType.MoreCoins:
                m_MoreCoinsPP.CancelButtonClick();
                break;
            default:
                break;
        }
        for (int _iter = 0; _iter < m_IsDisplaying.Length; ++_iter)
        {
            m_IsDisplaying[_iter] = false;
        }
    }

    public void DisplayMessagePopup(int _idx)
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px480, PopUpColor.Color0, PopUpLayer.Bot);
        if (_delay != -1)
        {
            StartCoroutine(m_MessagePP.SetCanvasVisibleIn(_delay, _idx));
        }
    }

    public void DisplayRedditAdvice()
    {
        // Forced, so any popup already on Bot plays its outro and is replaced after 0.5 s.
        float _delay = DisplayPopupOfSize(PopUpSize.px480, PopUpColor.Color0, PopUpLayer.Bot, true);
        if (_delay != -1)
        {
            StartCoroutine(m_RedditAdvicePP.SetCanvasVisibleIn(_delay));
        }
    }

    public void DisplayExternalLinkPopup()
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px762, PopUpColor.Color0, PopUpLayer.Bot);
        if (_delay != -1)
        {
            StartCoroutine(m_ExternalLinkPP.SetCanvasVisibleIn(_delay));
        }
    }

    public void DisplayCloudSavePopup()
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px480, PopUpColor.Color0, PopUpLayer.Bot);
        if (_delay != -1)
        {
            StartCoroutine(m_CloudSavePP.SetCanvasVisibleIn(_delay));
        }
    }

    public void DisplayCityGiftPopup(GiftType _type)
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px540, PopUpColor.Color0, PopUpLayer.Bot, true);
        if (_delay != -1)
        {
            // The delay is passed directly, without the StartCoroutine wrapper used by the other
            // helpers.
            m_CityGiftPP.SetCanvasVisibleIn(_delay, _type);
        }
    }

    public void DisplayLoadConfirmationPopup()
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px370, PopUpColor.Color0, PopUpLayer.Mid);
        if (_delay != -1)
        {
            StartCoroutine(m_CloudSaveConfirmPP.SetCanvasVisibleIn(_delay));
        }
    }

    public void DisplayCloudSaveErrorPopup()
    {
        float _delay = DisplayPopupOfSize(PopUpSize.px370, PopUpColor.Color0, PopUpLayer.Top);
        if (_delay != -1)
        {
            StartCoroutine(m_CloudSaveErrorPP.SetCanvasVisibleIn(_delay));
        }
    }

    /// <summary>
    /// Forwards unchanged to HidePopup, including the warning when the layer is not open.
    /// </summary>
    public void TryHidePopup(PopUpLayer _layer, bool _unlockInput = false)
    {
        HidePopup(_layer, _unlockInput);
    }

    public void HidePopup(PopUpLayer _layer, bool _unlockInput = false)
    {
        if (!m_IsDisplaying[(int)_layer])
        {
            Debug.LogWarning("Un popup quiere cerrarse pero no se tiene registrado ninguno como abierto del layer " + _layer.ToString());
            return;
        }
        // The type is cleared immediately, while the outro plays and the flag stays set for
        // another m_Delay seconds.
        m_CurPopupRankType = PopupRankType.None;
        m_Animators[(int)_layer].Play("PopupOutro");
        if (_unlockInput) GameData.Instance.LockInput(false);
        StartCoroutine(TurnOffLayer((int)_layer));
    }

    /// <summary>
    /// Ignores the flag of the layer asked about. For example, with Bot and Top open, asking for
    /// Top returns false because Bot is set.
    /// </summary>
    private bool IsTheOnlyOneBeingDisplayed(PopUpLayer _layer)
    {
        for (int _iter = 0; _iter < m_IsDisplaying.Length; ++_iter)
        {
            if (m_IsDisplaying[_iter] && (_iter != (int)_layer))
            {
                return false;
            }
        }
        return true;
    }

    private IEnumerator TurnOffPopupCamera()
    {
        yield return new WaitForSeconds(m_Delay);
        // Loops by the camera array's length, so the other four arrays and m_IsDisplaying must be
        // at least that long.
        for (int _iter = 0; _iter < m_PopupCameras.Length; ++_iter)
        {
            m_PopupBGCanvas[_iter].enabled = false;
            m_PopupCameras[_iter].enabled = false;
            m_PopupGraphRays[_iter].enabled = false;
            m_Animators[_iter].enabled = false;
            m_PopupBGs[_iter].enabled = false;
            m_IsDisplaying[_iter] = false;
        }
    }

    /// <summary>
    /// Runs m_Delay after the outro starts so the animation can finish; clearing the flag last
    /// keeps the layer reported as busy until it is fully off.
    /// </summary>
    private IEnumerator TurnOffLayer(int _idx)
    {
        yield return new WaitForSeconds(m_Delay);
        m_PopupBGCanvas[_idx].enabled = false;
        m_Animators[_idx].enabled = false;
        m_PopupBGs[_idx].enabled = false;
        m_PopupCameras[_idx].enabled = false;
        m_PopupGraphRays[_idx].enabled = false;
        m_IsDisplaying[_idx] = false;
    }
}

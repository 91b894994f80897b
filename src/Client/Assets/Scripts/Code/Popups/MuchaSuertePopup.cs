/*
 * Shows the result popup for a random taco event, where the player accepts the event, pays premium
 * coins or watches a video ad to double a reward or skip a penalty, or retries for a different
 * event. The caller first calls UpdatePanelInfo, which stores the event type, bonus value and sign
 * and fills icons and text, and then calls DisplayPopup to turn on the canvas and effects. The
 * button handlers read the stored event type and sign for analytics and hand the outcome to
 * EventManager. ClosePopup hides everything again through DisplayPopup(false).
 */
using Heyzap;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MuchaSuertePopup : BasePopup {

    [Header("MuchaSuertePopup")]
     public Canvas      m_CanvasResults;
     public GraphicRaycaster m_RayCaster;
     public Image       m_EventHeader;
     public Image       m_EventIcon;
     public Image       m_TargetAccidentIcon;
     public Image       m_TargetBandidoIngrIcon;
     public Image       m_TargetRainingTacosIcon;
     public TextMeshProUGUI m_EventDescription2Lines;
     public TextMeshProUGUI m_EventDescription3Lines;
     public TextMeshProUGUI m_PremiumHeader;
     public TextMeshProUGUI m_PremiumContent;
     public TextMeshProUGUI m_FreeHeader;
     public TextMeshProUGUI m_FreeContent;
     public GameObject      m_BonusHolder;
     public TextMeshProUGUI m_BonusHeader;
     public TextMeshProUGUI m_BonusContent;
     public ParticleSystem  m_PrizeParticles;
     public ParticleSystem  m_PenaltyParticles;
     public Button      m_FreeButton;
     public Button      m_AcceptButton;
     public RectTransform   m_AcceptBtnRectT;
     public Button      m_ExtraMuchaSuerteButton;
     /// <summary>
     /// Set by UpdatePanelInfo; it also keeps the blinking coroutine looping, which exits after its
     /// current two-second cycle once this is false.
     /// </summary>
     bool               m_DisplayingExtraButton;
     public TextMeshProUGUI m_ExtraMuchaSuerteText;
     public UIScaleFadeAnim m_PrizeAnimator;

    private bool m_PositiveEvent;
    private float m_BonusValue;
    private TacoBase.TacoEventType m_EventType = TacoBase.TacoEventType.MUCHOTACO;
    /// <summary>
    /// Localization keys for event descriptions, read at index (int)m_EventType - 1, so an event
    /// type whose value is 1 reads "mucho_taco".
    /// </summary>
    string[] m_EventNames = { "mucho_taco", "chili_coins", "fiesta", "gourmet_tacos","raining_tacos",
                                  "eclipse","bandido1","desastre", "taco_taxes", "bandido2", "taco_tapper","pinata_time"};

    /// <summary>
    /// X position of the accept button when the retry button is shown beside it; otherwise the
    /// button sits at x = 0.
    /// </summary>
    private float m_AcceptBtnPos_ExtraMS = -60;

    public void DisplayPopup(bool _show, bool _positiveFX = false)
    {
        m_CanvasResults.enabled = _show;
        m_RayCaster.enabled = _show;

        if (_show)
        {
            m_PrizeAnimator.Play();

            // Freezes the free button when no rewarded ad is ready, and the check further down
            // then swaps its labels.
            m_FreeButton.interactable = HZIncentivizedAd.isAvailable();
            // A positive event offers to double the reward; a negative one offers to skip it. The
            // premium and free buttons share the same header.
            if (_positiveFX)
            {
                m_PrizeParticles.Play(true);
                m_PremiumHeader.text = LanguageData.Instance.GetInfo("Button", "double");
                m_FreeHeader.text = m_PremiumHeader.text;
                m_FreeContent.text = LanguageData.Instance.GetInfo("Button", "free");
            }
            else
            {
                m_PenaltyParticles.Play(true);
                m_PremiumHeader.text = LanguageData.Instance.GetInfo("Button", "skip");
                m_FreeHeader.text = m_PremiumHeader.text;
                m_FreeContent.text = LanguageData.Instance.GetInfo("Button", "free");
            }

            // Runs after the branch above, so the "not available" labels overwrite the "free"
            // label just set, and a fetch is started for a later opening.
            if (!m_FreeButton.interactable)
            {
                HZIncentivizedAd.fetch();
                m_FreeHeader.text = LanguageData.Instance.GetInfo("Button", "not");
                m_FreeContent.text = LanguageData.Instance.GetInfo("Button", "available");
            }
        }
        else
        {
            // Clearing as well as stopping removes particles still alive, so they do not linger
            // when the popup is shown again.
            m_PrizeParticles.Stop();
            m_PenaltyParticles.Stop();
            m_PrizeParticles.Clear();
            m_PenaltyParticles.Clear();
        }
    }

    IEnumerator ShowExtraMuchaSuerteAnimation()
    {
        // A do-while alternates the two button sprites once a second and runs at least one full
        // two-second cycle even if the flag is already false.
        do
        {
            m_ExtraMuchaSuerteButton.image.sprite = SpriteResources.Instance.m_ButtonColors[7];
            yield return new WaitForSeconds(1);
            m_ExtraMuchaSuerteButton.image.sprite = SpriteResources.Instance.m_ButtonColors[8];
            yield return new WaitForSeconds(1);
        }
        while (m_DisplayingExtraButton);
        
    }

    /// <summary>
    /// Must run before DisplayPopup and the button handlers, because these fields feed the
    /// analytics in AcceptButton, PremiumButton and ExtraButton.
    /// </summary>
    public void UpdatePanelInfo(TacoBase.TacoEventType _curType, float _curBonus, bool _itsPositiveEvent, bool _enableExtraMuchaSuerte)
    {
        m_PositiveEvent = _itsPositiveEvent;
        m_EventType = _curType;
        m_BonusValue = _curBonus;

        m_DisplayingExtraButton = _enableExtraMuchaSuerte;
        m_ExtraMuchaSuerteButton.interactable = m_DisplayingExtraButton;
        m_ExtraMuchaSuerteButton.image.enabled = m_DisplayingExtraButton;
        m_ExtraMuchaSuerteText.enabled = m_DisplayingExtraButton;

        if (m_DisplayingExtraButton)
        {
            m_AcceptBtnRectT.anchoredPosition = new Vector2(m_AcceptBtnPos_ExtraMS, m_AcceptBtnRectT.anchoredPosition.y);
            // Stopping by name before starting keeps only one blinking loop if the panel is filled
            // again while the button is still shown. Unity can stop it by name only because it was
            // started by name.
            StopCoroutine("ShowExtraMuchaSuerteAnimation");
            StartCoroutine("ShowExtraMuchaSuerteAnimation");
            m_ExtraMuchaSuerteText.text = LanguageData.Instance.GetInfo("Button", "retry");
        }
        else
        {
            m_AcceptBtnRectT.anchoredPosition = new Vector2(0, m_AcceptBtnRectT.anchoredPosition.y);
            m_ExtraMuchaSuerteText.text = string.Empty;
        }

        if (m_EventType == TacoBase.TacoEventType.TACOTAPPER)
        {
            // The taco tapper icon comes from the tapper's current status instead of the per-event
            // icon table.
            m_EventIcon.sprite = SpriteResources.Instance.m_TacoTapperSprites[GameData.Instance.TacoTapStatus];
        }
        else
        {
            // Icon and label tables are read at (int)m_EventType - 1, like m_EventNames, so their
            // order must follow the enum.
            m_EventIcon.sprite = SpriteResources.Instance.m_EventIcons[(int)m_EventType - 1];
        }

        m_EventIcon.SetNativeSize();
        m_EventHeader.sprite = SpriteResources.Instance.m_EventLabels[(int)m_EventType - 1];
        m_EventHeader.SetNativeSize();

        m_PremiumContent.text = GameData.Instance.m_DoubleEventCost.ToString() + GetInlineStr(TacoBase.InlineGraphID.CHILICOIN);

        // Events with a numeric bonus show the bonus box and the two-line description. Raining
        // tacos, accident and taco tapper use the three-line description without it. Any type not
        // listed skips FillEventPopupData, so the text from the previous event stays.
        switch (m_EventType) {
            case TacoBase.TacoEventType.MUCHOTACO:
            case TacoBase.TacoEventType.CHILI_COINS:
            case TacoBase.TacoEventType.FIESTA:
            case TacoBase.TacoEventType.GOURMET:
            case TacoBase.TacoEventType.ECLIPSE:
            case TacoBase.TacoEventType.BANDIDO_1:
            case TacoBase.TacoEventType.TACO_TAXES:
            case TacoBase.TacoEventType.BANDIDO_2:
            case TacoBase.TacoEventType.MULTIPINATAS:
                FillEventPopupData(true);
                break;
            case TacoBase.TacoEventType.RAINING_TACOS:
            case TacoBase.TacoEventType.ACCIDENTE:
            case TacoBase.TacoEventType.TACOTAPPER:
                FillEventPopupData(false);
                break;
        }
    }

    void FillEventPopupData(bool _useBonusHolder)
    {
        // Only the target icon that matches the current event is shown; the other two are turned
        // off, so none from an earlier event stays visible.
        m_TargetBandidoIngrIcon.enabled = m_EventType == TacoBase.TacoEventType.BANDIDO_1;
        m_TargetAccidentIcon.enabled = m_EventType == TacoBase.TacoEventType.ACCIDENTE;
        m_TargetRainingTacosIcon.enabled = m_EventType == TacoBase.TacoEventType.RAINING_TACOS;

        if(m_EventType == TacoBase.TacoEventType.BANDIDO_1)
        {
            // For this event the bonus value is a whole-number index into the ingredient sprites,
            // not an amount; a value of 2.0 selects entry 2.
            m_TargetBandidoIngrIcon.sprite = SpriteResources.Instance.m_IngredientRedux[(int)m_BonusValue];
        }

        if (m_EventType == TacoBase.TacoEventType.ACCIDENTE)
        {
            // In legacy mode restaurant index 0 uses a separate legacy icon. Every other value, or
            // any value when not in legacy mode, indexes m_RestaurantIcons directly.
            if( GameData.Instance.m_IsLegacy && (int)m_BonusValue == 0)
			{
                m_TargetAccidentIcon.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
            }
			else
			{
                m_TargetAccidentIcon.sprite = SpriteResources.Instance.m_RestaurantIcons[(int)m_BonusValue];
            }
        }

        if (m_EventType == TacoBase.TacoEventType.RAINING_TACOS)
        {
            if (GameData.Instance.m_IsLegacy && (int)m_BonusValue == 0)
            {
                m_TargetRainingTacosIcon.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
            }
            else
            {
                m_TargetRainingTacosIcon.sprite = SpriteResources.Instance.m_RestaurantIcons[(int)m_BonusValue];
            }
        }

        // Exactly one of the two description fields gets the text and the other is cleared, so the
        // two layouts never overlap.
        if (!_useBonusHolder)
        {
            m_EventDescription2Lines.text = string.Empty;
            m_EventDescription3Lines.text = LanguageData.Instance.GetInfo("EventPopups", m_EventNames[(int)m_EventType - 1]);
        }
        else
        {
            m_EventDescription3Lines.text = string.Empty;
            m_EventDescription2Lines.text = LanguageData.Instance.GetInfo("EventPopups", m_EventNames[(int)m_EventType - 1]);
        } 

        m_BonusHolder.SetActive( _useBonusHolder);

        if (_useBonusHolder)
        {
            m_BonusContent.text = EventManager.Instance.GetBonusContent(m_EventType);
            if (m_PositiveEvent)
            {
                // The bonus header reads "bonus:" for positive events and "effect:" for negative
                // ones, while EventManager supplies the value text.
                m_BonusHeader.text = LanguageData.Instance.GetInfo("Label", "bonus:");
            }
            else
            {
                m_BonusHeader.text = LanguageData.Instance.GetInfo("Label", "effect:");
            }
        }
    }

    public void ExtraButton()
    {
        // The retry path ignores the current event instead of applying it, and unlike accept and
        // premium it does not save the MuchaSuertePlus flag.
        ClosePopup();
        EventManager.Instance.IgnoreEvent();
        Dictionary<string, string> articleParams = new Dictionary<string, string>();
        articleParams.Add(TacoBase.AnalyticParam.REWARD_TYPE.ToString(), m_EventType.ToString());
        articleParams.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "EXTRA");
        FlurryManager.logEventWithExtraParameters("_V2_EVENT_ACTIVATED", articleParams);
    }

    public void AcceptButton()
    {
        Dictionary<string, string> articleParams = new Dictionary<string, string>();
        articleParams.Add(TacoBase.AnalyticParam.REWARD_TYPE.ToString(), m_EventType.ToString());
        if (m_PositiveEvent)
        {
            articleParams.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "POSITIVE");
        }
        else
        {
            articleParams.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "NEGATIVE");
        }
        FlurryManager.logEventWithExtraParameters("_V2_EVENT_ACTIVATED", articleParams);

        ClosePopup();
        EventManager.Instance.ApplyEvent(false);
        SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
    }

    public void ClosePopup()
    {
        // Stops the looping sound, hides the canvas and effects, then asks PopUpManager to hide
        // the bottom layer and hides the helper character.
        AudioManager.Instance.StopSFXLoop();
        DisplayPopup(false);

        PopUpManager.Instance.TryHidePopup(PopUpManager.PopUpLayer.Bot);
        TutorialManager.Instance.m_BarbaController.HideBarbacoatl();
    }

    public void FreeButton()
    {
        // While the tutorial allows it, the first tap shows the video ad tutorial and returns
        // without asking EventManager for an ad.
        if(TutorialManager.Instance.GetTutoVideoAdPopupPermission())
        {
            PopUpManager.Instance.DisplayVideoAdTuto();
            return;
        }
        else
        {
            EventManager.Instance.TryShowVideoAd();
        }
    }

    public void PremiumButton()
    {
        // SpendPremiumCoin decides both branches: if it spends the cost, the event is applied with
        // the doubled/skip option (true). If not, nothing is applied and the store popup opens on
        // the middle layer while this popup stays open.
        if(GameData.Instance.SpendPremiumCoin(GameData.Instance.m_DoubleEventCost))
        {
            Dictionary<string, string> articleParams = new Dictionary<string, string>();
            articleParams.Add(TacoBase.AnalyticParam.REWARD_TYPE.ToString(), m_EventType.ToString());
            if (m_PositiveEvent)
            {
                articleParams.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "POSITIVE_COIN");
            }
            else
            {
                articleParams.Add(TacoBase.AnalyticParam.EVENT_TYPE.ToString(), "NEGATIVE_COIN");
            }
            FlurryManager.logEventWithExtraParameters("_V2_EVENT_ACTIVATED", articleParams);

            EventManager.Instance.DisplayBarbacoatl(true);
            ClosePopup();
            EventManager.Instance.ApplyEvent(true);
            SaveDataManager.Instance.SaveMuchaSuertePlusAvailable(true);
        }
        else
        {
            PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Mid, TacoBase.CoinType.MiniPremiumStore);
        }
    }
}

/*
 * Runs a timed expedition screen that moves through stages: not started, travelling, arrived and
 * waiting to be finished, and statue shown. FakeStart loads the stage flags and remaining ticks
 * from one comma-separated PlayerPrefs entry, subtracts the ticks that passed offline and
 * refreshes the UI. A short delayed coroutine then scales the map and path art to the canvas
 * width. OnTickPassed, called from outside once per tick, counts down, moves the map and marker,
 * and sets the finished flag at zero. Starting and finishing both run a fade, and the stage
 * changes inside ChooseWhatToShow at the fade's peak, each change being written back to
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TacoStatueManager : TacoBase
{
    /// <summary>
    /// Set in Awake, so the instance whose Awake runs last is the one Instance returns.
    /// </summary>
    private static TacoStatueManager _instance;

    /// <summary>
    /// Recomputed by UpdatePositions from the remaining ticks, so a value set in the inspector is
    /// overwritten on the next position update.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField] public float m_ExpeditionCompletion = 0.0f;
    /// <summary>
    /// Like m_ExpeditionCompletion but measured over the full m_MaxStatueTime. It picks which line
    /// position the marker sits on.
    /// </summary>
    [SerializeField] public float m_ExpeditionLinesCompletion = 0.0f;
    /// <summary>
    /// Number of ticks a new expedition starts with. Each OnTickPassed call removes one.
    /// </summary>
    [SerializeField] public int m_MaxStatueTime = 3600; //an hour, in seconds 
    /// <summary>
    /// The map background stays at its start for this many ticks, because UpdatePositions divides
    /// by (max - ignore) and clamps at 1 before inverting.
    /// </summary>
    [SerializeField] public int m_IgnoreTicks = 100;
    [SerializeField] public RectTransform m_ParentCanvas;
    [SerializeField] public RectTransform m_ExpeditionMapBG;
    [SerializeField] public RectTransform m_ExpeditionStartMap;
    [SerializeField] public Image m_StartOfExpeditionBGImg;
    [SerializeField] public Image m_ExpeditionStartMapImg;
    [SerializeField] public float m_DestinationHeight;
    [SerializeField] public float m_OriginHeight;
    [SerializeField] public Sprite m_BGMapSprite;
    [SerializeField] public Sprite m_StartMapSprite;
    [SerializeField] public RectTransform[] m_LinePositions;
    [SerializeField] public Image[] m_MapLines;
    [SerializeField] public Image m_MapBG;
    [SerializeField] public Image m_Filler1;
    [SerializeField] public Image m_Filler2;
    [SerializeField] public RectTransform m_BarycotlOnMap;
    [SerializeField] public Image m_BarycotlOnMapImg;

    /// <summary>
    /// Reused for three different scales in CalculateSizes; only the last value, the path scale,
    /// remains afterwards.
    /// </summary>
    private float m_ScaleFactor;
    private float m_RealDestinationHeight;
    private float m_RealOriginHeight;

    /// <summary>
    /// Map background positions at zero and full completion. They stay zero vectors until
    /// CalculateSizes runs.
    /// </summary>
    Vector2 m_StartPos;
    Vector2 m_EndPos;
    int m_PosIdx;

    [SerializeField] public Image m_FadeImg; //static gray out used to hide stuff during switching between options
    private Color m_FadeColor = Color.white;
    private bool m_Fading = false;
    private bool m_ReversedFade = false;
    /// <summary>
    /// Fade progress. It rises at 2 per second to 1, then falls back to 0, so a full fade takes
    /// about one second.
    /// </summary>
    private float m_FadeETA = 0.0f;


    private bool m_TimeIsPassing = false;
    private int m_RemainingTicks = 0;

    [SerializeField] public TextMeshProUGUI m_ExpeditionHeader;
    [SerializeField] public TextMeshProUGUI m_StatueHeader;

    //UI
    [Space(5)]
    [Header("Statue Pre-statue Gameobjects, hidden once custom statue is purchased")]
    [SerializeField] public Image m_StartExpeditionImg; //generic,  ExpeditionObj, StatuesObj, StartExpeditionObj
    [SerializeField] public Button m_StartExpeditionBtn;
    [SerializeField] public TextMeshProUGUI m_StartExpeditionBtnTxt1;
    [SerializeField] public TextMeshProUGUI m_StartExpeditionBtnTxt2;
    [SerializeField] public TextMeshProUGUI m_StartExpeditionCostTxt;


    [SerializeField] public Image m_ExpeditionTimeHolder; //generic, TimeObj, StatuesObj, ExpeditionObj
    [SerializeField] public TextMeshProUGUI m_ExpeditionTimeLeft;
    [SerializeField] public TextMeshProUGUI m_ExpeditionTimeCounter;

    [SerializeField] public Image m_EndExpeditionImg; //generic, StatuesObj, ExpeditionObj,  EndExpedition
    [SerializeField] public Button m_EndExpeditionBtn;
    [SerializeField] public TextMeshProUGUI m_EndExpeditionBtnTxt1;
    [SerializeField] public TextMeshProUGUI m_EndExpeditionBtnTxt2;

    [Space(5)]
    [Header("Statue Post-statue Gameobjects, shows stuff related to ritual post-statue. IF CHANGED, REMEMBER TO UPDATE STATUE DECO OBJ IN BOOST MANAGER!!!")]
    [Space(5)]
    [SerializeField] public Image m_StartTacoRitualImg; //generic,  StartTacoRitualObj
    [SerializeField] public Button m_StartTacoRitualBtn;
    [SerializeField] public TextMeshProUGUI m_StartTacoRitualBtnTxt1;
    [SerializeField] public TextMeshProUGUI m_StartTacoRitualBtnTxt2;

    [SerializeField] public Image m_SeedCounterHolder;
    [SerializeField] public TextMeshProUGUI m_SeedCounter;
    [SerializeField] public TextMeshProUGUI m_NextRitualTxt;

    [Space(10)]
    [Header("Animations")]
    [SerializeField] public Image m_ExpeditionBurroImg;
    [SerializeField] public Image[] m_ExpeditionPathImg;
    [SerializeField] public Image[] m_ExpeditionPathBGImg;
    [SerializeField] public Image m_ExpeditionSky;
    [SerializeField] public ImageAnim m_ExpeditionBurroAnim;
    [SerializeField] public ImageAnim[] m_ExpeditionPathAnim;
    [SerializeField] public ImageAnim[] m_ExpeditionPathBGAnim;

    /// <summary>
    /// When set through DEBUGACCELERATOR, each tick removes 360 ticks instead of 1.
    /// </summary>
    bool DEBUGTIME = false;

    /// <summary>
    /// These three flags mirror fields 0 to 2 of the saved string, and together with
    /// m_TimeIsPassing they decide every visibility rule in UpdateVisuals.
    /// </summary>
    bool m_HasExpeditionStarted;
    bool m_HasExpeditionFinished;
    bool m_CanStatueBeShown;

    /// <summary>
    /// Four fields: started flag, finished flag, statue-shown flag, remaining ticks. Each flag is
    /// "1" when true.
    /// </summary>
    private string[] m_SavedString;
    private bool m_Initialized;
    private int GlobalExpeditionEndTickTime
    {
        get { return m_GlobalExpeditionEndTickTime; }
        set { m_GlobalExpeditionEndTickTime = value; }
    }
    private int m_GlobalExpeditionEndTickTime;
    public static TacoStatueManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Only registers the singleton; setup waits for FakeStart, which another component is expected
    /// to call.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    public void FakeStart()
    {
        // Sizing is deferred by 0.2 seconds, so m_StartPos and m_EndPos are zero until the
        // coroutine finishes.
        StartCoroutine(InitializeOnDelay(0.2f));

        // All map lines start hidden. UpdatePositions or UpdateVisuals turn them on later to match
        // progress.
        for (int i = 0; i < m_MapLines.Length; i++)
        {
            m_MapLines[i].enabled = false;
        }

        m_BarycotlOnMap.anchoredPosition = m_LinePositions[0].anchoredPosition;
        m_ExpeditionHeader.text = LanguageData.Instance.GetInfo("Label", "temple_exp");
        m_StatueHeader.text = LanguageData.Instance.GetInfo("Label", "solar_temple");
        m_StartExpeditionBtnTxt1.text = LanguageData.Instance.GetInfo("Button", "start");
        m_StartExpeditionBtnTxt2.text = LanguageData.Instance.GetInfo("Button", "expedition");
        m_StartExpeditionCostTxt.text = LanguageData.Instance.GetInfo("Button", "free");
        m_ExpeditionTimeLeft.text = LanguageData.Instance.GetInfo("Label", "travel_time");
        m_EndExpeditionBtnTxt1.text = LanguageData.Instance.GetInfo("Label", "finish");
        m_EndExpeditionBtnTxt2.text = LanguageData.Instance.GetInfo("Button", "expedition");
        m_StartTacoRitualBtnTxt1.text = LanguageData.Instance.GetInfo("Button", "start");
        m_StartTacoRitualBtnTxt2.text = LanguageData.Instance.GetInfo("Button", "ritual");
        m_NextRitualTxt.text = LanguageData.Instance.GetInfo("Label", "cosmic_seeds");

        // On first run, a default all-zero record is both saved and used, meaning not started, not
        // finished, no statue, 0 ticks.
        if (PlayerPrefs.HasKey("V2_ExpeditionInfo"))
        {
            m_SavedString = PlayerPrefs.GetString("V2_ExpeditionInfo").Split(',');
        }
        else
        {
            PlayerPrefs.SetString("V2_ExpeditionInfo", "0, 0, 0, 0");
            m_SavedString = new string[] { "0", "0", "0", "0" };
        }

        // Any value other than "1" counts as false.
        m_HasExpeditionStarted = m_SavedString[0] == "1";
        m_HasExpeditionFinished = m_SavedString[1] == "1";
        m_CanStatueBeShown = m_SavedString[2] == "1";
        m_RemainingTicks = System.Convert.ToInt32(m_SavedString[3]);
        // Offline time is taken off the saved countdown and floored at 0. For example, 500 saved
        // with 200 offline gives 300, and 500 with 800 offline gives 0. A started expedition left
        // at 0 still has m_TimeIsPassing true, so the next OnTickPassed marks it finished.
        if (m_RemainingTicks < TimeManager.Instance.GetOfflineTicks())
        {
            m_RemainingTicks = 0;
        }
        else
        {
            m_RemainingTicks = m_RemainingTicks - TimeManager.Instance.GetOfflineTicks();
        }
        // The countdown runs only between starting and finishing.
        m_TimeIsPassing = m_HasExpeditionStarted && !m_HasExpeditionFinished;
        UpdateVisuals();

        TryUpdateSeeds(GetInlineStr(
            GameData.Instance.TalismanPlanetSeedActive ? InlineGraphID.PLANETSEED_EMPTY : InlineGraphID.PLANETSEED_ACTIVE) + 
            GetStringColorized(To4DFormat(GameData.Instance.m_PlanetSeedCalculated * PerkManager.Instance.GetCosmicSeedMultiplier), SergeColor.MUSTARD));
    }

    /// <summary>
    /// Rebuilds the persisted record from the four fields in their fixed order. Every save writes
    /// all four.
    /// </summary>
    private string GetSavedString
    {
        get
        {
            return m_SavedString[0] + "," + m_SavedString[1] + "," + m_SavedString[2] + "," + m_SavedString[3]; 
        }
    }

    /// <summary>
    /// Price of the restaurant entry at index 29 scaled by the game's expedition multiplier.
    /// UpdateVisuals shows it as the start cost, and StartTimer charges it.
    /// </summary>
    public double GetExpeditionCost()
    {
        return CityBuilder.Instance.m_RestaurantRefs[29].GetPurchasePrice() * GameData.Instance.m_ExpeditionMult;
    }

    IEnumerator InitializeOnDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        CalculateSizes();
    }

    /// <summary>
    /// Each stage takes canvas width divided by an art width as a uniform X and Y scale, with Z
    /// kept at 1. For example, a 1080-wide canvas and a 540-wide map sprite give a scale of 2,
    /// which doubles the origin and destination heights used as lerp endpoints.
    /// </summary>
    private void CalculateSizes()
    {
        //bg
        m_ScaleFactor = m_ParentCanvas.sizeDelta.x / m_BGMapSprite.rect.width;

        Vector3 sizeToSet = Vector3.one;
        sizeToSet *= m_ScaleFactor;
        sizeToSet.z = 1.0f;
        m_ExpeditionMapBG.localScale = sizeToSet;
        m_RealDestinationHeight = m_DestinationHeight * m_ScaleFactor;
        m_RealOriginHeight = m_OriginHeight * m_ScaleFactor;


        m_StartPos = Vector2.zero;
        m_StartPos.y = m_RealOriginHeight;
        m_EndPos = Vector2.zero;
        m_EndPos.y = m_RealDestinationHeight;


        // The start map is scaled against a fixed width of 320, not its sprite width.
        m_ScaleFactor = m_ParentCanvas.sizeDelta.x / 320.0f; //its 256px, but thats too small, and not equal in X and Y axis, so its 320px. Should work.
        sizeToSet = Vector3.one;
        sizeToSet *= m_ScaleFactor;
        sizeToSet.z = 1.0f;
        m_ExpeditionStartMap.localScale = sizeToSet;

        //path
        m_ScaleFactor = m_ParentCanvas.sizeDelta.x / ((m_ExpeditionPathImg[0].sprite.rect.width * 4) - 0.03f); //4 times the original size,, removing 0.03 cz the sprite was made overlapping 3 pixels by accident
        sizeToSet = Vector3.one;
        sizeToSet *= m_ScaleFactor;
        sizeToSet.z = 1.0f;

        m_ExpeditionSky.rectTransform.localScale = sizeToSet;
        m_ExpeditionPathImg[0].rectTransform.localScale = sizeToSet;
        m_ExpeditionPathBGImg[0].rectTransform.localScale = sizeToSet;

        bool setAnims = !(m_CanStatueBeShown || !m_HasExpeditionStarted); //true only while the expedition has started and the statue is not shown yet

        for (int i = 0; i < m_ExpeditionPathImg.Length; i++)
        {
            // Animation index 1 while the expedition is under way, 0 before it starts or after it
            // ends. Visibility follows setAnims separately.
            m_ExpeditionPathAnim[i].Play((m_HasExpeditionFinished || !m_HasExpeditionStarted) ? 0 : 1); //play anim if we are doing the expedition
            m_ExpeditionPathAnim[i].enabled = setAnims;
            m_ExpeditionPathImg[i].enabled = setAnims;
        }

        for (int i = 0; i < m_ExpeditionPathBGImg.Length; i++)
        {
            m_ExpeditionPathBGAnim[i].Play((m_HasExpeditionFinished || !m_HasExpeditionStarted) ? 0 : 1);
            m_ExpeditionPathBGAnim[i].enabled = setAnims;
            m_ExpeditionPathBGImg[i].enabled = setAnims;

        }

        m_ExpeditionBurroAnim.Play((m_HasExpeditionFinished || !m_HasExpeditionStarted) ? 0 : 1);
        m_ExpeditionBurroAnim.enabled = setAnims;
        m_ExpeditionBurroImg.enabled = setAnims;
        m_ExpeditionSky.enabled = setAnims;

        // Restores the map and marker for a save loaded mid-expedition or arrived but not yet
        // finished.
        if (m_HasExpeditionStarted && !m_CanStatueBeShown)
        {
            UpdatePositions();
        }
    }

    /// <summary>
    /// Only the fade is animated per frame. The countdown moves only through OnTickPassed.
    /// </summary>
    private void Update()
    {
        if (m_Fading)
        {
            DoFade();
        }
    }

    /// <summary>
    /// The stage does not change here. If the tacos are spent, the fade starts, and
    /// ChooseWhatToShow begins the expedition at full opacity. If they cannot be spent, nothing
    /// changes and a popup offers more coins.
    /// </summary>
    public void StartTimer()
    {
        if (GameData.Instance.SpendTacos(GetExpeditionCost(), SpendType.Other))
        {
            InitializeFade();
            // Keeps the button from taking a second payment during the fade, until UpdateVisuals
            // sets it from the flags.
            m_StartExpeditionBtn.enabled = false;
        }
        else
        {
            PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, CoinType.Tacos);
        }
    }

    /// <summary>
    /// Always starts from transparent with the image enabled. m_ReversedFade is left as it is,
    /// since DoFade resets it when a fade ends.
    /// </summary>
    private void InitializeFade()
    {
        m_Fading = true;
        m_FadeETA = 0.0f;
        m_FadeImg.enabled = true;
        m_FadeColor.a = 0.0f;
        m_FadeImg.color = m_FadeColor;
    }

    private void DoFade()
    {
        //increase to 1,  decrease to -1
        m_FadeETA += Time.deltaTime * (m_ReversedFade ? -2.0f : 2.0f);

        // m_FadeETA can go a little past 1 or below 0 within a frame, so alpha is clamped to 0 to
        // 1.
        m_FadeColor.a = Mathf.Min(1.0f, Mathf.Max(0.0f, m_FadeETA));
        m_FadeImg.color = m_FadeColor;

        // Reaching 1 swaps the content while the screen is fully covered and reverses direction.
        // Because the next frame falls below 1, the swap happens once per fade.
        if (m_FadeETA >= 1.0f)
        {
            ChooseWhatToShow();
            m_ReversedFade = true;
        }
        else if (m_FadeETA <= 0.0f)
        {
            m_ReversedFade = false;
            m_Fading = false;
            m_FadeImg.enabled = false;
        }
    }

    /// <summary>
    /// Called at the fade peak. The first branch handles a start from StartTimer and the second a
    /// finish from FinishExpedition. Which runs depends only on the flags.
    /// </summary>
    private void ChooseWhatToShow()
    {
        if (!m_HasExpeditionStarted)
        {
            // A new expedition starts from the full m_MaxStatueTime, and both the started flag and
            // the tick count are saved at once.
            m_RemainingTicks = m_MaxStatueTime;
            m_HasExpeditionStarted = true;
            m_TimeIsPassing = true;
            m_SavedString[0] = "1";
            m_SavedString[3] = m_RemainingTicks.ToString();
            PlayerPrefs.SetString("V2_ExpeditionInfo", GetSavedString);
            UpdateVisuals();

            m_ExpeditionBurroAnim.enabled = true;
            m_ExpeditionBurroImg.enabled = true;
            m_ExpeditionSky.enabled = true;

            for (int i = 0; i < m_ExpeditionPathImg.Length; i++)
            {
                m_ExpeditionPathAnim[i].enabled = true;
                m_ExpeditionPathImg[i].enabled = true;
                m_ExpeditionPathAnim[i].Play(1);
            }
            for (int i = 0; i < m_ExpeditionPathBGImg.Length; i++)
            {
                m_ExpeditionPathBGAnim[i].enabled = true;
                m_ExpeditionPathBGImg[i].enabled = true;
                m_ExpeditionPathBGAnim[i].Play(1);
            }

            //new setup
            m_ExpeditionCompletion = 0.0f;
            m_ExpeditionBurroAnim.Play(1);
            // Places the map at completion 0 and the marker at the first line position straight
            // away, instead of waiting for the first tick.
            UpdatePositions();
        }
        
        if (m_HasExpeditionFinished)
        {
            m_ExpeditionBurroAnim.enabled = false;
            m_ExpeditionBurroImg.enabled = false;
            m_ExpeditionSky.enabled = false;

            for (int i = 0; i < m_ExpeditionPathImg.Length; i++)
            {
                m_ExpeditionPathAnim[i].enabled = false;
                m_ExpeditionPathImg[i].enabled = false;
            }
            for (int i = 0; i < m_ExpeditionPathBGImg.Length; i++)
            {
                m_ExpeditionPathBGAnim[i].enabled = false;
                m_ExpeditionPathBGImg[i].enabled = false;
            }


            // Reaching this state ends the expedition screen for good. UpdateVisuals then shows
            // the ritual and seed UI instead.
            m_CanStatueBeShown = true;
            m_SavedString[2] = "1";
            PlayerPrefs.SetString("V2_ExpeditionInfo", GetSavedString);
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Does nothing unless the countdown is running, so ticks before the start, after arrival or
    /// after the statue is shown are ignored.
    /// </summary>
    public void OnTickPassed()
    {
        if (!m_TimeIsPassing)
        {
            return;
        }

        // Clamped at 0, so the debug step of 360 cannot leave the count negative.
        m_RemainingTicks = Mathf.Max(0, m_RemainingTicks - ((DEBUGTIME) ? 360 : 1));
        m_TimeIsPassing = m_RemainingTicks > 0;

        // At zero the finished flag and a 0 tick count are saved. The visuals switch to the finish
        // button, and the animations stop with the donkey set back to index 0.
        if (m_RemainingTicks < 1)
        {
            m_HasExpeditionFinished = true;
            m_SavedString[1] = "1";
            m_SavedString[3] = "0";
            PlayerPrefs.SetString("V2_ExpeditionInfo", GetSavedString);

            UpdateVisuals();

            //stop anims once no ticks remain
            for (int i = 0; i < m_ExpeditionPathImg.Length; i++)
            {
                m_ExpeditionPathAnim[i].Stop();
            }
            for (int i = 0; i < m_ExpeditionPathBGImg.Length; i++)
            {
                m_ExpeditionPathBGAnim[i].Stop();
            }
            m_ExpeditionBurroAnim.Stop();
            m_ExpeditionBurroAnim.Play(0);
        }

        // Still runs on the finishing tick, so the map and marker land exactly at the end.
        UpdatePositions();
        UpdateTimer();
    }

    /// <summary>
    /// Both ratios are inverted remaining-tick fractions. With max 3600, ignore 100 and 1750
    /// remaining, the map uses 1 - 1750/3500 = 0.5, and the lines use 1 - 1750/3600 ≈ 0.514. With
    /// 3550 remaining the map ratio is clamped to 1, so the map stays at its start.
    /// </summary>
    private void UpdatePositions()
    {
        //expedition position
        m_ExpeditionCompletion = m_RemainingTicks / (float)(m_MaxStatueTime - m_IgnoreTicks);
        m_ExpeditionLinesCompletion = m_RemainingTicks / (float)m_MaxStatueTime;


        m_ExpeditionCompletion = Mathf.Min(1.0f, m_ExpeditionCompletion);
        m_ExpeditionCompletion = 1.0f - m_ExpeditionCompletion;
        m_ExpeditionLinesCompletion = 1.0f - m_ExpeditionLinesCompletion;
        

        m_ExpeditionMapBG.anchoredPosition = Vector2.Lerp(m_StartPos, m_EndPos, m_ExpeditionCompletion);


        m_PosIdx = (int)Mathf.Lerp(0, m_LinePositions.Length-1,m_ExpeditionLinesCompletion);
        m_BarycotlOnMap.anchoredPosition = m_LinePositions[m_PosIdx].anchoredPosition;
        m_PosIdx--;

        //Turning lines on and off
        for (int i = 0; i < m_MapLines.Length; i++)
        {
            m_MapLines[i].enabled = (i <= m_PosIdx);
        }
    }

    /// <summary>
    /// The statue is only revealed at the fade peak in ChooseWhatToShow. The tutorial is told
    /// straight away.
    /// </summary>
    public void FinishExpedition()
    {
        InitializeFade();

        TutorialManager.Instance.m_TUTOGodStatue.IncidentCheck(TUTOBase.Incident.FinishedExpedition, 0);
        m_EndExpeditionBtn.enabled = false;
    }

    public void DEBUGClearPref()
    {
        PlayerPrefs.DeleteKey("V2_ExpeditionInfo");
    }

    /// <summary>
    /// Saves only the tick count, and only while it is counting down. The other fields are saved
    /// when they change.
    /// </summary>
    public void TrySaveTicks()
    {
        if (m_TimeIsPassing)
        {
            m_SavedString[3] = m_RemainingTicks.ToString();
            PlayerPrefs.SetString("V2_ExpeditionInfo", GetSavedString);
        }
    }

    #region Visuals

    /// <summary>
    /// Same text as UpdateVisuals writes for the countdown. It is empty when no time is passing.
    /// </summary>
    private void UpdateTimer()
    {
        m_ExpeditionTimeCounter.text = (m_TimeIsPassing) ? GetInlineStr(InlineGraphID.COUNTDOWN) + GetStringColorized(ToTimeFormat(m_RemainingTicks), SergeColor.REDPASTEL) : string.Empty;             //23:47:01
    }

    public void DEBUGACCELERATOR()
    {
        DEBUGTIME = true;
    }

	/// <summary>
	/// Derives all visibility from the flags. Roughly: start UI before the start, timer while
	/// travelling, finish button once finished and before the statue, and ritual UI plus seed
	/// counter after the statue is shown.
	/// </summary>
	private void UpdateVisuals()
	{
        m_ExpeditionHeader.enabled = !m_CanStatueBeShown; //yellow text UI
		m_StatueHeader.enabled = m_CanStatueBeShown;

        //Expedition visual obj
		m_StartOfExpeditionBGImg.enabled = !m_HasExpeditionStarted;
		m_ExpeditionStartMapImg.enabled = !m_HasExpeditionStarted;
		// The marker stays visible both while travelling and at arrival until the expedition is
		// finished.
		m_BarycotlOnMapImg.enabled = m_TimeIsPassing || (m_HasExpeditionFinished && !m_CanStatueBeShown);

        //Start Expedition vis
		m_StartExpeditionImg.enabled = !m_HasExpeditionStarted;
		m_StartExpeditionBtn.enabled = !m_HasExpeditionStarted;
        m_StartExpeditionBtnTxt1.enabled = !m_HasExpeditionStarted;
        m_StartExpeditionBtnTxt2.enabled = !m_HasExpeditionStarted;
        // The cost is worked out again on each refresh, so it follows the current price and
        // multiplier.
        m_StartExpeditionCostTxt.text = (!m_HasExpeditionStarted) ? GetInlineStr(InlineGraphID.TACO) + GetStringColorized(To4DFormat(GetExpeditionCost()), SergeColor.CREAM) : string.Empty;


        //Expedition Time vis
        m_ExpeditionTimeHolder.enabled = m_TimeIsPassing;
        m_ExpeditionTimeLeft.enabled = m_TimeIsPassing;
        m_ExpeditionTimeCounter.text = (m_TimeIsPassing) ? GetInlineStr(InlineGraphID.COUNTDOWN) + GetStringColorized(ToTimeFormat(m_RemainingTicks), SergeColor.REDPASTEL) : string.Empty;

        //end expedition vis
        m_EndExpeditionImg.enabled = (m_HasExpeditionFinished && !m_CanStatueBeShown);
        m_EndExpeditionBtn.enabled = (m_HasExpeditionFinished && !m_CanStatueBeShown);
        m_EndExpeditionBtnTxt1.enabled = (m_HasExpeditionFinished && !m_CanStatueBeShown);
        m_EndExpeditionBtnTxt2.enabled = (m_HasExpeditionFinished && !m_CanStatueBeShown);


        //start taco ritual vis
        m_StartTacoRitualImg.enabled = m_CanStatueBeShown;
        m_StartTacoRitualBtn.enabled = m_CanStatueBeShown;
        m_StartTacoRitualBtnTxt1.enabled = m_CanStatueBeShown;
        m_StartTacoRitualBtnTxt2.enabled = m_CanStatueBeShown;

        m_SeedCounterHolder.enabled = m_CanStatueBeShown;
        m_SeedCounter.text = (m_CanStatueBeShown) ? GetInlineStr(GameData.Instance.TalismanPlanetSeedActive ? InlineGraphID.PLANETSEED_EMPTY : InlineGraphID.PLANETSEED_ACTIVE) + GetStringColorized(To4DFormat(GameData.Instance.m_PlanetSeedCalculated * PerkManager.Instance.GetCosmicSeedMultiplier), SergeColor.MUSTARD) : string.Empty; 
        m_NextRitualTxt.enabled = m_CanStatueBeShown;


        //extra cosmetics for stuff
        if (!m_TimeIsPassing)//turn all lines on cz we have fully arrived
        {
            if (m_HasExpeditionFinished && !m_CanStatueBeShown)
            {
                for (int i = 0; i < m_MapLines.Length; i++)
                {
                    m_MapLines[i].enabled = true;
                }
            }
            else //shut-off ALL the lines cz we didnt start expedition or etc
            {
                for (int i = 0; i < m_MapLines.Length; i++)
                {
                    m_MapLines[i].enabled = false;
                }
            }
        }

        // Map background and fillers show from the start until the statue is shown.
        m_MapBG.enabled = m_HasExpeditionStarted && !m_CanStatueBeShown;
        m_Filler1.enabled = m_HasExpeditionStarted && !m_CanStatueBeShown;
        m_Filler2.enabled = m_HasExpeditionStarted && !m_CanStatueBeShown;
    }

    /// <summary>
    /// The given text is ignored until the statue is shown, and the counter is cleared before that.
    /// </summary>
    public void TryUpdateSeeds(string _seeds)
    {
        m_SeedCounter.text = (m_CanStatueBeShown) ? _seeds : string.Empty;
    }
    #endregion

}

using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog state machine. Yes moves through INTRO, TEXT_1, TEXT_2, REVIEW, and REVIEW then opens
/// the store. No from INTRO goes to LAST_CHANCE, from REVIEW goes to COMMENT, and from LAST_CHANCE
/// or TEXT_1 closes the popup.
/// </summary>
public class RatePopup : BasePopup
{
    // Static instance *
    private static RatePopup _instance = null;

    // Canvas for the Rate buttons and label
    public Canvas m_RateCanvas = null;
    public GraphicRaycaster m_Raycaster = null;

    // Cactus character
    public ImageAnim m_CactusSpeak = null;

    // Dialog button availables
    public Button m_ButtonYes = null;
    public Button m_ButtonNo = null;
    public Button m_ButtonFacebook = null;
    public Button m_ButtonTwitter = null;
    public Image m_BtnFacebookIcon = null;
    public Image m_BtnTwitterIcon = null;

    // main text label to show various text
    public TextMeshProUGUI m_RateText = null;
    public TextMeshProUGUI m_TxtBtnYes = null;
    public TextMeshProUGUI m_TxtBtnNo = null;

    // Set to true once the user has rated the app
    public bool m_HasRated = false;

    // Actual state of the dialog three the questions
    private int m_State = (int)RateState.INTRO;
    /// <summary>
    /// Premium coins granted once, when the user agrees to rate in TEXT_2.
    /// </summary>
    private int m_CoinBribe = 10;

    private enum RateState
    {
        INTRO = 0,
        LAST_CHANCE,
        TEXT_1,
        TEXT_2,
        REVIEW,
        COMMENT,
    }

    public static RatePopup Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Instance is null until Awake runs, and the last popup to wake wins.
        _instance = this;
    }

    void Start()
    {
        // A saved value of 1 means the user has already rated.
        m_HasRated = SaveDataManager.Instance.GetHasRated() == 1;
    }


    /// <summary>
    /// Once m_HasRated is set, the popup is never shown again, even if the user chose "later" at
    /// REVIEW.
    /// </summary>
    public void DisplayRatePopup(bool _forced = false)
    {
        // never show the rate popup if the user has rated the app
        if (m_HasRated)
            return;

        float displayWait = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px540,
            PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced);

        // Character appear from the bottom
        if (displayWait != -1f)
            StartCoroutine(ShowRateDelay(displayWait));
    }

    IEnumerator ShowRateDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        SetCanvasVisible(true);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_RateCanvas.enabled = _visible;

        if (m_Raycaster != null)
            m_Raycaster.enabled = _visible;

        // Every show restarts the dialog at INTRO.
        if (_visible)
        {
            // Set up the intro text adn buttons
            SetupRatePopup();
        }
    }

    private void SetupRatePopup()
    {
        m_State = (int)RateState.INTRO;

        // Enable buyons
        EnableFacebookIcon(false);
        EnableTwitterIcon(false);
        EnableYesButton(true);
        EnableNoButton(true);

        // Text & Speak
        m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 0);
        m_CactusSpeak.Play(0);

        // Buttons
        YesLabel("Label", "of_course");
        NoLabel("Label", "no_idea");
    }

    /// <summary>
    /// The icon, the button component and its image are toggled together, so a hidden button also
    /// stops taking clicks.
    /// </summary>
    private void EnableFacebookIcon(bool _enable)
    {
        m_BtnFacebookIcon.enabled = _enable;
        m_ButtonFacebook.enabled = _enable;
        m_ButtonFacebook.image.enabled = _enable;
    }

    private void EnableTwitterIcon(bool _enable)
    {
        m_BtnTwitterIcon.enabled = _enable;
        m_ButtonTwitter.enabled = _enable;
        m_ButtonTwitter.image.enabled = _enable;
    }

    private void EnableYesButton(bool _enable)
    {
        m_ButtonYes.enabled = _enable;
        m_ButtonYes.image.enabled = _enable;
        m_TxtBtnYes.enabled = _enable;
    }

    private void EnableNoButton(bool _enable)
    {
        m_ButtonNo.enabled = _enable;
        m_ButtonNo.image.enabled = _enable;
        m_TxtBtnNo.enabled = _enable;
    }

    private void YesLabel(string _group, string _label)
    {
        m_TxtBtnYes.text = LanguageData.GetLanguage(_group, _label);
    }

    private void NoLabel(string _group, string _label)
    {
        m_TxtBtnNo.text = LanguageData.GetLanguage(_group, _label);
    }

    #region Input

    public void YesClicked()
    {
        switch (m_State)
        {
            // Intro: Do you like Much Taco
            case (int)RateState.INTRO:
            case (int)RateState.LAST_CHANCE:
                m_State = (int)RateState.TEXT_1;

                // Text this time: Yeah, it was good
                m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 2);
                m_CactusSpeak.Play(0);

                // Button texts
                YesLabel("Label", "for_real");
                NoLabel("Label", "got_me");
                break;

            // After Yes is selected one time: Do you like Much Taco
            case (int)RateState.TEXT_1:
                m_State = (int)RateState.TEXT_2;
                // Text this time: Okay, rate it
                m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 3);
                m_CactusSpeak.Play(0);

                YesLabel("Button", "ok");
                // TEXT_2 hides No, so NoClicked has no TEXT_2 case. REVIEW turns No back on.
                EnableNoButton(false);
                break;

            // Click on Yes to Rate the game: take the user to do the Rate
            case (int)RateState.TEXT_2:
                m_State = (int)RateState.REVIEW;

                // Text this time: Thanks for confirming
                m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 4);

                // Mark the game as rated
                SaveDataManager.Instance.SaveHasRated(1);
                m_HasRated = true;

                // Pull out the prize bribe
                GameData.Instance.AddPremiumCoins(m_CoinBribe);

                m_CactusSpeak.Play(0);
                EnableNoButton(true);
                YesLabel("Label", "ill_do_it");
                NoLabel("Label", "later");
                break;

            // We said Yes, buy here
            case (int)RateState.REVIEW:
                // Open store
                Application.OpenURL("https://store.example/app/review");

                // Hides the canvas, then releases the bottom popup layer.
                SetCanvasVisible(false);
                PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
                break;
            default:
                break;
        }
    }

    public void NoClicked()
    {
        switch (m_State)
        {
            // Intro: Do you like Much Taco
            case (int)RateState.INTRO:
                m_State = (int)RateState.LAST_CHANCE;

                // Text this time: Want to earn Premium coins
                m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 1);
                m_CactusSpeak.Play(0);

                // Button texts
                YesLabel("Label", "want_coins");
                NoLabel("Label", "good_luck");
                break;

            // After asking one time: Want to earn Premium coins; or after Yes one time: You got me
            case (int)RateState.LAST_CHANCE:
            // Declining at either point ends the dialog without coins.
            case (int)RateState.TEXT_1:
                SetCanvasVisible(false);
                PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
                break;

            // User has decided to rate the game: Show disabled dialog to post comment
            case (int)RateState.REVIEW:
                // It hide the yes button, set up the dialog to post a comment
                m_State = (int)RateState.COMMENT;

                // Text this time: Thanks for confirming
                m_RateText.text = LanguageData.GetLanguage("ReviewTutorial", 5);

                // Only the social buttons and Close remain. Yes is hidden, so YesClicked cannot be
                // reached in COMMENT.
                EnableFacebookIcon(true);
                EnableTwitterIcon(true);
                EnableYesButton(false);
                NoLabel("Button", "close");
                m_CactusSpeak.Play(0);
                break;

            // Comment about the game
            case (int)RateState.COMMENT:
                // Close the diaog to post comment
                SetCanvasVisible(false);
                PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
                break;
            default:
                break;
        }
    }

    public void FacebookClicked()
    {
        Application.OpenURL("https://social.example/game-page");

        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
    }

    public void TwitterClick()
    {
        Application.OpenURL("https://microblog.example/game-news");

        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
    }

    #endregion

}

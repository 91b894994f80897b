/*
 * Runs a loading overlay made of a camera, a canvas and a raycaster, along with several timed
 * fades driven from Update. ActivateFadeToBlack starts a one-second fade from black. Hide fades
 * the m_FadeReferences images out. The m_FadeType state machine fades the helper image in or out
 * in white or black, or runs the pot overlay. The pot overlay fades in, waits m_FadeDelay through
 * Invoke, then HidePotsFade fades it out. Most of these paths switch the overlay off when they
 * finish. While m_OnFade is true, the m_FadeType switch is skipped.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingManager : TacoBase
{
    static LoadingManager _instance;
    public Camera m_LoadingCamera;
    public Canvas m_LoadingCanvas;
    public GraphicRaycaster m_LoadingGraphRay;

    public Image m_HelperFade;
    public Image m_FadeToBlack;
    /// <summary>
    /// Current helper alpha. Min and Max keep it in the range 0 to 1, so the exact end comparisons
    /// in Update can be reached.
    /// </summary>
    private float m_CurAlpha;

    public Image m_MuchaSuerteImage;
    public Image[] m_m_MuchaSuertePots;
    public Image[] m_MuchaSuertePlusPots;
    private bool m_MSPlusActive = false;
    public Sprite m_WhiteSprite;
    public Sprite m_MuchaSuerteBGSprite;
    public Sprite m_MuchaSuertePlusBGSprite;
    /// <summary>
    /// Seconds between the pot overlay reaching full alpha and HidePotsFade running.
    /// </summary>
    private float m_FadeDelay;
    private bool m_OnFade = false;
    private float m_CurTime;
    private Color m_FadeColor;
    public Image[] m_FadeReferences;
    /// <summary>
    /// Chooses the Update case. MAX matches no case, so it acts as idle.
    /// </summary>
    private FadeType m_FadeType;
    private bool m_IsWhite;
    private bool m_FirstFadeToBlack = false;
    private float m_FadeToBlackETA = 0f;
    private Color m_FadeToBlackColor = Color.black;
 
    public static LoadingManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Only enables the overlay and the flag. The fade image is shown by ShowFadeToBlack, because
    /// DoFadeToBlack only changes its colour and hides it.
    /// </summary>
    public void ActivateFadeToBlack()
    {
        SetLoadingEnabled(true);
        m_FirstFadeToBlack = true;
    }

    /// <summary>
    /// The camera, canvas and raycaster are always switched on or off together.
    /// </summary>
    private void SetLoadingEnabled(bool _enabled)
    {
        m_LoadingCamera.enabled = _enabled;
        m_LoadingCanvas.enabled = _enabled;
        m_LoadingGraphRay.enabled = _enabled;
    }

    public void ShowFadeToBlack()
    {
        m_FadeToBlack.enabled = true;
    }

    /// <summary>
    /// Alpha falls linearly over one second. A clock of 0.25 gives alpha 0.75. Once the clock
    /// reaches 1, alpha is forced to 0, the image is hidden and the overlay is turned off.
    /// </summary>
    private void DoFadeToBlack()
    {
        m_FadeToBlackETA += Time.deltaTime;
        m_FadeToBlackColor.a = 1f - m_FadeToBlackETA;
        m_FadeToBlack.color = m_FadeToBlackColor;
        if(m_FadeToBlackETA < 1f)
        {
            return;
        }
        m_FadeToBlackColor.a = 0f;
        m_FadeToBlack.color = m_FadeToBlackColor;
        m_FirstFadeToBlack = false;
        m_FadeToBlack.enabled = false;
        SetLoadingEnabled(false);
    }
    //lo mas complicado del update llamar a los metodos correspondientes
    void Update()
    {
        // Runs alongside whichever other fade is active.
        if(m_FirstFadeToBlack)
            DoFadeToBlack();
        if (m_OnFade)//para controlar los fade
        {
            // The time is clamped to 1 so the exact equality check below ends the fade. For
            // example, 0.98 plus 0.05 becomes 1.
            m_CurTime = Mathf.Min(m_CurTime + Time.deltaTime, 1f);

            for (int i = 0; i < m_FadeReferences.Length; i++)
            {
                m_FadeColor = m_FadeReferences[i].color;
                m_FadeColor.a = 1f - m_CurTime;
                m_FadeReferences[i].color = m_FadeColor;
            }

            if (m_CurTime == 1f)
            {
                m_OnFade = false;
                m_LoadingGraphRay.enabled = false;
                SetLoadingEnabled(false);
            }

        }
        else
        {
            // Each case ramps the alpha by deltaTime, so a full fade takes one second, and then
            // the case moves m_FadeType to MAX.
            switch (m_FadeType)
            {
                case FadeType.WhiteFadeIn:
                    m_CurAlpha = Mathf.Min(m_CurAlpha + Time.deltaTime, 1f);
                    m_FadeColor.a = m_CurAlpha;
                    m_HelperFade.color = m_FadeColor;
                    // The white fade-in stops at full alpha but leaves the overlay on until
                    // HideWhiteFade starts the fade-out.
                    if (m_CurAlpha == 1f)
                    {
                        m_FadeType = FadeType.MAX;
                    }
                    break;
                case FadeType.WhiteFadeOut:
                    m_CurAlpha = Mathf.Max(m_CurAlpha - Time.deltaTime, 0f);
                    m_FadeColor.a = m_CurAlpha;
                    m_HelperFade.color = m_FadeColor;
                    if (m_CurAlpha == 0)
                    {
                        // m_IsWhite comes from the last HideWhiteFade call. Only white fade-outs
                        // stop the tutorial star particles.
                        if (m_IsWhite)
                        {
                            TutorialManager.Instance.m_StarParticles.Stop();
                        }
                        m_HelperFade.enabled = false;
                        m_FadeType = FadeType.MAX;
                        SetLoadingEnabled(false);
                    }
                    break;
                case FadeType.PotsFadeIn:
                    m_CurAlpha = Mathf.Min(m_CurAlpha + Time.deltaTime, 1f);
                    m_FadeColor.a = m_CurAlpha;
                    m_HelperFade.color = m_FadeColor;
                    m_MuchaSuerteImage.color = m_FadeColor;
                    // Only the pot set chosen in ShowPotsFade gets the alpha; the other set keeps
                    // its colour.
                    if (m_MSPlusActive)
                    {
                        for (int i = 0; i < m_MuchaSuertePlusPots.Length; i++)
                            m_MuchaSuertePlusPots[i].color = m_FadeColor;
                    }
                    else
                    {
                        for (int i = 0; i < m_m_MuchaSuertePots.Length; i++)
                            m_m_MuchaSuertePots[i].color = m_FadeColor;
                    }
                    if (m_CurAlpha == 1f)
                    {
                        m_FadeType = FadeType.MAX;
                        // Invoke calls HidePotsFade by name once m_FadeDelay seconds have passed,
                        // which starts the fade-out.
                        Invoke("HidePotsFade", m_FadeDelay);
                    }
                    break;
                case FadeType.PotsFadeOut:
                    m_CurAlpha = Mathf.Max(m_CurAlpha - Time.deltaTime, 0f);
                    m_FadeColor.a = m_CurAlpha;
                    m_HelperFade.color = m_FadeColor;
                    m_MuchaSuerteImage.color = m_FadeColor;
                    if (m_MSPlusActive)
                    {
                        for (int i = 0; i < m_MuchaSuertePlusPots.Length; i++)
                            m_MuchaSuertePlusPots[i].color = m_FadeColor;
                    }
                    else
                    {
                        for (int i = 0; i < m_m_MuchaSuertePots.Length; i++)
                            m_m_MuchaSuertePots[i].color = m_FadeColor;
                    }
                    if (m_CurAlpha == 0f)
                    {
                        m_HelperFade.enabled = false;
                        m_FadeType = FadeType.MAX;
                        SetLoadingEnabled(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the m_FadeReferences fade-out from alpha 1. While it runs, the m_FadeType switch is
    /// paused.
    /// </summary>
    public void Hide()
    {

        m_FadeColor = Color.black;
        m_CurTime = 0f;
        m_OnFade = true;
        if (TutorialManager.Instance.IsInIntroSequece())
        {
            TutorialManager.Instance.m_StarParticles.Play(true);
        }
    }


    /// <summary>
    /// Makes every reference image fully opaque at once and turns on the overlay, with no fade.
    /// </summary>
    public void Show()
    {
        for (int i = 0; i < m_FadeReferences.Length; i++)
        {
            m_FadeColor = m_FadeReferences[i].color;
            m_FadeColor.a = 1f;
            m_FadeReferences[i].color = m_FadeColor;
        }
        SetLoadingEnabled(true);
    }

    /// <summary>
    /// Shows the plain helper sprite, starting transparent, in white or black depending on c_white,
    /// and lets Update raise it to full alpha.
    /// </summary>
    public void ShowWhiteFade(bool c_white = true)
    {
        m_HelperFade.enabled = true;
        m_HelperFade.sprite = m_WhiteSprite;
        m_CurAlpha = 0f;
        m_FadeColor = (c_white) ? Color.white : Color.black;
        m_CurTime = 0f;
        m_FadeColor.a = 0f;
        m_HelperFade.color = m_FadeColor;
        SetLoadingEnabled(true);
        m_FadeType = FadeType.WhiteFadeIn;
        
    }

    /// <summary>
    /// Starts the helper at full alpha and records c_white for the end-of-fade particle check.
    /// </summary>
    public void HideWhiteFade(bool c_white = true)
    {
        m_IsWhite = c_white;
        m_HelperFade.enabled = true;
        m_HelperFade.sprite = m_WhiteSprite;
        m_CurAlpha = 1f;
        m_FadeColor = (c_white) ? Color.white : Color.black;
        SetLoadingEnabled(true);
        m_FadeType = FadeType.WhiteFadeOut;
        
    }

    /// <summary>
    /// The helper's alpha is zeroed first, keeping its RGB, so the fade-in starts transparent. Pot
    /// images are shown only when _displayPotMessage is true, and only the set that matches
    /// _muchaSuertePlus.
    /// </summary>
    public void ShowPotsFade(bool _displayPotMessage, float _delayBeforeHide,bool _muchaSuertePlus = false)
    {
        m_MSPlusActive = _muchaSuertePlus;
        m_HelperFade.color = new Color(m_HelperFade.color.r, m_HelperFade.color.g, m_HelperFade.color.b, 0f);
        m_HelperFade.enabled = true;
        if(m_MSPlusActive)
            m_HelperFade.sprite = m_MuchaSuertePlusBGSprite;
        else
            m_HelperFade.sprite = m_MuchaSuerteBGSprite;
        m_MuchaSuerteImage.enabled = _displayPotMessage;
        for (int i = 0; i < m_m_MuchaSuertePots.Length; i++)
            m_m_MuchaSuertePots[i].enabled = !m_MSPlusActive && _displayPotMessage;
        for (int i = 0; i < m_MuchaSuertePlusPots.Length; i++)
            m_MuchaSuertePlusPots[i].enabled = m_MSPlusActive && _displayPotMessage;
        m_CurAlpha = 0f;
        m_FadeDelay = _delayBeforeHide;
        m_FadeColor = Color.white;
        SetLoadingEnabled(true);
        m_FadeType = FadeType.PotsFadeIn;
        if (_displayPotMessage)
        {
            TutorialManager.Instance.m_StarParticles.Play(true);
        }
        else
        {
            TutorialManager.Instance.m_StarParticles.Stop();
        }
    }

    /// <summary>
    /// Reached only through Invoke. It clears the reference images at once and then fades the
    /// helper and pot images from full alpha to zero.
    /// </summary>
    private void HidePotsFade()
    {
        for (int i = 0; i < m_FadeReferences.Length; i++)
        {
            m_FadeReferences[i].color = new Color(m_FadeReferences[i].color.r, m_FadeReferences[i].color.g, m_FadeReferences[i].color.b, 0f);
        }
        m_CurAlpha = 1f;
        m_FadeType = FadeType.PotsFadeOut;
    }

}

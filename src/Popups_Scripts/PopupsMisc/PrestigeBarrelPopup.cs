using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PrestigeBarrelPopup : BasePopup
{
    // Canvas for the Barrel menu
    public Canvas m_PrestigeCanvas = null;
    public GraphicRaycaster m_Raycaster = null;

    // The slider bar for the barrel
    public Slider m_BarrelSlider = null;

    // The main parts of the barrel
    public Image m_PrestigeTitle = null;
    public Image m_BarrelImage = null;
    public Image m_BarrelShadow = null;

    // Animator for the barrel to break
    public Animator m_BarrelAnimator = null;

    // Bits coming out of the barrel breaking
    public ParticleSystem m_BarrelBits = null;

    // Screen anim when the barrel is being used to indicate the up motion
    public ParticleSystem m_BarrelScreen = null;

    // Dust when the barrel hits the floor
    public ParticleSystem m_BarrelDust = null;

    // Text label when user relases the barrel and make it drop to the floor
    public TextMeshProUGUI m_PrestigeInstructions = null;

    // Texts and buttons for the rest of reset barrel inforamiton
    // when the barrel breaks
    public Image m_PrestigeBtnOK = null;
    public TextMeshProUGUI m_PrestigeBtnText = null;
    public TextMeshProUGUI m_PrestigeResult = null;
    public ParticleSystem m_PrestigeParticles = null;

    // Elements to show the icon of the winner
    public Image m_RestHolder = null;
    public Image m_RestIcon = null;
    public Animator m_HolderAnim = null;

    // the gravity force
    private float m_Gravity = 0.5f;

    // Falling speed
    private float m_DownSpeed;

    // Is it on freefall
    private bool m_FreeFall = false;

    // Did it reach the top
    private bool m_MaxHeight = false;

    // Barrel shadow control
    public Color m_TintLowest;
    public Color m_TintHighest;
    public Vector3 m_ShadowScaleLowest;
    public Vector3 m_ShadowScaleHighest;

    // The selected winner restaurant, pass to the framework
    private int m_WinnerRest = 0;

    /// <summary>
    /// Simulates the fall one frame at a time. After the top is reached, gravity is 7 times
    /// stronger. At 60 fps each frame adds about 0.008 to the speed normally and about 0.058 after
    /// the top. The speed is capped at 0.5 per frame.
    /// </summary>
    void Update()
    {
        // Execute freefall
        if (m_FreeFall)
        {
            // Simulate gravity
            m_DownSpeed += m_Gravity * Time.deltaTime * (m_MaxHeight ? 7 : 1);

            //Down speed to normal speed
            if (m_DownSpeed >= 0.5f)
                m_DownSpeed = 0.5f;

            // go to the ground
            m_BarrelSlider.value -= m_DownSpeed;

            // Reaching the ground stops the fall. A landing after the top breaks the barrel. A
            // landing before it only plays dust and shows the instructions again so the user can
            // pull once more.
            if (m_BarrelSlider.value <= 0)
            {
                m_BarrelSlider.value = 0;
                m_FreeFall = false;

                // m_MaxHeight is set only in CheckValue and cleared in BreakBarrel, so each top
                // reached gives exactly one break.
                if (m_MaxHeight)
                {
                    AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.BarrelExplode0);
                    BreakBarrel();
                }
                else
                {
                    AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.BarrelHit0);
                    m_BarrelDust.Play();
                    m_PrestigeInstructions.enabled = true;
                }
            }
        }
    }

    // responding to shit loosing user
    public override void ForceQuit()
    {
        // Clears the fall state so Update stops moving the slider once the popup is gone.
        m_FreeFall = false;
        m_MaxHeight = false;
        m_BarrelSlider.value = 0;
        // m_WinnerRest was chosen when the popup was displayed, so closing here still passes it to
        // UpdateRestaurant.
        ClosingPopupProcedure();
        SetCanvasVisible(false);
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
    }

    public void TryBuyBarrel()
    {
        // The barrel is shown only if the prestige cost was actually spent. Otherwise the player
        // is offered more Chilicoins.
        if (GameData.Instance.SpendPremiumCoin(UIPrestigeManager.Instance.PrestigeCost))
            DisplayPrestigeBarrelPopup(false);
        else
            PopUpManager.Instance.DisplayMoreCoinsPopup(PopUpManager.PopUpLayer.Bot, TacoBase.CoinType.Chilicoins);
    }

    /// <summary>
    /// The winner is rolled before the barrel appears, so the result is fixed before the user drags
    /// anything.
    /// </summary>
    public void DisplayPrestigeBarrelPopup(bool _forced)
    {
        // RNG for the restaurant unlock or legacy perk
        m_WinnerRest = Choose(UIPrestigeManager.Instance.GetProbsArray);

        float displayWait = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px540, PopUpManager.PopUpColor.Color0, 
            PopUpManager.PopUpLayer.Bot, _forced);

        // -1 means the popup manager did not display the popup, so the barrel is never set up.
        if (displayWait != -1)
            StartCoroutine(ShowBarrelDelay(displayWait));
    }

    IEnumerator ShowBarrelDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ShowBarrel();
    }

    // Wait particle and SFX for the barrel to breaks
    IEnumerator PlayParticlesDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // Starts 0.15 seconds after the destroyed animation so the bits match the break.
        m_BarrelBits.Play();
    }

    IEnumerator RestOfInfoDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // The result text and OK button appear 2 seconds after the break.
        m_PrestigeBtnOK.enabled = true;
        m_PrestigeBtnText.enabled = true;
        m_PrestigeResult.enabled = true;
    }

    /// <summary>
    /// Overrides the rolled winner. It must be called after DisplayPrestigeBarrelPopup, which rolls
    /// again.
    /// </summary>
    public void WinnerRestaurant(int _id)
    {
        m_WinnerRest = _id;
    }

    /// <summary>
    /// The shadow follows the slider. At 0 it uses the lowest tint and scale, and at 0.5 it sits
    /// halfway to the highest.
    /// </summary>
    public void CheckValue()
    {
        // Barrel shadow control
        m_BarrelShadow.color = Color.Lerp(m_TintLowest, m_TintHighest, m_BarrelSlider.value);
        m_BarrelShadow.rectTransform.localScale = Vector3.Lerp(m_ShadowScaleLowest, m_ShadowScaleHighest, m_BarrelSlider.value);

        m_PrestigeInstructions.enabled = false;

        // Once the top is reached, further value changes only move the shadow.
        if (m_MaxHeight)
            return;

        // Reaching 1 locks the slider and starts the heavy fall that ends in the break.
        if (m_BarrelSlider.value >= 1)
        {
            // After the barrel reach full extended state, the user can not touch the slider
            m_BarrelSlider.interactable = false;
            m_MaxHeight = true;
            m_FreeFall = true;
        }
    }

    public void BarrelPressed()
    {
        // After the top, presses are ignored so the fall to the break cannot be interrupted.
        if (m_MaxHeight)
            return;

        // user is holding the slider, by that time, barrel is not freefalling
        m_FreeFall = false;
        // Resets the speed so the next release falls from rest.
        m_DownSpeed = 0;
    }

    /// <summary>
    /// Interactable is false only after the top. Releasing then must not restart a fall that is
    /// already running.
    /// </summary>
    public void BarrelReleased()
    {
        // If the barrel reach full extended state at before the user releases the slider, the user action does not do anything
        if (!m_BarrelSlider.interactable)
            return;

        m_FreeFall = true;
    }

    /// <summary>
    /// Returns the visuals to the pre-drag state for another pull.
    /// </summary>
    public void Reinitialize()
    {
        m_BarrelAnimator.Play("Barrel_Idle");

        // Putting barrel on start position
        m_BarrelSlider.interactable = true;
        m_PrestigeInstructions.enabled = true;

        // Hide the rest of informations about the winner restaurant
        m_PrestigeBtnOK.enabled = false;
        m_PrestigeBtnText.enabled = false;
        m_PrestigeResult.enabled = false;

        // Removes all the visual info when awarded a prize by a random restaurant
        m_BarrelShadow.enabled = true;
        m_HolderAnim.Play("PrestigeIcon_Idle");
        m_RestIcon.enabled = false;
        m_RestHolder.enabled = false;

        // Screen animation
        m_BarrelScreen.Play();

        // Clears any remanent info on the barrel explode particle system
        m_PrestigeParticles.Stop();
        m_PrestigeParticles.Clear();
    }

    void ShowBarrel()
    {
        m_BarrelSlider.enabled = true;
        m_BarrelImage.enabled = true;
        m_PrestigeTitle.enabled = true;
        m_PrestigeBtnOK.enabled = false;
        m_PrestigeBtnText.enabled = false;
        m_PrestigeResult.enabled = false;
        m_BarrelAnimator.enabled = true;

        m_BarrelSlider.interactable = true;
        m_HolderAnim.Play("PrestigeIcon_Idle");
        m_RestIcon.enabled = false;
        m_RestHolder.enabled = false;

        // By default, positions it at the start
        m_BarrelShadow.rectTransform.localScale = m_ShadowScaleLowest;
        m_BarrelShadow.enabled = true;
        m_PrestigeInstructions.enabled = true;

        m_BarrelScreen.Play();
        m_BarrelAnimator.Play("Barrel_Idle");
        m_BarrelAnimator.StopPlayback();

        SetCanvasVisible(true);
    }

    /// <summary>
    /// Order matters. The screen effect is cleared, the break animation starts, and the bits follow
    /// 0.15 seconds later.
    /// </summary>
    private void BreakBarrel()
    {
        // Sets out screen anim to zero
        m_BarrelScreen.Stop();
        m_BarrelScreen.Clear();
        m_BarrelAnimator.Play("Barrel_Destroyed");

        // Explosion particls
        StartCoroutine(PlayParticlesDelay(0.15f));

        // Stops Reseting barrel updates
        m_MaxHeight = false;

        // Wait for the useful information naboot the rewarded restaurant
        m_BarrelShadow.enabled = false;
        StartCoroutine(RestOfInfoDelay(2));
        AudioManager.Instance.LoopSFXSpecific(TacoBase.SFXID.ItemPrize0);
        m_HolderAnim.enabled = true;
        m_HolderAnim.Play("PrestigeIcon_Win");

        // In legacy mode, index 0 uses the legacy icon. Any other index reads m_RestaurantIcons,
        // so it must lie within that array.
        if (GameData.Instance.m_IsLegacy && m_WinnerRest == 0)
            m_RestIcon.sprite = SpriteResources.Instance.m_LegacyRestaurantIcon;
        else
            m_RestIcon.sprite = SpriteResources.Instance.m_RestaurantIcons[m_WinnerRest];

        // The result text is the restaurant name, a space, then the localized suffix.
        m_PrestigeResult.text = CityBuilder.Instance.GetRestaurantName(m_WinnerRest)
            + " " + LanguageData.Instance.GetInfo("EventPopups", "pres_pop2");

        m_RestIcon.enabled = true;
        m_RestHolder.enabled = true;

        // Triggers the explosion particle value
        m_PrestigeParticles.Play();
    }

    public void ClosingPopupProcedure()
    {
        // Stops the prize loop started in BreakBarrel.
        AudioManager.Instance.StopSFXLoop();

        // UpdateRestaurant runs first on every close. The unlock cinematic runs only if it returns
        // true and the index is below m_RestaurantCount, which also guards the m_RestaurantRefs
        // lookup.
        if (UIPrestigeManager.Instance.UpdateRestaurant(m_WinnerRest, 1) && m_WinnerRest < CityBuilder.Instance.m_RestaurantCount)
        {
            // Cinematic effect when unlocking it
            ManagerFX.Instance.PlayFX(TacoBase.SpecialFX.PRESTIGE, m_WinnerRest);
            AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PositiveEvent0);

            // Update the restaurant display to normal state
            CityBuilder.Instance.m_RestaurantRefs[m_WinnerRest].m_Controller.UpdateVisuals();

            // Fades, closes the overlay, moves the camera to the restaurant, then shows the city,
            // in that order.
            ManagerFX.Instance.DoFadeToWhite();

            // Changes the title according the fact the user has unlocked a new restaurant
            UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Close);

            // Goes the camera to the new unlocked restaurant, camera will not be able to move for 1 sec
            UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(m_WinnerRest);

            // Goest to map after unlock the new restaurant
            UIDisplayController.Instance.DisplayCity(false);
        }

        // Just hide every element so when the popup is diplayed again this things are sitting in place that need to be
        m_BarrelSlider.enabled = false;
        m_BarrelImage.enabled = false;
        m_PrestigeTitle.enabled = false;

        // Removes all the visual info when awarded a prize by a random restaurant
        m_PrestigeBtnOK.enabled = false;
        m_PrestigeBtnText.enabled = false;
        m_PrestigeResult.enabled = false;
        m_BarrelAnimator.enabled = false;

        // At ending execute this code
        SetCanvasVisible(false);

        m_PrestigeParticles.Stop();
        m_PrestigeParticles.Clear();
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_PrestigeCanvas.enabled = _visible;

        // The raycaster is optional; without it only the canvas is toggled.
        if (m_Raycaster != null)
            m_Raycaster.enabled = _visible;
    }
}

/*
 * Shows the reset ritual popup on the Bot layer, with the current taco amount and the cosmic seeds
 * a reset would give. DisplayResetRitualPopup returns at once while ResetAnimManager reports the
 * reset zone. Otherwise it asks PopUpManager for a 630px frame and, unless it gets -1, waits the
 * returned delay before enabling the canvas and all elements. The amount labels are rebuilt from
 * GameData on each show and emptied on hide, so they match the values at the moment of display.
 * ForceQuit undoes all of this and releases the Bot layer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ResetRitualPopup : BasePopup
{
    // Canvas for the Ritual Popup
    public Canvas           m_ResetRitualCanvas = null;
    /// <summary>
    /// Optional: SetCanvasVisible skips it when it is unassigned.
    /// </summary>
    public GraphicRaycaster m_Raycaster         = null;

    public Image            m_ResetHeader = null;
    public Image            m_TacosHolder = null;
    public Image            m_SeedsHolder = null;
    public Image            m_BtnCancel = null;
    public Image            m_BtnStart = null;

    // Reset Popup resources
    public TextMeshProUGUI m_ResetInfo          = null;
    public TextMeshProUGUI m_TacoAmount         = null;
    public TextMeshProUGUI m_Sacrificed         = null;
    public TextMeshProUGUI m_SeedAmount         = null;
    public TextMeshProUGUI m_PlanetSeed         = null;
    public TextMeshProUGUI m_TxtBtnCancel       = null;
    public TextMeshProUGUI m_TxtBtnStart1       = null;
    public TextMeshProUGUI m_TxtBtnStart2       = null;

    private void Start()
    {
        // Default texts
        m_ResetInfo.text = LanguageData.Instance.GetInfo("EventPopups", "ritual_base_pop");
        m_Sacrificed.text = LanguageData.Instance.GetInfo("Label", "sacrifice");
        m_PlanetSeed.text = LanguageData.Instance.GetInfo("Label", "cosmic_seeds");
        m_TxtBtnCancel.text = LanguageData.Instance.GetInfo("Button", "back");
        m_TxtBtnStart1.text = LanguageData.Instance.GetInfo("Button", "start");
        m_TxtBtnStart2.text = LanguageData.Instance.GetInfo("Button", "ritual");
    }

    // responding to shit loosing user
    public override void ForceQuit()
    {
        ClosingPopupProcedure();
        SetCanvasVisible(false);
        // Passes the current taco display state from UIDisplayController to HidePopup, as the
        // confirm popup does for the Mid layer.
        PopUpManager.Instance.HidePopup(PopUpManager.PopUpLayer.Bot, UIDisplayController.Instance.IsTacoDisplayed());
    }

    public void ClosingPopupProcedure()
    {
        ShowHideReset(false);
    }

    public void DisplayResetRitualPopup(bool _forced)
    {
        // If it is playing animaiton while going to reset zone, does ignore this popup
        if (ResetAnimManager.Instance.OnResetZone)
            return;

        float displayWait = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px630,
            PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, _forced);

        // A result of -1 means the frame was not opened, so nothing is shown.
        if (displayWait != -1)
            StartCoroutine(ShowResetDelay(displayWait));
    }

    IEnumerator ShowResetDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        ShowResetPopup();
    }

    void ShowResetPopup()
    {
        SetCanvasVisible(true);
        ShowHideReset(true);
    }

    public void SetCanvasVisible(bool _visible)
    {
        m_ResetRitualCanvas.enabled = _visible;

        if (m_Raycaster != null)
            m_Raycaster.enabled = _visible;
    }

    void ShowHideReset(bool _show)
    {
        m_ResetHeader.enabled = _show;
        m_TacosHolder.enabled = _show;
        m_SeedsHolder.enabled = _show;
        m_BtnCancel.enabled = _show;
        m_BtnStart.enabled = _show;

        m_ResetInfo.enabled = _show;
        // Puts the inline taco graphic string in front of the 4D-formatted amount; on hide the
        // text is cleared.
        m_TacoAmount.text = (_show ? GetInlineStr(TacoBase.InlineGraphID.TACO) + To4DFormat(GameData.Instance.m_TacosAmount) : string.Empty);
        m_TacoAmount.enabled = _show;
        m_Sacrificed.enabled = _show;
        // Uses the talisman seed icon when the talisman is active. The count shown is the
        // calculated seeds times the perk multiplier, so 100 calculated seeds with a multiplier of
        // 2 are formatted as 200.
        m_SeedAmount.text = _show ? GetInlineStr(GameData.Instance.TalismanPlanetSeedActive ? TacoBase.InlineGraphID.PLANETSEED_TALISMAN : TacoBase.InlineGraphID.PLANETSEED)
            + To4DFormat(GameData.Instance.m_PlanetSeedCalculated * PerkManager.Instance.GetCosmicSeedMultiplier) : string.Empty;
        m_SeedAmount.enabled = _show;
        m_PlanetSeed.enabled = _show;
        m_TxtBtnCancel.enabled = _show;
        m_TxtBtnStart1.enabled = _show;
        m_TxtBtnStart2.enabled = _show;
    }
}

/*
 * Shows and hides a menu overlay canvas and exposes the most recently awakened instance through a
 * static accessor. Closing cuts input at once but hides the canvas half a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMenuManager : TacoBase
{
    private static UIMenuManager _instance;

    public Canvas m_OverlayCanvas;
    public GraphicRaycaster m_GraphRay;

    private bool m_OverlayDisplayed;

    public static UIMenuManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void OpeningOverlay()
    {
        m_OverlayCanvas.enabled = true;
        m_GraphRay.enabled = true;
        m_OverlayDisplayed = true;
    }

    public void ClosingOverlay()
    {
        m_GraphRay.enabled = false;
        m_OverlayDisplayed = false;
        StartCoroutine(TryHideOverlay());
    }

    private IEnumerator TryHideOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        // Skips hiding if OpeningOverlay ran during the wait, so a quick reopen is not blanked.
        if (!m_OverlayDisplayed)
        {
            m_OverlayCanvas.enabled = false;
        }
    }

}

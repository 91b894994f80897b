/*
 * Opening refills StatsManager's static stats and refreshes UIStatsManager's values before it
 * enables the canvas and its input. Closing turns input off at once and hides the canvas 0.4 s
 * later, unless a reopen came in between.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The stats overlay (OverlayID.Stats)
public class UIStatsOverlayManager : TacoBase
{
	private static UIStatsOverlayManager _instance;
	public static UIStatsOverlayManager Instance { get { return _instance; } }

	public Canvas m_OverlayCanvas;
	public GraphicRaycaster m_GraphRay;
	// The "see your stats" message shown in the options overlay once it is unlocked
	public GameObject m_StatsMessageController;

	bool m_OverlayDisplayed;

	void Awake()
	{
		_instance = this;
	}

	public void OpeningOverlay()
	{
		// The refill comes before RefreshAllValues, so the values shown include the refilled
		// stats.
		StatsManager.Instance.RefillStaticStats();
		UIStatsManager.Instance.RefreshAllValues();
		m_OverlayCanvas.enabled = true;
		m_GraphRay.enabled = true;
		m_OverlayDisplayed = true;
	}

	public void ClosingOverlay(bool _toClosed)
	{
		m_GraphRay.enabled = false;
		m_OverlayDisplayed = false;
		StartCoroutine(TryHideOverlay());
	}

	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.4f);
		if (!m_OverlayDisplayed)
			m_OverlayCanvas.enabled = false;
	}
}

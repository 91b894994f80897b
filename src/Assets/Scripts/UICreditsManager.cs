/*
 * Shows and hides the credits overlay. Opening enables its canvases, raycasters and camera and
 * plays the up animation. Closing turns off raycasters at once and hides canvases and camera half
 * a second later unless the overlay was reopened. A support flow puts the support identifier into
 * a named text object, then checks for a pending support response. If one exists, it splits the
 * response into a comma list of product ids, grants each recognized product through
 * PremiumStoreManager, and acknowledges the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UICreditsManager : TacoBase
{
	#region SINGLETON_PATTERN
	private static UICreditsManager _instance = null;
	public static UICreditsManager Instance { get { return _instance; } }
	#endregion

	#region public Variables
	public Canvas[] m_OverlayCanvases;
	public GraphicRaycaster[] m_GraphRays;
	private bool m_OverlayDisplayed = false; // Used to FORCE condition before hiding the overlay.

	#region Animations
	public Camera m_SliderCamera = null;
	public RectTransform m_SliderMovilCanvasRect = null;
	public TacoLegacyAnimController m_SliderAnimator = null;

	/// <summary>
	/// Y position that ResetOverlaySlider puts the sliding content back to on open and close.
	/// </summary>
	private float m_SliderInitialPosY = 203.0f;
	#endregion
	#endregion

	#region private Functions

	void Awake()
	{
		_instance = this;
	}

	#endregion

	#region public Functions

	public void ResetOverlaySlider()
	{
		m_SliderMovilCanvasRect.anchoredPosition = new Vector2(0.0f, m_SliderInitialPosY);
	}

	public void SyncOverlayAnimations(bool _up)
	{
		if (_up) { m_SliderAnimator.Play(TacoLegacyAnimController.AnimID.OverlayUp); }
		else { m_SliderAnimator.Play(TacoLegacyAnimController.AnimID.OverlayDown); }
	}

	public void OpeningOverlay()
	{
		SyncOverlayAnimations(true);
		ResetOverlaySlider();

		for (int xI = 0; xI < m_OverlayCanvases.Length; xI++) { m_OverlayCanvases[xI].enabled = true; }
		for (int xI = 0; xI < m_GraphRays.Length; xI++) { m_GraphRays[xI].enabled = true; }

		m_OverlayDisplayed = true;
		m_SliderCamera.enabled = true;
	}

	private void CheckSupportResponse()
	{
		string supportId = NoodleNewsClient.GetSupportIdentifier();
		// Looks the text object up by name in the loaded scene instead of through a serialized
		// reference.
		GameObject textObj = GameObject.Find("TextBFU_SupportID");
		TextMeshProUGUI text = textObj.GetComponent<TextMeshProUGUI>();
		text.text = supportId;
		Debug.Log("[Zalmevel] SETTING SUPPORT ID TO: " + supportId);

		int id = NoodleNewsClient.GetSupportResponseId();
		// A negative id means there is no pending support response.
		if (id >= 0) {
			string responseString = NoodleNewsClient.GetSupportResponseContent(id);
			Debug.Log("[Zalmevel] Support response: " + responseString);

			// The response content is treated as a comma-separated list of product ids. The same
			// list is logged, then passed on to GiveSupportItems.
			string[] ids = responseString.Split(',');
			foreach (string purchaseId in ids) {
				Debug.Log("[Zalmevel] Restoring: " + purchaseId);
			}
			GiveSupportItems(ids);
			// Acknowledging comes after granting, so the response is marked handled only after
			// GiveSupportItems returns.
			NoodleNewsClient.AcknowledgeSupportResponse(id);
		}
	}

	/// <summary>
	/// Maps each product id to a store item name and passes false as the second argument. Ids that
	/// match no case are skipped silently. A repeated id is granted once per occurrence.
	/// </summary>
	private void GiveSupportItems(string[] purchaseIds) {
		foreach (string purchaseId in purchaseIds)
		{
			switch(purchaseId) {
				case "com.zalmevel.muchotaco.iap.welcomepack":
					PremiumStoreManager.Instance.PurchaseSuccess("WelcomePack", false);
					break;
				case "com.zalmevel.muchotaco.iap.basicpack":
					PremiumStoreManager.Instance.PurchaseSuccess("BasicPack", false);
					break;
				case "com.zalmevel.muchotaco.iap.tacocloner":
					PremiumStoreManager.Instance.PurchaseSuccess("TacoCloner", false);
					break;
				case "com.zalmevel.muchotaco.iap.chilicoinspack1":
					PremiumStoreManager.Instance.PurchaseSuccess("ChiliCoin0", false);
					break;
				case "com.zalmevel.muchotaco.iap.chilicoinspack2":
					PremiumStoreManager.Instance.PurchaseSuccess("ChiliCoin1", false);
					break;
				case "com.zalmevel.muchotaco.iap.chilicoinspack3":
					PremiumStoreManager.Instance.PurchaseSuccess("ChiliCoin2", false);
					break;
				case "com.zalmevel.muchotaco.iap.chilicoinspack4":
					PremiumStoreManager.Instance.PurchaseSuccess("ChiliCoin3", false);
					break;
				case "com.zalmevel.muchotaco.iap.tacotap1":
					PremiumStoreManager.Instance.PurchaseSuccess("TacoTap", false);
					break;
				case "com.zalmevel.muchotaco.iap.tacotap2":
					PremiumStoreManager.Instance.PurchaseSuccess("TacoTap2", false);
					break;
				case "com.zalmevel.muchotaco.iap.tacotap3":
					PremiumStoreManager.Instance.PurchaseSuccess("TacoTap3", false);
					break;
			}
		}
	}

	public void ClosingOverlay()
	{
		SyncOverlayAnimations(false);
		ResetOverlaySlider();
		// Raycasters go off immediately so the overlay stops taking taps while it slides away.
		for (int xI = 0; xI < m_GraphRays.Length; xI++) { m_GraphRays[xI].enabled = false; }

		m_OverlayDisplayed = false;

		StartCoroutine(TryHideOverlay());
	}

	IEnumerator TryHideOverlay()
	{
		yield return new WaitForSeconds(0.5f);

		// Skips the hide when OpeningOverlay ran during the half-second wait.
		if (!m_OverlayDisplayed)
		{
			for (int xI = 0; xI < m_OverlayCanvases.Length; xI++) { m_OverlayCanvases[xI].enabled = false; }
			m_SliderCamera.enabled = false;
		}
	}

	#endregion
}

/*
 * Changes the sky and city backdrop between landscape stages by cross-fading overlay images over
 * base images. DoTransition loads the target sprites onto the overlays and restarts the
 * TransitionOnCourse coroutine. The coroutine fades the overlays in and tints lighting-dependent
 * images and windows to the stage's tint. It then copies the sprites to the base images and hides
 * the overlays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkyController : TacoBase
{
	public Image m_SkySpriteBase;
	public Image m_SkySpriteTrans;
	public Image m_CitySpriteBase;
	public Image m_CitySpriteTrans;

	public LandscapeType m_CityType;
	public LandscapeType m_SkyType;
	public LandscapeFloorType m_FloorType;

	public List<Image> m_LightningDependencies = new List<Image>();
	public List<Image> m_Windows = new List<Image>();
	public List<Image> m_PrestigeWindows = new List<Image>();
	public Transform m_RestaurantBlock;
	public Color m_HideColor = Color.white;

	Sprite m_TransitionTargetSky;
	Sprite m_TransitionTargetCity;

	// Config
	private float m_TransitionTime = 1.0f;
	private bool m_Transitioning;

	int m_CurIndex;

	void Awake()
	{
		m_SkySpriteTrans.CrossFadeAlpha(0.0f, 0.0f, false);
		m_CitySpriteTrans.CrossFadeAlpha(0.0f, 0.0f, false);
	}

	public void DoTransition( int _to, int _typeOfRestaurant = 0 )
	{
		// A request is skipped only while a transition to the same nonzero index is running; index
		// 0 always restarts, and the same index is accepted again once a transition ends.
		if (m_CurIndex == _to && m_Transitioning && _to != 0) return;

		m_Transitioning = true;
		m_CurIndex = _to;

		// Get Current level resources.
		m_TransitionTargetSky = SpriteResources.Instance.m_LandscapResources[(int)m_SkyType].m_LSTransitions[_to].m_Sky;
		m_TransitionTargetCity = SpriteResources.Instance.m_LandscapResources[(int)m_CityType].m_LSTransitions[_to].m_City;
		m_SkySpriteTrans.sprite = m_TransitionTargetSky;
		m_CitySpriteTrans.sprite = m_TransitionTargetCity;
		m_SkySpriteTrans.enabled = true;
		m_CitySpriteTrans.enabled = true;
		// Stopping by name cancels a running fade, so the new target replaces it instead of two
		// coroutines driving the same images.
		StopCoroutine("TransitionOnCourse");
		StartCoroutine("TransitionOnCourse", _typeOfRestaurant);
	}

	IEnumerator TransitionOnCourse( int _type )
	{
		m_SkySpriteTrans.CrossFadeAlpha(0.0f, 0.0f, true);
		m_CitySpriteTrans.CrossFadeAlpha(0.0f, 0.0f, true);
		// Waiting a frame lets the instant zero alpha take effect before the fade to full alpha
		// starts.
		yield return new WaitForEndOfFrame();
		m_SkySpriteTrans.CrossFadeAlpha(1.0f, m_TransitionTime, true);
		m_CitySpriteTrans.CrossFadeAlpha(1.0f, m_TransitionTime, true);

		for (int i = 0; i < m_LightningDependencies.Count; i++)
		{
			m_LightningDependencies[i].enabled = true;
			m_LightningDependencies[i].CrossFadeColor(SpriteResources.Instance.m_SkyTints[m_CurIndex], m_TransitionTime, true, false);
		}

		for (int i = 0; i < m_Windows.Count; i++)
		{
			// Type 0 shows normal windows, type 1 prestige windows, and any other type hides both
			// sets.
			m_Windows[i].enabled = _type == 0 ? true : false;
			m_Windows[i].CrossFadeColor(SpriteResources.Instance.m_SkyTints[m_CurIndex], m_TransitionTime, true, false);
		}

		for (int i = 0; i < m_PrestigeWindows.Count; i++)
		{
			m_PrestigeWindows[i].enabled = _type == 1 ? true : false;
			m_PrestigeWindows[i].CrossFadeColor(SpriteResources.Instance.m_SkyTints[m_CurIndex], m_TransitionTime, true, false);
		}

		yield return new WaitForSeconds(m_TransitionTime);

		// Base sprites switch only after the fade, while the opaque overlay covers them, and the
		// overlays are hidden a frame later.
		m_SkySpriteBase.sprite = m_TransitionTargetSky;
		m_CitySpriteBase.sprite = m_TransitionTargetCity;

		yield return new WaitForEndOfFrame();

		m_SkySpriteTrans.enabled = false;
		m_CitySpriteTrans.enabled = false;
		m_Transitioning = false;
	}

	public void EnableWindows(int _type )
	{
		for (int i = 0; i < m_Windows.Count; i++)
		{
			m_Windows[i].enabled = _type == 0 ? true : false;
		}

		for (int i = 0; i < m_PrestigeWindows.Count; i++)
		{
			m_PrestigeWindows[i].enabled = _type == 1 ? true : false;
		}
	}
}

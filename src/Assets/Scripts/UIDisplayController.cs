/*
 * Switches between the taco screen and the city screen by turning cameras, canvases and raycasters
 * on and off, and sizes the horizontal city slider. DisplayTaco and DisplayCity share the
 * m_Toggling guard and can be told to do nothing while a menu is shown. Each switch sets input
 * locking, the fire animation, the screen button, the map overlay and the background controller,
 * notifies the tutorial, and requests an incentivized ad if none is available. m_IsTacoDisplayed
 * is the single state that IsTacoDisplayed, IsCityDisplayed and ShowCityInfoCanvas read.
 * UpdateCitySize turns on one info block per city slot and computes the content width and final
 * sign position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDisplayController : MonoBehaviour
{
	#region SINGLETON_PATTERN
	private static UIDisplayController _instance = null;
	public static UIDisplayController Instance { get { return _instance; } }
	#endregion
	public Camera m_CityCamera;
	public Camera m_CitySliderCamera;
	public Camera m_CityInfoCamera;
	public Camera m_Taco3DCamera;
	public Camera m_RandomDropCamera;

	public ScreenButtonController m_ScreenBtnCtrl;

	public Canvas m_SliderCanvas;
	public Canvas m_TacoUICanvas;
	public Canvas m_CityInfoBGCanvas;

	#region toggleScreens
	private bool m_IsTacoDisplayed = false;
	/// <summary>
	/// Set while a switch is running. Both switches clear it before returning, as does
	/// KillTacoInputsBecauseReset.
	/// </summary>
	private bool m_Toggling = false;

	#region CanvasGroups
	public Canvas[] m_CityCanvases;
	public GraphicRaycaster[] m_CityGraphRays;
	#endregion

	[SerializeField] private RectTransform[] m_CityBlocks;

	[SerializeField] private RectTransform[] m_InfoBlocks;
	[SerializeField] private RectTransform[] m_MiddleSigns;
	[SerializeField] private RectTransform m_SliderContent;
	[SerializeField] private RectTransform m_FinalSign;
	[SerializeField] private UICenterOnChild m_CenterOnChild;

	[SerializeField] private float m_DistanceBetweenElements = 65.0f;

	public Canvas[] m_CityInfoCanvases;
	public GraphicRaycaster[] m_CityInfoGraphRays;

	public Camera[] m_TacoCameras;
	#endregion

	#region private Functions

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
	}

	#endregion

	#region public Functions

	public void DisplayTaco(bool _ignoreIfMenuDisplayed)
	{
		// Returns without doing anything if a switch is already running, or if the caller asked to
		// respect menus and a menu is displayed.
		if (m_Toggling || (_ignoreIfMenuDisplayed && GameData.Instance.m_MenuDisplayed)) { return; }

		// Input locking changes only on calls that do not respect menus. This call unlocks input,
		// and DisplayCity locks it.
		if(!_ignoreIfMenuDisplayed) { GameData.Instance.LockInput(false); }
		UITacoStatueFire.Instance.PlayFireAnimation(false);

		m_Toggling = true;

		m_IsTacoDisplayed = true;

		SetCityRefsEnabled(false);
		SetTacoRefsEnabled(true);

		for (int xI = 0; xI < m_TacoCameras.Length; xI++) { m_TacoCameras[xI].enabled = true; }

		// Indexes the raycaster array by the canvas index, so both arrays need matching lengths.
		for(int xI = 0; xI < m_CityInfoCanvases.Length; xI++) { m_CityInfoCanvases[xI].enabled = false; m_CityInfoGraphRays[xI].enabled = false; }
		// The screen button offers the other screen, here the city.
		m_ScreenBtnCtrl.TryDisplayState(ButtonState.City);

		m_CityInfoCamera.enabled = false;
		TacoManager.Instance.m_BGController.SetActive(true);
		UIMapManager.Instance.ClosingOverlay(false);

		//MASTER DO NOT REMOVE OMG
		TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.SceneChange, 1);


		m_Toggling = false;

		// Starts loading an incentivized ad when none is ready.
		if (!Heyzap.HZIncentivizedAd.IsAvailable()) { Heyzap.HZIncentivizedAd.Fetch(); }
	}

	public void KillTacoInputsBecauseReset()
	{
		GameData.Instance.LockInput(true);

		TacoPeopleManager.Instance.KillParticles();

		// Disable all supported cameras.
		SetCityRefsEnabled(false);
		SetTacoRefsEnabled(false);

		// Disable canvases
		for (int xI = 0; xI < m_CityInfoCanvases.Length; xI++) { m_CityInfoCanvases[xI].enabled = false; m_CityInfoGraphRays[xI].enabled = false; }
		// Leaves both screens off. The taco flag is cleared so the city checks treat the city as
		// current.
		m_IsTacoDisplayed = false;
		TacoManager.Instance.m_BGController.SetActive(false);

		m_Toggling = false;
	}

	public void DisplayCity(bool _ignoreIfMenuDisplayed)
	{
		if (m_Toggling || (_ignoreIfMenuDisplayed && GameData.Instance.m_MenuDisplayed)) { return; }

		if (!_ignoreIfMenuDisplayed) { GameData.Instance.LockInput(true); }
		UITacoStatueFire.Instance.PlayFireAnimation(true);

		TacoPeopleManager.Instance.KillParticles();

		for (int xI = 0; xI < m_TacoCameras.Length; xI++) { m_TacoCameras[xI].enabled = false; }

		// Enabled all suported cameras.
		SetCityRefsEnabled(true);
		SetTacoRefsEnabled(false);

		m_Toggling = true;

		m_IsTacoDisplayed = false;

		m_ScreenBtnCtrl.TryDisplayState(ButtonState.Taco);

		TacoManager.Instance.m_BGController.SetActive(false);

		UIMapManager.Instance.OpeningOverlay();

		//MASTER DO NOT REMOVE OMG
		TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.SceneChange, 0);


		m_Toggling = false;

		if (!Heyzap.HZIncentivizedAd.IsAvailable()) { Heyzap.HZIncentivizedAd.Fetch(); }
	}

	private void SetCityRefsEnabled(bool _enable)
	{
		m_RandomDropCamera.enabled = _enable;
		m_SliderCanvas.enabled = _enable;
		m_CityCamera.enabled = _enable;
		m_CitySliderCamera.enabled = _enable;
		m_CityInfoCamera.enabled = _enable;

		for (int xI = 0; xI < m_CityCanvases.Length; xI++) { m_CityCanvases[xI].enabled = _enable; }
	}
	private void SetTacoRefsEnabled(bool _enable)
	{
		m_TacoUICanvas.enabled = _enable;
		m_Taco3DCamera.enabled = _enable;
	}

	public bool IsTacoDisplayed()
	{
		return m_IsTacoDisplayed;
	}

	public bool IsCityDisplayed()
	{
		return !m_IsTacoDisplayed;
	}

	public void ToggleScreenButton(bool _toCloseBtn)
	{
		if (_toCloseBtn) {m_ScreenBtnCtrl.TryDisplayState(ButtonState.Close);}
		else
		{
			if (m_IsTacoDisplayed){m_ScreenBtnCtrl.TryDisplayState(ButtonState.City);}
			else{m_ScreenBtnCtrl.TryDisplayState(ButtonState.Taco);}
		}
	}

	public void UpdateCitySize(int _size)
	{
		// The spacing is one city block width plus one middle sign width. For example, 50 plus 15
		// gives 65.
		m_DistanceBetweenElements = m_CityBlocks[0].sizeDelta.x + m_MiddleSigns[0].sizeDelta.x;

		float xElementsTotal = 0.0f;
		// Turns on info blocks 0 through _size, at most 30 of them. xElementsTotal becomes the
		// number of turned-on blocks times the spacing.
		for (int xI = 0; xI <= _size && xI < 30; xI++)
		{
			m_InfoBlocks[xI].gameObject.SetActive(true);
			xElementsTotal += m_DistanceBetweenElements;
		}

		if (_size < 30)
		{
			// Example with size 2, block 50 and sign 15: the width is 3 × 50 + 2 × 15 = 180.
			// xElementsTotal is 3 × 65 = 195, so the final sign lands at 195 − 15 = 180, at the
			// end of the content.
			m_SliderContent.sizeDelta = new Vector2((_size + 1)*m_CityBlocks[0].sizeDelta.x + _size*m_MiddleSigns[0].sizeDelta.x, m_SliderContent.sizeDelta.y);
			m_FinalSign.anchoredPosition = new Vector2(xElementsTotal - m_MiddleSigns[0].sizeDelta.x, 0.0f);
		}
		else
		{
			m_SliderContent.sizeDelta = new Vector2((1 + _size)*m_CityBlocks[0].sizeDelta.x + _size*m_MiddleSigns[0].sizeDelta.x, m_SliderContent.sizeDelta.y);
			// At size 30 or more, the loop stops at 30 blocks, and the final sign is pushed one
			// spacing further out.
			m_FinalSign.anchoredPosition = new Vector2(xElementsTotal - m_MiddleSigns[0].sizeDelta.x + m_DistanceBetweenElements, 0.0f);
		}

		// Hides info blocks beyond _size, up to the second-to-last city block index.
		for (int xI = _size + 1; xI < m_CityBlocks.Length - 1; xI++) { m_InfoBlocks[xI].gameObject.SetActive(false); }

		if (_size < 30)
		{
			m_CenterOnChild.CalcPoints(_size + 1);
			// Puts the scroll bar on the second-to-last point. When the city is full, the bar goes
			// fully to the end instead.
			m_CenterOnChild.SetBarValue(m_CenterOnChild.m_Points[m_CenterOnChild.m_Points.Count - 2]);
		}
		else
		{
			m_CenterOnChild.CalcPoints(_size + 1);
			m_CenterOnChild.m_Bar.value = 1.0f;
		}
	}

	public void ShowCityInfoCanvas(int _idx, bool _show)
	{
		// City info canvases stay unchanged while the taco screen is displayed.
		if (IsTacoDisplayed()) { return; }

		m_CityInfoCanvases[_idx].enabled = _show;
		m_CityInfoGraphRays[_idx].enabled = _show;
	}

	#endregion
}

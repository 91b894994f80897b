/*
 * Drives the full-screen UI overlays as a small state machine keyed by OverlayID, with one
 * instance published through Instance in Awake. Button presses enter through ButtonClicked, which
 * takes an input lock (m_Transitioning) and hands the pressed ID to DoTransition. DoTransition
 * looks at the current overlay, tells the matching overlay manager it is opening or closing, and
 * calls TransitionTo. TransitionTo updates m_CurState, the overlay cameras, the top buttons, the
 * map and the screen fade, then starts the OverlayDelay or ShowOverlay coroutines; OverlayDelay is
 * what finally releases the lock. It also shares a background camera and canvas between overlays
 * and handles close requests that respect popups and the close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayManager : TacoBase
{
	#region Singleton
	private static UIOverlayManager _instance;

	/// <summary>
	/// Returns whichever instance ran Awake most recently; null until one has.
	/// </summary>
	public static UIOverlayManager Instance
	{
		get
		{
			return UIOverlayManager._instance;
		}
	}
	#endregion Singleton

	#region Enums
	//USE THIS ENUM TO CONTROL OVERLAY TRANSITIONS
	public enum OverlayID 
	{
		/// <summary>
		/// Values are used as ints: ButtonClicked casts its argument to this enum, and TransitionTo
		/// and the coroutines index m_CamerasOverlays with them, so reordering members changes
		/// which button and camera each maps to. Close and None act as a command and a resting
		/// state, not as overlays.
		/// </summary>
		Menu,
		Map,
		Carne,
		Store,
		RestaurantEdit,
		Inventory,
		Missions,
		Options,
		Credits,
		Stats,
		Close,
		None,
		MAX,
	};
	#endregion Enums

	private void Awake()
	{
		UIOverlayManager._instance = this;
	}

	//Common variables
	OverlayID m_CurState = OverlayID.None;
	/// <summary>
	/// Set by ButtonClicked and cleared by OverlayDelay or by DoTransition on an unhandled pair;
	/// while set, ButtonClicked and TryCloseOverlays ignore presses.
	/// </summary>
	private bool m_Transitioning;

	//Common references
	public RecTAnim m_SwitchBtnAnim;

	public Animator m_AnimFade;
	public OverlayAnimController m_OverlayAnimController;
	public RecTAnim m_GlobalAvisoAnim;
	/// <summary>
	/// Indexed by (int)OverlayID, so it needs an entry for every overlay that can open, up to Stats
	/// at index 9. If two entries hold the same camera, OverlayDelay leaves that camera enabled
	/// when switching between them.
	/// </summary>
	public Camera[] m_CamerasOverlays;
	public GraphicRaycaster m_TacoUIRaycaster;

	public Camera m_BGCamera;
	public Canvas m_BGCanvas;

	/// <summary>
	/// Last overlay to call TurnOnBG; only that same ID can turn the background off again.
	/// </summary>
	OverlayID m_BGClaimant;

	//RestaurantEdit level up
	public bool m_isLevelUp;
	/// <summary>
	/// Set from outside together with m_isLevelUp, and used when RestaurantEdit closes as an index
	/// into CityBuilder's restaurant refs.
	/// </summary>
	public int m_LevelUpRestID;

	public Canvas m_ObstructionCanvas;

	//Fade objects
	public Canvas m_OverlayFade;
	public GraphicRaycaster m_FadeRaycaster;
	/// <summary>
	/// Records whether the last TransitionTo left the fade up; RaycastDisableDelay reads it one
	/// second later.
	/// </summary>
	bool m_IsUsingFade;

	/// <summary>
	/// Opening or closing holds the input lock for one delay (0.4 s); a switch waits in ShowOverlay
	/// and then in OverlayDelay, so 0.4 + 0.4 = 0.8 s.
	/// </summary>
	float m_OverlayDelay = 0.4f;

	/// <summary>
	/// -1 means no camera. TransitionTo writes these IDs and OverlayDelay reads them only after its
	/// wait, so the coroutine acts on the most recent transition.
	/// </summary>
	int m_ClosingCameraID;
	int m_OpenedCameraID;

	//Handles transition amongst overlays
	void DoTransition(OverlayID _pressed) 
	{
		// Pairs the current overlay with the pressed ID. Each handled pair calls the outgoing
		// manager's ClosingOverlay and/or the incoming manager's OpeningOverlay, then
		// TransitionTo, whose third argument is true whenever some overlay stays open. For
		// example, pressing Options while in Menu closes the menu and switches to Options with the
		// fade kept up.
		switch(m_CurState) 
		{
			case OverlayID.None:
				switch(_pressed) 
				{
					case OverlayID.Menu:
						UIMenuManager.Instance.OpeningOverlay();
						TransitionTo(OverlayID.None, OverlayID.Menu, true);
						break;
					case OverlayID.Options:
                        TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.OverlayOpened, (int)OverlayID.Options);
						UIOptionsManager.Instance.OpeningOverlay();
						TransitionTo(OverlayID.None, OverlayID.Options, true);
						break;
					case OverlayID.Carne:
                        TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.OverlayOpened, (int)OverlayID.Carne);
						TransitionTo(OverlayID.None, OverlayID.Carne, true);
						UICarneManager.Instance.OpeningOverlay();
						break;
					case OverlayID.RestaurantEdit:
						UIRestaurantEditManager.Instance.OpeningOverlay(true);
						TransitionTo(OverlayID.None, OverlayID.RestaurantEdit, true);
						break;
					case OverlayID.Store:
						TransitionTo(OverlayID.None, OverlayID.Store, true);
						UIStoreManager.Instance.OpeningOverlay();
						break;
					case OverlayID.Missions:
						QuestManager.Instance.OpeningOverlay();
						TransitionTo(OverlayID.None, OverlayID.Missions, true);
						break;
					case OverlayID.Inventory:
						UIInventoryManager.Instance.OpeningOverlay();
						TransitionTo(OverlayID.None, OverlayID.Inventory, true);
						break;
					case OverlayID.Stats:
						UIStatsOverlayManager.Instance.OpeningOverlay();
						TransitionTo(OverlayID.None, OverlayID.Stats, true);
						break;
					// Unhandled pairs, such as Map pressed with nothing open, start no coroutine,
					// so the lock taken by ButtonClicked must be dropped here or every later press
					// would be ignored.
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Menu:
				switch(_pressed)
				{
					case OverlayID.Close:
						UIMenuManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Menu, OverlayID.None, false);
						break;
					case OverlayID.Options:
						UIMenuManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Menu, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Options:
				switch(_pressed)
				{
					case OverlayID.Close:
                        TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.OverlayClosed, (int)OverlayID.Options);
						UIOptionsManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Options, OverlayID.None, false);
						break;
					case OverlayID.Credits:
						UIOptionsManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Options, OverlayID.Credits, true);
						AchievementManager.Instance.TryUnlockAchievement(AchievementType.OPEN_CREDITS, 0);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.RestaurantEdit:
				switch(_pressed)
				{
					case OverlayID.Close:
						UIRestaurantEditManager.Instance.ClosingOverlay(true);
						TransitionTo(OverlayID.RestaurantEdit, OverlayID.None, false);

						// Level-up effects wait until the edit overlay has closed and use the
						// stored restaurant index. The crowd celebration also needs that
						// restaurant to be awake. Clearing the flag stops the effects from
						// replaying on the next close.
						if (m_isLevelUp)
						{
							ManagerFX.Instance.PlayFX(SpecialFX.LEVELUP_RESTAURANT, m_LevelUpRestID);
							
							AudioManager.Instance.PlaySFXSpecific(SFXID.RestaurantLevelUpFX0);
							
							if(CityBuilder.Instance.m_RestaurantRefs[m_LevelUpRestID].m_IsAwake)
								CrowdManager.Instance.TryMakeCelebrationAt(m_LevelUpRestID);

							//reset the flag
							m_isLevelUp = false;
						}
						
						break;
					case OverlayID.Inventory:
						UIRestaurantEditManager.Instance.ClosingOverlay(false);
						TransitionTo(OverlayID.RestaurantEdit, OverlayID.Inventory, true);
						break;
					case OverlayID.Store:
						UIRestaurantEditManager.Instance.ClosingOverlay(false);
						TransitionTo(OverlayID.RestaurantEdit, OverlayID.Store, true);
						break;
					case OverlayID.Options:
						UIRestaurantEditManager.Instance.ClosingOverlay(false);
						TransitionTo(OverlayID.RestaurantEdit, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Carne:
				switch (_pressed)
				{
					case OverlayID.Close:
                        TutorialManager.Instance.m_TUTOMainMecs.IncidentCheck(TUTOBase.Incident.OverlayClosed, (int)OverlayID.Carne);
						UICarneManager.Instance.ClosingOverlay(true);
						TransitionTo(OverlayID.Carne, OverlayID.None, false);
						break;
					case OverlayID.Store:
						UICarneManager.Instance.ClosingOverlay(false);
						TransitionTo(OverlayID.Carne, OverlayID.Store, true);
						break;
					case OverlayID.Options:
						UICarneManager.Instance.ClosingOverlay(true);
						TransitionTo(OverlayID.Carne, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Inventory:
				switch(_pressed)
				{
					case OverlayID.Close:
						// If Inventory was opened from RestaurantEdit, Close returns there and
						// passes true so the screen stays dimmed; otherwise it closes to nothing.
						if(UIInventoryManager.Instance.CameFromRestEditOverlay)
						{
							UIInventoryManager.Instance.ClosingOverlay();
							TransitionTo(OverlayID.Inventory, OverlayID.RestaurantEdit, true);
						}
						else
						{
							UIInventoryManager.Instance.ClosingOverlay();
							TransitionTo(OverlayID.Inventory, OverlayID.None, false);
						}
						break;
					case OverlayID.RestaurantEdit:
						UIInventoryManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Inventory, OverlayID.RestaurantEdit, true);
						break;
					case OverlayID.Options:
						UIInventoryManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Inventory, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Store:
				switch(_pressed)
				{
					case OverlayID.Close:
						UIStoreManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Store, OverlayID.None, false);
						break;
					case OverlayID.Options:
						UIStoreManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Store, OverlayID.Options, true);
						break;
					// Store pressed inside Store only switches to the premium section, with no
					// transition, so the lock is released at once.
					case OverlayID.Store:
						UIStoreManager.Instance.DisplayPremiumStore(true);
						m_Transitioning = false;
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Missions:
				switch(_pressed)
				{
					case OverlayID.Close:
						QuestManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Missions, OverlayID.None, false);
						break;
					case OverlayID.Options:
						QuestManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Missions, OverlayID.Options, true);
						break;
					case OverlayID.Store:
						QuestManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Missions, OverlayID.Store, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Credits:
				switch(_pressed)
				{
					case OverlayID.Close:
						UICreditsManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Credits, OverlayID.None, false);
						break;
					case OverlayID.Options:
						UICreditsManager.Instance.ClosingOverlay();
						TransitionTo(OverlayID.Credits, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
			case OverlayID.Stats:
				switch(_pressed)
				{
					case OverlayID.Close:
						UIStatsOverlayManager.Instance.ClosingOverlay(true);
						TransitionTo(OverlayID.Stats, OverlayID.None, false);
						break;
					case OverlayID.Options:
						UIStatsOverlayManager.Instance.ClosingOverlay(true);
						TransitionTo(OverlayID.Stats, OverlayID.Options, true);
						break;
					default:
						m_Transitioning = false;
						break;
				}
				break;
		}
	}

	//Transitions current state to new state
	void TransitionTo(OverlayID _toClose, OverlayID _toOpen, bool _menuClose) 
	{
		// A _toClose of None means nothing was open; -1 tells OverlayDelay there is no previous
		// camera to turn off.
		if(_toClose != OverlayID.None)
		{
			m_ClosingCameraID = (int)_toClose;
			m_OverlayAnimController.DisplayOverlay(_toClose, false);
		}
		else
			m_ClosingCameraID = -1;

		if(_toOpen != OverlayID.None)
		{
			m_OpenedCameraID = (int)_toOpen;

			// The state changes immediately, before any animation ends; ShowOverlay checks it
			// later and does nothing if the state has gone back to None in the meantime.
			m_CurState = _toOpen;

			//IF OPENING AN OVERLAY
			if(_toClose == OverlayID.None)
			{
				//Turn on display
				m_OverlayAnimController.DisplayOverlay(_toOpen, true);

				//Buttons move up
				ShowTopButtons(false);

				//Animate overlay
				m_CamerasOverlays[(int)_toOpen].enabled = true;

				// When opening from nothing, the camera is enabled at once, so OverlayDelay only
				// waits out the animation. A switch instead goes through ShowOverlay, which waits
				// first so the outgoing overlay can animate away before the new camera turns on.
				StartCoroutine("OverlayDelay");
			}
			else //IF SWITCHING OVERLAYS
				StartCoroutine("ShowOverlay", ((int)_toOpen));

			UIMapManager.Instance.TryShowMap(false);
		}
		else //IF CLOSING AN OVERLAY
		{
			// With -1 here, OverlayDelay runs no OverlayUpAnimFinished call.
			m_OpenedCameraID = -1;

			m_CurState = OverlayID.None;

			//Start overlay coroutine
				StartCoroutine("OverlayDelay");

			//Buttons move back down
			ShowTopButtons(true);

			UIMapManager.Instance.TryShowMap(true);
		}

		//When fading, transition is longer
		if(_menuClose)
		{
			//Fade out
			if(!m_AnimFade.GetCurrentAnimatorStateInfo(0).IsName("UI_FadeIn"))
            {
				// The fade restarts only if it is not already in UI_FadeIn, so switching between
				// overlays keeps the screen dimmed without replaying it. While the screen is
				// dimmed, the main UI raycaster is off and the fade canvas and its raycaster
				// receive input.
				m_AnimFade.Play("UI_FadeIn");
				m_IsUsingFade = true;

				m_TacoUIRaycaster.enabled = false;

				m_OverlayFade.enabled = true;
				m_FadeRaycaster.enabled = true;

				GameData.Instance.m_MenuDisplayed = true;
			}

			UIDisplayController.Instance.ToggleScreenButton(true);
		}
		else
		{
			//fade the screen in
			m_AnimFade.Play("UI_FadeOut");
			m_IsUsingFade = false;

			// The main raycaster comes back immediately. The fade canvas stays up so the fade-out
			// can play, and RaycastDisableDelay hides it after one second.
			m_TacoUIRaycaster.enabled = true;
			
			//Delay the disable render
			StartCoroutine(RaycastDisableDelay());

			GameData.Instance.m_MenuDisplayed = false;

			UIDisplayController.Instance.ToggleScreenButton(false);
			
		}
	}

	IEnumerator RaycastDisableDelay()
	{
		yield return new WaitForSeconds(1f);
		
		// If another overlay opened within that second, m_IsUsingFade is true again and the fade
		// canvas has to stay enabled.
		if(!m_IsUsingFade)
		{
			//Turn off fade so it doesn't interfere with raycasts, and so we can save some DP
			m_OverlayFade.enabled = false;
			m_FadeRaycaster.enabled = false;
		}
	}

	/// <summary>
	/// Ends every transition that starts a coroutine. After m_OverlayDelay it turns off the
	/// previous camera when a different one opened, and it lets Store and Carne run setup that
	/// needs the overlay in place. It then releases the input lock.
	/// </summary>
	IEnumerator OverlayDelay()
	{
		yield return new WaitForSeconds(m_OverlayDelay);

		//Turn off last camera to save some DP
		if(m_ClosingCameraID > -1 && m_OpenedCameraID != -1 && (m_CamerasOverlays[m_ClosingCameraID] != m_CamerasOverlays[m_OpenedCameraID]))
			m_CamerasOverlays[m_ClosingCameraID].enabled = false;

		if(m_OpenedCameraID > -1)
		{
			//Custom contents for certain overlays (i.e. ScrollRects)
			switch((OverlayID)(m_OpenedCameraID))
			{
				case OverlayID.Store:
					UIStoreManager.Instance.OverlayUpAnimFinished();
					break;
				case OverlayID.Carne:
					UICarneManager.Instance.OverlayUpAnimFinished();
					break;
			}
		}

		//Can perform actions again
		m_Transitioning = false;
	}

    /// <summary>
    /// Second half of a switch, with _idx passed through StartCoroutine. Only Store, Credits,
    /// Stats, Options, Inventory and RestaurantEdit get their OpeningOverlay call here; any other
    /// target only gets its camera and display. The coroutine then chains into OverlayDelay.
    /// </summary>
    IEnumerator ShowOverlay(int _idx)
	{
		yield return new WaitForSeconds(m_OverlayDelay);

		if(m_CurState != OverlayID.None)
		{
			m_CamerasOverlays[_idx].enabled = true;

			switch((OverlayID)_idx)
			{
				case OverlayID.Store:
					UIStoreManager.Instance.OpeningOverlay();
					break;
				case OverlayID.Credits:
					UICreditsManager.Instance.OpeningOverlay();
					break;
				case OverlayID.Stats:
					UIStatsOverlayManager.Instance.OpeningOverlay();
					break;
				case OverlayID.Options:
					UIOptionsManager.Instance.OpeningOverlay();
					break;
				case OverlayID.Inventory:
					UIInventoryManager.Instance.OpeningOverlay();
					break;
				case OverlayID.RestaurantEdit:
					UIRestaurantEditManager.Instance.OpeningOverlay(false);
					break;
			}

			m_OverlayAnimController.DisplayOverlay((OverlayID)_idx, true);

			StartCoroutine("OverlayDelay");
		}
	}

	//Set "close" button state
	public void ShowTopButtons(bool _show)
	{
		// Clip 0 is played when returning to no overlay and clip 1 when an overlay opens, as
		// TransitionTo calls it.
		if(_show)
			m_GlobalAvisoAnim.Play(0);
		else
			m_GlobalAvisoAnim.Play(1);
	}

	//Set "switch" button state
	public void ShowSwitchButton(bool _showCity, bool _showTaco, bool _showClose)
	{
		UIDisplayController.Instance.m_ScreenBtnCtrl.SetButtonInteractable(_showTaco, _showCity, _showClose);
	}

	/// <summary>
	/// Goes straight to TransitionTo, skipping ButtonClicked's lock checks and the per-overlay
	/// ClosingOverlay calls; the OverlayDelay it starts still clears m_Transitioning.
	/// </summary>
	public void HideAllOverlays()
	{
		if(m_CurState != OverlayID.None)
 			TransitionTo(m_CurState, OverlayID.None, false);
	}

	public void TurnOnBG(OverlayID _claimant)
	{
		m_BGClaimant = _claimant;

		m_BGCamera.enabled = true;
		m_BGCanvas.enabled = true;
	}

	/// <summary>
	/// A mismatched claimant is only logged. For example, if Store turns the background on and
	/// Inventory turns it on after it, Store's TurnOffBG leaves the background visible.
	/// </summary>
	public void TurnOffBG(OverlayID _claimant)
	{
		if(m_BGClaimant == _claimant)
		{
			m_BGCamera.enabled = false;
			m_BGCanvas.enabled = false;
		}
		else
			Debug.Log(_claimant.ToString() + " IS TRYING TO CLOSE THE BG, BUT THE CLAIMANT IS: " + m_BGClaimant.ToString());
	}

	/// <summary>
	/// _idx is an OverlayID value. Presses are dropped during a transition, during tick time or
	/// while a pinata click is being validated. Otherwise the lock is taken before DoTransition,
	/// which either starts a coroutine that clears it or clears it itself.
	/// </summary>
	public void ButtonClicked(int _idx)
	{
		//Disable UI while we transition
		if(m_Transitioning || GameData.Instance.IsTickTime() || GameData.Instance.ValidatingPinataClick)
			return;

		m_Transitioning = true;

		DoTransition((OverlayID)_idx);
	}

	/// <summary>
	/// Returns false when a popup is open, the close button is not interactable or no overlay is
	/// open, leaving the request unhandled. Returns true whenever an overlay is open and closable,
	/// even if the close is dropped because a transition or tick is in progress.
	/// </summary>
	public bool TryCloseOverlays()
	{
		if(PopUpManager.Instance.IsPopupActive())
			return false;

		if(UIDisplayController.Instance.m_ScreenBtnCtrl.m_CloseButton.interactable)
		{
			if( m_CurState != OverlayID.None )
			{
				//Disable UI while we transition
				if(m_Transitioning || GameData.Instance.IsTickTime() || GameData.Instance.ValidatingPinataClick)
					return true;

                ButtonClicked((int)OverlayID.Close);
				return true;
			}
		}

		return false;
	}

	public void SetUIObstruction(bool _val)
	{
		m_ObstructionCanvas.enabled = _val;
	}
}

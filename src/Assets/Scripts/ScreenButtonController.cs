/*
 * Keeps three screen buttons mutually exclusive: TryDisplayState shows only the button paired with
 * the requested state and records that state. SetButtonInteractable greys buttons out separately,
 * without hiding them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenButtonController : TacoBase
{
	public Button m_ToTacoBtn;
	public Button m_ToCityBtn;
	public Button m_CloseButton;
	public ButtonState m_CurState = ButtonState.City;

	/// <summary>
	/// Asking for the state that is already current matches no inner case, so nothing changes. Any
	/// other known state shows just its own button; for example, going from City to Taco enables
	/// only m_ToTacoBtn.
	/// </summary>
	public void TryDisplayState( ButtonState _state )
	{
		switch( m_CurState )
		{
			case ButtonState.Taco:
				switch( _state )
				{
					case ButtonState.City:	SetButtonsEnabled( false, true, false );	m_CurState = _state;		break;
					case ButtonState.Close:	SetButtonsEnabled( false, false, true );	m_CurState = _state;		break;
				}
				break;
			case ButtonState.City:
				switch( _state )
				{
					case ButtonState.Taco:	SetButtonsEnabled( true, false, false );	m_CurState = _state;		break;
					case ButtonState.Close:	SetButtonsEnabled( false, false, true );	m_CurState = _state;		break;
				}
				break;
			case ButtonState.Close:
				switch( _state )
				{
					case ButtonState.Taco:	SetButtonsEnabled( true, false, false );	m_CurState = _state;		break;
					case ButtonState.City:	SetButtonsEnabled( false, true, false );	m_CurState = _state;		break;
				}
				break;
		}
	}

	/// <summary>
	/// Both the Button component and its image are toggled, so a disabled button is hidden as well
	/// as unclickable.
	/// </summary>
	void SetButtonsEnabled( bool _tacoBtn, bool _cityBtn, bool _closeBtn )
	{
		m_ToTacoBtn.enabled = _tacoBtn;
		m_ToTacoBtn.image.enabled = _tacoBtn;

		m_ToCityBtn.enabled = _cityBtn;
		m_ToCityBtn.image.enabled = _cityBtn;

		m_CloseButton.enabled = _closeBtn;
		m_CloseButton.image.enabled = _closeBtn;
	}

	public void SetButtonInteractable(bool _tacoBtn, bool _cityBtn, bool _closeBtn)
	{
		m_ToTacoBtn.interactable = _tacoBtn;

		m_ToCityBtn.interactable = _cityBtn;

		m_CloseButton.interactable = _closeBtn;
	}
}

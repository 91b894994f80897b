using UnityEngine;
using TMPro;

// On-screen counter (taco tapper seconds, pending multi-pinatas): an icon and a value
public class ScreenCounter : TacoBase
{
	public Canvas m_Canvas;
	public TextMeshProUGUI m_Text;

	InlineGraphID m_Icon;

	public void Show(bool _show, InlineGraphID _icon)
	{
		m_Icon = _icon;
		m_Canvas.enabled = _show;
	}

	public void UpdateValue(int _value, UnitType _unit)
	{
		m_Text.text = GetInlineStr(m_Icon) + (_unit == UnitType.SECONDS ? ToTimeFormat(_value) : _value.ToString());
	}
}

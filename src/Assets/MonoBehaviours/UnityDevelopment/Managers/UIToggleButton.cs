using UnityEngine;
using UnityEngine.UI;

// On/off switch of the options overlay
public class UIToggleButton : MonoBehaviour
{
	public Image m_OnImage;
	public Image m_OffImage;

	public void DoToggle(bool _value)
	{
		m_OnImage.enabled = _value;
		m_OffImage.enabled = !_value;
	}
}

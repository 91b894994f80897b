using UnityEngine;
using UnityEngine.UI;

// Alert icon that blinks while flashing and is hidden otherwise
public class FlashingImage : MonoBehaviour
{
	public Image m_Image;
	public float m_Interval = 0.5f;
	public bool m_Flashing;

	float m_ETA;

	public void Flash(bool _enabled)
	{
		m_Flashing = _enabled;
		m_ETA = 0f;
		m_Image.enabled = _enabled;
	}

	void Update()
	{
		if (!m_Flashing)
			return;
		m_ETA += Time.deltaTime;
		if (m_ETA >= m_Interval)
		{
			m_ETA = 0f;
			m_Image.enabled = !m_Image.enabled;
		}
	}
}

using UnityEngine;

// Grows a popup element from nothing to its full size
public class UIScaleFadeAnim : MonoBehaviour
{
	public float m_Duration = 0.3f;

	float m_ETA = -1f;

	public void Play()
	{
		m_ETA = 0f;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		if (m_ETA < 0f)
			return;
		m_ETA += Time.deltaTime;
		transform.localScale = Vector3.one * Mathf.Min(1f, m_ETA / m_Duration);
		if (m_ETA >= m_Duration)
			m_ETA = -1f;
	}
}

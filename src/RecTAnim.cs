using UnityEngine;

// Moves a RectTransform to one of its stored positions (one per animation index)
public class RecTAnim : MonoBehaviour
{
	public RectTransform m_Rect;
	public Vector2[] m_Positions = new Vector2[0];
	public float m_Speed = 10f;
	public int m_CurAnim = -1;

	public void Play(int _anim)
	{
		m_CurAnim = _anim;
	}

	void Update()
	{
		if (m_CurAnim < 0 || m_CurAnim >= m_Positions.Length)
			return;
		m_Rect.anchoredPosition = Vector2.Lerp(m_Rect.anchoredPosition, m_Positions[m_CurAnim], Mathf.Min(1f, Time.deltaTime * m_Speed));
	}
}

using UnityEngine;

// The combo bar: its scale eases to the target fill
public class ComboSmoothAnim : MonoBehaviour
{
	public float m_Speed = 5f;
	public float m_TargetScale;
	public float m_CurScale;

	public void UpdateTargetScale(float _scale)
	{
		m_TargetScale = Mathf.Clamp(_scale, 0f, 1f);
	}

	void Update()
	{
		m_CurScale = Mathf.Lerp(m_CurScale, m_TargetScale, Mathf.Min(1f, Time.deltaTime * m_Speed));
		transform.localScale = new Vector3(m_CurScale, 1f, 1f);
	}
}

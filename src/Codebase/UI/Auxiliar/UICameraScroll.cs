using UnityEngine;

// Keeps the camera on its target (plus an offset)
public class UICameraScroll : MonoBehaviour
{
	public RectTransform m_Target;
	public Vector2 m_Offset;
	public float m_Speed = 10f;

	void Update()
	{
		if (m_Target == null)
			return;
		Vector3 _goal = m_Target.position + (Vector3)m_Offset;
		_goal.z = transform.position.z;
		transform.position = Vector3.Lerp(transform.position, _goal, Mathf.Min(1f, Time.deltaTime * m_Speed));
	}
}

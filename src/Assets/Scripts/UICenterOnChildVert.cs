/*
 * LockAndGoTo sets a scrollbar goal, and Update eases toward it each frame until it snaps there or
 * StopLookAndGoTo cancels the move.
 */
using UnityEngine;
using UnityEngine.UI;

// The vertical recipe list: scrolls to a recipe (element 0 at the top)
public class UICenterOnChildVert : MonoBehaviour
{
	public Scrollbar m_Bar;
	public int m_ElementsCount = 31;
	public float m_Speed = 8f;

	float m_Goal;
	bool m_MovingToGoal;

	public void LockAndGoTo(int _idx)
	{
		// Index 0 maps to 1 (top) and the last index maps to 0; with 31 elements, index 15 gives 1
		// - 15/30 = 0.5, and any larger index clamps to 0.
		m_Goal = 1f - (float)Mathf.Min(_idx, m_ElementsCount - 1) / (float)(m_ElementsCount - 1);
		m_MovingToGoal = true;
	}

	public void StopLookAndGoTo()
	{
		m_MovingToGoal = false;
	}

	void Update()
	{
		if (!m_MovingToGoal)
			return;
		m_Bar.value = Mathf.Lerp(m_Bar.value, m_Goal, Mathf.Min(1f, Time.deltaTime * m_Speed));
		if (Mathf.Abs(m_Bar.value - m_Goal) < 0.001f)
		{
			m_Bar.value = m_Goal;
			m_MovingToGoal = false;
		}
	}
}

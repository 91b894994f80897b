using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The city slider: one point (scrollbar value) per block; the centred restaurant is the point nearest to the bar
public class UICenterOnChild : MonoBehaviour
{
	public Scrollbar m_Bar;
	public List<float> m_Points = new List<float>();
	public float m_Speed = 8f;

	int m_GoalIdx;
	bool m_MovingToGoal;

	// One point a block, and the last for the final sign after them
	public void CalcPoints(int _count)
	{
		m_Points.Clear();
		for (int i = 0; i <= _count; i++)
			m_Points.Add((float)i / (float)_count);
	}

	public void SetBarValue(float _value)
	{
		m_Bar.value = _value;
	}

	// Centred block, the temple block (30) included
	public int GetGoalIndexUnprotected()
	{
		if (m_MovingToGoal)
			return m_GoalIdx;
		int _best = 0;
		for (int i = 1; i < m_Points.Count; i++)
		{
			if (Mathf.Abs(m_Points[i] - m_Bar.value) < Mathf.Abs(m_Points[_best] - m_Bar.value))
				_best = i;
		}
		return _best;
	}

	// Centred restaurant (0..29)
	public int GetGoalIndex()
	{
		return Mathf.Min(GetGoalIndexUnprotected(), 29);
	}

	public bool IsMovingToLookPosition()
	{
		return m_MovingToGoal;
	}

	public void LockAndGoTo(int _idx)
	{
		m_GoalIdx = Mathf.Min(_idx, m_Points.Count - 1);
		m_MovingToGoal = true;
	}

	void Update()
	{
		if (!m_MovingToGoal)
			return;
		float _goal = m_Points[m_GoalIdx];
		m_Bar.value = Mathf.Lerp(m_Bar.value, _goal, Mathf.Min(1f, Time.deltaTime * m_Speed));
		if (Mathf.Abs(m_Bar.value - _goal) < 0.001f)
		{
			m_Bar.value = _goal;
			m_MovingToGoal = false;
		}
	}
}

/*
 * Holds at most one running fiesta as a multiplier and a countdown. StartFiesta raises both to the
 * larger of the current and the new values, so a fiesta started during another never shortens or
 * weakens it. Update counts the time down and, at zero, clears the multiplier and turns the
 * particles and background effect off. GetCurCombo turns the multiplier into a combo step.
 */
using UnityEngine;

public class FiestaManager : TacoBase
{
	private static FiestaManager _instance;
	public static FiestaManager Instance { get { return _instance; } }

	//Fiesta1 (pinata), Fiesta2 (super pinata), Fiesta3 (Mucha Suerte), Fiesta4 (boost store); a *D fiesta doubles the multiplier
	public float[]	m_Multipliers	= new float[] { 3f, 5f, 4f, 10f };
	public float[]	m_Durations		= new float[] { 30f, 60f, 45f, 60f };	//seconds

	private float	m_RemainingTime;
	private float	m_CurMultiplier;

	void Awake()
	{
		_instance = this;
	}

	private int GetIdx(FiestaType _type)
	{
		switch (_type)
		{
			case FiestaType.Fiesta1: case FiestaType.Fiesta1D: return 0;
			case FiestaType.Fiesta2: case FiestaType.Fiesta2D: return 1;
			case FiestaType.Fiesta3: case FiestaType.Fiesta3D: return 2;
			default: return 3;
		}
	}

	/// <summary>
	/// Worked example with a fiesta bonus of 1: Fiesta2D maps to index 1, so 5 × 2 × 1 = 10.
	/// </summary>
	public float GetFiestaMultiplier(FiestaType _type)
	{
		bool _doubled = _type == FiestaType.Fiesta1D || _type == FiestaType.Fiesta2D || _type == FiestaType.Fiesta3D;
		return m_Multipliers[GetIdx(_type)] * (_doubled ? 2f : 1f) * PerkManager.Instance.GetFiestaBonus;
	}

	public bool IsOnFiesta()
	{
		return m_RemainingTime > 0f;
	}

	public void StartFiesta(FiestaType _type)
	{
		int _idx = GetIdx(_type);
		m_CurMultiplier = Mathf.Max(m_CurMultiplier, GetFiestaMultiplier(_type));
		m_RemainingTime = Mathf.Max(m_RemainingTime, m_Durations[_idx]);
		// Index 3 (boost store) shares particle set 2.
		BackgroundParticlesController.Instance.TurnOnFiesta(Mathf.Min(_idx, 2));
		TacoManager.Instance.m_BGController.TrySetEffectBegin(true);
	}

	//combo shown and paid while on fiesta: ComboManager.GetCurCombo returns this + 1
	public int GetCurCombo()
	{
		// Continuing the example, a multiplier of 10 gives 9 here.
		return IsOnFiesta() ? Mathf.RoundToInt(m_CurMultiplier) - 1 : 0;
	}

	void Update()
	{
		if (!IsOnFiesta())
		{
			return;
		}
		m_RemainingTime -= Time.deltaTime;
		if (m_RemainingTime <= 0f)
		{
			// Zeroing the multiplier lets the next StartFiesta's Max start from its own value
			// rather than an old one.
			m_RemainingTime = 0f;
			m_CurMultiplier = 0f;
			BackgroundParticlesController.Instance.TurnOffFiestas();
			TacoManager.Instance.m_BGController.TrySetEffectEnd(false);
		}
	}
}

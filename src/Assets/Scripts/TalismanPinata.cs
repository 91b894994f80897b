using UnityEngine;

public class TalismanPinata : TacoBase
{
	private static TalismanPinata _instance;
	public static TalismanPinata Instance { get { return _instance; } }

	//with the pinata talisman, a round of m_PinatasAmount pinatas comes every m_CooldownTime seconds
	public float	m_CooldownTime = 1800f;
	public int		m_PinatasAmount = 5;

	private float	m_RemainingTime;
	private bool	m_OnCooldown;

	void Awake()
	{
		_instance = this;
	}

	public void FakeStart()
	{
		if (GameData.Instance.TalismanPinataActive && !m_OnCooldown && SaveDataManager.Instance.GetMultiPinataPending() == 0)
		{
			ToCooldown();
		}
	}

	//the last pinata of a round was given: wait for the next one
	public void ToCooldown()
	{
		m_OnCooldown	= true;
		m_RemainingTime	= m_CooldownTime;
		PinataManager.Instance.m_MultiPinataScreenCounter.Show(true, InlineGraphID.COUNTDOWN);
	}

	void Update()
	{
		if (!m_OnCooldown)
		{
			return;
		}
		m_RemainingTime -= Time.deltaTime;
		if (m_RemainingTime <= 0f)
		{
			m_OnCooldown = false;
			PinataManager.Instance.StartMultiPinatas(m_PinatasAmount);
		}
		else
		{
			PinataManager.Instance.m_MultiPinataScreenCounter.UpdateValue(Mathf.CeilToInt(m_RemainingTime), UnitType.SECONDS);
		}
	}
}

using UnityEngine;

public class AutoTapper : TacoBase
{
	private static AutoTapper _instance;
	public static AutoTapper Instance { get { return _instance; } }

	public float	m_TapInterval = 1f;		//seconds between two tacos of the premium auto tapper
	private float	m_NextTapTime;
	private bool	m_Running;

	void Awake()
	{
		_instance = this;
	}

	//starts the premium auto tapper when it was bought; the first taco comes after _delay seconds
	public void FakeStart(int _delay = 0)
	{
		m_Running		= GameData.Instance.AutoTapActive;
		m_NextTapTime	= Time.time + _delay;
	}

	void Update()
	{
		if (!m_Running || Time.time < m_NextTapTime)
		{
			return;
		}
		m_NextTapTime = Time.time + m_TapInterval;
		GiveTacos();
	}

	//one taco made by the tapper (premium auto tapper, or the Taco Tapper event at the top tier)
	public void GiveTacos()
	{
		TacoManager.Instance.TacoCompleted(false);
	}
}

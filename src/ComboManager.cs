/*
 * Tracks a combo level from 0 to 3 based on how fast tacos are completed. TacoCompleted adds to a
 * stack and counts activity; once per tick, Update decays the stack and moves the level up or down
 * by comparing it with per-level thresholds. A second set of threshold tables replaces the first
 * whenever the fast-combo perk is on. During a fiesta the normal rules are skipped and the level
 * climbs step by step to the maximum. Each level change updates the visuals, the on-screen
 * multiplier and, when crossing level 0, the background and music.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour {

	private static ComboManager 		_instance;
	public	ComboSmoothAnim				m_SmoothAnim;
	public	ComboText					m_ComboText;
	/// <summary>
	/// Length in seconds of one scoring tick; decay and level decisions happen only when m_CurTime
	/// reaches it.
	/// </summary>
	private	float 						m_CheckTime = 1.0f;	
	private	int							m_ComboMaxLevel = 3;
	private float						m_CurTime;
	private	int 						m_ComboLevel;
	public	ParticleSystem				m_ComboParticles;

	/// <summary>
	/// Indexed by combo level 0 to 3; each entry is the stack needed to leave that level upward,
	/// and the last entry minus one caps the stack.
	/// </summary>
	public	int[]						m_FullRequirements = new int[4];
	public	int[]						m_DowngradeStackValues = new int[4];
	public	int[]						m_DecrementPerLevel = new int[4];	

	public	int[]						m_FullRequirementsSpecial = new int[4];
	public	int[]						m_DowngradeStackValuesSpecial = new int[4];
	public	int[]						m_DecrementPerLevelSpecial = new int[4];	
	private	int							m_StackIncrement = 2;

	public	int 						m_CurStack;
	/// <summary>
	/// Tacos completed since the last tick; zero at a tick takes the idle path.
	/// </summary>
	private	int 						m_ActivityStack;
	private	bool						m_CountingCombo = false;
	/// <summary>
	/// Seconds between each automatic level gained during a fiesta.
	/// </summary>
	private	float						m_WaitForUpgrade = 0.5f;
	private	float						m_ETAFiestaUpgrade;
	private	bool						m_InitFiestaUpgrade = false;
	private	bool						m_ComboFreezed	= false;
	public	VisualCombo					m_VisualCombo;

	//--------------------------< METODOS PUBLICOS >---------------

	static public ComboManager Instance	{	get {	return _instance;	}}

	void Awake()
	{
		_instance = this;
	}

	public void FreezeCombo(bool _freeze)
	{
		m_ComboFreezed = _freeze;	
	}

	private void TryToDisplayCombo()
	{
		if (FiestaManager.Instance.IsOnFiesta())
		{
			return;
		}

		if (m_ComboLevel > 0)
		{
			m_ComboText.DisplayText("x" + GetCurCombo());
		}
	}

	public void TacoCompleted()
	{
		if (m_ComboFreezed)
		{
			return;
		}
		
		// With a last requirement of 40, each taco adds 2 but the stack stops at 39.
		m_CurStack	=	Mathf.Min(m_CurStack + m_StackIncrement, GetMaxStack() -  1);		
		m_ActivityStack ++;

		// Update does no combo work until the first taco sets this.
		m_CountingCombo = true;
	}

	//--------------------------< METODOS PRIVADOS >---------------

	private int GetMaxStack()
	{	
		if (PerkManager.Instance.GetFastCombos)
		{
			return m_FullRequirementsSpecial[m_FullRequirementsSpecial.Length - 1];
		}

		return m_FullRequirements[m_FullRequirements.Length - 1];
	}

	private int GetFullRequirement(int _idx)
	{
		// The perk is rechecked on every lookup, so toggling it switches tables mid-combo without
		// touching the stack.
		if (PerkManager.Instance.GetFastCombos)
		{
			return m_FullRequirementsSpecial[_idx];
		}
		
		return m_FullRequirements[_idx];		
	}

	private int GetDowngradeStackValue(int _idx)
	{
		if (PerkManager.Instance.GetFastCombos)
		{
			return m_DowngradeStackValuesSpecial[_idx];
		}
		
		return 	m_DowngradeStackValues[_idx];	
	}

	private int GetDecrementPerLevel(int _idx)
	{
		if (PerkManager.Instance.GetFastCombos)
		{
			return m_DecrementPerLevelSpecial[_idx];
		}
		
		return m_DecrementPerLevel[_idx];			
	}

	void Update () 
	{
		if (m_ComboFreezed)
		{
			return;
		}

		if (FiestaManager.Instance.IsOnFiesta())
		{
			if (m_InitFiestaUpgrade == false)
			{
				// Runs once per fiesta: the upgrade timer restarts and the progress scale is shown
				// full.
				m_ETAFiestaUpgrade = 0.0f;
				m_InitFiestaUpgrade = true;
				m_SmoothAnim.UpdateTargetScale(1.0f);
			}

			m_CountingCombo = true;
			UpgradeComboToMax();
			return;
		}

		// Cleared outside a fiesta so the next fiesta starts its timer and scale again.
		m_InitFiestaUpgrade = false;

		if (m_CountingCombo)
		{				
			// At level 0 ticks run only while the taco is displayed; at higher levels they always
			// run.
			if (UIDisplayController.Instance.IsTacoDisplayed() || (m_ComboLevel > 0))
			{
				if (m_ComboLevel == 0)
				{
					// Progress toward level 1, for example stack 5 against requirement 10 gives
					// 0.5.
					m_SmoothAnim.UpdateTargetScale((float)m_CurStack / (float)GetFullRequirement(0));
				}

				m_CurTime += Time.deltaTime;
				
				if (m_CurTime >= m_CheckTime)
				{
					switch (m_ComboLevel)
					{
						case 0:
						
							if (NoActivity())
							{
								// An idle tick at level 0 costs double: with decrement 1, stack 6
								// drops to 4, while one taco in that second gives 6 + 2 - 1 = 7.
								m_CurStack	=	Mathf.Max(m_CurStack - GetDecrementPerLevel(0) * 2, 0);
								BackgroundParticlesController.Instance.m_Shower_Interpolation = 0.0f;
							}
							else
							{
								m_CurStack	=	Mathf.Max(m_CurStack - GetDecrementPerLevel(0), 0);
								BackgroundParticlesController.Instance.m_Shower_Interpolation = 0.2f;
							}
						
							if (m_CurStack >= GetFullRequirement(0))
							{
								UpgradeLevel();
								TacoPeopleManager.Instance.MakePersonAppear();
							}
						
							break;
						
						case 1:
						case 2:
						case 3:
	
							if (NoActivity())
							{
								// An idle tick above level 0 drops a level at once and resets the
								// stack to that lower level's value.
								DowngradeLevel();
							}
							else
							{
								m_CurStack	=	Mathf.Max(m_CurStack - GetDecrementPerLevel(m_ComboLevel), 0);
								// After decay, reaching this level's requirement climbs; falling
								// below the previous level's requirement drops a level but keeps
								// the stack.
								if (m_CurStack >= GetFullRequirement(m_ComboLevel))
								{
									UpgradeLevel();
								}
								else if (m_CurStack < GetFullRequirement(m_ComboLevel - 1))
								{
									DowngradeLevelKeepStack();
								}
							}
							break;				
					}	
					
					m_CurTime 			= 0.0f;	
					// Resetting here makes each tick judge only the tacos from the second just
					// ended.
					m_ActivityStack 	= 0;
				}
			}
		}
	}


	//--------------------------< METODOS PRIVADOS >---------------	
	private void UpgradeComboToMax()
	{
		if (m_ComboLevel >= m_ComboMaxLevel)
		{
			return;
		}

		m_ETAFiestaUpgrade += Time.deltaTime;

		if (m_ETAFiestaUpgrade < m_WaitForUpgrade)
		{
			return;
		}

		m_ETAFiestaUpgrade = 0.0f;
		UpgradeLevel();
	}
	//--------------------	
	public bool NoActivity()
	{
		return (m_ActivityStack == 0);
	}
	//--------------------
	private void UpgradeLevel()
	{		
		m_ComboLevel ++;
		m_ComboLevel = Mathf.Min(m_ComboLevel, m_ComboMaxLevel);
					
		m_VisualCombo.UpdateCombo(m_ComboLevel);

		// Only the step into level 1 switches background and music; the downgrade methods reverse
		// this at level 0.
		if (m_ComboLevel == 1)
		{
			TacoManager.Instance.m_BGController.TrySetTransition(false);
			AudioManager.Instance.PlayMusicWithFade(AudioManager.MusicID.MainThemeActivity, true, true, false);
		}

		m_ComboParticles.Play(true);

		TryToDisplayCombo();
	}
	//--------------------
	private void DowngradeLevelKeepStack()
	{			
		m_ComboLevel --;

		m_ComboLevel = Mathf.Max(0, m_ComboLevel);
						
		m_VisualCombo.UpdateCombo(m_ComboLevel);

		if (m_ComboLevel == 0) 
		{
			TacoManager.Instance.m_BGController.TrySetTransition(true);
			AudioManager.Instance.PlayMusicWithFade(AudioManager.MusicID.MainThemeFlutes, true, true, false);
		}

		TryToDisplayCombo();
	}
		
	//--------------------
	private void DowngradeLevel()
	{			
		m_ComboLevel --;

		m_ComboLevel = Mathf.Max(0, m_ComboLevel);

		// The level is lowered first, so the stack comes from the new level's entry.
		m_CurStack = GetDowngradeStackValue(m_ComboLevel);
		
		
		m_VisualCombo.UpdateCombo(m_ComboLevel);
				
		if (m_ComboLevel == 0) 
		{
			TacoManager.Instance.m_BGController.TrySetTransition(true);
			AudioManager.Instance.PlayMusicWithFade(AudioManager.MusicID.MainThemeFlutes, true, true, false);
		}

		TryToDisplayCombo();
	}

	//--------------------------< METODOS PUBLICOS >---------------	

	public int GetCurCombo()
	{
		// A running fiesta combo overrides the level; both show one higher, so level 1 reads as
		// x2.
		if (FiestaManager.Instance.GetCurCombo() > 0)
		{
			return (FiestaManager.Instance.GetCurCombo()+ 1);
		}

		return (m_ComboLevel + 1);
	}

}

using System;
using UnityEngine;

public class ManagerFX : TacoBase
{
	private static ManagerFX _instance;
	public static ManagerFX Instance { get { return _instance; } }

	//the in-scene effects that place themselves on a restaurant
	public PurchaseFX		m_PurchaseFX;
	public LevelUpFX		m_LevelUpFX;
	public LevelDownFX		m_LevelDownFX;
	public WakeUpFX			m_WakeUpFX;
	public GourmetFX		m_GourmetFX;
	public RainingTacosFX	m_RainingTacosFX;

	//screen effects without a class of their own, one per SpecialFX
	public ParticleSystem[]	m_ParticleFX = new ParticleSystem[Enum.GetValues(typeof(SpecialFX)).Length];

	void Awake()
	{
		_instance = this;
	}

	public void PlayFX(SpecialFX _fx, int _id)
	{
		switch (_fx)
		{
			case SpecialFX.BUY_RESTAURANT:			m_PurchaseFX.DisplayAt(_id);		break;
			case SpecialFX.LEVELUP_RESTAURANT:		m_LevelUpFX.DisplayAt(_id);			break;
			case SpecialFX.LEVELUP_UI_RESTAURANT:	m_LevelUpFX.PlayUI();				break;
			case SpecialFX.LEVELDOWN_RESTAURANT:	m_LevelDownFX.DisplayAt(_id);		break;
			case SpecialFX.WAKEUP_RESTAURANT:		m_WakeUpFX.DisplayAt(_id);			break;
			case SpecialFX.GOURMET:					m_GourmetFX.DisplayAt(_id);			break;
			case SpecialFX.RAINING_TACOS:			m_RainingTacosFX.DisplayAt(_id);	break;
			default:								m_ParticleFX[(int)_fx].Play();		break;
		}
	}

	//white flash that fades away (prestige unlock)
	public void DoFadeToWhite()
	{
		LoadingManager.Instance.HideWhiteFade(true);
	}
}

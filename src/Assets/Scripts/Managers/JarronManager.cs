using UnityEngine;
using UnityEngine.UI;

// The three "Mucha Suerte" jars: the player picks one, and the picked jar reveals the event that was drawn
public class JarronManager : TacoBase
{
	private static JarronManager _instance;
	public static JarronManager Instance { get { return _instance; } }

	public Image[] m_Jarrones = new Image[3];
	public Image[] m_Icons = new Image[3];
	public Animator[] m_JarronAnims = new Animator[3];

	Sprite[] m_Sprites = new Sprite[3];
	int m_PickedIdx = -1;
	bool m_Ready;

	void Awake()
	{
		_instance = this;
	}

	// [0] is the drawn event, [1] and [2] are decoys
	public void AssignSprites(Sprite _s0, Sprite _s1, Sprite _s2)
	{
		m_Sprites[0] = _s0;
		m_Sprites[1] = _s1;
		m_Sprites[2] = _s2;
	}

	public void ResetValues()
	{
		m_PickedIdx = -1;
		m_Ready = true;
		for (int i = 0; i < m_Jarrones.Length; i++)
		{
			m_Jarrones[i].enabled = true;
			m_Icons[i].enabled = false;
			m_JarronAnims[i].Play("Jarron_Idle");
		}
	}

	// Player taps a jar (button handler)
	public void JarronClick(int _idx)
	{
		if (!m_Ready)
			return;
		m_PickedIdx = _idx;
		EventManager.Instance.TacoCompleted();
	}

	// Rotates the sprites so that the picked jar holds the drawn event; true once a valid pick breaks its jar
	public bool CalculateRotations()
	{
		if (!m_Ready || m_PickedIdx < 0)
			return false;
		m_Ready = false;
		for (int i = 0; i < m_Icons.Length; i++)
		{
			m_Icons[i].sprite = m_Sprites[(i - m_PickedIdx + 3) % 3];
			m_Icons[i].enabled = true;
		}
		m_JarronAnims[m_PickedIdx].Play("Jarron_Break");
		return true;
	}

	public void Clear()
	{
		m_Ready = false;
		m_PickedIdx = -1;
		for (int i = 0; i < m_Jarrones.Length; i++)
		{
			m_Jarrones[i].enabled = false;
			m_Icons[i].enabled = false;
			m_Icons[i].sprite = null;
		}
	}
}

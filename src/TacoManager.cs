using UnityEngine;

public class TacoManager : TacoBase
{
	private static TacoManager _instance;
	public static TacoManager Instance { get { return _instance; } }

	public BackgroundController			m_BGController;
	public TortillaVisualController		m_Tortilla;

	//small pieces that fly off the finished taco: one texture per tortilla texture of m_Tortilla
	public Material						m_SmallPiecesMat;
	public Texture[]					m_SmallPiecesTextures;

	//taps needed for one taco at taco-tap tier 1..3 (tier 4 is the auto tapper)
	public int[]						m_TapsPerTaco = new int[] { 3, 2, 1 };
	private int							m_Taps;

	void Awake()
	{
		_instance = this;
	}

	public double GetSlideBaseProduction()
	{
		return CarneManager.Instance.GetSwipeProduction();
	}

	//tier of the taco tap: bought (TacoTapActive) or given by the Taco Tapper event (AlteredInput, one tier up); 0 = swipe only
	private int GetTapTier()
	{
		if (GameData.Instance.AlteredInput) { return GameData.Instance.TacoTapStatus + 1; }
		if (GameData.Instance.TacoTapActive) { return GameData.Instance.TacoTapStatus; }
		return 0;
	}

	public void TacoTapped()
	{
		int _tier = GetTapTier();
		if (_tier < 1 || _tier > m_TapsPerTaco.Length) { return; }
		m_Taps++;
		if (m_Taps >= m_TapsPerTaco[_tier - 1])
		{
			m_Taps = 0;
			TacoCompleted(true);
		}
	}

	public void TacoCompleted(bool _byUser)
	{
		double _tacos = GetSlideBaseProduction() * ComboManager.Instance.GetCurCombo();
		if (EventManager.Instance.IsOnEclipse()) { _tacos *= 0.5; }
		GameData.Instance.AddSlideTacos((float)_tacos, !_byUser);
		if (_byUser)
		{
			GameData.Instance.m_UserDrags++;
		}
		ComboManager.Instance.TacoCompleted();
		m_Tortilla.SetTextures();
	}

	public void UpdateSmallPieces(int _tex)
	{
		m_SmallPiecesMat.SetTexture("_MainTex", m_SmallPiecesTextures[_tex]);
	}

	//a newly bought carne joins the meats the tortilla shows
	public void UseANewMeat(int _carneIdx)
	{
		m_Tortilla.m_ToTexIndex = Mathf.Min(_carneIdx + 1, m_Tortilla.m_Textures.Length);
		m_Tortilla.SetAfterTexture();
	}
}

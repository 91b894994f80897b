/*
 * Plays a four-scene intro in which each running scene advances its own clock in Update, starts
 * the next scene when that clock reaches a threshold and stops itself after its duration. The
 * chain starts with PlayScene01, and Awake hides everything first. Scene 3 picks the taco texture
 * and two-digit counter sprites from m_ResetCount. Scene 4 moves the background sprites to a fixed
 * sorting order after a delay. It then fades the taco material and the symbol sprites, and finally
 * restores the base texture.
 */
using UnityEngine;

public class IntroAnimManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read through Instance, so the last instance to run Awake is the one
	/// returned.
	/// </summary>
	static IntroAnimManager _instance;
	public Color m_StarsColor;
	public SpriteRenderer m_IntroSpaceSprite;
	//El personaje del Intro
	public Animator m_IntroAstronautAnim;
	public SpriteRenderer m_IntroAstronautSprite;
	//El contenedor del personaje Intro
	public Animator m_IntroNaveAnim;
	public SpriteRenderer m_IntroNaveSprite;
	//Objeto que se mueve por la pantalla
	public Animator m_Scene01ShootingStarAnim;
	public ParticleSystem m_Scene01ShootingStarParticles;
	//estrellas de fondo
	public ParticleSystem m_Scene01ParentStar;
	public ParticleSystem[] m_Scene01Stars;
	private bool m_Scene01Active;
	/// <summary>
	/// Seconds since PlayScene01 was called, advanced only while scene 1 is active. m_Scene02Start
	/// is compared against this clock.
	/// </summary>
	private float m_Scene01ETA;
	public float m_Scene01Duration;
	/// <summary>
	/// Measured on scene 1's clock, just as m_Scene03Start is on scene 2's and m_Scene04Start on
	/// scene 3's.
	/// </summary>
	public float m_Scene02Start;
    private Color m_CurrentStarsScene01Color;

	//Montaña de tacos
	public Animator m_IntroTacoStatueAnim;
	public SpriteRenderer m_IntroTacoStatueSprite;
	//Capa superior de la estatua de tacos
	public Animator m_IntroTacoStatueSkyAnim;
	public SpriteRenderer m_IntroTacoStatueSkySprite;
	public SpriteRenderer m_IntroTacoStatueStarMaskSprite;
	//Capa inferior de la estatua de tacos
	public Animator m_IntroTacoStatueSkySolidAnim;
	public SpriteRenderer m_IntroTacoSkySolidSprite;
	//Objeto que se mueve por la pantalla
	public Animator m_Scene02ShootingStarAnim;
	public ParticleSystem m_Scene02ShootingStarParticles;
	//estrellas de fondo
	public ParticleSystem m_Scene02ParentStar;
	public ParticleSystem[] m_Scene02Stars;
	private bool m_Scene02Active;
	private float m_Scene02ETA;
	public float m_Scene02Duration;
	public float m_Scene03Start;
    private Color m_CurrentStarsScene02Color;

	//Ciudad de los tacos
	public Animator m_IntroCityAnim;
	public SpriteRenderer m_IntroCitySprite;
	//Cielo de la ciudad de los tacos
	public Animator m_IntroCitySkyAnim;
	public SpriteRenderer m_IntroCitySkySprite;
	//Base del cielo
	public Animator m_IntroCitySkyBotAnim;
	public SpriteRenderer m_IntroCitySkyBotSprite;
	//Tortilla
	public Animator m_IntroCityTortillaAnim;
	public SpriteRenderer m_IntroCityTortillaSprite;
	//Tintado
	public Animator m_IntroTintAnim;
	public MeshRenderer m_IntroTintMesh;
	//Particulas
	public ParticleSystem m_CityTortillaParticles;
	public ParticleSystem m_Scene03ParentStar;
	public ParticleSystem[] m_Scene03Stars;
	private bool m_Scene03Active;
	private float m_Scene03ETA;
	public float m_Scene03Duration;
	public float m_Scene04Start;
    private Color m_CurrentStarsScene03Color;

	//Laberinto
	public Animator m_IntroBGTopAnim;
	public SpriteRenderer m_IntroBGTopSprite;
	public Animator m_IntroBGMidAnim;
	public SpriteRenderer m_IntroBGMidSprite;
	public Animator m_IntroBGBotAnim;
	public SpriteRenderer m_IntroBGBotSprite;
	public ParticleSystem m_Scene04ParentStar;
	public ParticleSystem[] m_Scene04Stars;
	private bool m_Scene04Active;
	/// <summary>
	/// Becomes true once the scene 4 backgrounds have been moved to m_StaticOrderInLayer, so the
	/// reorder happens only once per play.
	/// </summary>
	private bool m_Unsorted;
	private float m_Scene04ETA;
	/// <summary>
	/// This value, m_TimeToStartFade and m_FadeDuration are all seconds on scene 4's clock.
	/// </summary>
	public float m_TimeForSorting;
	public float m_TimeToStartFade;
	public float m_FadeDuration;
    private Color m_CurrentStarsScene04Color;

	//Taco
	public Sprite[] m_ResetSymbols;
	public Material m_TacoMat;
	public Texture m_TacoBase;
	public Texture m_TacoReset;
	public SpriteRenderer m_TacoSymbolLeft1;
	public SpriteRenderer m_TacoSymbolRight1;
	public SpriteRenderer m_TacoSymbolCenter1;
	public SpriteRenderer m_TacoSymbolLeft2;
	public SpriteRenderer m_TacoSymbolRight2;
	public SpriteRenderer m_TacoSymbolCenter2;
	/// <summary>
	/// Fade progress from 0 to 1 during the scene 4 fade window.
	/// </summary>
	private float m_Lerp;
	private int m_StaticOrderInLayer = -3;
	private Color m_CurrentSpriteColor;


	/// <summary>
	/// Read only by PlayScene03 to choose the texture and the digit sprites.
	/// </summary>
	public int m_ResetCount;
	
	public static IntroAnimManager Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Stopping every scene here leaves all sprites, animators and star particles hidden until
	/// PlayScene01 is called.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		StopAll();
	}

	public void StopAll()
	{
		StopScene01();
		StopScene02();
		StopScene03();
        StopScene04();
	}

	/// <summary>
	/// Each Stop method halts and disables its animators, hides its renderers, stops its particle
	/// systems including children and clears its active flag so Update skips it.
	/// </summary>
	public void StopScene01()
	{
		m_IntroNaveAnim.StopPlayback();
		m_IntroAstronautAnim.StopPlayback();
		m_Scene01ShootingStarAnim.StopPlayback();
		m_IntroNaveAnim.enabled = false;
		m_IntroAstronautAnim.enabled = false;
		m_Scene01ShootingStarAnim.enabled = false;
		m_IntroNaveSprite.enabled = false;
		m_IntroSpaceSprite.enabled = false;
		m_IntroAstronautSprite.enabled = false;
		m_Scene01ShootingStarParticles.Stop(true);
		m_Scene01ParentStar.Stop(true);
        m_CurrentStarsScene01Color = m_StarsColor;
        m_CurrentStarsScene01Color.a = 0f;
        
		m_Scene01Active = false;
	}

	public void StopScene02()
	{
		m_IntroTacoStatueAnim.StopPlayback();
		m_IntroTacoStatueSkyAnim.StopPlayback();
		m_Scene02ShootingStarAnim.StopPlayback();
		m_IntroTacoStatueSkySolidAnim.StopPlayback();
		m_IntroTacoStatueAnim.enabled = false;
		m_IntroTacoStatueSkyAnim.enabled = false;
		m_Scene02ShootingStarAnim.enabled = false;
		m_IntroTacoStatueSkySolidAnim.enabled = false;
		m_IntroTacoStatueSprite.enabled = false;
		m_IntroTacoSkySolidSprite.enabled = false;
		m_IntroTacoStatueSkySprite.enabled = false;
		m_Scene02ShootingStarParticles.Stop(true);
		m_Scene02ParentStar.Stop(true);
        m_CurrentStarsScene02Color = m_StarsColor;
        m_CurrentStarsScene02Color.a = 0f;
        
		m_Scene02Active = false;
	}

	public void StopScene03()
	{
		m_IntroCityAnim.StopPlayback();
		m_IntroCitySkyAnim.StopPlayback();
		m_IntroCityTortillaAnim.StopPlayback();
		m_IntroCitySkyBotAnim.StopPlayback();
		m_IntroTintAnim.enabled = false;
		m_IntroCityAnim.enabled = false;
		m_IntroCitySkyAnim.enabled = false;
		m_IntroCityTortillaAnim.enabled = false;
		m_IntroCitySkyBotAnim.enabled = false;
		m_IntroTintMesh.enabled = false;
		m_IntroCitySprite.enabled = false;
		m_IntroCitySkySprite.enabled = false;
		m_IntroCitySkyBotSprite.enabled = false;
		m_IntroCityTortillaSprite.enabled = false;
		m_Scene03ParentStar.Stop(true);
		m_CityTortillaParticles.Stop(true);
		// Clear removes particles that are already alive, so the tortilla particles vanish at once
		// instead of finishing their lifetimes.
		m_CityTortillaParticles.Clear(true);
        m_CurrentStarsScene03Color = m_StarsColor;
        m_CurrentStarsScene03Color.a = 0f;
        
		m_Scene03Active = false;
	}

	public void StopScene04()
	{
		m_IntroBGTopAnim.StopPlayback();
		m_IntroBGMidAnim.StopPlayback();
		m_IntroBGBotAnim.StopPlayback();
		m_IntroBGTopAnim.enabled = false;
		m_IntroBGMidAnim.enabled = false;
		m_IntroBGBotAnim.enabled = false;
		m_IntroBGTopSprite.enabled = false;
		m_IntroBGMidSprite.enabled = false;
		m_IntroBGBotSprite.enabled = false;
		m_Scene04ParentStar.Stop(true);
        m_CurrentStarsScene04Color = m_StarsColor;
        m_CurrentStarsScene04Color.a = 0f;
        
		m_Scene04Active = false;
		m_Unsorted = false;
		// Resets the symbol tint to opaque white so a later fade starts from full alpha.
		m_CurrentSpriteColor = Color.white;
	}

	/// <summary>
	/// Entry point of the whole intro. It restarts scene 1's clock at zero, and Update then drives
	/// the rest.
	/// </summary>
	public void PlayScene01()
	{
		m_IntroNaveAnim.enabled = true;
		m_IntroAstronautAnim.enabled = true;
		m_Scene01ShootingStarAnim.enabled = true;
		m_IntroNaveSprite.enabled = true;
		m_IntroSpaceSprite.enabled = true;
		m_IntroAstronautSprite.enabled = true;
		m_IntroNaveAnim.Play("Intro_Nave");
		m_IntroAstronautAnim.Play("Intro_Astronaut");
		m_Scene01ShootingStarAnim.Play("Intro_Scene01ShootingStar");
		m_Scene01ShootingStarParticles.Play(true);
        m_CurrentStarsScene01Color = m_StarsColor;

        // Each star child gets the star colour before the parent's Play(true) starts the parent
        // and its children.
        for (int i = 0; i < m_Scene01Stars.Length; i++)
            m_Scene01Stars[i].startColor = m_CurrentStarsScene01Color;
        
		m_Scene01ParentStar.Play(true);
		m_Scene01Active = true;
		m_Scene01ETA = 0f;
	}

	/// <summary>
	/// Normally called from UpdateScene01. Only the shooting-star animator is sent to a named state
	/// here.
	/// </summary>
	public void PlayScene02()
	{
		m_IntroTacoStatueAnim.enabled = true;
		m_IntroTacoStatueSkyAnim.enabled = true;
		m_Scene02ShootingStarAnim.enabled = true;
		m_IntroTacoStatueSkySolidAnim.enabled = true;
		m_IntroTacoStatueSprite.enabled = true;
		m_IntroTacoSkySolidSprite.enabled = true;
		m_IntroTacoStatueSkySprite.enabled = true;
		m_Scene02ShootingStarAnim.Play("Intro_Scene02ShootingStar");
		m_Scene02ShootingStarParticles.Play(true);
        m_CurrentStarsScene02Color = m_StarsColor;

        for (int i = 0; i < m_Scene02Stars.Length; i++)
            m_Scene02Stars[i].startColor = m_CurrentStarsScene02Color;

		m_Scene02ParentStar.Play(true);
		m_Scene02Active = true;
		m_Scene02ETA = 0f;
	}

	public void PlayScene03()
	{
        // With m_ResetCount 0 the base texture is used and every symbol is hidden. From 1 to 99
        // the reset texture and the two-digit pairs are shown. From 100 up the reset texture and
        // the centre pair are shown.
        bool has_reset = (m_ResetCount > 0);
        bool can_count_to_99 = (m_ResetCount < 100);
        
        if (has_reset)
            m_TacoMat.SetTexture("_MainTex", m_TacoReset);
        else
            m_TacoMat.SetTexture("_MainTex", m_TacoBase);

        // The left and right pairs show only for 1 to 99. The centre pair shows whenever the count
        // is 100 or more.
        m_TacoSymbolLeft1.enabled = (has_reset && can_count_to_99);
        m_TacoSymbolLeft2.enabled = (has_reset && can_count_to_99);
        m_TacoSymbolRight1.enabled = (has_reset && can_count_to_99);
        m_TacoSymbolRight2.enabled = (has_reset && can_count_to_99);
        m_TacoSymbolCenter1.enabled = !can_count_to_99;
        m_TacoSymbolCenter2.enabled = !can_count_to_99;

        // Each digit indexes m_ResetSymbols, so it needs entries 0 to 9. With 37, the left pair
        // shows entry 3 and the right pair entry 7.
        if (can_count_to_99)
        {
            m_TacoSymbolLeft1.sprite = m_ResetSymbols[m_ResetCount/10];
            m_TacoSymbolLeft2.sprite = m_ResetSymbols[m_ResetCount/10];
            m_TacoSymbolRight1.sprite = m_ResetSymbols[m_ResetCount%10];
            m_TacoSymbolRight2.sprite = m_ResetSymbols[m_ResetCount%10];
        }

		// Keeps the symbols opaque until the scene 4 fade lowers their alpha.
		m_CurrentSpriteColor = Color.white;
		m_IntroTintAnim.enabled = true;
		m_IntroCityAnim.enabled = true;
		m_IntroCitySkyAnim.enabled = true;
		m_IntroCityTortillaAnim.enabled = true;
		m_IntroCitySkyBotAnim.enabled = true;
		m_IntroTintAnim.Play("Intro_Tint");
		m_IntroCityAnim.Play("Intro_Scene03");
		m_IntroCityTortillaAnim.Play("Intro_CityTortilla");
		m_IntroTintMesh.enabled = true;
		m_IntroCitySprite.enabled = true;
		m_IntroCitySkySprite.enabled = true;
		m_IntroCitySkyBotSprite.enabled = true;
		m_IntroCityTortillaSprite.enabled = true;
		m_CityTortillaParticles.Play();
        
        m_CurrentStarsScene03Color = m_StarsColor;

         for (int i = 0; i < m_Scene03Stars.Length; i++)
            m_Scene03Stars[i].startColor = m_CurrentStarsScene03Color;
		
		m_Scene03ParentStar.Play(true);
		m_CityTortillaParticles.Play(true);
		m_Scene03Active = true;
		m_Scene03ETA = 0f;
	}

	/// <summary>
	/// Normally called from UpdateScene03. Clearing m_Unsorted lets the background reorder happen
	/// again on this play.
	/// </summary>
	public void PlayScene04()
	{
		m_IntroBGTopAnim.enabled = true;
		m_IntroBGMidAnim.enabled = true;
		m_IntroBGBotAnim.enabled = true;
		m_IntroBGTopAnim.Play("Intro_Scene04");
		m_IntroBGTopSprite.enabled = true;
		m_IntroBGMidSprite.enabled = true;
		m_IntroBGBotSprite.enabled = true;
        
        m_CurrentStarsScene04Color = m_StarsColor;
        m_CurrentStarsScene04Color.a = 0f;

        for (int i = 0; i < m_Scene03Stars.Length; i++)
            m_Scene03Stars[i].startColor = m_CurrentStarsScene03Color;

		m_Scene04ParentStar.Play(true);
		m_Scene04Active = true;
		m_Scene04ETA = 0f;
		m_Unsorted = false;
	}

	/// <summary>
	/// Both checks run in the same frame. If m_Scene02Start is greater than m_Scene01Duration,
	/// scene 1 stops before the start check ever passes, and scene 2 never starts.
	/// </summary>
	private void UpdateScene01()
	{
		m_Scene01ETA += Time.deltaTime;
		// The active check stops scene 2 from being restarted, with its clock reset to zero, on
		// every frame that scene 1 keeps running.
		if (m_Scene01ETA >= m_Scene02Start && !m_Scene02Active)
		{
			PlayScene02();
		}
		if (m_Scene01ETA >= m_Scene01Duration)
		{
			StopScene01();
		}
	}

	private void UpdateScene02()
	{
		m_Scene02ETA += Time.deltaTime;
		if (m_Scene02ETA >= m_Scene03Start && !m_Scene03Active)
		{
			PlayScene03();
		}
		if (m_Scene02ETA >= m_Scene02Duration)
		{
			StopScene02();
		}
	}

	private void UpdateScene03()
	{
		m_Scene03ETA += Time.deltaTime;
		if (m_Scene03ETA >= m_Scene04Start && !m_Scene04Active)
		{
			PlayScene04();
		}
		if (m_Scene03ETA >= m_Scene03Duration)
		{
			StopScene03();
		}
	}

	private void UpdateScene04()
	{
		m_Scene04ETA += Time.deltaTime;
		// Moves all three backgrounds to the same fixed sorting order, once, when the sorting time
		// is reached.
		if (m_Scene04ETA >= m_TimeForSorting && !m_Unsorted)
		{
			m_IntroBGTopSprite.sortingOrder = m_StaticOrderInLayer;
			m_IntroBGMidSprite.sortingOrder = m_StaticOrderInLayer;
			m_IntroBGBotSprite.sortingOrder = m_StaticOrderInLayer;
			m_Unsorted = true;
		}

		// The window is half-open. With m_TimeToStartFade 2, m_FadeDuration 1.5 and a clock of
		// 2.75, m_Lerp is 0.5 and the symbols' alpha is 0.5. With m_FadeDuration 0 the window is
		// empty, so the division never runs.
		if (m_Scene04ETA >= m_TimeToStartFade && m_Scene04ETA < (m_TimeToStartFade+m_FadeDuration))
		{
			m_Lerp = (m_Scene04ETA - m_TimeToStartFade) / m_FadeDuration;
			m_CurrentSpriteColor.a = 1f - m_Lerp;
			m_TacoMat.SetFloat("_Fade",m_Lerp);
			m_TacoSymbolLeft1.color = m_CurrentSpriteColor;
			m_TacoSymbolLeft2.color = m_CurrentSpriteColor;
			m_TacoSymbolRight1.color = m_CurrentSpriteColor;
			m_TacoSymbolRight2.color = m_CurrentSpriteColor;
			m_TacoSymbolCenter1.color = m_CurrentSpriteColor;
			m_TacoSymbolCenter2.color = m_CurrentSpriteColor;
		}
		// Runs after the fade even if a frame skipped the window. It hides the symbols and ends
		// scene 4 updates, while the background sprites stay enabled because StopScene04 is not
		// called.
		if(m_Scene04ETA >= (m_TimeToStartFade+m_FadeDuration))
		{
			m_TacoMat.SetTexture("_MainTex",m_TacoBase);
			m_TacoMat.SetTexture("_ToTex",m_TacoBase);
			m_TacoMat.SetFloat("_Fade",0f);
			m_TacoSymbolLeft1.enabled = false;
			m_TacoSymbolLeft2.enabled = false;
			m_TacoSymbolRight1.enabled = false;
			m_TacoSymbolRight2.enabled = false;
			m_TacoSymbolCenter1.enabled = false;
			m_TacoSymbolCenter2.enabled = false;

			m_Scene04Active = false;
		}
	}

	 /// <summary>
	 /// Scenes are updated in order, so a scene started by an earlier one in this frame is also
	 /// advanced in the same frame.
	 /// </summary>
	 private void Update()
	 {
		if(m_Scene01Active)
		{
			UpdateScene01();
		}
		if(m_Scene02Active)
		{
			UpdateScene02();
		}
		if(m_Scene03Active)
		{
			UpdateScene03();
		}
		if(m_Scene04Active)
		{
			UpdateScene04();
		}
	 }
}

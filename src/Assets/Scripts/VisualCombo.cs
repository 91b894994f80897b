/*
 * Drives the combo visuals from a level passed to UpdateCombo. Level 1 starts the animator and the
 * background particles, while levels 2 and 3 cross-fade the sprite groups. UpdateCombo only
 * records the intro and outro group indices and resets the fade. Update then raises the intro
 * group's alpha and lowers the outro group's alpha at m_TransitionSpeed per second until the fade
 * ends. The rays pivot spins whenever the third group is the intro.
 */
using UnityEngine;

public class VisualCombo : MonoBehaviour
{
	public Animator m_Anim;
	public Transform m_RaysPivot;
	public SpriteRenderer[] m_Combo1Sprites;
	public SpriteRenderer[] m_Combo2Sprites;
	public SpriteRenderer[] m_Combo3Sprites;

	float m_AlphaVal;
	/// <summary>
	/// Holds the previous level minus one, and -1 means no combo has been shown yet.
	/// </summary>
	int m_LastID = -1;
	int m_IntroID;
	int m_OutroID;

	float m_TransitionSpeed = 2.0f;
	Color m_ColorOutro = Color.white;
	Color m_ColorIntro = Color.white;
	bool m_Transitioning = false;

	float m_RaysSpeed = 15.0f;

	// Use this for initialization
	void Start()
	{
		m_Anim.speed = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		if( m_Transitioning )
		{
			// At speed 2 the cross-fade takes half a second, and alpha may pass 1 on the last
			// frame before the flag clears.
			m_AlphaVal += Time.deltaTime * m_TransitionSpeed;

			// Set colors
			m_ColorIntro.a = m_AlphaVal;
			m_ColorOutro.a = 1.0f - m_AlphaVal;

			switch(m_IntroID)
			{
				case 0:
					for( int i = 0; i < m_Combo1Sprites.Length; i++ )
					{
						m_Combo1Sprites[i].color = m_ColorIntro;
					}
					BackgroundParticlesController.Instance.m_Shower_Interpolation = 0.6f;
					break;
				case 1:
					for (int i = 0; i < m_Combo2Sprites.Length; i++)
					{
						m_Combo2Sprites[i].color = m_ColorIntro;
					}
					BackgroundParticlesController.Instance.m_Shower_Interpolation = 0.8f;
					break;
				case 2:
					for (int i = 0; i < m_Combo3Sprites.Length; i++)
					{
						m_Combo3Sprites[i].color = m_ColorIntro;
					}
					BackgroundParticlesController.Instance.m_Shower_Interpolation = 1.0f;
					break;
			}

			switch (m_OutroID)
			{
				 case 0:
					for( int i = 0; i < m_Combo1Sprites.Length; i++ )
					{
						m_Combo1Sprites[i].color = m_ColorOutro;
					}
					break;
				case 1:
					for (int i = 0; i < m_Combo2Sprites.Length; i++)
					{
						m_Combo2Sprites[i].color = m_ColorOutro;
					}
					break;
				case 2:
					for (int i = 0; i < m_Combo3Sprites.Length; i++)
					{
						m_Combo3Sprites[i].color = m_ColorOutro;
					}
					break;
			}

			if (m_AlphaVal >= 1.0f)
			{
				m_Transitioning = false;
			}
		}

		if( m_IntroID == 2 )
		{
			m_RaysPivot.Rotate(Vector3.forward * Time.deltaTime * m_RaysSpeed );
		}
	}

	public void UpdateCombo( int _lvl )
	{
		// Levels are shifted down by one, so level 1 maps to sprite group 0 and level 0 becomes
		// -1, the idle case.
		_lvl--;

		switch( _lvl )
		{
			case -1:
				if( m_LastID == 0 ) // From normal to nothing (Normal == 0)
				{
					m_Anim.speed = 0.0f;
					BackgroundParticlesController.Instance.m_Confetti_Interpolation = 0.0f;
				}
				break;
			case 0:
				if( m_LastID == -1 ) // From nothing to normal
				{
					m_Anim.speed = 1.0f;
					BackgroundParticlesController.Instance.m_Shower_Interpolation = 0.4f;
					BackgroundParticlesController.Instance.m_Confetti_Interpolation = GameData.Instance.GetTacoProgress();
				}

				if( m_LastID == 1 ) // From big combo 1 to normal
				{
					m_IntroID = 0;
					m_OutroID = 1;
					m_AlphaVal = 0.0f;
					m_Transitioning = true;
				}
				break;
			case 1:
			case 2:
				m_IntroID = _lvl;
				// The outro is whatever group was last shown. When jumping from no combo straight
				// to a big one, it is -1, which matches no case in Update, so nothing fades out.
				m_OutroID = m_LastID;
				m_AlphaVal = 0.0f;
				m_Transitioning = true;
				
				break;
		}

		m_LastID = _lvl;
	}
}

/*
 * Drives seven background particle systems from three intensity values between 0 and 1. Each
 * frame, Update maps the shower, confetti and fiesta values to emission rates by scaling each
 * group's maximum, and switches a group off entirely below its cutoff. The fiesta group also
 * follows three active flags. TurnOnFiesta sets those flags so only one fiesta system emits, and
 * TurnOffFiestas zeroes the fiesta intensity and all three flags.
 */
using UnityEngine;

public class BackgroundParticlesController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns whichever instance woke last.
    /// </summary>
    private static BackgroundParticlesController _instance;

    public ParticleSystem m_TacoShower1;
    public int m_TS1_MaxParticles;
    public ParticleSystem m_TacoShower2;
    public int m_TS2_MaxParticles;

    [Range(0.0f, 1.0f)]
    public float m_Shower_Interpolation;

    public ParticleSystem m_Confetti1;
    public ParticleSystem m_Confetti2;
    public int m_Confetti_MaxParticles;
    [Range(0.0f, 1.0f)]
    public float m_Confetti_Interpolation;


    public ParticleSystem m_Fiesta1;
    public ParticleSystem m_Fiesta2;
    public ParticleSystem m_Fiesta3;
    public int m_Fiesta_MaxParticles;
    [Range(0.0f, 1.0f)]
    public float m_Fiesta_Interpolation;

    public bool m_Fiesta1Active;
    public bool m_Fiesta2Active;
    public bool m_Fiesta3Active;

    #region BACKUP VARS

    /// <summary>
    /// Hold the last computed emission rates; they are rewritten each frame that a group is above
    /// its cutoff.
    /// </summary>
    private float m_TS1_Emission;
    private float m_TS2_Emission;

    private float m_Confetti_Emission;
    private float m_Fiesta_Emission;

    #endregion

    public static BackgroundParticlesController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Emission starts off everywhere, and Update turns a group on in the first frame its value
        // passes the cutoff.
        m_TacoShower1.enableEmission = false;
        m_TacoShower2.enableEmission = false;
        m_Confetti1.enableEmission = false;
        m_Confetti2.enableEmission = false;
        m_Fiesta1.enableEmission = false;
        m_Fiesta2.enableEmission = false;
        m_Fiesta3.enableEmission = false;

        m_TS1_Emission = 0.0f;
        m_TS2_Emission = 0.0f;
        m_Confetti_Emission = 0.0f;
        m_Fiesta_Emission = 0.0f;
    }

    void Update()
    {
        ManageShower();
        ManageConfetti();
        ManageFiesta();


    }

    void ManageShower()
    {
        // Values below 0.05 switch both showers off instead of emitting at a tiny rate; at exactly
        // 0.05 with a maximum of 200, the rate is 10.
        if(m_Shower_Interpolation < 0.05f)
        {
            m_TacoShower1.enableEmission = false;
            m_TacoShower2.enableEmission = false;

            return;
        }

        m_TacoShower1.enableEmission = true;
        m_TacoShower2.enableEmission = true;

        // Mathf.Lerp clamps t to 0..1, so the rate never exceeds the maximum; e.g. 0.5 with a
        // maximum of 40 gives 20.
        m_TS1_Emission = Mathf.Lerp(0.0f, m_TS1_MaxParticles, m_Shower_Interpolation);
        m_TS2_Emission = Mathf.Lerp(0.0f, m_TS2_MaxParticles, m_Shower_Interpolation);

        m_TacoShower1.emissionRate = m_TS1_Emission;
        m_TacoShower2.emissionRate = m_TS2_Emission;
    }

    void ManageConfetti()
    {
        // Confetti turns off only at exactly 0, so any positive value emits, unlike the 0.05
        // cutoff used by the other groups.
        if(m_Confetti_Interpolation == 0.0f)
        {
            m_Confetti1.enableEmission = false;
            m_Confetti2.enableEmission = false;

            return;
        }

        m_Confetti1.enableEmission = true;
        m_Confetti2.enableEmission = true;

        m_Confetti_Emission = Mathf.Lerp(0.0f, m_Confetti_MaxParticles, m_Confetti_Interpolation);
        m_Confetti1.emissionRate = m_Confetti_Emission;
        m_Confetti2.emissionRate = m_Confetti_Emission;
    }

    void ManageFiesta()
    {
        if(m_Fiesta_Interpolation < 0.05f)
        {
            m_Fiesta1.enableEmission = false;
            m_Fiesta2.enableEmission = false;
            m_Fiesta3.enableEmission = false;

            return;
        }

        // Above the cutoff, each system emits only if its flag is set, and all three share one
        // rate.
        m_Fiesta1.enableEmission = m_Fiesta1Active;
        m_Fiesta2.enableEmission = m_Fiesta2Active;
        m_Fiesta3.enableEmission = m_Fiesta3Active;

        m_Fiesta_Emission = Mathf.Lerp(0.0f, m_Fiesta_MaxParticles, m_Fiesta_Interpolation);
        m_Fiesta1.emissionRate = m_Fiesta_Emission;
        m_Fiesta2.emissionRate = m_Fiesta_Emission;
        m_Fiesta3.emissionRate = m_Fiesta_Emission;
    }

    public void TurnOnFiesta(int _idx)
    {
        // An index outside 0 to 2 leaves the flags unchanged but still sets full intensity.
        switch(_idx)
        {
            case 0:
                {
                    m_Fiesta1Active = true;
                    m_Fiesta2Active = false;
                    m_Fiesta3Active = false;
                }
                break;
            case 1:
                {
                    m_Fiesta2Active = true;
                    m_Fiesta1Active = false;
                    m_Fiesta3Active = false;
                }
                break;
            case 2:
                {
                    m_Fiesta3Active = true;
                    m_Fiesta1Active = false;
                    m_Fiesta2Active = false;
                }
                break;
        }

        // Full intensity makes ManageFiesta emit at m_Fiesta_MaxParticles on the next Update.
        m_Fiesta_Interpolation = 1.0f;
    }

    public void TurnOffFiestas()
    {
        // Zero falls below the 0.05 cutoff, so the next Update disables all three fiesta systems.
        m_Fiesta_Interpolation = 0.0f;
        m_Fiesta1Active = false;
        m_Fiesta2Active = false;
        m_Fiesta3Active = false;
    }
}

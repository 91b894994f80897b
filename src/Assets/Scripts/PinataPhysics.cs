/*
 * Drives a UI piñata through a damped swing, tap hits that swap in damage sprites, and, on the
 * last hit, two halves that fly apart, fall, spin and fade before PinataManager is told it broke.
 * Start records the halves' rest positions and picks an order over three m_PinatasData entries.
 * Initialize must run before Update does anything; it resets the swing and, for regular piñatas,
 * takes the next entry in that order. The public ClickPinata restarts the swing and counts damage,
 * and Update runs either the swing or the break animation, never both.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinataPhysics : MonoBehaviour
{

    [SerializeField] private RectTransform	m_PinataRectT;
    [SerializeField] private RectTransform	m_RopeChain;
    [SerializeField] private float		    m_InitialPos;
    [SerializeField] private float		    m_GravityAccel;
    [SerializeField] private float		    m_targetPos;
    private float				            m_currentRotation;
    private float				            m_fallingSpd;
    private float				            m_rotateSpd;

    private Vector3					        rotation;
    private Vector2					        position;

    [SerializeField] private float		    m_MaxAngle;
    [SerializeField] private float		    m_decrementRate;
    private float				            m_curMaxAngle;

    [SerializeField] private float		    m_clickPush;

    //Right,Left
    [SerializeField] private RectTransform	m_PinataRectT_L;
    [SerializeField] private RectTransform	m_PinataRectT_R;
    [SerializeField] private Image		    m_PinataImg_Full;
    [SerializeField] private Image          m_RopeImg;
    [SerializeField] private Image		    m_PinataImg_PartL;
    [SerializeField] private Image		    m_PinataImg_PartR;
    private int                             m_PinataDataIndex;
    private int                             m_life;
    private int                             m_MaxLife;
    private bool                            breaking;
    private float                           m_horzSpd;
    private Vector3                         m_PinataLeft;
    private Vector3                         m_PinataRight;
    private Vector2                         m_InitialPartLeftPosition;
    private Vector2                         m_InitialPartRightPosition;
    private Vector2                         m_InitialRopePosition;
    private Color                           m_PinataColor;
    private Vector3                         m_RotationPinataLeft;
    private Vector3                         m_RotationPinataRight;
    private bool                            m_Started;

    public PinataData[]                     m_PinatasData;
    public PinataParticles                  m_PinatasParticles;

    int[] m_PinataOrder = new int[3];
    private int m_pinataOrderIdx;

    private bool m_IsSpecialPinata;

    //Start
    void Start ()
    {
        m_InitialPartLeftPosition = m_PinataRectT_L.anchoredPosition;
        m_InitialPartRightPosition = m_PinataRectT_R.anchoredPosition;
        m_InitialRopePosition = m_RopeChain.anchoredPosition;
        ShufflePinata();
        m_Started = false;
    }

    void ShufflePinata()
    {
        // Gives one of only three cyclic orders of 0, 1, 2, not a full shuffle; for example a roll
        // of 47 gives 2, 0, 1.
        int _roll = Random.Range(0, 100);
        m_PinataOrder[0] = _roll % 3;
        m_PinataOrder[1] = (_roll + 1) % 3;
        m_PinataOrder[2] = (_roll + 2) % 3;
    }

    public void Initialize(bool _specialPinata)
    {
        m_IsSpecialPinata = _specialPinata;
        m_curMaxAngle = m_MaxAngle;

        // Special piñatas start swinging from the positive bound, regular ones from the negative
        // bound.
        if (_specialPinata)
        {
            m_currentRotation = m_curMaxAngle;
        }
        else
        {
            m_currentRotation = -m_curMaxAngle;
        }

        rotation = Vector3.zero;
        m_rotateSpd = 0;
        m_fallingSpd = 0;
        m_horzSpd = 0;

        // A special piñata keeps m_PinataDataIndex from the last regular one, or 0 if none has
        // been set up yet.
        if(!_specialPinata)
        {
            m_PinataDataIndex = m_PinataOrder[m_pinataOrderIdx];
            ++m_pinataOrderIdx;

            if (m_pinataOrderIdx > 2)
            {
                m_pinataOrderIdx = 0;
                ShufflePinata();
            }
        }

        // Entry 0 of m_FullIDxs is the undamaged sprite; ChangeSprite later reads entries 1 to
        // m_LifePoints - 1, so the array needs m_LifePoints entries.
        m_PinataImg_Full.sprite = SpriteResources.Instance.m_PinataSprites[m_PinatasData[m_PinataDataIndex].m_FullIDxs[0]];
        m_PinataImg_PartL.sprite = SpriteResources.Instance.m_PinataSprites[m_PinatasData[m_PinataDataIndex].m_LeftIDx];
        m_PinataImg_PartR.sprite = SpriteResources.Instance.m_PinataSprites[m_PinatasData[m_PinataDataIndex].m_RightIDx];
        m_life = m_PinatasData[m_PinataDataIndex].m_LifePoints;
        m_MaxLife = m_life;
        m_PinataRectT_L.anchoredPosition = m_InitialPartLeftPosition;
        m_PinataRectT_R.anchoredPosition = m_InitialPartRightPosition;

        m_PinataColor = Color.white;
        m_PinataImg_PartL.color = m_PinataColor;
        m_PinataImg_PartR.color = m_PinataColor;
        m_RopeImg.enabled = true;

        m_PinataImg_Full.enabled = true;
        m_PinataImg_PartL.enabled = false;
        m_PinataImg_PartR.enabled = false;
        m_PinataLeft = Vector2.zero;
        m_PinataRight = Vector2.zero;

        breaking = false;
        m_Started = true;
    }

    //Update
    void Update()
    {

        if (m_Started == false)
            return;

        //Decrease angle
        if (m_curMaxAngle > 0 && !breaking)
        {
            // The swing stops updating once the amplitude has decayed to 0, and resumes when
            // ClickPinata restores it.
            Rotate();
            DecreaseAngle();
        }

        if (breaking)
        {
            BreakPinata();
        }

    }

    void Rotate()
    {
        // Acceleration always points back toward 0 degrees; the speed is added without deltaTime,
        // so it is in degrees per frame, and Mathf.Sign(0) is 1, so an upright piñata falls toward
        // negative angles.
        m_rotateSpd += m_GravityAccel * -1 * Mathf.Sign(m_currentRotation) * Time.deltaTime;
        m_currentRotation += m_rotateSpd;

        if (Mathf.Abs(m_currentRotation) > m_curMaxAngle)
        {
            // At the bound the angle is clamped and the speed is reversed at half strength, a
            // bounce that loses energy.
            m_currentRotation = m_curMaxAngle * Mathf.Sign(m_currentRotation);
            m_rotateSpd *= -0.5f;
        }

        rotation.z = m_currentRotation;
        m_PinataRectT.eulerAngles = rotation;
    }

    void DecreaseAngle()
    {
        // Linear decay; for example m_MaxAngle 30 and m_decrementRate 10 stop the swing after 3
        // seconds without clicks.
        m_curMaxAngle -= m_decrementRate * Time.deltaTime;

        if (m_curMaxAngle <= 0)
        {
            m_curMaxAngle = 0;
        }
    }


    bool m_HitDir = false;

    public bool ClickPinata()
    {
        // Flipping the sign pushes the piñata the other way on each tap.
        m_HitDir = !m_HitDir;

        m_curMaxAngle = m_MaxAngle;

        m_rotateSpd = m_clickPush * (m_HitDir == true ? -1 : 1);

        AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PinataHit0);

        //Start animation when pinata is broken, return true
        m_life--;
        m_PinatasParticles.PlayParticles();
        ChangeSprite();
        // Returns true only on the tap that brings life to exactly 0.
        if (m_life == 0)
        {
            return true;
        }

        return false;
    }

    void ChangeSprite()
    {
        if (m_life > 0)
        {
            // Sprites follow hits taken; with m_LifePoints 4, the first hit shows entry 1 and the
            // third shows entry 3.
            m_PinataImg_Full.sprite = SpriteResources.Instance.m_PinataSprites[m_PinatasData[m_PinataDataIndex].m_FullIDxs[m_MaxLife - m_life]];
        }
        else
        {
            m_PinataImg_Full.enabled = false;
            m_PinataImg_PartL.enabled = true;
            m_PinataImg_PartR.enabled = true;
            breaking = true;
            m_RopeImg.enabled = false;
            AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.PinataBreak0);
            m_currentRotation = 0;
            m_fallingSpd = 0;
            // Fixed starting kicks: each half spins and moves sideways by 2 per frame at first.
            m_rotateSpd = 2;
            m_horzSpd = 2;
            m_RotationPinataRight = Vector3.zero;
            m_RotationPinataLeft = Vector3.zero;

            // World positions are captured here, so BreakPinata moves the halves in world units
            // from where the intact piñata hung.
            m_PinataLeft = m_PinataRectT_L.position;
            m_PinataRight = m_PinataRectT_R.position;

            m_PinatasParticles.StopTrail();
        }
    }

    void BreakPinata()
    {

        m_fallingSpd += m_GravityAccel * Time.deltaTime*2;
        // Horizontal speed starts at 2 and shrinks, so the halves spread apart, then drift back
        // inward once it turns negative; falling speed grows at twice the gravity rate and is
        // applied doubled.
        m_horzSpd -= m_GravityAccel * Time.deltaTime;
        m_PinataLeft.x -= m_horzSpd;
        m_PinataLeft.y -= m_fallingSpd * 2;
        m_PinataRight.x += m_horzSpd;
        m_PinataRight.y -= m_fallingSpd * 2;

        // Alpha starts at 1 from Initialize, so the break animation lasts about one second.
        m_PinataColor.a -= Time.deltaTime;

        m_rotateSpd -= m_GravityAccel * Time.deltaTime*0.05f;
        m_RotationPinataLeft.z += m_rotateSpd;
        m_RotationPinataRight.z -= m_rotateSpd;

        if (m_PinataColor.a <= 0)
        {
            m_PinataColor.a = 0;
            TerminateAnimation();
            return;
        }

        //Apply all
        m_PinataImg_PartL.color = m_PinataColor;
        m_PinataImg_PartR.color = m_PinataColor;
        m_PinataRectT_L.position = m_PinataLeft;
        m_PinataRectT_R.position = m_PinataRight;
        m_PinataRectT_L.eulerAngles = m_RotationPinataLeft;
        m_PinataRectT_R.eulerAngles = m_RotationPinataRight;

    }

    void TerminateAnimation()
    {
        m_PinataImg_PartL.enabled = false;
        m_PinataImg_PartR.enabled = false;
        m_curMaxAngle = 0;
        breaking = false;
        m_PinatasParticles.StopParticles();
        // Clearing m_Started stops Update until the next Initialize, before PinataManager is told
        // whether this was a special piñata.
        m_Started = false;
        PinataManager.Instance.PinataWasBroken(m_IsSpecialPinata);
    }

    [System.Serializable]
    public class PinataData
    {
        public int m_LifePoints;
        /// <summary>
        /// Indices into SpriteResources.Instance.m_PinataSprites, one per damage stage, starting
        /// with the undamaged sprite.
        /// </summary>
        public int[] m_FullIDxs;
        public int m_LeftIDx;
        public int m_RightIDx;
    }

}

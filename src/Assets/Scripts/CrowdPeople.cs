/*
 * Drives one animated crowd member on a UI canvas: a small random state machine switches between
 * walking, idling, eating, speaking, special and protest, and each state picks a sprite animation.
 * The spawner calls InitializePerson first, then SetIDs, SetLimits, SetPosition and
 * SetInitialSpeed; Update does nothing until initialization, and its state code also needs the
 * sprite set up by SetIDs. Every frame Update runs the current state's logic and then
 * PlayAnimation, which steps through frames and builds sprite keys from animID plus each frame's
 * number. Outside code can force speaking, special or protest through the public To* methods, and
 * fade relic figures in or out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrowdPeople : MonoBehaviour
{

    private enum PeopleState
    {
        IDLE,
        WALKING,
        EATING,
        MESSAGE,
        PROTEST,
        SPECIAL
    }

    /// <summary>
    /// Its Awake flag decides whether eating is one of the possible next states after walking,
    /// idling or a message.
    /// </summary>
    public CrowdInstantiator m_Controller;

    [SerializeField]
    private string animID;

    [SerializeField]
    private int personID;

    [SerializeField]
    private int modelID;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    private float speed;
    /// <summary>
    /// Range for maxSpeed, in anchored-position units added each frame, since Walking does not
    /// scale by deltaTime.
    /// </summary>
    private Vector2 minMaxSpeed;

    /// <summary>
    /// These three are exclusive upper bounds for integer Random.Range, which is why
    /// InitializePerson adds one to each.
    /// </summary>
    private int maxPersons;
    private int maxSpecials;
    private int maxModels;

    /// <summary>
    /// PROTEST has no case in Update's switch, so a protesting person only loops its animation
    /// until another public To* call changes the state.
    /// </summary>
    private PeopleState m_CurState;

    private bool lookRight;
    private bool blink;

    /// <summary>
    /// Seconds a walk or idle period lasts before a state change is rolled; drawn once per person
    /// and then reused.
    /// </summary>
    private float stateTime;

    //WALKING//
    private float ETA_Walk;

    //IDLE//
    private float ETA_Idle;
    /// <summary>
    /// Idle timers: each ETA_ value counts up by deltaTime and is compared with its interval, and
    /// the interval is subtracted rather than zeroed so leftover time carries over.
    /// </summary>
    private float idleTimeMin;
    private float ETA_Blink;
    private float blinkInterval;
    private float blinkIntervalMin;
    private float ETA_Turn;
    private float turnAroundTime;
    private float turnAroundMin;
    private float turnAroundMax;

    private Vector2 updatePos;
    /// <summary>
    /// x/y hold the negative and positive half-widths; minWidth is the inner band where walkers may
    /// turn back, maxWidth the outer edge where they always stop.
    /// </summary>
    private Vector2 maxWidth;
    private Vector2 minWidth;
    private CrowdPeopleAnimation.AnimationID anim;

    private RectTransform m_Rect;
    public Image spriteImage;

    private bool initialized;

    private bool living;
    private bool isSpecial;
    private bool isRelic;
    private bool relicFading;
    private bool relicAppearing;
    private Color relicFadeColor = Color.white;

    /// <summary>
    /// Index of the current frame in anim; Eating, Messaged and SpecialAnim read it to see whether
    /// the last frame has been reached.
    /// </summary>
    private int idx;
    private float ETA_Anim;

    /// <summary>
    /// animID prefixes with no protest animation; CAN_PROTEST compares against them exactly,
    /// including the trailing underscore.
    /// </summary>
    private string[] m_PeopleWithoutProtestAnim = {
        "P02_M01_",
        "P06_M01_",
        "P10_M01_",
        "P04_M02_",
        "P07_M02_",
        "P01_M03_",
        "P05_M03_",
        "P08_M03_",
        "P10_M03_",
    };

    /// <summary>
    /// Must run before anything else: it caches the RectTransform and Image that every other method
    /// uses, and only then does Update start acting.
    /// </summary>
    public void InitializePerson()
    {
        maxModels = 3;
        maxPersons = 10;
        maxSpecials = 14;

        // Bumped so Random.Range(1, n) in SetIDs covers the stated maximum: persons 1–10, specials
        // 1–14, models 1–3.
        maxPersons++;
        maxModels++;

        maxSpecials++;

        m_Rect = gameObject.GetComponent<RectTransform>();
        spriteImage = gameObject.GetComponent<Image>();

        blinkIntervalMin = 2.5f;

        turnAroundMin = 1.5f;
        turnAroundMax = 4.5f;

        minMaxSpeed.x = 0.15f;
        minMaxSpeed.y = 0.35f;

        // A roll of 6.2 means Walking or Idle reach a decision point every 6.2 seconds.
        stateTime = Random.Range(3f, 10.5f);

        initialized = true;
    }

    void Update()
    {
        // Update returns until InitializePerson has run and SetIDs has marked the person as
        // living; it also pauses all movement and animation while the taco display is shown.
        if (!initialized)
            return;
        if (!living)
            return;

        if (UIDisplayController.Instance.IsTacoDisplayed())
            return;

        // Runs ahead of the state logic so a fading relic keeps changing alpha whatever state it
        // is in.
        if (relicFading)
            DoRelicFade();

        switch (m_CurState)
        {
            case PeopleState.WALKING:
                Walking();
                break;
            case PeopleState.IDLE:
                Idle();
                break;
            case PeopleState.EATING:
                Eating();
                break;
            case PeopleState.MESSAGE:
                Messaged();
                break;
            case PeopleState.SPECIAL:
                SpecialAnim();
                break;
        }

        PlayAnimation();
    }

    /// <summary>
    /// Alpha moves by Time.deltaTime, so a full fade in or out takes about one second; it is
    /// clamped to 0–1 and the fade stops at the end.
    /// </summary>
    private void DoRelicFade()
    {
        if (relicAppearing)
        {
            relicFadeColor = spriteImage.color;
            relicFadeColor.a += Time.deltaTime;
            if (relicFadeColor.a >= 1f)
            {
                relicFadeColor.a = 1f;
                relicFading = false;
            }
            spriteImage.color = relicFadeColor;
        }
        else
        {
            relicFadeColor = spriteImage.color;
            relicFadeColor.a -= Time.deltaTime;
            if (relicFadeColor.a <= 0f)
            {
                relicFadeColor.a = 0f;
                relicFading = false;
            }
            spriteImage.color = relicFadeColor;
        }
    }

    /// <summary>
    /// Called after SetPosition; draws a speed, faces a random direction, then starts in either
    /// walking or idle with about even odds.
    /// </summary>
    public void SetInitialSpeed()
    {
        float rndSpeed = Random.Range(minMaxSpeed.x, minMaxSpeed.y);

        maxSpeed = rndSpeed;

        // Random.Range(0, 100) returns 0–99, so "> 50" passes for 49 values out of 100, a little
        // under half.
        if (Random.Range(0, 100) > 50)
        {
            SetSpeed(true);
        }
        else
        {
            SetSpeed(false);
        }

        if (Random.Range(0, 100) > 50)
        {
            m_CurState = PeopleState.WALKING;
            ETA_Walk = 0f;
            SetAnimation("Walk");
            // If the walker starts outside the inner band, it is turned to face back toward the
            // centre.
            if (updatePos.x < minWidth.x)
            {
                SetSpeed(true);
                return;
            }
            else if (updatePos.x > minWidth.y)
            {
                SetSpeed(false);
                return;
            }
        }
        else
        {
            m_CurState = PeopleState.IDLE;
            blinkInterval = Random.Range(blinkIntervalMin, blinkIntervalMin); 
            ETA_Idle = 0f;
            ETA_Blink = 0f;
            SetAnimation("Idle");
        }
    }

    /// <summary>
    /// Picks the next state after speaking: about half go walking, and the rest idle unless the
    /// controller is awake, in which case idling and eating are split evenly.
    /// </summary>
    public void SetStateAfterMessage()
    {
        if (Random.Range(0, 100) > 50)
            ToWalking();
        else
        {
            if (!m_Controller.Awake)
                ToIdle();
            else
            {
                if (Random.Range(0, 100) > 50)
                    ToIdle();
                else
                {
                    ToEating();
                }     
            }
        }
    }

    private void SetSpeed(bool dir)
    {
        // The sign of speed gives the walking direction; lookRight mirrors it so the sprite faces
        // the way it moves.
        speed = maxSpeed * (dir ? 1f : -1f);
        lookRight = dir;
        SetDir();
    }

    private void SetDir()
    {
        Vector3 newScale = m_Rect.localScale;       
        // Mirrors the sprite by flipping the sign of the x scale, using the shared crowd
        // multiplier as the size.
        newScale.x = lookRight ? CrowdManager.Instance.GetMultiplier : -CrowdManager.Instance.GetMultiplier;
        m_Rect.localScale = newScale;
    }

    /// <summary>
    /// Example: SetLimits(200, 300) lets walkers turn back beyond ±200 and forces them to stop
    /// beyond ±300.
    /// </summary>
    public void SetLimits(float min, float max)
    {
        minWidth = new Vector2(-min, min);
        maxWidth = new Vector2(-max, max);
    }

    public void SetPosition(float height)
    {
        Vector2 randomPos;
        // Places the person anywhere across the outer band, so SetLimits must come first, and
        // resets the scale to face right.
        randomPos.x = Random.Range(maxWidth.x, maxWidth.y);
        randomPos.y = height;

        m_Rect.anchoredPosition = randomPos;
        m_Rect.localScale = new Vector3(CrowdManager.Instance.GetMultiplier, CrowdManager.Instance.GetMultiplier, CrowdManager.Instance.GetMultiplier);
    }

    /// <summary>
    /// relicID of -1 means not a relic; any other value is used directly as personID instead of a
    /// random draw.
    /// </summary>
    public void SetIDs(bool special, bool isLiving, int relicID)
    {
        living = isLiving;
        spriteImage.enabled = living;
        personID = relicID != -1 ? 
            relicID :
            Random.Range(1, special ? maxSpecials : maxPersons);

        modelID = Random.Range(1, maxModels);

        // Builds the sprite key prefix, e.g. person 3 with model 2 gives "P03_M02_", special 7
        // gives "SP07_", and relic 4 with special set gives "RLC4_".
        if (!special)
            animID = "P" + (personID < 10 ? "0" : "") + personID.ToString() + "_M0" + modelID.ToString() + "_";
        else if (relicID != -1)
            animID = "RLC" + personID.ToString() + "_";
        else
            animID = "SP" + (personID < 10 ? "0" : "") + personID.ToString() + "_";

        isSpecial = special;
        isRelic = relicID != -1;
    }

    /// <summary>
    /// Moves by speed each frame, then every stateTime seconds rolls whether to stop; special
    /// people may play their special animation in place of eating.
    /// </summary>
    private void Walking()
    {
        ETA_Walk += Time.deltaTime;
        updatePos = m_Rect.anchoredPosition;
        updatePos.x += speed;
        m_Rect.anchoredPosition = updatePos;
        if (ETA_Walk > stateTime)
        {
            if (Random.Range(0, 100) > 50)
            {
                if (!m_Controller.Awake)
                    ToIdle();
                else
                {
                    if (Random.Range(0, 100) > 50)
                        ToIdle();
                    else
                    {
                        if (!isSpecial)
                            ToEating();
                        else
                        {
                            if (Random.value < 0.5f)
                                ToSpecial();
                            else
                                ToEating();
                        }
                    }
                }
                return;
            }
            else
                ETA_Walk -= stateTime;
        }

        //turn around
        if ((updatePos.x < minWidth.x && !lookRight) || (updatePos.x > minWidth.y && lookRight))
        {
            if (Random.Range(0, 200) < 2)
            {
                ToIdle();
                return;
            }
        }
     
        // Reaching the outer edge always stops the walker, which keeps people within maxWidth.
        if (updatePos.x < maxWidth.x || updatePos.x > maxWidth.y)
        {
            ToIdle();
        }
    }

    /// <summary>
    /// Counts blink, turn and state timers together; the person flips facing every turnAroundTime
    /// seconds, 1.5–4.5, and can start walking, eating or a special animation when stateTime runs
    /// out.
    /// </summary>
    private void Idle()
    {
        ETA_Idle += Time.deltaTime;
        ETA_Blink += Time.deltaTime;
        ETA_Turn += Time.deltaTime;

        //blink
        if (ETA_Blink > blinkInterval)
        {
            // Blink is a one-shot; PlayAnimation returns to Idle when it wraps.
            SetAnimation("Blink");
            ETA_Blink -= blinkInterval;
            blinkInterval = Random.Range(blinkIntervalMin, blinkIntervalMin);
        }

        if (ETA_Turn > turnAroundTime)
        {
            lookRight = !lookRight;
            ETA_Turn -= turnAroundTime;
            turnAroundTime = Random.Range(turnAroundMin, turnAroundMax);
            SetDir();
        }

        if (ETA_Idle > stateTime)
        {
            if (Random.Range(0, 100) > 50)
            {
                if (!m_Controller.Awake)
                    ToWalking();
                else
                {
                    if (Random.Range(0, 100) > 50)
                        ToWalking();
                    else
                    {
                        if (!isSpecial)
                            ToEating();
                        else
                        {
                            if (Random.value < 0.5f)
                                ToSpecial();
                            else
                                ToEating();
                        }
                    }
                }
                return;
            }
            else
                ETA_Idle -= stateTime;
        }
    }

    public bool GetDirection
    {
        get {
            return lookRight;
        }
    }

    /// <summary>
    /// Stays in the eating state until the animation reaches its last frame, then moves on to
    /// walking or idle with about even odds.
    /// </summary>
    private void Eating()
    {
        if (idx < anim.m_Frames.Length - 1)
            return;

        if (Random.Range(0, 100) > 50)
            ToWalking();
        else
        {
            ToIdle();
        }
            
    }

    /// <summary>
    /// Plays Speaking once, then switches to the Idle animation but stays in MESSAGE with blinking;
    /// leaving the state needs SetStateAfterMessage from outside.
    /// </summary>
    private void Messaged()
    {
        if (anim.m_AnimID == "Speaking")
        {
            if (idx < anim.m_Frames.Length - 1)
                return;
            
            blinkInterval = Random.Range(blinkIntervalMin, blinkIntervalMin);
            ETA_Blink = 0f;
            SetAnimation("Idle");
        }
        else
        {
            ETA_Blink += Time.deltaTime;

            //blink
            if (ETA_Blink > blinkInterval)
            {
                SetAnimation("Blink");
                ETA_Blink -= blinkInterval;
                blinkInterval = Random.Range(blinkIntervalMin, blinkIntervalMin);
            }
        }
    }

    /// <summary>
    /// When the special animation ends, special people walk or idle; a non-special forced into
    /// SPECIAL through ToSpecial goes on to eat.
    /// </summary>
    private void SpecialAnim()
    {
        if (idx < anim.m_Frames.Length - 1)
            return;

        if (isSpecial)
        {
            if (Random.Range(0, 100) > 50)
                ToWalking();
            else
                ToIdle();
        }
        else
            ToEating();
    }

    /// <summary>
    /// updatePos is the last walked position, so anyone outside the inner band is sent back toward
    /// the centre; inside it the direction is random.
    /// </summary>
    private void ToWalking()
    {
        m_CurState = PeopleState.WALKING;
        ETA_Walk = 0f;
        SetAnimation("Walk");
        if (updatePos.x < minWidth.x)
        {
            SetSpeed(true);
            return;
        }
        else if (updatePos.x > minWidth.y)
        {
            SetSpeed(false);
            return;
        }
        else
            SetSpeed(Random.Range(0, 100) > 50);
    }

    private void ToIdle()
    {
        m_CurState = PeopleState.IDLE;
        blinkInterval = Random.Range(blinkIntervalMin, blinkIntervalMin);
        turnAroundTime = Random.Range(turnAroundMin, turnAroundMax);
        ETA_Idle = 0f;
        ETA_Blink = 0f;
        SetAnimation("Idle");
    }

    private void ToEating()
    {
        m_CurState = PeopleState.EATING;
        SetAnimation("Eating");
    }

    public void ToMessaged()
    {
        m_CurState = PeopleState.MESSAGE;
        SetAnimation("Speaking");
    }

    public void ToSpecial()
    {
        m_CurState = PeopleState.SPECIAL;
        SetAnimation("Special");
    }

    public void ToProtest()
    {
        m_CurState = PeopleState.PROTEST;
        SetAnimation("Protesting");
    }

    /// <summary>
    /// Adds deltaTime and advances at most one frame per call, keeping the excess time for the next
    /// frame.
    /// </summary>
    private void PlayAnimation()
    {
        ETA_Anim += Time.deltaTime;

        if (ETA_Anim > anim.m_Frames[idx].m_Duration)
        {
            ETA_Anim -= anim.m_Frames[idx].m_Duration;
            idx++;
            if (idx >= anim.m_Frames.Length)
            {
                idx = 0;
                // Blink is a one-shot: when it wraps it hands back to Idle, while all other
                // animations loop.
                if (anim.m_AnimID.Contains("Blink"))
                    SetAnimation("Idle");
            }
            spriteImage.sprite = CrowdGetSprite.Instance.GetSprite(animID + anim.m_Frames[idx].m_FrameNumberID);
            spriteImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Resolves the animation name: special people get their own, e.g. "SP07_Special", and relics
    /// always use "RelicSpecial". Frame 0 is shown at once, so the sprite changes on the same frame
    /// the state does.
    /// </summary>
    private void SetAnimation(string animType)
    {
        string specialAnim = animType == "Special" && isSpecial ? animID + animType : animType;
        specialAnim = animType == "Special" && isRelic ? "RelicSpecial" : specialAnim;    
        anim = CrowdPeopleAnimation.Instance.GetAnimation(specialAnim);
        idx = 0;
        ETA_Anim = 0f;
        spriteImage.sprite = CrowdGetSprite.Instance.GetSprite(animID + anim.m_Frames[0].m_FrameNumberID);
        spriteImage.SetNativeSize();
    }

    public bool EATING
    {
        get
        {
            return m_CurState == PeopleState.EATING;
        }
    }

    public bool SPEAKING
    {
        get
        {
            return m_CurState == PeopleState.MESSAGE;
        }
    }

    public bool SPECIAL_ANIM
    {
        get
        {
            return m_CurState == PeopleState.SPECIAL;
        }
    }

    public bool PROTESTING
    {
        get
        {
            return m_CurState == PeopleState.PROTEST;
        }
    }

    /// <summary>
    /// False while eating or for any listed person/model combination; special and relic prefixes
    /// never match the list, so they pass.
    /// </summary>
    public bool CAN_PROTEST
    {
        get {

            if (EATING)
                return false;

            for (int i = 0; i < m_PeopleWithoutProtestAnim.Length; i++)
            {
                if (animID == m_PeopleWithoutProtestAnim[i])
                    return false;
            }

            return true;
        }
    }

    public int ID
    {
        get {

            return personID;
        }
    }

    public bool IS_RELIC
    {
        get {
            return isRelic;
        }
    }

    /// <summary>
    /// Sets flags only; DoRelicFade carries out the fade on later Updates.
    /// </summary>
    public void AppearBecauseRelic()
    {
        relicFading = true;
        relicAppearing = true;
    }

    public void DisappearBecauseRelic()
    {
        relicFading = true;
        relicAppearing = false;
    }
}

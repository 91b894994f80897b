/*
 * Moves one collectible drop through a fixed life cycle, driven by m_State and one shared timer
 * m_ETA. AppearAt picks a landing point and launch speed. Each frame the drop then flies along a
 * gravity arc while scaling up, rests, blinks between two sprites, fades out and returns to
 * standby. The Assign methods must be called before AppearAt, since it uses their values.
 * ClickTaco pays out by drop type, records the collection and returns the object to standby.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacoDrop : TacoBase
{
    /// <summary>
    /// Order of the life cycle; each state zeroes m_ETA when it hands over to the next.
    /// </summary>
    enum TacoStates
    {
        PARABOLA,
        IDLE,
        BLINKING,
        DISAPPEARING,
        MAX
    };

    // References
    public Image m_Image;
    public Button m_Button;
    public RectTransform m_Rekt;

    // Settings
    float m_TacoDropTimeIdle;
    float m_TacoDropTimeBlinking;
    float m_TacoBlinkingInterval;
    float m_TacoDropTimeDisappear;

    // Parabola parameters
    float m_ParabolaHorizontalDisplacement;
    float m_ParabolaDuration;
    float m_ScalingDuration;
    float m_TargetScale;
    /// <summary>
    /// x and y are the lower and upper bounds for the landing height.
    /// </summary>
    Vector2 m_MinMaxBottom;
    float m_CamRefSize;

    // Locals
    bool m_isAlive;
    /// <summary>
    /// Only read while m_isAlive is true, since Update returns early otherwise.
    /// </summary>
    TacoStates m_State;
    float m_Speed;
    float m_ETA;
    float m_ETABlink;
    bool m_BlinkBool;
    int m_TypeIdx;
    double m_TacosProduced;
    Vector2 m_Pos = new Vector2();
    Vector2 m_Origin = new Vector2();
    Vector2 m_Destination = new Vector2();
    /// <summary>
    /// Constant downward acceleration, in anchored units per second squared.
    /// </summary>
    float m_Gravity = -500f;
    Color m_Color = Color.white;
    public ParticleSystem m_Particles;
    DropType m_CurDropType;
    /// <summary>
    /// Restaurant index passed to AppearAt, used when a happiness drop is clicked.
    /// </summary>
    int m_RestIdx;
    
	// Update is called once per frame
	void Update ()
    {
        if (!m_isAlive) return;
        UpdateBehaviour();
    }

    void UpdateBehaviour()
    {
        // One timer serves every state; each transition resets it.
        m_ETA += Time.deltaTime;
        switch (m_State)
        {
            case TacoStates.PARABOLA:
                ParabolaUpdate();
                break;
            case TacoStates.IDLE:
                IdleUpdate();
                break;
            case TacoStates.BLINKING:
                BlinkingUpdate();
                break;
            case TacoStates.DISAPPEARING:
                DisappearingUpdate();
                break;
        }
    }

    void ParabolaUpdate()
    {
        // Horizontal motion is linear in time while vertical motion follows the arc.
        m_Pos.x = GetHorizontalDisplacement();
        m_Pos.y = GetHeight();
        m_Rekt.anchoredPosition = m_Pos;
        m_Rekt.localScale = GetSize();

        // Once the arc time is over, the drop snaps to the exact destination and becomes
        // clickable.
        if (m_ETA < m_ParabolaDuration)
            return;

        m_Rekt.anchoredPosition = m_Destination;
        m_ETA = 0f;
        m_Button.enabled = true;
        m_State = TacoStates.IDLE;
    }

    /// <summary>
    /// Height is origin + m_Speed·t + m_Gravity·t². Because of how AppearAt computes m_Speed, this
    /// lands exactly on m_Destination.y at m_ParabolaDuration.
    /// </summary>
    float GetHeight()
    {
        return m_Origin.y + GetSpeed() * m_ETA;
    }

    float GetSpeed()
    {
        return m_Speed + m_Gravity * m_ETA;
    }

    float GetHorizontalDisplacement()
    {
        return Mathf.Lerp(m_Origin.x, m_Destination.x, Mathf.Min(m_ETA / m_ParabolaDuration, 1f));
    }

    /// <summary>
    /// Scale grows linearly from 0 to m_TargetScale over m_ScalingDuration, then holds.
    /// </summary>
    Vector3 GetSize()
    {
        return Vector3.one * Mathf.Lerp(0f, m_TargetScale, Mathf.Min(m_ETA / m_ScalingDuration, 1f));
    }

    void IdleUpdate()
    {
        if (m_ETA < m_TacoDropTimeIdle)
            return;
        m_ETA = 0f;
        m_ETABlink = 0f;
        m_BlinkBool = true;
        m_State = TacoStates.BLINKING;
    }
    
    /// <summary>
    /// m_ETABlink times each sprite swap, while m_ETA times the whole blinking phase. The pair is
    /// sprite m_TypeIdx*2 and the next one, so type 3 alternates entries 6 and 7.
    /// </summary>
    void BlinkingUpdate()
    {
        m_ETABlink += Time.deltaTime;
        if (m_ETABlink > m_TacoBlinkingInterval)
        {
            m_ETABlink = 0;
            m_BlinkBool = !m_BlinkBool;
            m_Image.sprite = m_BlinkBool ? SpriteResources.Instance.m_TacoDrop[m_TypeIdx * 2] : SpriteResources.Instance.m_TacoDrop[m_TypeIdx * 2 + 1];
        }
        if (m_ETA < m_TacoDropTimeBlinking)
            return;

        m_ETA = 0f;
        m_Button.enabled = true;
        // The phase ends on the base sprite, so the fade starts from the same image each time.
        m_Image.sprite = SpriteResources.Instance.m_TacoDrop[m_TypeIdx * 2];
        m_State = TacoStates.DISAPPEARING;
    }

    void DisappearingUpdate()
    {
        m_Color.a = GetAlpha();
        m_Image.color = m_Color;
        if (m_ETA < m_TacoDropTimeDisappear)
            return;
        SetToStandby();
    }

    float GetAlpha()
    {
        // Linear fade: halfway through m_TacoDropTimeDisappear alpha is 0.5, and it is clamped at
        // 0 once the time runs out.
        return 1f - Mathf.Min(1f, m_ETA / m_TacoDropTimeDisappear);
    }

    // Getting Parameters
    public void AssignTimedBehaviours(float _idle, float _blink, float _interval, float _disappear)
    {
        m_TacoDropTimeIdle = _idle;
        m_TacoDropTimeBlinking = _blink;
        m_TacoBlinkingInterval = _interval;
        m_TacoDropTimeDisappear = _disappear;
    }

    public void AssignParabolaParameters(float _horzDisp, float _duration, float _scaling, float _target, Vector2 _bottom)
    {
        m_ParabolaHorizontalDisplacement = _horzDisp * CrowdManager.Instance.GetMultiplier;
        m_ParabolaDuration = _duration;
        // Scaling cannot outlast the arc: _scaling 2 with _duration 1 gives 1.
        m_ScalingDuration = _scaling < _duration ? _scaling : _duration;
        m_TargetScale = _target * CrowdManager.Instance.GetMultiplier;
        m_MinMaxBottom = _bottom;
    }

    public void AppearAt(Vector2 _spawn, Transform _parent, DropType _type, int _at)
    {
        m_Origin = _spawn;
        m_Destination.x = m_Origin.x + Random.Range(-m_ParabolaHorizontalDisplacement, m_ParabolaHorizontalDisplacement);
        m_Destination.y = Random.Range(m_MinMaxBottom.x, m_MinMaxBottom.y);
        // Launch speed that makes the arc land on time. For origin y 100, destination 0, duration
        // 1 and gravity -500, speed is -100 + 500 = 400. The drop peaks at 180 at t = 0.4 and
        // reaches 0 at t = 1.
        m_Speed = (m_Destination.y - m_Origin.y) / m_ParabolaDuration - m_Gravity * m_ParabolaDuration;
        m_Rekt.SetParent(_parent);
        m_Rekt.anchoredPosition = m_Pos;
        m_ETA = 0f;
        switch (_type)
        { 
            case DropType.Taco:
                // Calculating the probability of any given taco
                m_TypeIdx = Choose(GameData.Instance.m_TacoDropProbs);
                break;
            case DropType.Chilicoin:
                m_TypeIdx = 3;
                break;
            case DropType.Happiness:
                m_TypeIdx = 4;
                break;
        }
        m_CurDropType = _type;
        m_RestIdx = _at;
        m_Rekt.localScale = Vector3.zero;
        m_Image.enabled = true;
        m_Image.sprite = SpriteResources.Instance.m_TacoDrop[m_TypeIdx * 2];
        // Sized to the chosen sprite's native size, then scaled from zero by the arc.
        m_Image.SetNativeSize();
        m_Image.color = Color.white;
        m_isAlive = true;
        m_State = TacoStates.PARABOLA;
    }

    /// <summary>
    /// Hides the drop, disables its button and marks it free, so the manager's pool can hand it out
    /// again.
    /// </summary>
    public void SetToStandby()
    {
        m_Image.enabled = false;
        m_Button.enabled = false;
        m_isAlive = false;
        
        m_State = TacoStates.IDLE;
    }

    public bool ALIVE { get { return m_isAlive;} }

    public void ClickTaco()
    {
        switch (m_CurDropType)
        {
            case DropType.Taco:
                // Payout is slide base production times the per-type multiplier, raised to at
                // least 1.
                m_TacosProduced = TacoManager.Instance.GetSlideBaseProduction() * GameData.Instance.m_TacoDropMults[m_TypeIdx];
                m_TacosProduced = System.Math.Max(1, m_TacosProduced);
                
                GameData.Instance.AddTacos(m_TacosProduced, false);
                TPSTextManager.Instance.ActivateText(m_TacosProduced, 0, m_Rekt.localPosition);

                break;
            case DropType.Chilicoin:
                GameData.Instance.AddPremiumCoins(1, false, m_Rekt.localPosition);
                break;
            case DropType.Happiness:
                CityBuilder.Instance.AddHappinessToRestaurant(1, m_RestIdx);
                break;
        }
        // Returned to standby right after paying out; the collection counter, achievement check,
        // particles and quest update follow.
        SetToStandby();
        GameData.Instance.m_DropsCollectedThisReset++;
        AchievementManager.Instance.TryUnlockAchievement(AchievementType.COLLECT_TACODROPS, GameData.Instance.m_DropsCollectedAllTime + GameData.Instance.m_DropsCollectedThisReset);
        m_Particles.Play(true);
        QuestManager.Instance.UpdateQuestStatus(QuestManager.QuestType.CollectTacoDrop, 1);
    }
}

/*
 * Owns the pool of drop objects and decides when and where they appear. FakeStart pushes shared
 * timing and arc settings into every pooled drop, fills the drop-type weights and lets Update run.
 * OnTick spawns a random drop at the restaurant being viewed. ActivateEvent and WakeupEvent start
 * timed bursts at one restaurant, which Update feeds one drop per interval. Every spawn goes
 * through MakeDropAppearAt, which needs a free pooled drop and a restaurant that is not for sale.
 * DisplayCanvas shows the drop canvases around the centered restaurant.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacoDropManager : TacoBase
{
	// static instance stuff
	private static TacoDropManager _instance;
	public static TacoDropManager Instance { get { return _instance; } }

	private void Awake()
	{ _instance = this; }

	// References
    public RectTransform[] m_TacoDropCanvasesRect;
    public Canvas[] m_TacoDropCanvases;
    public GraphicRaycaster[] m_TacoDropGraphRays;
    public TacoDrop[] m_TacosToDrop;
    public Transform[] m_SpawnHolders;
    public SpawnPointCanvas[] m_SpawnPoints;
    public UICenterOnChild m_CurrentlyViewing;
    public float m_EventSpawnTime;
    int m_EventID;

    // Startup-Parameters
    public Vector2 m_SpawnTimeInterval = new Vector2();
    
    // Taco timing
    public float m_TacoDropTimeIdle;
    public float m_TacoDropTimeBlinking;
    public float m_TacoBlinkingInterval;
    public float m_TacoDropTimeDisappear;

    // Parabola parameters
    public float m_ParabolaHorizontalDisplacement;
    public float m_ParabolaDuration;
    public float m_ScalingDuration;
    public float m_TargetScale;

    public Vector2 m_BottomHeights;

    int[] m_DropProbs = new int[3];
    /// <summary>
    /// Weights for taco, chili coin and happiness; FillProbs copies only the first two.
    /// </summary>
    int[] m_DropPoints = new int[3] { 90, 5, 5 };

    // Specific Drop Events
    public int[] m_TacosForEvent = new int[2];
    bool m_isEvent;

    // Locals
    bool m_Initialized;
    /// <summary>
    /// Counts OnTick calls, not seconds.
    /// </summary>
    float m_ETASpawn;
    float m_ETAEventSpawn;
    float m_SpawnTacoTime;
    bool m_IsWakeUp;
    int m_TacosForWakeup;
    int m_TacoIdx;
    /// <summary>
    /// Shared by both burst types, as are m_ETAEventSpawn and m_RestaurantIdx, so starting one
    /// burst resets the count of any burst still running.
    /// </summary>
    int m_TacosMadeForEvent;
    int m_RestaurantIdx;


    // Use this for initialization
    public void FakeStart()
    {
        // The first automatic drop comes after 5 ticks; after that a random interval takes over.
        m_SpawnTacoTime = 5f;
        SetTacoParameters();
        m_Initialized = true;
        // Weights are read only once here, so later perk changes are not reflected.
        FillProbs();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_Initialized) return;
        if (m_isEvent)
            DoEvent();
        if (m_IsWakeUp)
            DoWakeUp();
    }

    void DoEvent()
    {
        m_ETAEventSpawn += Time.deltaTime;
        if (m_ETAEventSpawn < m_EventSpawnTime) return;
        m_ETAEventSpawn = 0;
        // The taco storm perk value adds to the burst size. The count rises even when no drop was
        // free to show.
        if (m_TacosMadeForEvent >= m_TacosForEvent[m_EventID] + PerkManager.Instance.GetTacoStorm)
        {
            m_isEvent = false;
            return;
        }
        m_TacosMadeForEvent++;

        MakeDropAppearAt(m_RestaurantIdx, GetRandomDropType());
        
    }

    void DoWakeUp()
    {
        m_ETAEventSpawn += Time.deltaTime;
        if (m_ETAEventSpawn < m_EventSpawnTime) return;
        m_ETAEventSpawn = 0;
        if (m_TacosMadeForEvent >= m_TacosForWakeup)
        {
            m_IsWakeUp = false;
            return;
        }
        m_TacosMadeForEvent++;

        MakeDropAppearAt(m_RestaurantIdx, GetRandomDropType());
        
    }

    public void OnTick()
    {
        // The perk shortens the wait by a truncated fraction. A wait of 5 with perk 0.2 gives a
        // threshold of 5 - 1 = 4 ticks; a wait of 7.5 gives 7.5 - 1 = 6.5.
        m_ETASpawn++;
        if (m_ETASpawn < m_SpawnTacoTime - (int)(m_SpawnTacoTime * PerkManager.Instance.GetTacoDropPlus))
            return;

        m_ETASpawn = 0;
        // The next wait is drawn between m_SpawnTimeInterval.x and .y.
        m_SpawnTacoTime = Random.Range(m_SpawnTimeInterval.x, m_SpawnTimeInterval.y);

        // Only automatic spawns pass true, so bursts and direct drops ignore whether the
        // restaurant is awake.
        MakeDropAppearAt(m_CurrentlyViewing.GetGoalIndex(), GetRandomDropType(), true);
    }

    void MakeDropAppearAt(int _idx, DropType _type, bool _ignoreIfAsleep = false)
    {
        // With no free drop, the request is dropped without notice.
        m_TacoIdx = GetLiveTaco();
        if (m_TacoIdx < 0)
            return;
        if (CityBuilder.Instance.m_RestaurantRefs[_idx].m_ForSale)
            return;

        if (_ignoreIfAsleep && !CityBuilder.Instance.m_RestaurantRefs[_idx].m_IsAwake)
            return;

        m_TacosToDrop[m_TacoIdx].AppearAt(GetPosition(_idx), m_SpawnHolders[_idx], _type, _idx);
    }

    public void DropChilicoin(int _idx)
    {
        MakeDropAppearAt(_idx, DropType.Chilicoin);
    }

    public void DropTaco(int _idx)
    {
        MakeDropAppearAt(_idx, DropType.Taco);
    }

    public void DropHappiness(int _idx)
    {
        MakeDropAppearAt(_idx, DropType.Happiness);
    }

    DropType GetRandomDropType()
    {
        // The index from Choose is cast straight to DropType, so the weight order must match the
        // enum order.
        return (DropType)Choose(m_DropProbs);
    }

    void FillProbs()
    {
        m_DropProbs[0] = m_DropPoints[0];

        // Without the chili perk the chili weight is 0; m_DropProbs[2] keeps its default of 0.
        if (PerkManager.Instance.GetChiliDrop)
            m_DropProbs[1] = m_DropPoints[1];     // CHILIIIIIIIIS
        else
            m_DropProbs[1] = 0;   
    }

    int GetLiveTaco()
    {
        for (int i = 0; i < m_TacosToDrop.Length; ++i)
            if (!m_TacosToDrop[i].ALIVE)
                return i;

        return -1;
    }

    Vector2 GetPosition(int _idx)
    {
        // The integer Range excludes 3, so this picks one of the first three spawn points and each
        // restaurant needs at least three.
        return m_SpawnPoints[_idx].m_SpawnPoint[Random.Range(0, 3)].anchoredPosition;
    }

    void SetTacoParameters()
    {
        for (int i = 0; i < m_TacosToDrop.Length; ++i)
        {
            m_TacosToDrop[i].AssignTimedBehaviours(m_TacoDropTimeIdle, m_TacoDropTimeBlinking, m_TacoBlinkingInterval, m_TacoDropTimeDisappear);
            m_TacosToDrop[i].AssignParabolaParameters(m_ParabolaHorizontalDisplacement, m_ParabolaDuration, m_ScalingDuration, m_TargetScale, m_BottomHeights);
            // Starting every drop on standby makes all of them available to GetLiveTaco.
            m_TacosToDrop[i].SetToStandby();
        }
    }

    /// <summary>
    /// _altered selects the second entry of m_TacosForEvent; restaurants for sale are ignored.
    /// </summary>
    public void ActivateEvent(int _idx, bool _altered)
    {
        if (CityBuilder.Instance.m_RestaurantRefs[_idx].m_ForSale)
            return;
        m_TacosMadeForEvent = 0;
        m_ETAEventSpawn = 0f;
        m_RestaurantIdx = _idx;
        m_EventID = _altered ? 1 : 0;
        m_isEvent = true;
    }

    public void WakeupEvent(int _idx, int _amount)
    {
        if (CityBuilder.Instance.m_RestaurantRefs[_idx].m_ForSale)
            return;
        m_TacosMadeForEvent = 0;
        m_ETAEventSpawn = 0f;
        m_RestaurantIdx = _idx;
        m_TacosForWakeup = _amount;
        m_IsWakeUp = true;
    }

    public void DisplayCanvas(int _centeredRestID)
    {
        // -1 hides everything. Otherwise the centered restaurant and its two neighbours follow
        // IsCityDisplayed, so centering 4 affects 3, 4 and 5.
        for (int i = 0; i <= 30; ++i)
        {
            if (_centeredRestID == -1) // hide all
                SetCanvasEnabled(false, i);
            else if (_centeredRestID == i) // show only this one if city is displayed
                SetCanvasEnabled(UIDisplayController.Instance.IsCityDisplayed(), i);
            else if (_centeredRestID - 1 == i || _centeredRestID + 1 == i)
                SetCanvasEnabled(UIDisplayController.Instance.IsCityDisplayed(), i);
            else // hide the rest
                SetCanvasEnabled(false, i);
        }
    }

    void SetCanvasEnabled(bool _enabled, int _resID)
    {
        // Index 30 skips the canvas arrays but still reaches ShowCityInfoCanvas, so those arrays
        // need at least 30 entries.
        if (_resID < 30)
        {
            m_TacoDropCanvases[_resID].enabled = _enabled;
            m_TacoDropGraphRays[_resID].enabled = _enabled;
        }
        UIDisplayController.Instance.ShowCityInfoCanvas(_resID, _enabled);
    }

    [System.Serializable]
    public class SpawnPointCanvas
    {
        public RectTransform[] m_SpawnPoint;
    }
}

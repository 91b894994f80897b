/*
 * Keeps three reusable crowd canvases lined up with the restaurant under the slider's goal and its
 * two neighbours, and shows timed crowd messages over the centred one. FakeStart must run before
 * anything else works. After that, Update runs the message timers, then does a full resync
 * whenever the restaurant count changes, and reorders canvases when the goal index moves.
 * Restaurant index i always lives in canvas slot (i+3)%3, so any three consecutive indices land in
 * three different slots. m_canvasIdx records which restaurant index each slot currently shows.
 */
using UnityEngine;

public class CrowdManager : MonoBehaviour 
{
	public UICenterOnChild m_SliderGoal;
	public GameObject m_CanvasCityContainer;
	public RectTransform[] m_CityRects;
	public GameObject[] m_CrowdCanvasObjects;
	public RectTransform m_MessageCanvas;
	public CrowdGlobeText cgt_Ref;
	
	private CrowdInstantiator[] m_CrowdPanels;
	private RectTransform[] m_CrowdCanvases;
	private int[] m_indexes;
	/// <summary>
	/// Restaurant index each canvas slot currently shows; starts at -5 so the first CanvasOrder
	/// treats every slot as stale and repositions it.
	/// </summary>
	private int[] m_canvasIdx;
	private int m_CurrentCanvas = -1;
	private int m_restCount;
	private int m_messageIdx;

	private float baseWidth = 250f;

	private bool initialized;

	private static CrowdManager _instance;

	public static CrowdManager Instance { get { return _instance; } }

	public Vector2 m_MessageInterval;

	float m_TimeToMessage;
	float ETA_Message;
	float ratio;

	void Awake()
	{
		_instance = this;
	}

	public void FakeStart()
	{
		// Guards against repeat calls, since TryMakeProtestAt also calls this lazily.
		if(initialized) { return; }

		// -1 makes the first Update see a changed restaurant count and run ForceReposition, unless
		// the count really is -1.
		m_restCount = -1;
		m_CrowdCanvases = new RectTransform[m_CrowdCanvasObjects.Length];
		m_CrowdPanels = new CrowdInstantiator[m_CrowdCanvasObjects.Length];
		m_indexes = new int[3];
		m_canvasIdx = new int[3];
		for(int i = 0; i < 3; i++)
		{ m_canvasIdx[i] = -5; }

		for(int i = 0; i < m_CrowdCanvasObjects.Length; i++)
		{
			m_CrowdCanvases[i] = m_CrowdCanvasObjects[i].GetComponent<RectTransform>();
			m_CrowdPanels[i] = m_CrowdCanvasObjects[i].transform.FindChild("CrowdPanel").gameObject.GetComponent<CrowdInstantiator>();
			m_CrowdPanels[i].SetRestaurant(CityBuilder.Instance.m_RestaurantRefs[i]);
			m_CrowdPanels[i].InitializeCrowd();
		}
		m_CurrentCanvas = m_SliderGoal.GetGoalIndex();
		// Scale of the first canvas against a 250-unit base, e.g. width 500 gives 2; exposed
		// through GetMultiplier.
		ratio = m_CrowdCanvases[0].sizeDelta.x / baseWidth;
		SetIndexArray();
		// Set before CanvasOrder, because CanvasOrder can reach TryMakeProtestAt, which would
		// otherwise call FakeStart again.
		initialized = true;
		CanvasOrder();
		cgt_Ref.FakeStart();

		ETA_Message = 0;
		m_TimeToMessage = Random.Range(m_MessageInterval.x, m_MessageInterval.y);
	}

	public float GetMultiplier { get { return ratio; } }

	void Update()
	{
		if(!initialized) { return; }

		CheckMessageInterval();
		CheckKillMessage();

		// A changed restaurant count resyncs all three slots, whether or not their index moved.
		if(m_restCount != CityBuilder.Instance.m_RestaurantCount)
		{ ForceReposition(); }

		if(m_CurrentCanvas == m_SliderGoal.GetGoalIndex())
		{ return; }

		m_CurrentCanvas = m_SliderGoal.GetGoalIndex();
		SetIndexArray();
		CanvasOrder();
	}

	/// <summary>
	/// Unlike CanvasOrder, this rebinds every slot unconditionally. It regenerates a crowd only
	/// when the restaurant is for sale and its crowd is protesting.
	/// </summary>
	void ForceReposition()
	{
		for(int i = 0; i < 3; i++)
		{
			int canvasIndex = (m_indexes[i] + 3) % 3;
			m_CrowdCanvases[canvasIndex].anchoredPosition = CanvasPos(m_indexes[i]);

			m_canvasIdx[canvasIndex] = m_indexes[i];

			// Clamps into the restaurant array so edge slots still get a valid reference, e.g.
			// index -1 uses restaurant 0.
			int restIdx = Mathf.Max(0, Mathf.Min(CityBuilder.Instance.m_RestaurantRefs.Length-1, m_indexes[i]));
			m_CrowdPanels[canvasIndex].SetRestaurant(CityBuilder.Instance.m_RestaurantRefs[restIdx]);
			if(!m_CrowdPanels[canvasIndex].Awake && !CityBuilder.Instance.m_RestaurantRefs[restIdx].m_ForSale)
			{ TryMakeProtestAt(restIdx); }			// Try to protest if the rest is closed and not for sale

			if(CityBuilder.Instance.m_RestaurantRefs[restIdx].m_ForSale && m_CrowdPanels[canvasIndex].IsCrowdProtesting)
			{ m_CrowdPanels[canvasIndex].GenerateCrowd(CityBuilder.Instance.m_RestaurantRefs[restIdx].GET_BOTARGA_ID); }

			// Out-of-range indices still get the clamped restaurant assigned, but marked as
			// ghosting.
			bool isGhosting = m_indexes[i] < 0 || !(m_indexes[i] < CityBuilder.Instance.m_RestaurantRefs.Length);

			BarrelManager.Instance.AssignRestaurantAtBarrel(CityBuilder.Instance.m_RestaurantRefs[restIdx], canvasIndex, isGhosting);
			// Shuffle all barrels in restaurant for consistency
			BarrelManager.Instance.ShuffleUpdate(canvasIndex);
		}
		m_restCount = CityBuilder.Instance.m_RestaurantCount;
	}

	public void RegenerateCrowd()
	{
		if(!initialized) { return; }

		for(int i = 0; i < 3; i++)
		{
			// Rebuilds the crowd in all three slots without checking m_canvasIdx.
			int canvasIndex = (m_indexes[i] + 3) % 3;
			m_CrowdCanvases[canvasIndex].anchoredPosition = CanvasPos(m_indexes[i]);
			m_canvasIdx[canvasIndex] = m_indexes[i];
			int restIdx = Mathf.Max(0, Mathf.Min(CityBuilder.Instance.m_RestaurantRefs.Length-1, m_indexes[i]));
			m_CrowdPanels[canvasIndex].GenerateCrowd(CityBuilder.Instance.m_RestaurantRefs[restIdx].GET_BOTARGA_ID);
		}
	}

	/// <summary>
	/// Window is centre minus one, centre, centre plus one; -1 and indices past the end are handled
	/// by CanvasPos and the clamping.
	/// </summary>
	void SetIndexArray()
	{
		m_indexes[1] = m_CurrentCanvas;
		m_indexes[0] = m_CurrentCanvas - 1;
		m_indexes[2] = m_CurrentCanvas + 1;
	}

	void CanvasOrder()
	{
		for(int i = 0; i < 3; i++)
		{
			int canvasIndex = (m_indexes[i] + 3) % 3;
			// Only slots whose restaurant index changed are rebuilt. When the goal moves from 1 to
			// 2, index 3 takes slot 0 (previously index 0) and slots 1 and 2 are left alone.
			if(m_canvasIdx[canvasIndex] != m_indexes[i])
			{
				m_CrowdCanvases[canvasIndex].anchoredPosition = CanvasPos(m_indexes[i]);
				m_canvasIdx[canvasIndex] = m_indexes[i];
				int restIdx = Mathf.Max(0, Mathf.Min(CityBuilder.Instance.m_RestaurantRefs.Length-1, m_indexes[i]));
				m_CrowdPanels[canvasIndex].SetRestaurant(CityBuilder.Instance.m_RestaurantRefs[restIdx]);

				m_CrowdPanels[canvasIndex].GenerateCrowd(CityBuilder.Instance.m_RestaurantRefs[restIdx].GET_BOTARGA_ID);
				// Check if it's not awake and not for sale
				if(!m_CrowdPanels[canvasIndex].Awake && !CityBuilder.Instance.m_RestaurantRefs[restIdx].m_ForSale)
				{ TryMakeProtestAt(restIdx); }

				bool isGhosting = m_indexes[i] < 0 || !(m_indexes[i] < CityBuilder.Instance.m_RestaurantRefs.Length);

				BarrelManager.Instance.AssignRestaurantAtBarrel(CityBuilder.Instance.m_RestaurantRefs[restIdx], canvasIndex, isGhosting);
				// Shuffle all barrels in restaurant for consistency
				BarrelManager.Instance.ShuffleUpdate(canvasIndex);
			}
		}
	}

	private void MakeMessage()
	{
		// Skips while a message is already showing.
		if(cgt_Ref.Appearing) { return; }

		m_messageIdx = m_CurrentCanvas;

		int canvasIndex = (m_messageIdx + 3) % 3;
		m_MessageCanvas.anchoredPosition = m_CrowdCanvases[canvasIndex].anchoredPosition;
		m_CrowdPanels[canvasIndex].MessageAppearFromState();
	}

	private void DisappearMessage()
	{
		if(!cgt_Ref.Appearing) { return; }

		cgt_Ref.DisappearMessage();
	}

	private void CheckMessageInterval()
	{
		ETA_Message += Time.deltaTime;
		if(ETA_Message > m_TimeToMessage)
		{ 
			if(!UIDisplayController.Instance.IsTacoDisplayed())
			{ MakeMessage(); }

			// The timer resets and draws a new random interval even when the taco display blocked
			// the message.
			ETA_Message = 0;
			m_TimeToMessage = Random.Range(m_MessageInterval.x, m_MessageInterval.y);
		}
	}

	public void MakeMessageEvent(int _event)
	{
		if(cgt_Ref.Appearing) { return; }

		m_messageIdx = m_CurrentCanvas;

		int canvasIndex = (m_messageIdx + 3) % 3;
		m_MessageCanvas.anchoredPosition = m_CrowdCanvases[canvasIndex].anchoredPosition;
		m_CrowdPanels[canvasIndex].MessageAppearFromEvent(_event);		
	}

	private void CheckKillMessage()
	{
		// Kills the current message when the taco display is up or the goal has moved since the
		// message started.
		if(!UIDisplayController.Instance.IsTacoDisplayed() && m_messageIdx == m_CurrentCanvas) { return; }

		cgt_Ref.KillMessage();
		m_messageIdx = m_CurrentCanvas;
	}

	private int CheckIndex(int i){ return ( i > CityBuilder.Instance.m_RestaurantCount ? -1 : i ); }

	private Vector2 CanvasPos(int idx)
	{
		// Indices past the restaurant count or the rect array become -1. They take rect 0's
		// position pushed 1000 units down, e.g. index -1 gives rect 0's y minus 1000.
		if(idx > CityBuilder.Instance.m_RestaurantCount ) { idx = -1; }		// Set outside view
		if(idx > m_CityRects.Length - 1) { idx = -1; }
		Vector2 pos = m_CityRects[Mathf.Max(0, idx)].anchoredPosition;

		if(idx < 0)
		{ pos.y -= 1000f; }
		return pos;
	}

	public void TryMakeProtestAt(int _RestIdx)
	{
		if(!initialized){ FakeStart(); }	// Needed for some events that modify a rest state, can trigger protest

		// Only restaurants inside the three-slot window have a panel, so anything else is ignored.
		if( (_RestIdx < m_CurrentCanvas-1 || _RestIdx > m_CurrentCanvas+1) )
		{ return; }

		m_CrowdPanels[(_RestIdx+3)%3].MakePersonsProtest();
	}

	public void TryMakeCelebrationAt(int _RestIdx)
	{
		if( (_RestIdx < m_CurrentCanvas-1 || _RestIdx > m_CurrentCanvas+1) )
		{ return; }

		m_CrowdPanels[(_RestIdx+3)%3].MakePersonsCelebrate();	
	}

	public void TryMakeCelebrationEverywhere()
	{
		for(int i = 0; i < m_CrowdPanels.Length; i++)
		{
			m_CrowdPanels[i].MakePersonsCelebrate();
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Call InitializeCrowd before anything else, because it sizes every per-person array, and call
/// SetRestaurant before GenerateCrowd or any message method, because those read restRef. The arrays
/// from livingPeeps through crowdRekts are parallel: index i of each describes crowd[i].
/// </summary>
public class CrowdInstantiator : MonoBehaviour 
{
	public RectTransform parentRect;
	[SerializeField] private float specialPersonProbability;
	[SerializeField] private float totalPersons; 
	[SerializeField] private bool restAwake;

	public GameObject[] crowd;
	public string messageToDisplay;

	public GameObject helper_OLL;
	public GameObject helper_OUR;
	public CrowdGlobeText cgt_Ref;

	private Vector2 LL;
	private Vector2 UR;
	private Vector2 ILL;
	private Vector2 IUR;
	/// <summary>
	/// Vertical spacing between person slots. For example, if UR.y is 500, LL.y is 100 and there
	/// are 8 people, each slot sits 50 units below the previous one.
	/// </summary>
	private float ratio;

	private float maxWidth;
	private float minWidth;
	private Vector2 minMaxWidth;

	private bool[] livingPeeps;
	private bool[] specialPeeps;
	private bool[] relicPeeps;

	private CrowdPeople[] crowdPerson;
	private RectTransform[] crowdRekts;

	private Restaurant restRef;
	private float percentPerLevel_normal;
	private float percentPerLevel_special;
	private float percentageCeiling_special;

	private bool restGet;

	private TacoPhrases.RestaurantStates m_RestSt;
	private TacoPhrases.RestaurantEvents m_RestEv;

	/// <summary>
	/// Lower end of the Lerp in GenerateCrowd, so even a level-0 restaurant shows about this many
	/// people.
	/// </summary>
	private int m_MinPersonsPerRestaurant = 4;

	private bool m_IsCrowdProtesting;

	public void InitializeCrowd()
	{
		percentPerLevel_normal = 2f;			// 50 levels to 100%
		percentPerLevel_special = 15f;
		percentageCeiling_special = 750f;

		LL = helper_OLL.GetComponent<RectTransform>().anchoredPosition;
		UR = helper_OUR.GetComponent<RectTransform>().anchoredPosition;
		// Only the y extent of the helper markers is used here; the x limits come from parentRect
		// below.
		ratio = ((UR.y - LL.y) / crowd.Length);

		livingPeeps = new bool[crowd.Length];
		specialPeeps = new bool[crowd.Length];
		relicPeeps = new bool[crowd.Length];

		crowdPerson = new CrowdPeople[crowd.Length];
		crowdRekts = new RectTransform[crowd.Length];

		float half_width = parentRect.sizeDelta.x * 0.5f;
		// People move between these limits: minWidth is 75% and maxWidth is 90% of the parent's
		// half width, so a 400-wide parent gives 150 and 180.
		maxWidth = (half_width - half_width * 0.1f);
		minWidth = (half_width - half_width * 0.25f);
		minMaxWidth = new Vector2(-maxWidth, maxWidth);

		for(int i = 0; i < crowd.Length; i++)
		{
			crowdPerson[i] = crowd[i].GetComponent<CrowdPeople>();
			crowdRekts[i] = crowd[i].GetComponent<RectTransform>();
			crowdPerson[i].InitializePerson();
			crowdPerson[i].m_Controller = this;
			crowdPerson[i].SetLimits(minWidth, maxWidth);
		}
	}	

	public void SetRestaurant(Restaurant r)
	{
		restRef = r;
		restGet = true;
		restAwake = restRef.m_IsAwake;
	}

	private void Update()
	{
		// Until SetRestaurant has run, restRef is null, so the refresh is skipped.
		if(!restGet) { return; }
		
		restAwake = restRef.m_IsAwake;
	}

	public void MessageAppear()
	{
		if(AssignMessage())
		{
			cgt_Ref.MakeMessage(messageToDisplay);
		}
	}

	public void MessageAppearFromState()
	{
		// For-sale takes precedence over the awake flag; any restaurant that is neither for sale
		// nor awake counts as closed.
		if(restRef.m_ForSale)					// For Sale
		{ m_RestSt = TacoPhrases.RestaurantStates.SALE; }
		else if(restRef.m_IsAwake)				// Opened, Closed
		{ m_RestSt = TacoPhrases.RestaurantStates.OPENED; }
		else									// Possibly Protesting
		{ m_RestSt = TacoPhrases.RestaurantStates.CLOSED; }

		if(AssignMessageFromState((int)m_RestSt))
		{
			cgt_Ref.MakeMessage(messageToDisplay);
		}
	}

	public void MessageAppearFromEvent(int _restEvent)
	{
		if(AssignMessageFromEvent(_restEvent))
		{
			cgt_Ref.MakeMessage(messageToDisplay);
		}
	}

	public void GenerateCrowd(int _mustHaveRelic = -1)
	{
		// Worked example at level 10: 10*2 = 20% gives totalPersons 0.2, and 10*15 = 150 gives
		// 1.5, so one person is endowed outright and a second one has a 0.5 chance. At level 60
		// both caps apply: 1.0 and 7.5.
		totalPersons = Mathf.Min(restRef.m_RestaurantLevel * percentPerLevel_normal, 100f) * 0.01f;
		float localSpecialPersons = Mathf.Min(restRef.m_RestaurantLevel*percentPerLevel_special, percentageCeiling_special) * 0.01f;
		specialPersonProbability = localSpecialPersons % 1;
		int amountEndow = Mathf.FloorToInt(localSpecialPersons);

		// With 20 people and totalPersons 0.2, the Lerp from 4 to 20 gives 7.2, floored to 7, so
		// 13 are removed.
		int amount = Mathf.FloorToInt(Mathf.Lerp(m_MinPersonsPerRestaurant, crowd.Length, totalPersons));
		int peepsToRemove = (crowd.Length - amount);

		int counter = 0;
		ResetPeepsArrays();
		// The loop sweeps the slots repeatedly, and each living person is removed with a 49-in-100
		// chance (Random.Range(0,100) returns 51..99), until exactly peepsToRemove people are
		// gone.
		while(counter < peepsToRemove)
		{
			for(int i = 0; i < crowd.Length; i++)
			{
				if(!livingPeeps[i])
				{ continue; }

				if(50 < Random.Range(0,100))					// ARBITRARY VALUE
				{
					livingPeeps[i] = false;
					counter++;

					if(counter >= peepsToRemove)
					{ break; }
				}
			}
		}

		counter = 0;
		// A relic is requested, so exactly one living person becomes both special and a relic
		// holder; each visit picks with a 15-in-100 chance.
		if(_mustHaveRelic!=-1)
		{
			while(counter < 1)
			{
				for(int i = 0; i < crowd.Length; i++)
				{
					if(!livingPeeps[i])
					{ continue; }

					if(15 > Random.Range(0,100)){					// ARBITRARY VALUE
						specialPeeps[i] = true;
						relicPeeps[i] = true;
						counter++;

						if(counter >= 1)
						{ break; }
					}
				}			
			}
		}

		counter = 0;
		// Picks amountEndow distinct living, non-special people, repeating sweeps until the count
		// is reached.
		if(amountEndow > 0)
		{
			while(counter < amountEndow)
			{
				for(int i = 0; i < crowd.Length; i++)
				{
					if(!livingPeeps[i]) { continue; }	// ALREADY DEAD
					if(specialPeeps[i]) { continue; }
					
					if(15 > Random.Range(0,100))					// ARBITRARY VALUE
					{
						specialPeeps[i] = true;
						counter++;
						if(counter >= amountEndow)
						{ break; }
					}
				}
			}
		}

		counter = 0;
		// The fractional part of the special percentage acts as the chance of one extra special
		// person.
		if( specialPersonProbability*100f > Random.Range(0f, 100f) )
		{
			while(counter < 1)
			{
				for(int i = 0; i < crowd.Length; i++)
				{
					if(!livingPeeps[i]) { continue; }	// ALREADY DEAD
					if(specialPeeps[i]) { continue; }

					if(15 > Random.Range(0,100))					// ARBITRARY VALUE
					{
						specialPeeps[i] = true;
						counter++;

						if(counter >= 1)
						{ break; }
					}
				}			
			}
		}
		
		// Hidden slots are still positioned and given IDs, so every CrowdPeople gets reset state;
		// only relic holders receive the relic index, and all others receive -1.
		for(int i = 0; i < crowd.Length; i++)
		{
			float position = (UR.y - i*ratio);
			if(!livingPeeps[i]){
				crowdPerson[i].spriteImage.enabled = false;
			} else {
				crowdPerson[i].spriteImage.enabled = true;
			}
			
			crowdPerson[i].SetPosition(position);
			crowdPerson[i].SetIDs(specialPeeps[i], livingPeeps[i], relicPeeps[i] ? _mustHaveRelic : -1);
			crowdPerson[i].SetInitialSpeed();
		}
	}

	private void ResetPeepsArrays()
	{
		for(int i = 0; i < crowd.Length; i++)
		{
			livingPeeps[i] = true;
			specialPeeps[i] = false;
			relicPeeps[i] = false;
		}
	}

	/// <summary>
	/// Sweeps living people, where each is chosen with a 9-in-100 chance. If the first chosen
	/// person is eating, animating or protesting, the method gives up and returns false instead of
	/// trying someone else. It returns true once a message is set and attached.
	/// </summary>
	bool AssignMessage()
	{
		bool ASSIGNED = false;
		while(!ASSIGNED)
		{
			for(int i = 0; i < crowd.Length; i++)
			{
				if(!livingPeeps[i]) { continue; }	// ALREADY DEAD

				if(90 < Random.Range(0,100))					// ARBITRARY VALUE
				{
					if(crowdPerson[i].EATING || crowdPerson[i].SPECIAL_ANIM || crowdPerson[i].PROTESTING)
					{ return false; }
	
					// The integer overload excludes the upper bound, so idx runs from 1 to 28.
					int idx = Random.Range(1, 29);				// 28 Messages
					messageToDisplay = LanguageData.Instance.GetInfo("TacoPhrase", idx.ToString());
					cgt_Ref.AssignMessage(crowdPerson[i], crowdRekts[i], minMaxWidth);
					crowdPerson[i].ToMessaged();

					ASSIGNED = true;
					break;
				}
			}
		}
		return true;
	}

	bool AssignMessageFromState(int _restState)
	{
		bool ASSIGNED = false;
		while(!ASSIGNED)
		{
			for(int i = 0; i < crowd.Length; i++)
			{
				if(!livingPeeps[i]) { continue; }	// ALREADY DEAD

				if(90 < Random.Range(0,100))					// ARBITRARY VALUE
				{
					if(crowdPerson[i].EATING || crowdPerson[i].SPECIAL_ANIM || crowdPerson[i].PROTESTING)
					{ return false; }

					// Special people pass their own ID so the phrase can depend on it; ordinary
					// people pass 0.
					messageToDisplay = TacoPhrases.Instance.GetFromRestState(
						_restState, (specialPeeps[i] ? crowdPerson[i].ID : 0), (int)LanguageData.Instance.m_lang, false);


					// These marker strings are treated as lookup errors: nothing is shown, and the
					// chosen person is not switched to the messaged state.
					if(messageToDisplay == "E: IOR" || messageToDisplay == "E: SOR" || messageToDisplay == "E: NSP"){
						Debug.Log(messageToDisplay);
						return false;
					}

					cgt_Ref.AssignMessage(crowdPerson[i], crowdRekts[i], minMaxWidth);
					crowdPerson[i].ToMessaged();

					ASSIGNED = true;
					break;
				}
			}
		}
		return true;
	}

	bool AssignMessageFromEvent(int _restEvent)
	{
		bool ASSIGNED = false;
		while(!ASSIGNED)
		{
			for(int i = 0; i < crowd.Length; i++)
			{
				if(!livingPeeps[i]) { continue; }	// ALREADY DEAD

				if(90 < Random.Range(0,100))					// ARBITRARY VALUE
				{
					if(crowdPerson[i].EATING || crowdPerson[i].SPECIAL_ANIM || crowdPerson[i].PROTESTING)
					{ return false; }

					messageToDisplay = TacoPhrases.Instance.GetFromRestEvent(_restEvent, (int)LanguageData.Instance.m_lang);
					cgt_Ref.AssignMessage(crowdPerson[i], crowdRekts[i], minMaxWidth);
					crowdPerson[i].ToMessaged();

					ASSIGNED = true;
					break;
				}
			}
		}
		return true;
	}

	public void MakePersonsCelebrate()
	{
		for(int i = 0; i < crowd.Length; i++)
		{
			if(!livingPeeps[i]){ continue; }
			if(specialPeeps[i] || relicPeeps[i])	// Special peeps never celebrate
			{ continue; }

			// People who are eating or speaking keep doing so, unless they are protesting, in
			// which case they switch to celebrating.
			if((crowdPerson[i].EATING || crowdPerson[i].SPEAKING) && !crowdPerson[i].PROTESTING)
			{ continue; }

			crowdPerson[i].ToSpecial();
		}

		m_IsCrowdProtesting = false;
	}

	public void MakePersonsProtest()
	{
		for(int i = 0; i < crowd.Length; i++)
		{
			if(!livingPeeps[i]){ continue; }
			if(specialPeeps[i] || relicPeeps[i])	// Special peeps don't protest
			{ continue; }
			// Each eligible person joins with a 50% chance, so protests are partial.
			if(!crowdPerson[i].CAN_PROTEST)			// Only peeps still on the zone can protest
			{ continue; }
			if(crowdPerson[i].EATING || crowdPerson[i].SPEAKING)
			{ continue; }

			if(Random.value < .5f)
			{
				crowdPerson[i].ToProtest();
			}
		}

		m_IsCrowdProtesting = true;
	}

	/// <summary>
	/// Mirrors restAwake, which Update refreshes from the restaurant every frame.
	/// </summary>
	public bool Awake { get { return restAwake; } }

	public bool IsCrowdProtesting { get { return m_IsCrowdProtesting; } }

	public int RestIdx { get{ return restRef.m_ID; } }
}

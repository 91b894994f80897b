/*
 * A singleton that pops one of two characters up from a randomly chosen side, shows a speech
 * bubble, and then lowers it again. Update drives the flag sequence goUp, isUp, goDown each frame.
 * The Make methods pick the side, which indexes the parallel arrays of transforms, bubbles,
 * animators and particles, and set the message kind. While a character is shown, tutorial, eclipse
 * and fiesta requests are stashed in one slot and replayed once it has gone down, but ordinary
 * appearances are dropped. Eclipse and permanent tutorials skip the timer and stay up until killed
 * explicitly.
 */
using System;
using UnityEngine;

public class TacoPeopleManager : MonoBehaviour
{
	/// <summary>
	/// Awake assigns the instance before any Start runs, so other components can use Instance from
	/// their own Start.
	/// </summary>
	private void Awake()
	{
		TacoPeopleManager._instance = this;
	}

	private void Start()
	{
		this.init = true;
		this.m_curSpeed = 0f;
		// Snapshot of the inspector speed. Later edits to m_MaxSpeed have no effect.
		this.m_trueMaxSpeed = this.m_MaxSpeed;
		this.Initialize();
	}

	private void Update()
	{
		if (!this.init)
		{
			return;
		}
		// A stashed request only replays after MakeGoDown clears personOnDisplay.
		if (this.shouldMakeTutorial && !this.personOnDisplay)
		{
			this.ChooseTutorial();
		}
		if (this.goUp)
		{
			this.MakeGoUp();
		}
		// Eclipse and permanent characters are never timed out here.
		if (this.isUp && !this.eclipse && !this.barbaUpForever)
		{
			this.CheckTTL();
		}
		if (this.goDown)
		{
			this.MakeGoDown();
		}
	}

	public void MakePersonAppear()
	{
		// An ordinary appearance is skipped while the first restaurant is for sale, during the
		// tutorial phase, or while another character is shown.
		if (CityBuilder.Instance.m_RestaurantRefs[0].m_ForSale)
		{
			return;
		}
		if (this.m_TutorialPhase)
		{
			return;
		}
		if (this.personOnDisplay)
		{
			return;
		}
		this.personOnDisplay = true;
		this.m_curSpeed = this.m_trueMaxSpeed;
		// Range(0, 100) yields 0 to 99, so % 2 picks side 0 or 1. Each array therefore needs at
		// least two entries.
		this.m_leftOrRight = UnityEngine.Random.Range(0, 100) % 2;
		this.SetupGoUp();
		this.m_IsBarbacoatl = false;
		this.m_IsTutorial = false;
		this.m_Duration = this.m_DurationNormal;
		if (this.IS_FORCED)
		{
			this.m_TacoPeople[this.m_leftOrRight].Play(false, false, false, true);
		}
		else
		{
			this.m_TacoPeople[this.m_leftOrRight].Play(false, false, false, false);
		}
		// The character still rises without particles when the taco display is hidden.
		if (!UIDisplayController.Instance.IsTacoDisplayed())
		{
			return;
		}
		this.m_Particles[this.m_leftOrRight].Play();
	}

	/// <summary>
	/// There is no personOnDisplay check. SetupGoUp resets both sides, so a character that is
	/// already up is replaced at once.
	/// </summary>
	public void MakeBarbaTip(bool _All = false)
	{
		this.personOnDisplay = true;
		this.m_curSpeed = this.m_trueMaxSpeed;
		this.m_leftOrRight = UnityEngine.Random.Range(0, 100) % 2;
		this.SetupGoUp();
		this.m_IsBarbacoatl = true;
		this.m_IsTutorial = false;
		this.m_AllTips = _All;
		this.m_Duration = this.m_DurationBarbaTuto;
		this.m_TacoPeople[this.m_leftOrRight].Play(true, false, false, false);
		if (!UIDisplayController.Instance.IsTacoDisplayed())
		{
			return;
		}
		this.m_Particles[this.m_leftOrRight].Play();
	}

	/// <summary>
	/// Stash encoding: -1 is an eclipse, -2 is a fiesta, and any other value is a tutorial index.
	/// </summary>
	private void ChooseTutorial()
	{
		int stashedIndex = this.m_StashedIndex;
		if (stashedIndex == -1)
		{
			this.MakeBarbaEclipse();
		}
		else if (stashedIndex != -2)
		{
			this.MakeTutorial(this.m_StashedIndex, this.m_ShouldBePermanent);
		}
		else
		{
			this.MakeBarbaFiesta(this.m_FiestaTacos);
		}
	}

	public void MakeTutorial(int _idx = 0, bool _stayUp = false)
	{
		// The stash has a single slot, so a newer request overwrites an older one.
		if (this.personOnDisplay)
		{
			this.StashTutorial(_idx, string.Empty, _stayUp);
			return;
		}
		this.personOnDisplay = true;
		this.m_curSpeed = this.m_trueMaxSpeed;
		this.m_leftOrRight = UnityEngine.Random.Range(0, 100) % 2;
		this.SetupGoUp();
		this.m_IsBarbacoatl = true;
		this.m_IsTutorial = true;
		this.m_TutIndex = _idx;
		this.barbaUpForever = _stayUp;
		this.m_Duration = this.m_DurationBarbaTuto;
		this.m_TacoPeople[this.m_leftOrRight].Play(true, true, false, false);
		if (UIDisplayController.Instance.IsTacoDisplayed())
		{
			this.m_Particles[this.m_leftOrRight].Play();
		}
		// Clearing this stops Update from replaying the request again.
		this.shouldMakeTutorial = false;
	}

	public void MakeBarbaEclipse()
	{
		// The request is stashed only if the character on screen is not an eclipse. A current
		// eclipse is restarted in place.
		if (this.personOnDisplay && !this.eclipse)
		{
			this.StashTutorial(-1, string.Empty, false);
			return;
		}
		this.personOnDisplay = true;
		this.m_curSpeed = this.m_trueMaxSpeed;
		this.m_leftOrRight = UnityEngine.Random.Range(0, 100) % 2;
		this.SetupGoUp();
		this.m_IsBarbacoatl = true;
		this.m_IsTutorial = true;
		this.eclipse = true;
		this.m_TutIndex = -1;
		this.m_Duration = this.m_DurationNormal;
		this.m_TacoPeople[this.m_leftOrRight].Play(true, false, true, false);
		if (UIDisplayController.Instance.IsTacoDisplayed())
		{
			this.m_Particles[this.m_leftOrRight].Play();
		}
		this.shouldMakeTutorial = false;
	}

	public void MakeBarbaFiesta(string _profits)
	{
		if (this.personOnDisplay)
		{
			this.StashTutorial(-2, _profits, false);
			return;
		}
		this.personOnDisplay = true;
		this.m_curSpeed = this.m_trueMaxSpeed;
		this.m_leftOrRight = UnityEngine.Random.Range(0, 100) % 2;
		this.SetupGoUp();
		this.m_IsBarbacoatl = true;
		this.m_IsTutorial = true;
		this.eclipse = false;
		this.m_TutIndex = -2;
		this.m_FiestaProfits = _profits;
		this.m_Duration = this.m_DurationBarbaTuto;
		this.m_TacoPeople[this.m_leftOrRight].Play(true, false, false, false);
		if (UIDisplayController.Instance.IsTacoDisplayed())
		{
			this.m_Particles[this.m_leftOrRight].Play();
		}
		this.shouldMakeTutorial = false;
	}

	/// <summary>
	/// Only refreshes the bubble while an eclipse character has finished rising.
	/// </summary>
	public void UpdateBarbaEclipse()
	{
		if (!this.eclipse)
		{
			return;
		}
		if (!this.isUp)
		{
			return;
		}
		this.m_Globes[this.m_leftOrRight].UpdateEclipse(EventManager.Instance.GetEclipseRemainingTime());
	}

	private void StashTutorial(int idx, string fiestaTacos, bool _permanent = false)
	{
		this.shouldMakeTutorial = true;
		this.m_FiestaTacos = fiestaTacos;
		this.m_StashedIndex = idx;
		this.m_ShouldBePermanent = _permanent;
	}

	/// <summary>
	/// m_ETACurve advances in seconds, so the rise lasts about one second. At 1 the position snaps
	/// to y = 0 and the bubble appears.
	/// </summary>
	private void MakeGoUp()
	{
		this.m_ETACurve += Time.deltaTime;
		this.m_Pos = this.m_Persons[this.m_leftOrRight].anchoredPosition;
		this.m_Pos.y = this.GetHeightCurve(this.m_ETACurve);
		this.m_Persons[this.m_leftOrRight].anchoredPosition = this.m_Pos;
		if (this.m_ETACurve < 1f)
		{
			return;
		}
		this.m_ETACurve = 1f;
		this.m_Pos.y = 0f;
		this.m_Persons[this.m_leftOrRight].anchoredPosition = this.m_Pos;
		if (this.eclipse)
		{
			this.m_Globes[this.m_leftOrRight].MakeMessage(this.EclipseInfo, this.m_IsBarbacoatl);
		}
		else
		{
			this.m_Globes[this.m_leftOrRight].MakeMessage(this.SearchMessage, this.m_IsBarbacoatl);
		}
		this.goUp = false;
		this.isUp = true;
		this.m_ETA = 0f;
		this.m_curSpeed = 0f;
		this.m_ETACurve = 0f;
	}

	/// <summary>
	/// Parabola: x = 0 gives -90, the peak at x = 0.625 gives about 50.6, and x = 1 gives 0, so the
	/// character overshoots and then settles.
	/// </summary>
	private float GetHeightCurve(float _x)
	{
		return -360f * _x * _x + 450f * _x - 90f;
	}

	private string EclipseInfo
	{
		get
		{
			// The base text is built once and cached. The remaining time is appended fresh on
			// every read.
			if (this.eclipseText == string.Empty)
			{
				this.eclipseText = this.SearchMessage;
			}
			return this.eclipseText + " " + EventManager.Instance.GetEclipseRemainingTime();
		}
	}

	private string SearchMessage
	{
		get
		{
			string result;
			// Tutorial is checked before Barbacoatl, which is checked before the ordinary message.
			if (this.m_IsTutorial)
			{
				result = this.GetBarbacoatlTutorial(this.m_TutIndex);
			}
			else if (this.m_IsBarbacoatl)
			{
				result = this.GetBarbacoatlMessage;
			}
			else
			{
				result = this.GetMessage;
			}
			return result;
		}
	}

	private string GetMessage
	{
		get
		{
			if (this.IS_FORCED)
			{
				return "Viva Tacos!";
			}
			return TacoPhrases.Instance.GetFromRestState((int)TacoPhrases.RestaurantStates.TACO, 0, (int)LanguageData.Instance.m_lang, false);
		}
	}

	private string GetBarbacoatlMessage
	{
		get
		{
			return TacoPhrases.Instance.GetFromRestState((int)TacoPhrases.RestaurantStates.TACO, TacoPhrases.BARBACOATL_ID, (int)LanguageData.Instance.m_lang, this.m_AllTips);
		}
	}

	private string GetBarbacoatlTutorial(int _idx)
	{
		switch (_idx)
		{
		case -2:
			return this.m_FiestaProfits + " " + TacoPhrases.Instance.GetFromTutorial(_idx, (int)LanguageData.Instance.m_lang);
		case 0:
			// The coin count is capped at the daily maximum, so 7 coins against a maximum of 5
			// reads "5/5".
			return TacoPhrases.Instance.GetFromTutorial(_idx, (int)LanguageData.Instance.m_lang) + " " + Mathf.Min(GameData.Instance.m_PremiumCoinThisDay, GameData.Instance.MaxChilicoinPerDay).ToString() + "/" + GameData.Instance.MaxChilicoinPerDay.ToString();
		default:
			return TacoPhrases.Instance.GetFromTutorial(_idx, (int)LanguageData.Instance.m_lang);
		}
	}

	/// <summary>
	/// Resets every character to m_HeightZero and kills its bubble and animation. It indexes
	/// m_Globes and m_TacoPeople by m_Persons' length.
	/// </summary>
	private void Initialize()
	{
		for (int i = 0; i < this.m_Persons.Length; i++)
		{
			this.m_Pos = this.m_Persons[i].anchoredPosition;
			this.m_Pos.y = this.m_HeightZero;
			this.m_Persons[i].anchoredPosition = this.m_Pos;
			this.m_Globes[i].KillMessage();
			this.m_TacoPeople[i].Stop();
		}
	}

	/// <summary>
	/// m_ETA is not reset here. The end of MakeGoUp zeroes it.
	/// </summary>
	private void SetupGoUp()
	{
		this.Initialize();
		this.goUp = true;
		this.isUp = false;
		this.goDown = false;
		this.m_ETACurve = 0f;
	}

	/// <summary>
	/// m_ETA counts the seconds spent up. Once it reaches m_Duration (by default 3 for normal, 6
	/// for tutorial), the descent starts.
	/// </summary>
	private void CheckTTL()
	{
		this.m_ETA += Time.deltaTime;
		if (this.m_ETA < this.m_Duration)
		{
			return;
		}
		this.goDown = true;
		this.isUp = false;
		this.m_Globes[this.m_leftOrRight].DisappearMessage();
	}

	public void KillBarbaEclipse()
	{
		this.eclipse = false;
		this.goDown = true;
		this.isUp = false;
		this.m_Globes[this.m_leftOrRight].DisappearMessage();
	}

	public void KillPermanentTuto()
	{
		if (!this.barbaUpForever)
		{
			return;
		}
		this.barbaUpForever = false;
		this.goDown = true;
		this.isUp = false;
		this.m_Globes[this.m_leftOrRight].DisappearMessage();
	}

	private void MakeGoDown()
	{
		// Speed starts at 0 and gains -2 times max speed per second. With a max of 400, the speed
		// is -200 after 0.25 s and is clamped at -400 from 0.5 s on.
		this.m_curSpeed -= Time.deltaTime * this.m_trueMaxSpeed * 2f;
		this.m_curSpeed = ((Mathf.Abs(this.m_curSpeed) < this.m_trueMaxSpeed) ? this.m_curSpeed : (-this.m_trueMaxSpeed));
		this.m_Pos = this.m_Persons[this.m_leftOrRight].anchoredPosition;
		this.m_Pos.y = this.m_Pos.y + this.m_curSpeed * Time.deltaTime;
		this.m_Persons[this.m_leftOrRight].anchoredPosition = this.m_Pos;
		// The descent ends at or below m_HeightZero. Clearing personOnDisplay then allows the next
		// appearance or stashed request.
		if (this.m_Pos.y > this.m_HeightZero)
		{
			return;
		}
		this.m_Pos.y = this.m_HeightZero;
		this.m_Persons[this.m_leftOrRight].anchoredPosition = this.m_Pos;
		this.m_TacoPeople[this.m_leftOrRight].Stop();
		this.goDown = false;
		this.personOnDisplay = false;
	}

	public void KillParticles()
	{
		for (int i = 0; i < this.m_Particles.Length; i++)
		{
			this.m_Particles[i].Stop();
			// Clear removes particles already emitted, which Stop alone would leave running out.
			this.m_Particles[i].Clear();
		}
	}

	/// <summary>
	/// The tutorial phase blocks only MakePersonAppear, not the Barbacoatl methods.
	/// </summary>
	public void StartTutorialPhase()
	{
		this.m_TutorialPhase = true;
	}

	public void EndTutorialPhase()
	{
		this.m_TutorialPhase = false;
	}

	public static TacoPeopleManager Instance
	{
		get
		{
			return TacoPeopleManager._instance;
		}
	}

	private static TacoPeopleManager _instance;

	[SerializeField]
	private RectTransform[] m_Persons;

	[SerializeField]
	private GlobeTextTaco[] m_Globes;

	[SerializeField]
	private TacoPeople[] m_TacoPeople;

	[SerializeField]
	private ParticleSystem[] m_Particles;

	/// <summary>
	/// The hidden resting y position that characters return to.
	/// </summary>
	public float m_HeightZero;

	public float m_MaxSpeed;

	public bool IS_FORCED;

	private bool m_IsBarbacoatl;

	private bool m_IsTutorial;

	private int m_TutIndex;

	private int m_StashedIndex;

	private bool m_ShouldBePermanent;

	private string m_FiestaTacos;

	private bool m_TutorialPhase;

	private float m_Duration;

	private bool m_AllTips;

	private float m_curSpeed;

	private float m_trueMaxSpeed;

	private bool init;

	private bool goUp;

	private bool isUp;

	private bool goDown;

	private bool personOnDisplay;

	private bool shouldMakeTutorial;

	private bool eclipse;

	private string eclipseText = string.Empty;

	private bool barbaUpForever;

	private int m_leftOrRight;

	private float m_ETA;

	private float m_ETACurve;

	private Vector2 m_Pos = new Vector2(0f, 0f);

	public float m_DurationNormal = 3f;

	public float m_DurationBarbaTuto = 6f;

	private TacoPhrases.RestaurantStates m_State;

	private string m_FiestaProfits = string.Empty;
}

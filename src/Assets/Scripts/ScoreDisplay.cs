/*
 * Draws the main score as per-digit sprites positioned for each digit count, and fills the
 * drag-rate, city-rate, bank and chili texts with inline-graphic prefixes. UpdateValues(score,
 * prevScore) starts a stepped count. Update advances it every m_Interval seconds, and each step
 * goes through UpdateScore. UpdateScore picks a layout row and the digits to show, then hands them
 * to UpdateNumberFrames. AddSlideTacos accumulates drags between UpdateRate calls, which publish
 * the total and check the quick-drag achievement, while the remaining methods format large
 * numbers, times and capped counts as strings.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreDisplay : TacoBase
{
	

	public Image m_Dot;
	public Image[] m_FramesRef;
	public Image m_NumberName;
	public Image m_TacoIcon;
	public TextMeshProUGUI m_ChilliCount;
	public TextMeshAnimated m_ChiliTextAnim;
	public RectTransform m_ScoreHolder;
	public TextMeshProUGUI m_DragTPS;
	public TextMeshProUGUI m_CityTPS;
	public TextMeshProUGUI m_Bank;

	public bool m_CityTPSAllowed = true;
	public bool m_DragTPSAllowed = true;
	public bool m_BankAllowed = true;

	/// <summary>
	/// Starts at -1 so the first UpdateScore with any other value repaints; after that, an
	/// unchanged score skips all sprite work.
	/// </summary>
	private double m_LastScore = -1;
	private double m_LastRate;
	private double m_CurTickAmount;
	public int m_CurDragsPerSecond;
	public double m_CurTacosPerSecond;
	private string m_TPSInlineGraphic;
	private string m_TPSNumberColor;
	private string m_BankInlineGraphic;

	public Sprite m_TacoDoubledSprite;
	public Sprite m_TacoSprite;
	private float m_FakeScore;
	bool updating;

	private float m_ETA;
	double m_currentScore = 0;

	double m_targetScore = -1;
	double m_scoreIncrement = 0;
	/// <summary>
	/// Fraction of the gap covered per tick: with m_Interval at 0.1 s, a count from 100 to 200 adds
	/// 10 every tick and lands in about one second.
	/// </summary>
	double m_MultFactor = 0.1;

	string m_InlineStr;

	// These are the inverse so from right to left
	float[,] m_FixedPositions = {
		{8.0f,    0  ,   0  ,   0  ,   0 ,   0  ,   0  ,   0},	// 1 digit
		{17.7f,   1.7f,   0  ,   0  ,   0 ,   0  ,   0  ,   0},	// 2 digits
		{24.9f,   8.9f,  -7.1f, 0  ,   0 ,   0  ,   0  ,   0},	// 3 digits
		{34.8f,   18.8f, 2.8f, -18.2f, 0 ,   0  ,   0  ,   0},	// 4 digits
		{45.0f,   29.0f, 13.0f, -8.0f, -24.0f,   0  ,   0  ,   0},	// 5 digits
		{52.1f,   36.1f, 20.1f, -0.9f, -16.9f, -32.9f,   0  ,   0},	// 6 digits
		{31.7f,   15.7f, -0.3f, -26.5f,  0   ,   0  , -13.7f, 49.0f},	// 7 digits
		{41.5f,   25.5f,  9.5f, -16.7f, -32.7f,   0  ,  -3.9f, 58.8f},	// 8 digits
		{48.1f,   32.1f, 16.1f, -10.1f, -26.1f, -42.1f,  2.7f, 65.4f},	// 9 digits
	};

	/// <summary>
	/// Taco icon x for each layout row, indexed like the first dimension of m_FixedPositions.
	/// </summary>
	float[] m_TacoIconPosistions = {
		-13.4f,
		-19.7f,
		-28.5f,
		-39.6f,
		-45.4f,
		-54.3f,
		-47.9f,
		-54.1f,
		-63.5f
	};

	public string[] m_ScalesLetters =
	{
		string.Empty,
		"k",
		"M",
		"B",
		"T",
		"C",
		"Q",
		"S",
		"Z",
		"O",
		"N",
		"D",
		"U",
		"V",
		"W",
		"F",
		"G"
	};

	private static ScoreDisplay _instance;
	/// <summary>
	/// -1 matches no layout row, so the first UpdateNumberFrames call always writes positions.
	/// </summary>
	private int m_CurFramesID = -1;

	private float m_Interval = 0.1f;

	public static ScoreDisplay Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// Instance returns whichever ScoreDisplay ran Awake last, and null before any has.
		_instance = this;
	}

	public void UpdateTacoClonerUI()
	{
		if (GameData.Instance.TacoClonerActive)
		{
			m_TacoIcon.sprite = m_TacoDoubledSprite;
			m_TacoIcon.SetNativeSize();
		}
		else
		{
			m_TacoIcon.sprite = m_TacoSprite;
			m_TacoIcon.SetNativeSize();
		}
	}

	public void UpdateValues(double _Score)
	{
		UpdateScore(_Score);
	}

	public void UpdateGlobalCounters(string _dragTps, string _tps, string _bank)
	{
		if( m_CityTPSAllowed )
		{
			m_CityTPS.text = GetInlineStr(InlineGraphID.TPSTACO) + _tps;
		}

		if( m_DragTPSAllowed )
		{
			m_DragTPS.text = GetDragLvl() + _dragTps;
		}
		
		if( m_BankAllowed )
		{
			m_Bank.text = GetInlineStr(InlineGraphID.EARNINGS) + _bank;
		}
	}

	/// <summary>
	/// Tap status 1 to 3 puts the matching tapper graphic and a space before the sun taco graphic;
	/// an inactive tap or any other status yields the sun taco graphic alone.
	/// </summary>
	string GetDragLvl()
	{
		if( GameData.Instance.TacoTapActive )
		{
			switch( GameData.Instance.TacoTapStatus )
			{
				case 1: return GetInlineStr(InlineGraphID.TAPPER_1) + " " + GetInlineStr(InlineGraphID.SUNTACO);
				case 2: return GetInlineStr(InlineGraphID.TAPPER_2) + " " + GetInlineStr(InlineGraphID.SUNTACO);
				case 3: return GetInlineStr(InlineGraphID.TAPPER_3) + " " + GetInlineStr(InlineGraphID.SUNTACO);
			}
		}

		return GetInlineStr(InlineGraphID.SUNTACO);
	}

	public void UpdateValues(double _score, double _prevScore)
	{
		
		m_currentScore = _prevScore;
		m_targetScore = _score;
		// The step is signed, so counts can run down as well as up; with equal scores the step is
		// 0, neither stop test in Update is met, and ticks continue while UpdateScore returns
		// early on the unchanged value.
		m_scoreIncrement = (_score - _prevScore) * m_MultFactor;
		updating = true;
		m_TacoIcon.SetNativeSize();

	}

	public void TryUpdateRate()
	{
		UpdateRate();
	}

	void Update()
	{
		if (!updating) return;
		m_ETA += Time.deltaTime;
		// m_ETA accumulates frame time so a step happens at most once per m_Interval whatever the
		// frame rate; time beyond the interval is dropped on reset.
		if (m_ETA < m_Interval) return;
		m_ETA = 0.0f;
		m_currentScore += m_scoreIncrement;
		// Passing the target in the direction of travel snaps to the exact target and stops the
		// count.
		if ((m_scoreIncrement > 0 && m_currentScore > m_targetScore) ||
			(m_scoreIncrement < 0 && m_currentScore < m_targetScore))
		{
			UpdateScore(m_targetScore);
			updating = false;
		}
		else
		{
			UpdateScore(m_currentScore);
		}
		
	}

	public void AddSlideTacos(double _amount)
	{
		// Each call counts one drag and adds its amount to the interval totals that UpdateRate
		// publishes and clears.
		m_CurTickAmount += _amount;
		m_CurDragsPerSecond++;
	}

	public void UpdateRate()
	{
		// An interval whose total equals the last published one is discarded: counters reset, but
		// m_CurTacosPerSecond and the achievement check are left alone, so two empty intervals in
		// a row publish 0 only once.
		if (m_LastRate == m_CurTickAmount)
		{
			m_CurTickAmount = 0;
			m_CurDragsPerSecond = 0;
			return;
		}
		m_LastRate = m_CurTickAmount;
		m_CurTacosPerSecond = m_CurTickAmount;
		// The achievement is checked only when tap and altered input are both off and this
		// interval's drag count reaches m_QuickDrawValue.
		if (!GameData.Instance.TacoTapActive &&
			!GameData.Instance.AlteredInput &&
			m_CurDragsPerSecond >= GameData.Instance.m_QuickDrawValue)
		{
			AchievementManager.Instance.TryUnlockAchievement(AchievementType.DRAG_TORTILLA_FAST, m_CurDragsPerSecond);
			GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.QUICK_DRAW);
		}
		m_CurTickAmount = 0;
		m_CurDragsPerSecond = 0;
	}

	public void UpdateScore(double _score)
	{
		if (m_LastScore == _score) return;
		m_LastScore = _score;
		// The "#" format rounds to whole digits with no separators and gives an empty string for
		// 0, hence the "0" fallback.
		string[] splitNums = _score.ToString("#").Split('.');
		string score = splitNums[0].Length > 0 ? splitNums[0] : "0";
		int ilength = score.Length;

		// Up to six digits, the layout row is the digit count minus one and every digit is drawn
		// with no scale name.
		switch (ilength)
		{
			case 0:
				Debug.Log("Something wrong happened!!, the score must have at least 1 character");
				break;
			case 1:
				UpdateNumberFrames(0, score);
				break;
			case 2:
				UpdateNumberFrames(1, score);
				break;
			case 3:
				UpdateNumberFrames(2, score);
				break;
			case 4:
				UpdateNumberFrames(3, score);
				break;
			case 5:
				UpdateNumberFrames(4, score);
				break;
			case 6:
				UpdateNumberFrames(5, score);
				break;
			default:
				// Seven digits and up keep 4 to 6 leading digits plus a scale name: 1234567890 (10
				// digits) gives 3, so scale 1, remainder 0, "1234" on row 6; 12345678 gives scale
				// 0, remainder 1, "12345" on row 7.
				ilength -= 7;
				int scaleIndex = ilength / 3; // Set scale.
				ilength = ilength % 3;
				UpdateNumberFrames(ilength + 6, score.Substring(0, ilength + 4), scaleIndex);

				break;
		}
	}

	private void UpdateNumberFrames(int _ID, string _score, int _nameID = -1)
	{
		// Update Numbers
		for (int i = 0; i < m_FramesRef.Length; i++)
		{
			if (i < _score.Length)
			{
				// Frame 0 takes the last character, so digits fill right to left; subtracting 48
				// turns an ASCII digit into its index in m_Numbers.
				m_FramesRef[i].sprite = SpriteResources.Instance.m_Numbers[(int)_score[(_score.Length - (i + 1))] - 48];
				m_FramesRef[i].enabled = true;
			}
			else
			{
				m_FramesRef[i].enabled = false;
			}
		}

		int id = _ID;

		// Update number name
		if( _nameID == -1 )
		{
			m_NumberName.enabled = false;
			m_Dot.enabled = false;
		}
		else
		{
			// A scale index past the available name sprites hides the name but still shows the
			// dot.
			if (_nameID >= SpriteResources.Instance.m_NumberNames.Length)
				m_NumberName.enabled = false;
			else
			{
				m_NumberName.enabled = true;
				m_NumberName.sprite = SpriteResources.Instance.m_NumberNames[_nameID];
			}
			m_Dot.enabled = true;
		}
		

		// Positions depend only on _ID, so they are rewritten only when the layout row changes;
		// digit sprites and visibility above are refreshed on every call.
		if ( m_CurFramesID == _ID ) // Optimization
			return;

		// Update positions
		for (int i = 0; i < m_FramesRef.Length; i++)
			m_FramesRef[i].rectTransform.anchoredPosition = new Vector2( m_FixedPositions[id, i], m_FramesRef[i].rectTransform.anchoredPosition.y );

		// Update extras ( Dot, Scale, TacoIcon )
		m_Dot.rectTransform.anchoredPosition = new Vector2( m_FixedPositions[id,6], m_Dot.rectTransform.anchoredPosition.y );
		m_NumberName.rectTransform.anchoredPosition = new Vector2( m_FixedPositions[id,7], m_NumberName.rectTransform.anchoredPosition.y );
		m_TacoIcon.rectTransform.anchoredPosition = new Vector2(m_TacoIconPosistions[id], m_TacoIcon.rectTransform.anchoredPosition.y );

		// Apply ID
		m_CurFramesID = _ID;
	}

	Sprite GetNumber(char _n)
	{
		// Characters '0' to '8' map to their own sprite; any other character falls to sprite 9.
		switch(_n)
		{
			case '0': return SpriteResources.Instance.m_Numbers[0];
			case '1': return SpriteResources.Instance.m_Numbers[1];
			case '2': return SpriteResources.Instance.m_Numbers[2];
			case '3': return SpriteResources.Instance.m_Numbers[3];
			case '4': return SpriteResources.Instance.m_Numbers[4];
			case '5': return SpriteResources.Instance.m_Numbers[5];
			case '6': return SpriteResources.Instance.m_Numbers[6];
			case '7': return SpriteResources.Instance.m_Numbers[7];
			case '8': return SpriteResources.Instance.m_Numbers[8];
			default : return SpriteResources.Instance.m_Numbers[9];
		}
	}

	public void UpdateChilliAmount(int _amount)
	{
		// Amounts below 9999 are shown exactly; 9999 and above read "+9999".
		if( _amount < 9999 )
		{
			m_ChiliTextAnim.text = GetInlineStr( InlineGraphID.CHILICOIN ) + _amount.ToString();
		}
		else
		{
			m_ChiliTextAnim.text = GetInlineStr(InlineGraphID.CHILICOIN) + "+9999";
		}
	}

	public void UpdateMedals(int _amount)
	{

	}

	public string FloatTo4DigitsScale(float _value)
	{
		// Larger values are floored, and their digit count picks letter index (digits-1)/3 and how
		// many digits sit before the point: 12345 has 5 digits, index 1, two leading digits,
		// giving "12.34k". Four digits always follow, truncated rather than rounded.
		if (_value < 9999) return _value.ToString("F0");

		string value = System.Math.Floor(_value).ToString("F0");

		int scaleNameIndex = (value.Length - 1) / 3;
		int substringID = value.Length - (scaleNameIndex * 3 );

		switch (substringID)
		{
			case 1 : return value[0] + "." + value[1] + value[2] + value[3] + m_ScalesLetters[scaleNameIndex];
			case 2 : return value[0].ToString() + value[1] + "." + value[2] + value[3] + m_ScalesLetters[scaleNameIndex];
			case 3 : return value[0].ToString() + value[1] + value[2] + "." + value[3] + m_ScalesLetters[scaleNameIndex];
		}

		return "ERROR!";
	}

	public string FloatTo4DigitsScale(double _value)
	{
		// Unlike the float overload, F0 here rounds rather than floors, and the letter index is
		// clamped to the last entry, so past that scale the digit split still follows the real
		// length but the letter stops growing.
		if (_value < 9999) return _value.ToString("F0");

		string value = _value.ToString("F0");

		int scaleNameIndex = (value.Length - 1) / 3;
		int substringID = value.Length - (scaleNameIndex * 3);

		if (scaleNameIndex >= m_ScalesLetters.Length)
			scaleNameIndex = m_ScalesLetters.Length - 1;

		switch (substringID)
		{
			case 1: return value[0] + "." + value[1] + value[2] + value[3] + m_ScalesLetters[scaleNameIndex];
			case 2: return value[0].ToString() + value[1] + "." + value[2] + value[3] + m_ScalesLetters[scaleNameIndex];
			case 3: return value[0].ToString() + value[1] + value[2] + "." + value[3] + m_ScalesLetters[scaleNameIndex];
		}

		return "ERROR!";
	}

	public string TickToTimeFormat(int _ticks)
	{
		// Input is seconds: 3725 gives 1 h, 2 min, 5 s and prints "01h02m", while 125 prints
		// "02m05s"; seconds are dropped once an hour is reached.
		int hours = _ticks / 3600;
		_ticks = _ticks % 3600;

		int mins = _ticks / 60;
		int secs = _ticks % 60;

		if (hours > 0)
			return hours.ToString("D2") + "h" + mins.ToString("D2") + "m";
		else
			return mins.ToString("D2") + "m" + secs.ToString("D2") + "s";
	}

	public string GetTextFromNumber(double _number, int _maxDigits)
	{
		// Below 10^_maxDigits the number prints rounded with group separators; at or above it, the
		// text is "+" plus the largest number of that many digits, so _maxDigits 3 turns 1000 into
		// "+999".
		float numberDigits = Mathf.Pow(10, _maxDigits);

		if (numberDigits > _number)
			return _number.ToString("N0");
		else
			return "+" + (numberDigits - 1).ToString("N0");
	}

}

using UnityEngine;
using UnityEngine.UI;

public class UIPurpleManager : MonoBehaviour {

    /// <summary>
    /// The order of these members must match m_Alignments, since each value's int is used as an
    /// index into it.
    /// </summary>
    enum Alignment {
        Center,
        Left,
        Right,
        FarLeft,
        FarRight,
        None
    }

    private static UIPurpleManager _instance;

    public RectTransform m_InfoPanel;
    private Vector2 m_InfoPosA = new Vector2(0, 12);
    private Vector2 m_InfoPosB = new Vector2(0, 17);

    public Image m_PurpleAreaLine;

    public RectTransform m_DragTPS;
    public RectTransform m_DragInline;

    public RectTransform m_CityTPS;
    public RectTransform m_CityInline;

    public RectTransform m_Bank;
    public RectTransform m_BankInline;

    /// <summary>
    /// These are x offsets indexed by (int)Alignment, e.g. FarLeft (3) gives -100. None maps to 0,
    /// the same as Center.
    /// </summary>
    private int[] m_Alignments = { 0, -60, 60, -100, 100, 0 };

    private int m_curState = 0;



    public static UIPurpleManager Instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// The last instance to wake becomes Instance. Instance stays null before any Awake runs.
    /// </summary>
    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// This cycles the states 0, 1, 2, 3 and then back to 0.
    /// </summary>
    public void PurpleStateClick() {
        if (m_curState == 3) {
            m_curState = 0;
        } else {
            m_curState++;
        }
        UpdateInfo();
    }

    /// <summary>
    /// The value is not range-checked. Only 0 to 3 change the layout, and other values leave it as
    /// it was.
    /// </summary>
    public void SetPurpleState(int _value) {
        m_curState = _value;
        UpdateInfo();
    }

    void UpdateInfo() {
        switch (m_curState) {
            case 0:
                SwitchLayer(_mainScoreTop: false, _enableLine: false);
                break;
            case 1:
                SwitchLayer(_mainScoreTop: true, _enableLine: true, _dragAlign: Alignment.Center);
                break;
            case 2:
                SwitchLayer(_mainScoreTop: true, _enableLine: true, _dragAlign: Alignment.Left, _cityAlign: Alignment.Right);
                break;
            case 3:
                SwitchLayer(_mainScoreTop: true, _enableLine: true, _dragAlign: Alignment.FarLeft, _cityAlign: Alignment.FarRight, _BankAling: Alignment.Center);
                break;
            default:

                break;
        }
    }

    void SwitchLayer(bool _mainScoreTop = true, bool _enableLine = true, Alignment _dragAlign = Alignment.None, Alignment _cityAlign = Alignment.None, Alignment _BankAling = Alignment.None) {
        if (_mainScoreTop) {
            m_InfoPanel.anchoredPosition = m_InfoPosA;
        } else {
            m_InfoPanel.anchoredPosition = m_InfoPosB;
        }

        m_PurpleAreaLine.enabled = _enableLine;

        // A counter with no alignment is disallowed and its text is emptied.
        if (_dragAlign != Alignment.None) {
            ScoreDisplay.Instance.m_DragTPSAllowed = true;
        } else {
            ScoreDisplay.Instance.m_DragTPSAllowed = false;
            ScoreDisplay.Instance.m_DragTPS.text = string.Empty;
        }

        if (_cityAlign != Alignment.None) {
            ScoreDisplay.Instance.m_CityTPSAllowed = true;
        } else {
            ScoreDisplay.Instance.m_CityTPSAllowed = false;
            ScoreDisplay.Instance.m_CityTPS.text = string.Empty;
        }

        if (_BankAling != Alignment.None) {
            ScoreDisplay.Instance.m_BankAllowed = true;
        } else {
            ScoreDisplay.Instance.m_BankAllowed = false;
            ScoreDisplay.Instance.m_Bank.text = string.Empty;
        }

        // Only x moves; each element keeps its current y.
        m_DragTPS.anchoredPosition = new Vector2(m_Alignments[(int)_dragAlign], m_DragTPS.anchoredPosition.y);
        m_CityTPS.anchoredPosition = new Vector2(m_Alignments[(int)_cityAlign], m_CityTPS.anchoredPosition.y);
        m_Bank.anchoredPosition = new Vector2(m_Alignments[(int)_BankAling], m_Bank.anchoredPosition.y);

        m_DragInline.anchoredPosition = new Vector2(m_Alignments[(int)_dragAlign], m_DragInline.anchoredPosition.y);
        m_CityInline.anchoredPosition = new Vector2(m_Alignments[(int)_cityAlign], m_CityInline.anchoredPosition.y);
        m_BankInline.anchoredPosition = new Vector2(m_Alignments[(int)_BankAling], m_BankInline.anchoredPosition.y);

        // Every layout change resets the three global counters to zero.
        ScoreDisplay.Instance.UpdateGlobalCounters("0", "0", "0");
    }
}

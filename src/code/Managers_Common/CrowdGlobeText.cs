/*
 * Shows a speech globe above a crowd person's UI element. AssignMessage ties it to a person, a
 * target rect and horizontal limits, and MakeMessage picks a colour, wraps the text and lays out
 * the globe. Update then grows the body, types the text and reveals the pointer, and a lifetime
 * counter later starts a shrink that ends by notifying the person. FakeStart must run first,
 * because Update does nothing until it has. AssignMessage must precede MakeMessage, because layout
 * reads the target and the person's direction.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CrowdGlobeText : MonoBehaviour {

    RectTransform target;

    CrowdPeople peep;
    [SerializeField]
    Vector2 minMaxWidth;
    [SerializeField]
    Vector2 minMaxAdjustedWidth;

    [SerializeField]
    Vector2 minMaxPointerWidth;

    [SerializeField]
    GameObject m_GlobeBody;
    [SerializeField]
    GameObject m_GlobePointer;

    [SerializeField]
    GameObject m_GlobeText;
    [SerializeField]
    Color[] m_Colors;
    [SerializeField]
    Sprite[] spritesBody;
    [SerializeField]
    Sprite[] spritesPointer;
    Image img_Body;
    Image img_Pointer;

    public string m_Message;
    string messageToSend;
    Color messageColor;

    private RectTransform m_BodyRect;
    private RectTransform m_PointerRect;
    private RectTransform m_TextRect;
    private RectTransform m_MainRect;
    private TextMeshProUGUI messageText;

    /// <summary>
    /// m_calculatingMessage is true while a grow/type or shrink animation runs; m_appearing stays
    /// true from layout until a shrink starts, so it also covers a fully shown globe.
    /// </summary>
    private bool m_calculatingMessage = false;
    private bool m_appearing = false;
    private bool message_visible;

    private float messageHeight;

    private float charWidth;
    private float charHeight;
    private byte maxCharsPerLine;
    private Vector2 GlobeSize;

    private float ETA_Globe;
    private float ETA_Text;


    public Vector2 minMaxTimePerCharacter;
    public float globeTimeToAppear;
    private float textTimeToAppear;

    private bool globe;
    private bool initialized = false;
    public float TTL;
    private float ETA_TTL;
    bool living = false;
    bool assigned = false;

    public void FakeStart () {
        m_BodyRect = m_GlobeBody.GetComponent<RectTransform>();
        m_PointerRect = m_GlobePointer.GetComponent<RectTransform>();
        m_TextRect = m_GlobeText.GetComponent <RectTransform>();
        m_MainRect = this.gameObject.GetComponent<RectTransform>();
        img_Body = m_GlobeBody.GetComponent<Image>();
        img_Pointer = m_GlobePointer.GetComponent<Image>();
        messageText = m_GlobeText.GetComponent<TextMeshProUGUI>();

		img_Body.enabled = false;
		img_Pointer.enabled = false;
		messageText.enabled = false;

        // Wrapped lines stay under maxCharsPerLine characters, and the globe is the longest line
        // times charWidth wide.
        charWidth = 10f;
        charHeight = 23f;
        maxCharsPerLine = 15;

        m_calculatingMessage = false;
        m_appearing = false;

        messageHeight = Screen.height*0.03f;

        ETA_TTL = 0;
        living = false;

        initialized = true;
        assigned = false;
    }

    void Update()
    {
        if (!initialized) { return; }

        if (living)
        {
            CheckTTL();
        }

        // CheckTTL runs before this gate so an expired lifetime starts shrinking the same frame;
        // both animation steps run each frame, but m_appearing lets only one advance.
        if (!m_calculatingMessage)
        { 
            return;
        }
        MakeMessageAppear();
        MakeMessageDisappear();
    }

    void CheckTTL()
    {
        ETA_TTL += Time.deltaTime;
        // ETA_TTL counts from layout, so TTL includes the appear animation; DisappearMessage is
        // ignored until typing ends, then fires at once if TTL has already passed.
        if (ETA_TTL < TTL) { return; }
        DisappearMessage();
    }

    void PositionMessage()
    {
        if (!message_visible) { return; }
        Vector2 v2 = target.anchoredPosition;
        messageHeight = target.sizeDelta.y*target.localScale.y;
        messageHeight += messageHeight * 0.25f;
        v2.y += messageHeight;

        Vector3 newSc = m_PointerRect.localScale;
        // A ±2 x scale flips the pointer toward the person's direction, but a clamped globe forces
        // it to 2 at the left limit and -2 at the right.
        newSc.x = (peep.GetDirection) ? 2 : -2;
        if (v2.x < minMaxAdjustedWidth.x)
        { 
            v2.x = minMaxAdjustedWidth.x;
            newSc.x = 2f;
        }
        if (v2.x > minMaxAdjustedWidth.y)
        {
            v2.x = minMaxAdjustedWidth.y;
            newSc.x = -2f;
        }
        m_MainRect.anchoredPosition = v2;

        v2 = m_PointerRect.anchoredPosition;
        v2.x = 0;
        if (target.anchoredPosition.x < minMaxAdjustedWidth.x)
        { 
            // E.g. limits (-300, 300), a 150-wide globe and a 20-wide pointer give adjusted (-225,
            // 225) and pointer limits (-259, 259); a target at -280 gives Max(-280, -259) + 225 =
            // -34.
            v2.x = Mathf.Max(target.anchoredPosition.x, minMaxPointerWidth.x)+minMaxAdjustedWidth.y;
        }
        if (target.anchoredPosition.x > minMaxAdjustedWidth.y)
        {
            v2.x = Mathf.Min(target.anchoredPosition.x, minMaxPointerWidth.y)+minMaxAdjustedWidth.x;
        }
        m_PointerRect.anchoredPosition = v2;
        m_PointerRect.localScale = newSc;
    }

    public void AssignMessage(CrowdPeople person, RectTransform t, Vector2 limits)
    {
        minMaxWidth = limits;
        minMaxAdjustedWidth = limits;
        minMaxPointerWidth = limits;
        target = t;
        peep = person;
        assigned = true;
    }

    public void MakeMessage(string m)
    {
        if (m_calculatingMessage) { return; }

        // One random index picks the colour and both sprites, so spritesBody and spritesPointer
        // need at least as many entries as m_Colors.
        int colorIndex = UnityEngine.Random.Range(0, m_Colors.Length);
        
        m_Message = m;
        messageColor = m_Colors[colorIndex];

        img_Body.sprite = spritesBody[colorIndex];
        img_Pointer.sprite = spritesPointer[colorIndex];

        // While a globe is shown, only the stored message and sprites change; the text isn't
        // re-laid out and the colour waits for the next layout.
        if (!m_appearing)
        {
            CalculateMessageGlobe();
        }
    }

    public void DisappearMessage()
    {
        // Outside an animation the shrink starts even when no globe is shown, and still ends by
        // notifying the person.
        if (m_calculatingMessage) { return; }
        CalculateDestroyMessage();
    }

    /// <summary>
    /// Hides everything without animation, notifies the person only if AssignMessage has run, and
    /// leaves the body and text sizes as they were.
    /// </summary>
    public void KillMessage()
    {
        messageText.text = string.Empty;
        messageText.enabled = false;
        m_appearing = false;
        img_Pointer.enabled = false;
        m_calculatingMessage = false;
        message_visible = false;

        img_Body.enabled = false;
        living = false;
        ETA_Globe = 0f;
        ETA_Text = 0f;
        ETA_TTL = 0f;

        if (assigned) { peep.SetStateAfterMessage(); }
    }

    public bool Appearing
    {
        get { return m_appearing; }
    }

    private string[] BreakableSpaces(string str)
    {
        string[] words = str.Split(new char[] { ' ' });

        // A one-character or empty final word is joined to the previous one so it can't wrap
        // alone; e.g. "see you a" becomes ["see", "you a"].
        if (words[words.Length - 1].Length > 1 || str.Length < 2)
        {
            return words;
        }

        string[] modified = new string[words.Length - 1];

        for (int i = 0;i < modified.Length; i++)
        {
            if (i == modified.Length - 1)
            {
                modified[i] = words[i] + " " + words[i + 1];
            }
            else
            {
                modified[i] = words[i];
            }
        }
        return modified;
    }

    void CalculateMessageGlobe()
    {


        string[] words = BreakableSpaces(m_Message);
        string msg = string.Empty;

        int bigWord = 0;
        int max_height = 1;

        for (int i = 0; i < words.Length; i++)
        {
            if (words[i].Length > bigWord) { bigWord = words[i].Length; }
            // Greedy wrap: the last line plus the next word must stay under maxCharsPerLine. For
            // "hello there friend", "hello there" (11) fits but adding "friend" (18) doesn't,
            // giving two lines and bigWord 11.
            string[] splitted = msg.Split(new char[] { '\n' });
            splitted[splitted.Length - 1] += words[i];

            if (splitted[splitted.Length - 1].Length < maxCharsPerLine)
            {
                msg += words[i];
                if (i < words.Length-1) { msg += " "; }
                if (splitted[splitted.Length - 1].Length > bigWord) { bigWord = splitted[splitted.Length - 1].Length; }
            }
            else
            {
                msg += "\n" + words[i];
                if (i < words.Length-1) { msg += " "; }
                max_height++;
            }
        }

        // A first word of maxCharsPerLine or more characters takes the new-line branch, so the
        // leading break and its extra line are removed.
        if (msg[0] == '\n')
        { 
            msg = msg.Substring(1,msg.Length-1);
            max_height--;
        }

        messageText.text = string.Empty;
        messageToSend = msg;
        messageText.color = messageColor;

        GlobeSize.x = bigWord * charWidth;
        // Each extra line adds 0.6 of charHeight; the two-line example gives 110 by 36.8.
        GlobeSize.y = charHeight * (1 + (0.6f * (max_height - 1)));


        float timer_for_char = 0;
        // Mathf.Lerp clamps its fraction, so messages of 15 or more characters, spaces and breaks
        // included, use minMaxTimePerCharacter.x per character.
        timer_for_char = Mathf.Lerp(minMaxTimePerCharacter.y, minMaxTimePerCharacter.x, msg.Length / (float)maxCharsPerLine);

        textTimeToAppear = msg.Length * timer_for_char;
        m_calculatingMessage = true;

        message_visible = true;
        m_appearing = true;
        globe = false;

        ETA_Globe = 0f;
        ETA_Text = 0f;

        float width_calculated = (GlobeSize.x * 0.5f);

        // Clamp ranges shrink by half the globe width and by twice the pointer width plus one.
        minMaxAdjustedWidth = new Vector2(minMaxWidth.x + width_calculated, minMaxWidth.y - width_calculated);

        float poiSizeX = m_PointerRect.sizeDelta.x*2+1;
        minMaxPointerWidth = new Vector2(minMaxWidth.x + poiSizeX, minMaxWidth.y - poiSizeX);
				
		living = true;
		ETA_TTL = 0;

		img_Body.enabled = true;
		messageText.enabled = true;

        Vector2 zero = new Vector2(0f, 0f);

        m_BodyRect.sizeDelta = zero;
        m_TextRect.sizeDelta = zero;
        PositionMessage();
    }

    void MakeMessageAppear()
    {
        if (!m_appearing) { return; }

        ETA_Globe += Time.deltaTime;

        if (globe)
        {
            ETA_Text += Time.deltaTime;
        }

        if (ETA_Globe <= globeTimeToAppear)
        {
            Vector2 new_size = Vector2.Lerp(new Vector2(0f, 0f), GlobeSize, ETA_Globe / globeTimeToAppear);
            m_BodyRect.sizeDelta = new_size*0.5f;
            m_TextRect.sizeDelta = new_size;
        }
        else if (!globe)
        {
            m_BodyRect.sizeDelta = GlobeSize*0.5f;
            m_TextRect.sizeDelta = GlobeSize;
            // Once the body is full, sizes snap to final values and typing starts, showing the
            // first character this same frame.
            Vector2 newPos = m_PointerRect.anchoredPosition;
            newPos.y = 0f;
            m_PointerRect.anchoredPosition = newPos;
            globe = true;
        }

        if (ETA_Text <= textTimeToAppear)
        {
            if (globe)
            {
				// At least one character shows at once; the complete string is written only by the
				// else branch.
				int n = Mathf.FloorToInt(Mathf.Lerp(1, messageToSend.Length, ETA_Text / textTimeToAppear));
                messageText.text = messageToSend.Substring(0, n);
            }
        }
        else
        {
            messageText.text = messageToSend;
            // m_appearing stays true, so the globe counts as shown until a shrink starts.
            m_calculatingMessage = false;
            img_Pointer.enabled = true;
            ETA_Globe = 0f;
            ETA_Text = 0f;
        }
    }

    void CalculateDestroyMessage()
    {
        // Text and pointer vanish at once; only the body shrinks.
        messageText.text = string.Empty;
        messageText.enabled = false;
        m_calculatingMessage = true;
        m_appearing = false;
        img_Pointer.enabled = false;
        ETA_Globe = 0f;
    }

    void MakeMessageDisappear()
    {
        if (m_appearing) { return; }

        ETA_Globe += Time.deltaTime;

        if (ETA_Globe <= globeTimeToAppear)
        {
            Vector2 new_size = Vector2.Lerp(GlobeSize, new Vector2(0f, 0f), ETA_Globe / globeTimeToAppear);
            m_BodyRect.sizeDelta = new_size*0.5f;
            m_TextRect.sizeDelta = new_size;
        }
        else
        {
            m_calculatingMessage = false;
            message_visible = false;
            img_Body.enabled = false;
            living = false;
            ETA_Globe = 0f;
            ETA_Text = 0f;
            ETA_TTL = 0;
            // Unlike KillMessage, this notifies the person without checking whether AssignMessage
            // has run.
            peep.SetStateAfterMessage();
        }
    }
}

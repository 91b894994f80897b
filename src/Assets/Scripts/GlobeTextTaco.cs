/*
 * Shows a speech bubble that grows, types out its text letter by letter, and shrinks away again.
 * MakeMessage picks a colour and line width, CalculateMessageGlobe wraps the words and works out
 * the bubble size and typing time, then Update drives MakeMessageAppear. DisappearMessage starts
 * the shrink in MakeMessageDisappear, and KillMessage hides everything at once.
 * m_calculatingMessage marks an animation in progress; it gates Update and makes new requests be
 * ignored. m_appearing selects which of the two Update steps acts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GlobeTextTaco : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GlobeBody, m_GlobePointer, m_GlobeText;

    [SerializeField]
    private Color[] m_Colors;

    [SerializeField]
    private Sprite[] spritesBody;

    [SerializeField]
    private Sprite[] spritesPointer;

    private Image img_Body, img_Pointer;

    public string m_Message;
    private string messageToSend;
    private Color messageColor;
    private RectTransform m_MainRect, m_BodyRect, m_TextRect;
    private float m_MainRectXPos;
    private TextMeshProUGUI messageText;

    private bool m_calculatingMessage;
    private bool m_appearing;

    private float charWidth;
    private float charHeight;

    /// <summary>
    /// Wrap width in characters: 20 for normal messages and 25 when barba is set.
    /// </summary>
    private byte maxCharsPerLine = 20;

    private Vector2 GlobeSize;

    private float ETA_Globe, ETA_Text;

    public Vector2 minMaxTimePerCharacter;
    public float globeTimeToAppear;
    private float textTimeToAppear;

    private bool globe;
    private bool initialized;



    // Use this for initialization
    void Start()
    {
        m_MainRect = gameObject.GetComponent<RectTransform>();
        m_MainRectXPos = m_MainRect.anchoredPosition.x;
        m_BodyRect = m_GlobeBody.GetComponent<RectTransform>();
        m_TextRect = m_GlobeText.GetComponent<RectTransform>();
        img_Body = m_GlobeBody.GetComponent<Image>();
        img_Pointer = m_GlobePointer.GetComponent<Image>();
        messageText = m_GlobeText.GetComponent<TextMeshProUGUI>();

        img_Body.enabled = false;
        img_Pointer.enabled = false;
        messageText.enabled = false;

        charWidth = 11.15f;
        charHeight = 23f;

        m_calculatingMessage = false;
        m_appearing = false;

        initialized = true;
    }

    void Update()
    {
        if (!initialized)
            return;
        if (!m_calculatingMessage)
            return;

        MakeMessageAppear();
        MakeMessageDisappear();
    }

    //From Controller
    public void MakeMessage(string _message, bool barba = false)
    {
        // A request made while the bubble is still animating is dropped.
        if (m_calculatingMessage)
            return;

        // Integer Random.Range excludes its upper bound, so normal messages never get the last
        // colour, which is kept for barba; with 4 colours, normal picks 0–2 and barba gets 3.
        int colorID = barba ? m_Colors.Length - 1 : Random.Range(0, m_Colors.Length - 1);
        m_Message = _message;
        messageColor = m_Colors[colorID];
        maxCharsPerLine = barba ? (byte)25 : (byte)20;

        // Body and pointer sprite arrays are indexed with the same colorID as m_Colors, so all
        // three must have matching order.
        img_Body.sprite = spritesBody[colorID];
        img_Pointer.sprite = spritesPointer[colorID];

        // While a message is still shown (m_appearing stays true after typing ends), the new text
        // is stored but not laid out until the bubble has been dismissed.
        if (!m_appearing)
            CalculateMessageGlobe();
    }

    //From Controller
    public void DisappearMessage()
    {if (m_calculatingMessage)
            return;

        CalculateDestroyMessage();
    }

    //From Controller
    public void KillMessage()
    {
        messageText.text = string.Empty;
        messageText.enabled = false;

        m_appearing = false;
        img_Pointer.enabled = false;
        m_calculatingMessage = false;
        img_Body.enabled = false;

        ETA_Globe = 0f;
        ETA_Text = 0f;
    }

    /// <summary>
    /// Greedy word wrap: each word is tried on the last line without a space, and if that line
    /// would reach maxCharsPerLine the word starts a new line. With width 20, "hello there my
    /// friend" becomes "hello there my " and "friend", 2 lines, globeX 14.
    /// </summary>
    private void CalculateMessageGlobe()
    {
        string[] words = m_Message.Split(' ');
        string str = string.Empty;
        int globeX = 0;
        int lineCount = 1;

        for (int i = 0; i < words.Length; i++)
        {
            if (words[i].Length > globeX)
                globeX = words[i].Length;

            string[] curLine = str.Split('\n');
            curLine[curLine.Length - 1] += words[i];

            if (curLine[curLine.Length - 1].Length < maxCharsPerLine)
            {
                str += words[i];
                if (i < words.Length - 1)
                    str += " ";

                if (curLine[curLine.Length - 1].Length > globeX)
                    globeX = curLine[curLine.Length - 1].Length;
            }
            else
            {
                str = str + "\n" + words[i];
                if (i < words.Length - 1)
                    str += " ";

                lineCount++;
            }
        }

        // A first word too long for the line is preceded by a newline; removing it here keeps the
        // line count correct.
        if (str[0] == '\n')
        {
            str = str.Substring(1, str.Length - 1);
            lineCount--;
        }

        

        messageText.text = string.Empty;
        messageToSend = str;
       
        messageText.color = messageColor;

        GetGlobeSizeX(globeX);
        // Each extra line adds 60% of a character height, e.g. 2 lines give 23 × 1.6 = 36.8.
        GlobeSize.y = charHeight * (1f + 0.6f * (lineCount - 1));

        m_MainRect.anchoredPosition = new Vector2(m_MainRectXPos, lineCount > 2 ? 25 : 10);

        float tmChar = 0f;
        // Time per character falls from the y value toward x as the text grows, reaching x at
        // maxCharsPerLine characters or more, since Lerp clamps its factor.
        tmChar = Mathf.Lerp(minMaxTimePerCharacter.y, minMaxTimePerCharacter.x, (float)str.Length / (float)maxCharsPerLine);

        textTimeToAppear = str.Length * tmChar;
        

        m_calculatingMessage = true;
        m_appearing = true;
        globe = false;

        ETA_Globe = 0f;
        ETA_Text = 0f;

        img_Body.enabled = true;
        messageText.enabled = true;

        Vector2 zero = new Vector2(0f, 0f);
        m_BodyRect.sizeDelta = zero;
        m_TextRect.sizeDelta = zero;
    }

    /// <summary>
    /// Piecewise width that grows more slowly for wider text, continuous at 5, 10 and 15
    /// characters: 10 gives 9 character widths (100.35), 14 gives 11 (122.65).
    /// </summary>
    private void GetGlobeSizeX(int _w)
    {
        if (_w < 6)
        {
            GlobeSize.x = _w * charWidth;
            return;
        }

        if (_w > 10)
        {
            if (_w > 15)
                GlobeSize.x = (11.5f + (_w - 15f) * 0.625f) * charWidth;
            else
                GlobeSize.x = (9f + (_w - 10f) * 0.5f) * charWidth;
        }
        else
            GlobeSize.x = (5f + (_w - 5f) * 0.8f) * charWidth;
    }

    /// <summary>
    /// Grows the bubble for globeTimeToAppear seconds, with the body at 40% of the text area, then
    /// shows the pointer. Only after that does ETA_Text start counting, so typing begins once the
    /// bubble is full size.
    /// </summary>
    private void MakeMessageAppear()
    {
        if (!m_appearing)
            return;

        ETA_Globe += Time.deltaTime;

        if (globe)
            ETA_Text += Time.deltaTime;

        if (ETA_Globe <= globeTimeToAppear)
        {
            Vector2 globeCurSize = Vector2.Lerp(new Vector2(0f, 0f), GlobeSize, ETA_Globe / globeTimeToAppear);
            m_BodyRect.sizeDelta = globeCurSize * 0.4f;
            m_TextRect.sizeDelta = globeCurSize;
        }
        else if (!globe)
        {
            m_BodyRect.sizeDelta = GlobeSize * 0.4f;
            m_TextRect.sizeDelta = GlobeSize;
            globe = true;
            img_Pointer.enabled = true;
        }

        if (ETA_Text <= textTimeToAppear)
        {
            if (globe)
            {
                // Lerp from 1 means at least one character is shown as soon as typing begins.
                int curChar = Mathf.FloorToInt(Mathf.Lerp(1f, messageToSend.Length, ETA_Text / textTimeToAppear));
                messageText.text = messageToSend.Substring(0, curChar);
            }
        }
        else
        {
            // Ends the animation but leaves m_appearing true, so the bubble stays on screen until
            // DisappearMessage or KillMessage.
            messageText.text = messageToSend;

            m_calculatingMessage = false;
            ETA_Globe = 0f;
            ETA_Text = 0f;
        }
    }

    /// <summary>
    /// Text and pointer vanish at once; only the body shrinks over globeTimeToAppear.
    /// </summary>
    private void CalculateDestroyMessage()
    {
        messageText.text = string.Empty;
        messageText.enabled = false;

        m_calculatingMessage = true;
        m_appearing = false;
        img_Pointer.enabled = false;
        ETA_Globe = 0f;

    }

    private void MakeMessageDisappear()
    {
        if (m_appearing)
            return;

        ETA_Globe += Time.deltaTime;

        if (ETA_Globe <= globeTimeToAppear)
        {
            Vector2 globeCurSize = Vector2.Lerp(GlobeSize, new Vector2(0f, 0f), ETA_Globe / globeTimeToAppear);
            m_BodyRect.sizeDelta = globeCurSize * 0.4f;
            m_TextRect.sizeDelta = globeCurSize;
        }
        else
        {
            m_calculatingMessage = false;
            img_Body.enabled = false;

            ETA_Globe = 0f;
            ETA_Text = 0f;
        }
    }

    /// <summary>
    /// Replaces the last _newTime.Length characters with the new value, e.g. a trailing "05:00"
    /// becomes "04:59". While typing it edits the pending string; after typing it edits the shown
    /// text.
    /// </summary>
    public void UpdateEclipse(string _newTime)
    {
        if (!messageText.enabled)
            return;

        if (m_calculatingMessage)
            messageToSend = messageToSend.Substring(0, messageToSend.Length - _newTime.Length) + _newTime;
        else
            messageText.text = messageText.text.Substring(0, messageText.text.Length - _newTime.Length) + _newTime;
    }
}

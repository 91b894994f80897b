/*
 * Shows floating amount labels that fly from a start point to a counter and fade out. Start builds
 * a fixed pool from m_TextArray: it gives each label a generated child sprite on the OVERUI layer
 * and makes it fully transparent. ActivateText claims the first idle slot through SetActiveText;
 * for sprite type 2 it reuses the single piggy label through SetActivePiggy instead. Both convert
 * or randomize the start point and store the distance to their target. Update then advances each
 * active label after its delay, moving it along eased curves and fading text and sprite together
 * until progress reaches 1. Awake must run before any caller uses Instance.
 */
using UnityEngine;
using TMPro;
using System;

public class TPSTextManager : TacoBase
{
    // static instance stuff
    private static TPSTextManager _instance;
	/// <summary>
	/// Its orthographicSize scales the vertical part of a supplied tacoPos into this object's local
	/// units.
	/// </summary>
	public Camera						m_UICamera;
    /// <summary>
    /// Pool of label objects, each needing a TextMeshPro component; its length fixes how many
    /// labels can be in flight at once.
    /// </summary>
    public GameObject[]                 m_TextArray;
    public Sprite                       m_TacoSprite;
    public Sprite                       m_ChiliCoin;
    public Sprite                       m_TacoDoubledSprite;
    public Sprite                       m_Piggybank;
    /// <summary>
    /// Uniform scale given to each generated child sprite.
    /// </summary>
    public float                        m_TacoScale;
    public Transform                    m_TargetLocation;
    public Transform                    m_TargetChilicoin;
    public Transform                    m_TargetPiggybank;
    /// <summary>
    /// Half-width of the square around the local origin used to pick a random start when no tacoPos
    /// is passed.
    /// </summary>
    public float                        m_TortillaRadius;
    /// <summary>
    /// Seconds a label takes to travel. Start turns it into m_DispSpeed = 1 / m_Duration, so a
    /// value of 2 adds 0.5 progress per second.
    /// </summary>
    public float                        m_Duration;                 
    /// <summary>
    /// Seconds a newly activated label waits at its start point before its progress begins.
    /// </summary>
    public float                        m_Delay;                   
    public Color                        m_DefaultColor;
    /// <summary>
    /// The child sprite sits this far left of its label, at local x = -m_TacoOffset.
    /// </summary>
    public float                        m_TacoOffset;
    /// <summary>
    /// Added to pool label positions only; the piggy label does not use it.
    /// </summary>
    public Vector3                      m_PositionOffset = Vector3.zero;
    /// <summary>
    /// Each activation picks a random entry for its color, so this must not be empty or the
    /// indexing fails.
    /// </summary>
    public Color[]                      m_ColorsForText;

    private Vector3                     m_TargetPos;
    private Vector3                     m_TargetPosChili;
    private Vector3                     m_TargetPosPiggy;
    private float                       m_DispSpeed;

    // array of booleans for the game objects (in case that we have more active at once)
    private bool[]                      m_ActiveText;
    private Transform[]                 m_TextArrayTransforms;
    private Vector3[]                   m_TextArrayCurrentPos;

    /// <summary>
    /// Per slot, target minus start, filled by SetActiveText and consumed by the easing calls.
    /// </summary>
    private Vector2[]                   m_TextDistances;
    /// <summary>
    /// Per-slot progress from 0 to 1, driving both position and alpha.
    /// </summary>
    private float[]                     m_TextETA;
    /// <summary>
    /// Per-slot seconds since activation, compared with m_Delay.
    /// </summary>
    private float[]                     m_TextDelayETA;
    private TextMeshPro[]               m_Texts;
    private Color[]                     m_TextColors;
    private Color[]                     m_SpriteColors;
    private Vector2[]                   m_InitialPos;
    private SpriteRenderer[]            m_TacoRenderer;

    private GameObject[]                m_TacoSprites;
    private Vector3                     m_NewTacoPos;
    /// <summary>
    /// True while at least one pool slot is active; Update skips the whole pool loop when it is
    /// false.
    /// </summary>
    private bool                        m_activity;
    /// <summary>
    /// True while the piggy label is animating.
    /// </summary>
    private bool                        m_tipActive;

    // PIGGY STUFF --------------------------------------------------------
    public GameObject                   m_PiggyObject;
    public float                        m_PiggyDuration;
    public float                        m_PiggyDelay;
    private Vector2                     m_PiggyInitialPos;
    private Vector2                     m_PiggyDistance;
    private Vector3                     m_PiggyCurrentPos;
    private Transform                   m_PiggyTransform;
    private TextMeshPro                 m_PiggyText;
    private SpriteRenderer              m_PiggySprite;
    private Color                       m_PiggyTextColor;
    private Color                       m_PiggySpriteColor;
    private float                       m_PiggyTextETA;
    private float                       m_PiggyTextDelayETA;
    private float                       m_PiggyDispSpeed;
    //----------------------------------------------------------------------
    

	public static TPSTextManager Instance { get { return _instance; } }

	private void Awake()
	{ _instance = this; }

	// Use this for initialization
	void Start ()
	{
        m_activity = false;
        m_tipActive = false;
        // Inverse durations let progress grow by deltaTime times speed each frame.
        m_DispSpeed = 1.0f / m_Duration;
        m_PiggyDispSpeed = 1.0f / m_PiggyDuration;
       
        int textCount = m_TextArray.Length;
        m_TextArrayTransforms = new Transform[textCount];
        m_ActiveText = new bool[textCount];
        m_TextArrayCurrentPos = new Vector3[textCount];
        m_TextDistances = new Vector2[textCount];
        m_InitialPos = new Vector2[textCount];
        m_TextETA = new float[textCount];
        m_TextDelayETA = new float[textCount];
        m_Texts = new TextMeshPro[textCount];
        m_TextColors = new Color[textCount];
        m_TacoRenderer = new SpriteRenderer[textCount];
        m_SpriteColors = new Color[textCount];
        m_TacoSprites = new GameObject[textCount];

        // Computed once before the loop, so every child sprite gets the same local offset.
        m_NewTacoPos.x = -m_TacoOffset;
        m_NewTacoPos.y = 0.0f;
        m_NewTacoPos.z = 0.0f;

		for (int i = 0; i < textCount; ++i)
        {
            // transform
            m_TextArrayTransforms[i] = m_TextArray[i].transform;
            
            // taco sprite
            m_TacoSprites[i] = new GameObject();
            m_TacoSprites[i].transform.parent = m_TextArrayTransforms[i];
            m_TacoSprites[i].transform.localPosition = m_NewTacoPos;
            m_TacoSprites[i].transform.localScale = new Vector3(m_TacoScale, m_TacoScale, m_TacoScale);
            // The layer name must exist in the project's layer settings.
            m_TacoSprites[i].layer = LayerMask.NameToLayer("OVERUI");
            m_TacoSprites[i].name = "TPSText_TacoSprite";

            m_TacoRenderer[i] = m_TacoSprites[i].AddComponent<SpriteRenderer>();
            // Alpha starts at 0, so the sprite stays invisible until UpdateTextVisual raises it.
            m_SpriteColors[i] = m_DefaultColor;
            m_SpriteColors[i].a = 0f;
            m_TacoRenderer[i].color = m_SpriteColors[i];
            m_TacoRenderer[i].sprite = m_TacoSprite;
            
            // other stuff in here
            m_ActiveText[i] = false;
            m_TextArrayCurrentPos[i] = Vector3.zero;
            m_TextDistances[i] = Vector2.zero;
            m_InitialPos[i] = Vector2.zero;
            // Cached once here and reused by every later text and color change.
            m_Texts[i] = m_TextArray[i].GetComponent<TextMeshPro>();
            m_TextColors[i] = m_DefaultColor;
            m_TextColors[i].a = 0f;
            m_Texts[i].color = m_TextColors[i];
        }

        // Targets are read once, so moving these transforms after Start does not change where
        // labels fly.
        m_TargetPos = m_TargetLocation.localPosition;
        m_TargetPosChili = m_TargetChilicoin.localPosition;
        m_TargetPosPiggy = m_TargetPiggybank.localPosition;

        // PIGGY -------------------------------------------------------------
        m_PiggyText = m_PiggyObject.GetComponent<TextMeshPro>();
        m_PiggyTransform = m_PiggyObject.transform;
        // The piggy label's sprite is expected as its first child.
        m_PiggySprite = m_PiggyTransform.GetChild(0).GetComponent<SpriteRenderer>();
        m_PiggySpriteColor = m_DefaultColor;
        m_PiggySpriteColor.a = 0f;
        m_PiggySprite.color = m_PiggySpriteColor;
        m_PiggyCurrentPos = Vector3.zero;
        m_PiggyDistance = Vector2.zero;
        m_PiggyInitialPos = Vector2.zero;
        m_NewTacoPos = new Vector3();
	}

    void Update ()
    {
        if (m_activity)
        {
            for (int i = 0; i < m_TextArray.Length; ++i)
            {
                // While any slot is active, idle slots get their renderer switched off each frame.
                if (m_ActiveText[i])
                {
                    m_Texts[i].renderer.enabled = true;
                    UpdateTextPos(i);
                    UpdateTextVisual(i);
                }
                else
                {
                    m_Texts[i].renderer.enabled = false;
                }
            }
        }

        // The piggy label animates independently of m_activity.
        if (m_tipActive)
        {
            m_PiggyText.renderer.enabled = true;
            UpdatePiggyPos();
            UpdatePiggyVisual();
        }
    }

    void UpdateTextPos(int idx)
    {
        // The delay timer keeps running; progress only starts once m_Delay seconds have passed.
        m_TextDelayETA[idx] += Time.deltaTime;
        if (m_TextDelayETA[idx] < m_Delay) return;
        m_TextETA[idx] += Time.deltaTime * m_DispSpeed;
        // Finishing frees the slot for ActivateText, recomputes m_activity over all slots and
        // parks the label at the local origin.
        if (m_TextETA[idx] >= 1.0f)
        {
            m_ActiveText[idx] = false;
            m_activity = AnyTextActive();
            m_TextArrayTransforms[idx].localPosition = Vector3.zero;
            return;
        }
        else
        {
            // X uses quartic and Y quadratic easing over the same progress, so the path bends
            // instead of running straight.
            m_TextArrayCurrentPos[idx].x = QuarticEaseInOut(m_TextETA[idx], m_InitialPos[idx].x, m_TextDistances[idx].x);
            m_TextArrayCurrentPos[idx].y = QuadEaseInOut(m_TextETA[idx], m_InitialPos[idx].y, m_TextDistances[idx].y);
        }
        m_TextArrayTransforms[idx].localPosition = m_PositionOffset + m_TextArrayCurrentPos[idx];
    }

    void UpdateTextVisual(int idx)
    {
        // Alpha is 1 - eta^4: progress 0.5 gives 0.9375 and 0.9 gives 0.3439, so labels stay
        // bright most of the way and fade near the target. During the delay ETA is 0, so the label
        // shows fully opaque at its start.
        m_TextColors[idx].a = GetAlphaOverTime(m_TextETA[idx]);
        m_Texts[idx].color = m_TextColors[idx];
        // The child sprite copies the text alpha but keeps its own RGB from m_DefaultColor.
        m_SpriteColors[idx].a = m_TextColors[idx].a;
        m_TacoRenderer[idx].color = m_SpriteColors[idx];
    }


    // Piggy stuffffffff
    void UpdatePiggyPos()
    {
        // Same delay-then-progress scheme as UpdateTextPos, applied to the single piggy label.
        m_PiggyTextDelayETA += Time.deltaTime;
        if (m_PiggyTextDelayETA < m_PiggyDelay) return;
        m_PiggyTextETA += Time.deltaTime * m_PiggyDispSpeed;
        if (m_PiggyTextETA >= 1.0f)
        {
            // Unlike pool labels, the piggy renderer is switched off right here when it finishes.
            m_tipActive = false;
            m_PiggyText.renderer.enabled = false;
            m_PiggyTransform.localPosition = Vector3.zero;
            return;
        }
        else
        {
            m_PiggyCurrentPos.x = QuarticEaseInOut(m_PiggyTextETA, m_PiggyInitialPos.x, m_PiggyDistance.x);
            m_PiggyCurrentPos.y = QuadEaseInOut(m_PiggyTextETA, m_PiggyInitialPos.y, m_PiggyDistance.y);
        }
        m_PiggyTransform.localPosition = m_PiggyCurrentPos;
    }

    void UpdatePiggyVisual()
    {
        m_PiggyTextColor.a = GetAlphaOverTime(m_PiggyTextETA);
        m_PiggyText.color = m_PiggyTextColor;
        m_PiggySpriteColor.a = m_PiggyTextColor.a;
        m_PiggySprite.color = m_PiggySpriteColor;
    }



    /// <summary>
    /// The amount is formatted by To4DFormat before display. _sprite 0 flies to m_TargetLocation, 2
    /// goes to the piggy label, and any other value flies to the chili coin target. When every slot
    /// is busy the call does nothing. A piggy call while one is running restarts it with the new
    /// amount.
    /// </summary>
    public void ActivateText(double amount, int _sprite = 0, Vector2 tacoPos = default(Vector2))
    {
        if (_sprite != 2)
        {
            for (int a = 0; a < m_TextArray.Length; ++a)
            {
                if (m_ActiveText[a] == false)
                {
                    SetActiveText(a, To4DFormat(amount), _sprite, tacoPos);
                    return;
                }
            }
        }
        else
        {
            SetActivePiggy(To4DFormat(amount), tacoPos);
        }


	}

    void SetActivePiggy(string msg, Vector2 tacoPos)
    {
        // A default (0,0) tacoPos counts as none given and gets a random start; a real position of
        // exactly zero is treated the same way.
        if (tacoPos != default(Vector2))
        {
            // Converts a caller position into local units. For (534, 284) and orthographicSize 5:
            // x = 534 / 53.4 = 10 and y = (284 + 50 + 137.5 - 284) * 5 / 284 ≈ 3.30.
            tacoPos.x /= 53.4f;              // magic number i know, but whatevs, works
            tacoPos.y = tacoPos.y + 50f + 137.5f - 284f;
            tacoPos.y = tacoPos.y * m_UICamera.orthographicSize / 284f;
        }
        else
        {
            tacoPos.x = (UnityEngine.Random.Range(-m_TortillaRadius, m_TortillaRadius));
            tacoPos.y = (UnityEngine.Random.Range(-m_TortillaRadius, m_TortillaRadius));
        }
        m_PiggyInitialPos = tacoPos;

        // Distance from start to the piggy bank target; the easing adds a growing fraction of it
        // to the start.
        m_PiggyDistance.x = m_TargetPosPiggy.x - m_PiggyInitialPos.x;
        m_PiggyDistance.y = m_TargetPosPiggy.y - m_PiggyInitialPos.y;

        m_PiggyCurrentPos.x = m_PiggyInitialPos.x;
        m_PiggyCurrentPos.y = m_PiggyInitialPos.y;
        m_PiggyTransform.localPosition = m_PiggyCurrentPos;

        m_PiggyText.text = msg;
        m_PiggyTextETA = 0.0f;
        m_PiggyTextDelayETA = 0.0f;
        // Only the color is chosen here; its alpha is overwritten by UpdatePiggyVisual on the next
        // frame.
        m_PiggyTextColor = m_ColorsForText[UnityEngine.Random.Range(0, m_ColorsForText.Length)];
        m_tipActive = true;
    }
    





    /// <summary>
    /// Sets up slot idx for a new flight; ActivateText only passes slots whose m_ActiveText is
    /// false.
    /// </summary>
    void SetActiveText(int idx, string msg, int _sprite, Vector2 tacoPos)
    {
        if (tacoPos != default(Vector2))
        {
            tacoPos.x /= 53.4f;              // magic number i know, but whatevs, works
            tacoPos.y = tacoPos.y + 50f + 137.5f - 284f;
            tacoPos.y = tacoPos.y * m_UICamera.orthographicSize / 284f;

        }
        else
        {
            tacoPos.x = (UnityEngine.Random.Range(-m_TortillaRadius, m_TortillaRadius));
            tacoPos.y = (UnityEngine.Random.Range(-m_TortillaRadius, m_TortillaRadius));
        }

        m_InitialPos[idx] = tacoPos;

        // Case 0 uses the doubled taco sprite while the taco cloner is active; every other value
        // uses the chili coin sprite and target.
        switch (_sprite)
        {
            case 0:
                if (GameData.Instance.TacoClonerActive)
                {
                    m_TacoRenderer[idx].sprite = m_TacoDoubledSprite;
                }
                else
                {
                    m_TacoRenderer[idx].sprite = m_TacoSprite;
                }

                m_TextDistances[idx].x = m_TargetPos.x - m_InitialPos[idx].x;
                m_TextDistances[idx].y = m_TargetPos.y - m_InitialPos[idx].y;
                break;

            default:
                m_TacoRenderer[idx].sprite = m_ChiliCoin;
                m_TextDistances[idx].x = m_TargetPosChili.x - m_InitialPos[idx].x;
                m_TextDistances[idx].y = m_TargetPosChili.y - m_InitialPos[idx].y;
                break;
        }

        m_TextArrayCurrentPos[idx].x = m_InitialPos[idx].x;
        m_TextArrayCurrentPos[idx].y = m_InitialPos[idx].y;
        // Places the label at its start right away so it is not drawn at its previous spot.
        m_TextArrayTransforms[idx].localPosition = m_PositionOffset + m_TextArrayCurrentPos[idx];
        m_Texts[idx].text = msg;
        m_TextETA[idx] = 0.0f;
        m_TextDelayETA[idx] = 0.0f;
        m_TextColors[idx] = m_ColorsForText[UnityEngine.Random.Range(0, m_ColorsForText.Length)];
        m_ActiveText[idx] = true;
        // Set after the slot is ready, so Update's next pass picks it up.
        m_activity = true;
    }

    /// <summary>
    /// Linear scan that returns true as soon as one slot is still active.
    /// </summary>
    bool AnyTextActive()
    {
        for (int i = 0; i < m_TextArray.Length; ++i)
            if (m_ActiveText[i]) return true;
        return false;
    }

    // quadratic ease in/out [dt = duration, iPos = initialPosition, dist = distance to travel]
    float QuadEaseInOut(float eta, float iPos, float dist)
    {
        // Doubling progress splits the curve in halves. Below 1 it accelerates as dist/2·t²; above
        // 1 it decelerates, reaching iPos + dist at progress 1.
        eta *= 2;
        if (eta < 1.0f)
            return (dist / 2f * eta * eta) + iPos;
        eta--;
        return -dist / 2f * (eta * (eta - 2) - 1f) + iPos;
    }

    // quartic ease in/out
    float QuarticEaseInOut(float eta, float iPos, float dist)
    {
        // Same split with fourth powers: progress 0.25 gives iPos + dist·0.03125, 0.5 gives iPos +
        // dist/2, and 1 gives iPos + dist.
        eta *= 2;
        if (eta < 1.0f)
            return (dist / 2f * eta * eta * eta * eta) + iPos;
        eta -= 2f;
        return -dist / 2f * (eta * eta * eta * eta - 2.0f) + iPos;
    }

    /// <summary>
    /// Returns 1 minus the fourth power of progress: 1 at the start, 0 at progress 1, and below 0
    /// beyond it.
    /// </summary>
    float GetAlphaOverTime(float eta)
    {
        eta = eta * eta * eta * eta;
        eta = eta * -1;
        eta += 1;
        return eta;
    }
}

/*
 * Animates a background material by choosing a random idle or activity texture at start, then
 * swapping textures by ramping the material's _ToLerp from 0 to 1 toward _ToTex and committing the
 * result as _BaseTex. Update does this work only after SetActive(true), and it also scrolls the
 * _BaseTex UV offset. Callers request mode or effect changes through the Try methods, and
 * UpdateTick advances the shared texture index every ticks calls. While an effect is showing,
 * m_IsEvent blocks ordinary transitions until the effect-end call clears it.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{

    #region MODIFIED VALUES

    /// <summary>
    /// Assigned in Awake, so Instance returns whichever instance woke last.
    /// </summary>
    private static BackgroundController _instance;

    #endregion

    #region GLOBAL VALUES

    public bool m_IsIdle;

    public float m_CyclicTexturesTime;
    public float m_TimeToTransition;

    public Texture[] m_IdleTextures;
    public Texture[] m_ActivityTextures;

    public Texture m_GoodEffectTexture;
    public Texture m_BadEffectTexture;




    public int m_Tiling;

    public Vector2 m_TextureSpeeds;
    public bool m_MoveHorz;
    public bool m_MoveVert;


    

    /// <summary>
    /// Reciprocal of m_TimeToTransition, set in Start; multiplied by deltaTime it makes m_Lerp
    /// reach 1 after m_TimeToTransition seconds, e.g. 2 seconds gives 0.5 per second.
    /// </summary>
    private float m_TimeMultiplier;
    private float m_Lerp;
    private bool m_Transitioning;

    private Material m_Material;

    private float ETA_Cycle;

    private Texture m_DestTex;


    private float ETA_Horz;
    private float ETA_Vert;

    private Vector2 m_uvOffset;

    #endregion

    #region Temporal Code

    private int ticks = 100; //96 = 1 day /100
    private int curTicks = 0;
    private int texIdx = 0;

    #endregion

    private bool m_IsActive = false;
    /// <summary>
    /// Only SetEffectTransition sets this and only SetEffectEndTransition clears it; while it is
    /// true SetTransition refuses, so ticks and mode requests cannot replace an effect texture.
    /// </summary>
    private bool m_IsEvent = false;

    public static BackgroundController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        m_Material = GetComponent<Renderer>().material;

        m_TimeMultiplier = 1.0f / m_TimeToTransition;

        ETA_Cycle = 0.0f;
        m_Lerp = 0.0f;

        // Vertical tiling is 1.5 times horizontal, e.g. m_Tiling 4 gives a scale of (4, 6).
        m_Material.SetTextureScale("_BaseTex", new Vector2(m_Tiling, m_Tiling * 1.5f));

        ETA_Horz = 0.0f;
        ETA_Vert = 0.0f;

        m_uvOffset = new Vector2(ETA_Horz, ETA_Vert);

        // The integer Random.Range excludes its upper bound, so the index is valid for the chosen
        // array, which must hold at least one texture.
        texIdx = UnityEngine.Random.Range(0, m_IsIdle ? m_IdleTextures.Length : m_ActivityTextures.Length);

        m_DestTex = m_IsIdle ? m_IdleTextures[texIdx] : m_ActivityTextures[texIdx];

        // Both slots start with the same texture, so _BaseTex and _ToTex are equal before the
        // first transition.
        m_Material.SetTexture("_BaseTex", m_DestTex);
        m_Material.SetTexture("_ToTex", m_DestTex);
    }

    public void SetActive(bool _val)
    {
        m_IsActive = _val;
    }

    void Update()
    {
        // Until SetActive(true) is called, neither the blend nor the scroll advances.
        if (m_IsActive)
        {
            CalcTransition();

            CalcTexOffset();
        }


    }

    void CheckCycle()
    {
        ETA_Cycle += Time.deltaTime;

        if (ETA_Cycle >= m_CyclicTexturesTime)
        {

            ETA_Cycle = 0.0f;

            if (!m_Transitioning)
            {
                SetTransition(m_IsIdle);
            }
        }
    }

    public bool TrySetTransition(bool toIdle)
    {
        // Requesting the current mode returns false without touching any state.
        if (toIdle == m_IsIdle) return false;

        return SetTransition(toIdle);
    }

    public bool TrySetEffectBegin(bool isGood)
    {
        return SetEffectTransition(isGood);
    }

    public bool TrySetEffectEnd(bool toIdle)
    {
        return SetEffectEndTransition(toIdle);
    }

    bool SetTransition(bool toIdle)
    {
        // Returns false while a blend is running or an effect is shown, so callers can tell
        // whether the change started.
        if ( m_Transitioning || m_IsEvent) return false;

        m_Transitioning = true;
        m_IsIdle = toIdle;

        m_Lerp = 0.0f;
        ETA_Cycle = 0.0f;
        
        // Reuses texIdx, so the new mode's texture shares the index that UpdateTick advances.
        m_DestTex = toIdle ? m_IdleTextures[texIdx] : m_ActivityTextures[texIdx];

        m_Material.SetFloat("_ToLerp", m_Lerp);
        m_Material.SetTexture("_ToTex", m_DestTex);

        return true;
    }

    bool SetEffectTransition(bool isGood)
    {        
        // No guard here, so an effect start overrides any running blend and restarts from m_Lerp 0
        // with the effect texture as destination.
        m_Transitioning = true;
        m_IsEvent = true;

        m_Lerp = 0.0f;
        ETA_Cycle = 0.0f;

        m_DestTex = isGood ? m_GoodEffectTexture : m_BadEffectTexture;


        m_Material.SetFloat("_ToLerp", m_Lerp);
        m_Material.SetTexture("_ToTex", m_DestTex);

        return true;
    }

    bool SetEffectEndTransition(bool toIdle)
    {
        

        // Ends the effect by blending to the texture of the given mode at texIdx.
        m_Transitioning = true;
        m_IsEvent = false;
        m_IsIdle = toIdle;

        m_Lerp = 0.0f;
        ETA_Cycle = 0.0f;

        m_DestTex = toIdle ? m_IdleTextures[texIdx] : m_ActivityTextures[texIdx];

        m_Material.SetFloat("_ToLerp", m_Lerp);
        m_Material.SetTexture("_ToTex", m_DestTex);

        return true;
    }

    void CalcTransition()
    {
        if(m_Transitioning)
        {
            m_Lerp += Time.deltaTime * m_TimeMultiplier;

            // When the blend reaches 1, the destination becomes the base texture and m_Lerp resets
            // to 0, so the material rests with _ToLerp at 0 between transitions.
            if(m_Lerp >= 1.0f)
            {
                m_Lerp = 0.0f;
                m_Material.SetTexture("_BaseTex", m_DestTex);
                m_Transitioning = false;
            }

            m_Material.SetFloat("_ToLerp", m_Lerp);
        }

    }

    void CalcTexOffset()
    {
        if(m_MoveHorz)
        {
            ETA_Horz += Time.deltaTime * m_TextureSpeeds.x;
        }

        if(m_MoveVert)
        {
            ETA_Vert += Time.deltaTime * m_TextureSpeeds.y;
        }

        // Subtracting a whole 10 leaves the fractional part unchanged, so the offset does not
        // jump; e.g. 10.3 becomes 0.3, and both give an offset of 0.3.
        if(ETA_Horz > 10.0f)
        {
            ETA_Horz -= 10.0f;
        }

        if(ETA_Vert > 10.0f)
        {
            ETA_Vert -= 10.0f;
        }

        m_uvOffset.x = ETA_Horz % 1.0f;
        m_uvOffset.y = ETA_Vert % 1.0f;

        m_Material.SetTextureOffset("_BaseTex", m_uvOffset);

    }

    public void UpdateTick()
    {
        curTicks++;

        // With ticks at 100, every 100th call advances texIdx, wraps it to 0 at the idle array
        // length, and starts a blend if none is running.
        if (curTicks >= ticks)
        {
            curTicks = 0;

            texIdx++;

            if (texIdx >= m_IdleTextures.Length)
            {
                texIdx = 0;
            }

            if (!m_Transitioning)
            {
                SetTransition(m_IsIdle);
            }
        }


    }

}

/*
 * Flashes a UI marker over a restaurant: DisplayAt and LevelUpAt move the RectTransform onto that
 * restaurant's canvas position, play an animation and start a fade. Update then pushes _ColorLerp
 * on m_Sample's material up from 0 toward 1 over m_HalfTime seconds, and back down.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseFX : TacoBase
{
    public RectTransform m_RectT;
    public Animator m_Anim;
    float m_CurTime = 0;
    float m_HalfTime = 0.3f;
    bool m_GoingUp = false;
    bool m_GoingDown = false;
    public Image m_Sample;
    static PurchaseFX _instance;
    public static PurchaseFX Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }
    public void DisplayAt(int _idx)
    {
        m_RectT.anchoredPosition = new Vector2(
            CityBuilder.Instance.m_RestaurantCanvasRectTs[_idx].anchoredPosition.x,
            CityBuilder.Instance.m_RestaurantCanvasRectTs[_idx].anchoredPosition.y);

        // Resetting the timer restarts the fade from 0 even if an earlier one is midway.
        m_CurTime = 0;
        m_GoingUp = true;
        m_GoingDown = false;
        
        m_Anim.Play("BuyFX");
    }
    public void LevelUpAt(int _idx)
    {
        m_RectT.anchoredPosition = new Vector2(
            CityBuilder.Instance.m_RestaurantCanvasRectTs[_idx].anchoredPosition.x,
            CityBuilder.Instance.m_RestaurantCanvasRectTs[_idx].anchoredPosition.y);

        m_CurTime = 0;
        m_GoingUp = true;
        m_GoingDown = false;
        
        m_Anim.Play("LevelUpFX");
    }


    /// <summary>
    /// With m_HalfTime 0.3, the lerp peaks near 1 after about 0.3 s and returns near 0 after about
    /// 0.6 s; on the turning frame both branches run, so time rises, then falls once.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Y)){
            this.DisplayAt(0);
        }
        if (m_GoingUp)
        {
            this.m_CurTime += Time.deltaTime;
            if (this.m_CurTime >= m_HalfTime)
            {
                m_GoingUp = false;
                m_GoingDown = true;
            }
            m_Sample.material.SetFloat("_ColorLerp", this.m_CurTime / this.m_HalfTime);
        }
        if (m_GoingDown)
        {
            this.m_CurTime -= Time.deltaTime;
            if (this.m_CurTime <= 0)
            {
                m_GoingUp = false;
                m_GoingDown = false;
            }
            m_Sample.material.SetFloat("_ColorLerp", this.m_CurTime / this.m_HalfTime);
        }

    }

}

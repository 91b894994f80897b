/*
 * Drives a scrollable city map overlay. It precomputes one scrollbar position per map slot.
 * Whenever the overlay opens, closes or is dragged, or a button is pressed, it syncs the
 * scrollbar, highlight frame and drop canvas to the centered slot and recolors every map button
 * from the restaurant state held by CityBuilder. Start must run CalcPoints before UpdateMapIcons
 * reads m_Points by index. Slot 30 is an extra icon handled apart from restaurant slots 0 to 29,
 * and the drop animation plays only when map permission is set and the city is on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMapManager : TacoBase
{
    /// <summary>
    /// Set by Awake, so Instance is null until this component has woken, and the last instance to
    /// wake replaces any earlier one.
    /// </summary>
    private static UIMapManager _instance;

    public Scrollbar m_Bar;
    public UICenterOnChild m_CityCenterOnChild;
    public MapButtonData[] m_ButtonsData;
    public Canvas m_OverlayCanvas;
    public GraphicRaycaster m_GraphRay;
    /// <summary>
    /// Scrollbar value for each map slot, rebuilt by CalcPoints; UpdateMapIcons indexes it with the
    /// centered slot, so it must have an entry at that index.
    /// </summary>
    public List<float> m_Points = new List<float>();
    public int m_StepWidth;
    public bool m_MapPermission;

    public RectTransform m_ScreenReference;
    public RectTransform m_MapAreaReference;
    private float m_Increment;
    private float m_Val;
    private float m_Goal;
    private int m_Steps;
    /// <summary>
    /// Slot last centered by UpdateMapIcons; stays -1 until that runs, and GetCenteredObject
    /// returns it as is.
    /// </summary>
    private int m_IconSelected = -1;

    [SerializeField]
    private RectTransform m_SliderContent;
    [SerializeField]
    private int m_DistanceBetweenElements = 65;
    [SerializeField]
    private TacoLegacyAnimController m_MapAnimator;

    public static UIMapManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        // 31 steps cover restaurant slots 0 to 29 plus the extra slot 30 that ChangeIconStatus
        // treats separately.
        CalcPoints(31);
    }

    public void UpdateMapIconsByDrag()
    {
        UpdateMapIcons();
    }

    public void UpdateMapIcons()
    {
        int centeredIdx = m_CityCenterOnChild.GetGoalIndexUnprotected();
        // While the taco view is shown the map snaps to the start and passes -1 to the drop
        // manager instead of the centered slot.
        if (UIDisplayController.Instance.IsTacoDisplayed())
        {
            m_Bar.value = 0.0f;
            m_IconSelected = 0;
            UpdateHighlightFrames(0);
            TacoDropManager.Instance.DisplayCanvas(-1);
        }
        else
        {
            m_Bar.value = m_Points[centeredIdx];
            m_IconSelected = centeredIdx;
            UpdateHighlightFrames(m_IconSelected);
            TacoDropManager.Instance.DisplayCanvas(m_IconSelected);
        }

        // Owned restaurants are the first m_RestaurantCount slots; m_RestaurantRefs needs at least
        // 30 entries because the next loop reads up to index 29.
        for (int i = 0; i < CityBuilder.Instance.m_RestaurantCount; ++i)
        {
            if (CityBuilder.Instance.m_RestaurantRefs[i].m_IsAwake)
                ChangeIconStatus(i, MapIconStatus.AWAKE);
            else
                ChangeIconStatus(i, MapIconStatus.SLEEP);
        }

        for (int i = CityBuilder.Instance.m_RestaurantCount; i < 30; ++i)
        {
            if (CityBuilder.Instance.m_RestaurantRefs[i].m_ForSale)
                ChangeIconStatus(i, MapIconStatus.FORSALE);
            else
                ChangeIconStatus(i, MapIconStatus.UNKNOWN);
        }

        // Slot 30 lights up only once all 30 restaurant slots are owned.
        if (CityBuilder.Instance.m_RestaurantCount < 30)
        {
            ChangeIconStatus(30, MapIconStatus.UNKNOWN);
        }
        else
        {
            ChangeIconStatus(30, MapIconStatus.AWAKE);
        }
    }

    public void TryShowMap(bool _show)
    {
        // Both conditions gate only the animation; OpeningOverlay and ClosingOverlay toggle the
        // canvas and raycaster themselves.
        if (m_MapPermission && UIDisplayController.Instance.IsCityDisplayed())
            ShowMap(_show);
    }

    private void ShowMap(bool _show)
    {
        if (_show)
            m_MapAnimator.Play(TacoLegacyAnimController.AnimID.OverlayDown);
        else
            m_MapAnimator.Play(TacoLegacyAnimController.AnimID.OverlayUp);
    }

    public void CalcPoints(int _steps)
    {
        m_Steps = _steps;

        // Example with visibleWidth 500 and m_StepWidth 50: numberOfElements is 5, so
        // truncatedSteps is 5 and, for 31 steps, truncatedStepsNeg is 25; fitElements is 21,
        // m_Increment 1/21, and m_Val starts at 0.
        float visibleWidth = m_ScreenReference.sizeDelta.x + m_MapAreaReference.sizeDelta.x;
        float elementWidth = m_StepWidth * 2;

        float numberOfElements = visibleWidth / elementWidth;

        int floor = Mathf.FloorToInt(numberOfElements);
        int truncatedSteps = floor;
        // Rounds half up: a fraction of 0.5 or more takes the ceiling, so 4.5 elements give 5
        // leading zero points.
        if (numberOfElements - floor >= 0.5f)
            truncatedSteps = Mathf.CeilToInt(numberOfElements);

        int truncatedStepsNeg = m_Steps - truncatedSteps;
        truncatedStepsNeg--;//counting the 0

        // Slots between the pinned ends share the 0 to 1 range, one m_Increment apart.
        float fitElements = m_Steps - numberOfElements * 2;
        m_Increment = 1f / fitElements;

        float dec = numberOfElements - Mathf.FloorToInt(numberOfElements);

        m_Val = fitElements - Mathf.FloorToInt(fitElements);
        m_Val *= 0.5f;//Start at half the width

        // More than half a leftover element sets the first interior value to (1.5 - dec)
        // increments, e.g. dec 0.75 gives 0.75 * m_Increment; otherwise the start is half the
        // fractional part of fitElements, scaled by the increment.
        if (dec > 0.5f)
            m_Val = (1f - dec + 0.5f) * m_Increment;
        else
            m_Val *= m_Increment;

        m_Points.Clear();
        // Continuing the example: slots 0 to 4 get 0, slots 5 to 25 get 0, 1/21 up to 20/21, and
        // slots 26 to 30 get 1, keeping the scrollbar pinned near both edges.
        for (int i = 0; i < m_Steps; ++i)
        {
            if (i < truncatedSteps)
                m_Points.Add(0f);
            else
            {
                if (i > truncatedStepsNeg)
                {
                    m_Points.Add(1f);
                }
                else
                {
                    m_Points.Add(m_Val);
                    m_Val += m_Increment;
                }
            }
        }
    }

    public void UpdateHighlightFrames(int _indexToShow)
    {
        // Enables exactly one frame; an index of -1 or beyond the array turns all frames off.
        for (int i = 0; i < m_ButtonsData.Length; ++i)
        {
            if (i == _indexToShow)
            {
                m_ButtonsData[i].m_Highlight.enabled = true;
            }
            else
            {
                m_ButtonsData[i].m_Highlight.enabled = false;
            }
        }
    }

    public int GetCenteredObject()
    {
        return m_IconSelected;
    }

    public void UpdateMapButtons(int _RestaurantsOwned)
    {
        // Content width grows with ownership, e.g. 4 restaurants at the default 65 spacing gives
        // 260 units.
        m_SliderContent.sizeDelta = new Vector2(_RestaurantsOwned * m_DistanceBetweenElements, m_SliderContent.sizeDelta.y);
    }

    public void GoToForSaleRestaurant()
    {
        // m_RestaurantCount is also the index of the first slot past the owned ones.
        m_CityCenterOnChild.LockAndGoTo(CityBuilder.Instance.m_RestaurantCount);
    }

    public void MapButtonPressed(int _idx)
    {
        // Accepts owned slots plus the next one; presses on later slots do nothing.
        if (_idx < (CityBuilder.Instance.m_RestaurantCount + 1))
        {
            m_CityCenterOnChild.LockAndGoTo(_idx);
            UpdateMapIcons();
        }
    }

    public void ChangeIconStatus(int _id, TacoBase.MapIconStatus _status)
    {
        // Slot 30 never shows a status image or gift and has only a dim and a bright look.
        if (_id == 30)
        {
            if (_status == TacoBase.MapIconStatus.UNKNOWN)
            {
                m_ButtonsData[_id].m_StatusImage.enabled = false;
                m_ButtonsData[_id].m_ButtonImage.color = Color.grey;
                m_ButtonsData[_id].m_IconRestImage.color = Color.black;
            }
            else
            {
                m_ButtonsData[_id].m_StatusImage.enabled = false;
                m_ButtonsData[_id].m_ButtonImage.color = Color.white;
                m_ButtonsData[_id].m_IconRestImage.color = Color.white;
            }
        }
        else
        {
            switch (_status)
            {
                case TacoBase.MapIconStatus.SLEEP:
                    if (m_ButtonsData[_id].m_HasAGift)
                        m_ButtonsData[_id].DisplayGift(false);
                    m_ButtonsData[_id].m_StatusImage.sprite = SpriteResources.Instance.m_MapIcon_Sleep;
                    m_ButtonsData[_id].m_StatusImage.SetNativeSize();
                    m_ButtonsData[_id].m_StatusImage.enabled = true;
                    m_ButtonsData[_id].m_ButtonImage.color = Color.grey;
                    m_ButtonsData[_id].m_IconRestImage.color = Color.grey;
                    break;
                case TacoBase.MapIconStatus.AWAKE:
                    if (m_ButtonsData[_id].m_HasAGift)
                        m_ButtonsData[_id].DisplayGift(false);
                    m_ButtonsData[_id].m_StatusImage.enabled = false;
                    m_ButtonsData[_id].m_ButtonImage.color = Color.white;
                    m_ButtonsData[_id].m_IconRestImage.color = Color.white;
                    break;
                case TacoBase.MapIconStatus.FORSALE:
                    m_ButtonsData[_id].m_StatusImage.enabled = true;
                    m_ButtonsData[_id].m_ButtonImage.color = Color.grey;
                    m_ButtonsData[_id].m_IconRestImage.color = Color.grey;
                    // Uses the HasAGift property to choose the sprite, and hides a gift still
                    // flagged by the m_HasAGift field when the property reports none.
                    if (m_ButtonsData[_id].HasAGift)
                    {
                        m_ButtonsData[_id].m_StatusImage.sprite = SpriteResources.Instance.m_MapIcon_OnSale_Gift;
                        m_ButtonsData[_id].DisplayGift(true);
                    }
                    else
                    {
                        if ((!m_ButtonsData[_id].HasAGift) && m_ButtonsData[_id].m_HasAGift)
                            m_ButtonsData[_id].DisplayGift(false);
                        m_ButtonsData[_id].m_StatusImage.sprite = SpriteResources.Instance.m_MapIcon_OnSale;
                    }
                    m_ButtonsData[_id].m_StatusImage.SetNativeSize();
                    break;
                case TacoBase.MapIconStatus.UNKNOWN:
                    // Unowned slots show a gift sprite on the status image instead of calling
                    // DisplayGift.
                    if (m_ButtonsData[_id].HasAGift)
                    {
                        m_ButtonsData[_id].m_StatusImage.sprite = SpriteResources.Instance.m_MapIcon_Gift;
                        m_ButtonsData[_id].m_StatusImage.SetNativeSize();
                        m_ButtonsData[_id].m_StatusImage.enabled = true;
                    }
                    else
                    {
                        m_ButtonsData[_id].m_StatusImage.enabled = false;
                    }
                    m_ButtonsData[_id].m_ButtonImage.color = Color.grey;
                    m_ButtonsData[_id].m_IconRestImage.color = Color.black;
                    break;
                default:
                    break;
            }
        }
    }

    public void OpeningOverlay()
    {
        // Canvas and raycaster come on before the animation so the overlay is visible and
        // clickable as it drops.
        m_OverlayCanvas.enabled = true;
        m_GraphRay.enabled = true;
        TryShowMap(true);
        UpdateMapIcons();
    }

    public void ClosingOverlay(bool _tryPlayParticles = false)
    {
        // Input is cut first so no button can be pressed while the overlay closes; the canvas is
        // disabled whether or not TryShowMap animated.
        m_GraphRay.enabled = false;
        TryShowMap(false);
        m_OverlayCanvas.enabled = false;
        UpdateMapIcons();
    }
}

/*
 * Rescales this rect's height and vertical position once the parent canvas width differs from
 * m_StartWidth, then records the new width so the next frame stops for good.
 */
using UnityEngine;

public class UIJadeButton : MonoBehaviour
{
    public RectTransform m_ParentCanvas;
    public RectTransform m_ThisCanvas;
    public float m_StartWidth;
    bool _changed;

    void Update ()
    {
        if (_changed)
            return;
        if (m_StartWidth == m_ParentCanvas.sizeDelta.x)
        {
            _changed = true;
            return;
        }

        Vector2 _pos = m_ThisCanvas.anchoredPosition;
        Vector2 _size = m_ThisCanvas.sizeDelta;
        float _diff = m_ParentCanvas.sizeDelta.y / m_StartWidth;
        float _curDiff = m_ParentCanvas.sizeDelta.y /m_ParentCanvas.sizeDelta.x;
        // Parent height cancels out, leaving m_StartWidth over current width: start 1080, now 1200
        // gives 0.9.
        float _finalDiff = _curDiff / _diff;
        _pos.y *= _finalDiff;
        _size.y *= _finalDiff;

        m_ThisCanvas.anchoredPosition = _pos;
        m_ThisCanvas.sizeDelta = _size;
        m_StartWidth = m_ParentCanvas.sizeDelta.x;
    }
    
}

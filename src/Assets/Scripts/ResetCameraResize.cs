/*
 * Scales the camera's orthographic size by reference aspect over screen aspect once at start; a
 * 0.5625 reference on a 0.4615 screen multiplies size by about 1.22.
 */
using UnityEngine;

public class ResetCameraResize : MonoBehaviour
{
    public Camera m_Cam;
    public Vector2 m_SergeSize;
    float m_SergeRes, m_ScreenRes;

    void Start ()
    {
        float _startSize = m_Cam.orthographicSize;
        m_SergeRes = m_SergeSize.x / m_SergeSize.y;
        m_ScreenRes = (float)Screen.width / (float)Screen.height;
        float _ratio = m_SergeRes / m_ScreenRes;

        m_Cam.orthographicSize = _startSize * _ratio;
    }
}

/*
 * Pans an orthographic camera with a one-finger drag and rescales the perk space, fade overlays
 * and perk GUI from a zoom slider. A drag turns touch points into world points through m_DummyCam,
 * which stays put during the drag, and places m_CamTransform at its start position minus the
 * finger's world offset, clamped to m_BotLeft and m_TopRight. MoveTowardsPos starts an eased
 * glide, and while it runs Update performs the glide instead of reading touches. Update does
 * nothing while m_Cam is disabled, between ChangeZoom and StopZoom, or until
 * EnableCamMovement(true) is called, since m_MovementEnabled starts false.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraKeyMovement : MonoBehaviour {

    public float m_Speed;

    public Camera m_Cam;

    public Camera m_DummyCam;

    public RectTransform m_PerkGUI;
    public Transform m_PerkSpace;
    public Transform m_CamTransform;
    public Transform m_DummyCamTransform;

    public Slider m_Slider;
    public float m_TouchMagnitude;

    float m_SpaceScale;
    float m_CanvasScale;

    Vector3 m_Pos;
    Vector3 m_Scale;

    public Vector2 m_BotLeft;

    public Vector2 m_TopRight;
    int m_View = 1;

    bool m_Zooming;


    float m_DistFromCamera = 10;

    private Vector3 CameraPosOnTouch = new Vector3();
    private Vector3 CameraPosOnLetGo = new Vector3();

    private Vector2 NormalizedTouch = new Vector2();
    int ScrollTouchID = -1;

    public float m_TowardsSpeed;
    bool m_MovingTowards;

    Vector3 m_Target;
    float m_MovingETA;

    bool m_MovementEnabled;

    
    public RectTransform m_FadeBlack;
    public RectTransform m_FadePurple;


    // Use this for initialization
    void Start ()
    {
        // z stays 1 in every scale written from m_Scale; ChangeZoom only sets x and y.
        m_Scale.z = 1;
        CameraPosOnTouch = m_CamTransform.position;
        CameraPosOnLetGo = m_CamTransform.position;
	}

    public void StopZoom()
    {
        m_Zooming = false;
    }
	

	public void ChangeZoom()
    {
        m_Zooming = true;

        // Each range spans a factor of three, so all four values scale together; at slider value
        // 0.5 this gives space scale 4.5, canvas scale 0.021, orthographic size 6 and speed 10.
        m_SpaceScale = Mathf.Lerp(2.25f, 6.75f, m_Slider.value);
        m_CanvasScale = Mathf.Lerp(0.0105f, 0.0315f, m_Slider.value);
        
        m_Cam.orthographicSize = Mathf.Lerp(3, 9,   m_Slider.value);
        // The dummy camera must match the real camera's size, or the drag offsets measured through
        // it would not match what is on screen.
        m_DummyCam.orthographicSize = m_Cam.orthographicSize;

        m_Speed = Mathf.Lerp(5, 15, m_Slider.value);

        // m_Scale is reused: its x and y first carry the space scale for the perk space and both
        // fades, then are overwritten with the canvas scale for the GUI, so this order matters.
        m_Scale.x = m_SpaceScale;
        m_Scale.y = m_SpaceScale;
        m_PerkSpace.localScale = m_Scale;
        m_FadeBlack.localScale = m_Scale;
        m_FadePurple.localScale = m_Scale;
        m_Scale.x = m_CanvasScale;
        m_Scale.y = m_CanvasScale;
        m_PerkGUI.localScale = m_Scale;
        

    }

    private Vector3 m_BeginScreenPos;
    private Vector3 m_CurScreenPos;

    private Vector3 m_BeginCamPos;
    private Vector3 m_CurCamPos;

    private Vector3 m_DifferenceInMovement;

    private Vector3 m_DummyV3;

    /*  Update  */
    void Update()
    {
        // m_Zooming stays true from ChangeZoom until StopZoom, so no drag is read in between.
        if (m_Cam.enabled == false || m_Zooming)
        {
            return;
        }

        if (m_MovementEnabled == false)
            return;

        if (m_MovingTowards)
        {
            MovingTowards();
            return;
        }

        if (Input.touchCount > 0)
        {
            //First touch begin
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                //Reference point in space 
                m_BeginScreenPos = m_DummyCam.ScreenToWorldPoint(Input.GetTouch(0).position);
                //Reference point of camera
                m_BeginCamPos = m_CamTransform.position;
                // Moved events only count after a Began seen here, so a touch that started during
                // a zoom, a glide or disabled movement cannot make the camera jump.
                m_ValidInput = true;
            }

            //First touch movement in progress
            if (Input.GetTouch(0).phase == TouchPhase.Moved && m_ValidInput)
            {
                //The new point in screen space
                m_CurScreenPos = m_DummyCam.ScreenToWorldPoint(Input.GetTouch(0).position);
                //Points of camera now
                m_CurCamPos = m_CurScreenPos - m_BeginScreenPos;
                //Camera: reference - current
                m_DifferenceInMovement = m_BeginCamPos - m_CurCamPos;
                //If the new point of camera doesnt fall beneath the top right bound then move to it
                if (m_DifferenceInMovement.x > m_TopRight.x)
                    m_DifferenceInMovement.x = m_TopRight.x;
                if (m_DifferenceInMovement.y > m_TopRight.y)
                    m_DifferenceInMovement.y = m_TopRight.y;
                if (m_DifferenceInMovement.x < m_BotLeft.x)
                    m_DifferenceInMovement.x = m_BotLeft.x;
                if (m_DifferenceInMovement.y < m_BotLeft.y)
                    m_DifferenceInMovement.y = m_BotLeft.y;

                // Example: the camera starts at (0,0) and the finger moves 2 world units right, so
                // the camera goes to x = -2 unless m_BotLeft.x is larger; z keeps the value from
                // m_BeginCamPos because both touch points share one z.
                m_CamTransform.position = m_DifferenceInMovement; 
            }

            //First touch end
            if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // The dummy camera catches up only on release; moving it during the drag would
                // shift the reference point along with the camera.
                m_DummyCamTransform.position = m_CamTransform.position;
                m_ValidInput = false;
            }

        }
    }

    void MovingTowards()
    {
        // t = sqrt(ETA) is applied from the current position rather than the start, so the glide
        // eases out quickly; once ETA reaches 1, t = 1 snaps the camera exactly onto m_Target and
        // ends the glide.
        m_MovingETA += Time.deltaTime * m_TowardsSpeed;

        if(m_MovingETA >= 1)
        {
            m_MovingETA = 1;
            m_MovingTowards = false;
        }
        m_CamTransform.position = Vector3.Lerp(m_CamTransform.position, m_Target, Mathf.Sqrt(m_MovingETA));
    }

    public void MoveTowardsPos(Vector3 _target)
    {
        // A new target is ignored while a glide is running, and the target keeps the camera's
        // current z.
        if (m_MovingTowards)
            return;

        m_Target = _target;
        m_Target.z = m_CamTransform.position.z;

        m_MovingETA = 0;
        CameraPosOnLetGo = m_Target;
        CameraPosOnTouch = m_Target;
        m_MovingTowards = true;
    }



    public void ResetCameraPos()
    {
        transform.localPosition = new Vector3(0, 0, -10);
        CameraPosOnTouch = transform.position;
        CameraPosOnLetGo = transform.position;
    }

    public void EnableCameras(bool _enabled)
    {
        m_Cam.enabled = _enabled;

        m_DummyCam.enabled = _enabled;

    }

    public void EnableCamMovement(bool _enable)
    {
        m_MovementEnabled = _enable;

    }

    private bool m_ValidInput;
}

/*
 * Reads the first touch each frame and, unless input is locked, turns a release far from where it
 * began into a finished taco and a short one into a tap for TacoManager.
 */
using UnityEngine;

public class InputManager : TacoBase
{
	private static InputManager _instance;
	public static InputManager Instance { get { return _instance; } }

	public float	m_MinSwipeDistance	= 60f;	//pixels from Began to Ended for a swipe
	public float	m_MaxTapDistance	= 20f;	//pixels from Began to Ended for a tap
	public bool		m_Locked;					//set through GameData.LockInput

	private Vector2	m_StartPos;
	private bool	m_Touching;

	void Awake()
	{
		_instance = this;
	}

	public bool OnInput()
	{
		return Input.touchCount > 0;
	}

	void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}
		Touch _touch = Input.GetTouch(0);
		switch (_touch.phase)
		{
			case TouchPhase.Began:
				m_StartPos = _touch.position;
				m_Touching = true;
				break;
			case TouchPhase.Ended:
				// Ends without a recorded Began, such as after a cancel, are ignored.
				if (!m_Touching) { break; }
				m_Touching = false;
				if (m_Locked) { break; }
				float _distance = Vector2.Distance(_touch.position, m_StartPos);
				// Between the two limits, such as 40 pixels with the defaults, a release does
				// nothing.
				if (_distance >= m_MinSwipeDistance)
				{
					TacoManager.Instance.TacoCompleted(true);
				}
				else if (_distance <= m_MaxTapDistance)
				{
					TacoManager.Instance.TacoTapped();
				}
				break;
			case TouchPhase.Canceled:
				m_Touching = false;
				break;
		}
	}
}

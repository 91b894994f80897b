using UnityEngine;
using UnityEngine.UI;

// The fire of the taco statue, burning while the city is displayed
public class UITacoStatueFire : MonoBehaviour
{
	private static UITacoStatueFire _instance;
	public static UITacoStatueFire Instance { get { return _instance; } }

	public Animator m_FireAnim;
	public Image m_FireImage;

	/// <summary>
	/// Only the last one to wake is reached through Instance.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}

	public void PlayFireAnimation(bool _play)
	{
		// The image is hidden too, since a disabled animator only freezes on its current frame.
		m_FireImage.enabled = _play;
		m_FireAnim.enabled = _play;
		if (_play)
			m_FireAnim.Play("StatueFire");
	}
}

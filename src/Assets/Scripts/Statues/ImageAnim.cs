/*
 * Plays looping frame animations on a UI Image. Play picks a clip and shows frame 0. Update then
 * advances one frame every m_FrameTime seconds until Stop sets m_CurAnim back to -1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Sprite-sheet animation on an Image: each animation index is a list of frames, looped
public class ImageAnim : MonoBehaviour
{
	[Serializable]
	public class Clip
	{
		public Sprite[] m_Frames = new Sprite[0];
	}

	public Image m_Image;
	public Clip[] m_Clips = new Clip[0];
	public float m_FrameTime = 0.1f;
	public int m_CurAnim = -1;

	int m_Frame;
	float m_ETA;

	public void Play(int _anim)
	{
		m_CurAnim = _anim;
		m_Frame = 0;
		m_ETA = 0f;
		ShowFrame();
	}

	public void Stop()
	{
		m_CurAnim = -1;
	}

	void Update()
	{
		if (m_CurAnim < 0)
			return;
		m_ETA += Time.deltaTime;
		if (m_ETA >= m_FrameTime)
		{
			// Resetting to zero drops any overshoot, so a long frame delays the animation instead
			// of skipping frames.
			m_ETA = 0f;
			m_Frame++;
			ShowFrame();
		}
	}

	void ShowFrame()
	{
		if (m_CurAnim >= m_Clips.Length || m_Clips[m_CurAnim].m_Frames.Length == 0)
			return;
		m_Image.sprite = m_Clips[m_CurAnim].m_Frames[m_Frame % m_Clips[m_CurAnim].m_Frames.Length];
	}
}

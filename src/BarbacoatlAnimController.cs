/*
 * Plays a sprite-swap character animation on its own camera and canvas, with an Animator supplying
 * the entrance and exit motion. DisplayBarbacoatl picks an entry of m_Animations by BAnimID value
 * and shows its intro sprite. Update then advances frames each time the current frame's delay
 * elapses: in order, in a fixed shuffled order, or once before switching to a follow-up animation.
 * HideBarbacoatl shows the exit sprite and turns the camera and canvas off a second later unless a
 * new display has started.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BarbacoatlAnimController : TacoBase
{

    public enum AnimationType
    {
        Loop = 0,
        RandomLoop,

        Once,
    };

    [System.Serializable]
    public struct BFrame
    {
        /// <summary>
        /// Index into SpriteResources' Barbacoatl sprite array; m_Delay is the seconds before the
        /// next frame.
        /// </summary>
        public int m_ID;
        public float m_Delay;
    };

    [System.Serializable]
    public struct BAnimation
    {
        public AnimationType m_Type;
        public BAnimID m_ID;
        /// <summary>
        /// Animation started when a Once animation runs past its last frame.
        /// </summary>
        public BAnimID m_AfterOnceID;

        public BFrame[] m_Frames;
        /// <summary>
        /// Sprite indices shown during the entrance and exit motion, not frame indices.
        /// </summary>
        public int m_FrameIntro;
        public int m_FrameExit;
    };

    /// <summary>
    /// Indexed by (int)BAnimID, so entries must follow the enum order.
    /// </summary>
    public BAnimation[] m_Animations;
    public Animator m_Anim;
    public Canvas   m_Canvas;
    public Camera   m_Camera;
    public Image    m_Image;

    private BAnimID m_NextAnim;
    private bool m_Displaying = false;

    private float m_FrameTime;
    private float m_CurTime;
    private int m_FrameIDx;

    private int m_EntranceSpriteIDx;
    private int m_ExitSpriteIDx;
    private int m_SpriteIdx;

    /// <summary>
    /// Fixed index order for RandomLoop; entries not below the current frame count are skipped.
    /// </summary>
    private int[] m_RandomIDs = { 0, 2, 1, 3, 2, 0, 1, 3, 1, 3, 2, 0, 3, 1, 0, 2 };
    private int m_RandomIdxPos = 0;
    /// <summary>
    /// Not reset by DisplayBarbacoatl, so a new Loop animation resumes from the previous counter,
    /// wrapped to its own length.
    /// </summary>
    private int m_LoopIdxPos = 0;
    private int m_OnceIndexPos = 0;

    private float m_IntroAnimDuration = 1.0f;

    /// <summary>
    /// Bumped on each display, and a hide's delayed disable runs only if its captured key is still
    /// current. As a byte it wraps from 255 to 0; starting at 254, the first display makes it 255.
    /// </summary>
    private byte m_CurKey = 254;

    void Update()
    {
        if(m_Displaying)
        {
            m_CurTime += Time.deltaTime;

            if(m_CurTime >= m_FrameTime)
            {
                UpdateAnimation();

                // Reset to 0 rather than reduced by the delay, so any overshoot is dropped.
                m_CurTime = 0.0f;
            }
        }

    }

    void UpdateAnimation()
    {
        switch (m_Animations[(int)(m_NextAnim)].m_Type)
        {
            case AnimationType.Loop:
                {
                    m_FrameIDx = GetNextLoopIndex();
                    m_SpriteIdx = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_ID;
                    m_FrameTime = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_Delay;

                    UpdateSprite(m_SpriteIdx);
                }
                break;
            case AnimationType.Once:
                {
                    m_FrameIDx = GetNextIndex();

                    if (m_FrameIDx != -1)
                    {
                        m_SpriteIdx = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_ID;
                        m_FrameTime = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_Delay;

                        UpdateSprite(m_SpriteIdx);
                    }
                    else
                    {
                        // Restarting while displayed uses the 0.2 s short delay and resets the
                        // Once position.
                        DisplayBarbacoatl(m_Animations[(int)(m_NextAnim)].m_AfterOnceID);
                    }


                }
                break;
            case AnimationType.RandomLoop:
                {
                    m_FrameIDx = GetNextRandomIndex(m_Animations[(int)(m_NextAnim)].m_Frames.Length);
                    m_SpriteIdx = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_ID;
                    m_FrameTime = m_Animations[(int)(m_NextAnim)].m_Frames[m_FrameIDx].m_Delay;

                    UpdateSprite(m_SpriteIdx);
                    
                }
                break;
        }
    }

    void UpdateSprite(int _idx)
    {
        m_Image.sprite = SpriteResources.Instance.m_BarbacoatlSprites[_idx];
        m_Image.SetNativeSize();
    }

    public void DisplayBarbacoatl(BAnimID _ID)
    {
        m_CurKey++;
        SetEnable(true);

        m_NextAnim = _ID;
        // -1 so the first GetNextIndex returns frame 0.
        m_OnceIndexPos = -1;

        m_EntranceSpriteIDx     = m_Animations[(int)(m_NextAnim)].m_FrameIntro;
        UpdateSprite(m_EntranceSpriteIDx);

        if(m_Displaying == false)
        {
            m_Anim.Play("Entrance");

            // The first frame change waits for the entrance motion; a switch while already shown
            // waits only 0.2 s.
            m_FrameTime = m_IntroAnimDuration;
        }
        else
        {
            m_FrameTime = 0.2f;
        }

        m_CurTime = 0.0f;

        m_Displaying = true;

    }

    public void HideBarbacoatl()
    {
        m_Anim.Play("Exit");

        m_Displaying = false;

        m_ExitSpriteIDx     = m_Animations[(int)(m_NextAnim)].m_FrameExit;
        UpdateSprite(m_ExitSpriteIDx);


        // The disable is keyed so that a DisplayBarbacoatl within the next second keeps the camera
        // and canvas on.
        StartCoroutine(DisableWithKey(m_CurKey));

    }

    int GetNextIndex()
    {
        m_OnceIndexPos++;

        // Returns -1 past the last frame, which UpdateAnimation treats as the end of a Once
        // animation.
        m_OnceIndexPos = m_OnceIndexPos >= m_Animations[(int)(m_NextAnim)].m_Frames.Length ? -1 : m_OnceIndexPos;

        return m_OnceIndexPos;
    }

    int GetNextLoopIndex()
    {
        m_LoopIdxPos++;

        m_LoopIdxPos = m_LoopIdxPos >= m_Animations[(int)(m_NextAnim)].m_Frames.Length ? 0 : m_LoopIdxPos;

        return m_LoopIdxPos;
    }

    int GetNextRandomIndex(int _max)
    {
        m_RandomIdxPos++;
        m_RandomIdxPos = m_RandomIdxPos >= m_RandomIDs.Length ? 0 : m_RandomIdxPos;

        // Recurses until an entry fits: with two frames, the first call skips 2 and returns 1, and
        // the next skips 3 and 2 and returns 0.
        if (m_RandomIDs[m_RandomIdxPos] < _max)
        {
            return m_RandomIDs[m_RandomIdxPos];
        }

        return GetNextRandomIndex(_max);

    }

    IEnumerator DisableWithKey(byte _key)
    {

        yield return new WaitForSeconds(1.0f);

        if(_key == m_CurKey)
        {
            SetEnable(false);
        }
    }

    public void SetEnable(bool _flag)
    {
        m_Camera.enabled = _flag;
        m_Canvas.enabled = _flag;
    }
}

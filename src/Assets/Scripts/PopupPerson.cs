/*
 * Shows a looping popup animation for a randomly picked person, with a "RLC" prefix for botarga or
 * "Pxx_M0y_" otherwise, until TerminatePerson stops it. TerminatePerson only halts updates and
 * leaves the last frame visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPerson : MonoBehaviour {

    public Image m_Img;
    public bool m_Botarga;

    private string m_PersonID;
    private CrowdPeopleAnimation.AnimationID anim;
    private bool m_Active;
    private int m_FrameIdx;
    private float ETA_Anim;

    public void ActivatePerson()
    {
        if (m_Active)
            return;

        m_Active = true;

        // Random.Range(0, 7) gives 0–6; the ordinary branch adds 1 to get persons 1–10 and models
        // 1–3.
        if (m_Botarga)
            m_PersonID = "RLC" + Random.Range(0, 7) + "_";
        else
        {
            int maxPersons = 10;
            int maxModels = 3;
            int personID = Random.Range(0, maxPersons) + 1;
            int modelID = Random.Range(0, maxModels) + 1;

            m_PersonID = "P" + (personID < 10 ? "0" : "") + personID.ToString() + "_M0" + modelID.ToString() + "_";
        }

        anim = CrowdPeopleAnimation.Instance.GetAnimation(m_Botarga ? "PopupBotarga" : "PopupNormal");
        m_FrameIdx = 0;
        ETA_Anim = 0f;
        m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_PersonID + anim.m_Frames[0].m_FrameNumberID);
        m_Img.SetNativeSize();
    }

    public void TerminatePerson()
    {
        m_Active = false;
    }

    void Update()
    {
        if (!m_Active)
            return;

        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        ETA_Anim += Time.deltaTime;

        // Advances one frame at a time, carrying over leftover time, and wraps to frame 0 so the
        // animation loops.
        if (ETA_Anim > anim.m_Frames[m_FrameIdx].m_Duration)
        {
            ETA_Anim -= anim.m_Frames[m_FrameIdx].m_Duration;
            m_FrameIdx++;
            if (m_FrameIdx >= anim.m_Frames.Length)
            {
                m_FrameIdx = 0;
                
            }
            m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_PersonID + anim.m_Frames[m_FrameIdx].m_FrameNumberID);
            m_Img.SetNativeSize();
        }
    }
}

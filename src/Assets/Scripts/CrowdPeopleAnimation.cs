/*
 * Keeps named frame sequences, set up in the Inspector, and hands them out through a static
 * instance. Awake builds the lookup, so it must run before any caller reads Instance, as
 * TacoPeople does in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrowdPeopleAnimation : MonoBehaviour {

    [System.Serializable]
    public struct KeyframeAnim
    {
        public string m_FrameNumberID;
        public float m_Duration;
    }

    [System.Serializable]
    public struct AnimationID
    {
        public string m_AnimID;
        public KeyframeAnim[] m_Frames;
    }

    public AnimationID[] m_AnimationArray;
    private Dictionary<string, AnimationID> m_Animations;

    private static CrowdPeopleAnimation _instance;
    public static CrowdPeopleAnimation Instance {
        get {return _instance;}
    }

    private void Awake()
    {
        _instance = this;
        m_Animations = new Dictionary<string, AnimationID>();
        for (int i = 0; i < m_AnimationArray.Length; i++)
        {
            // Dictionary.Add throws on a repeated m_AnimID, so each ID in the array must be
            // unique.
            m_Animations.Add(m_AnimationArray[i].m_AnimID, m_AnimationArray[i]);
        }
    }
    
    public AnimationID GetAnimation(string ID)
    {
        // Throws KeyNotFoundException for an ID that is not in the array.
        return m_Animations[ID];
    }
}

/*
 * Forwards calls from objects in the reset scenes to the linked ResetAnimManager, mapping for
 * example Scene01BeamUp to Scene01BeginPerkIntro and EndScene03 to EndOfResetScene.
 */
using UnityEngine;

public class ResetObjectsToAnimManager : MonoBehaviour
{
    public ResetAnimManager m_Manager;

    public void Scene01PlayLid()
    {
        m_Manager.PlayLidParticle();
    }

    public void Scene01IntroFinished()
    {
        m_Manager.Scene01IntroFinished();
    }
    
    public void Scene01BackToTapping()
    {
        m_Manager.Scene01BackToTapping();
    }

    public void Scene01BeamUp()
    {
        m_Manager.Scene01BeginPerkIntro();
    }

    public void Scene01ToLightning()
    {
        m_Manager.Scene01BeginLightning();
    }

    public void EndScene01()
    {
        m_Manager.EndOfScene01();
    }

    public void EndScene02()
    {
        m_Manager.EndScene02();
    }

    public void EndScene03()
    {
        m_Manager.EndOfResetScene();
    }

    public void ResetHandTime()
    {
        m_Manager.ResetHandTime();
    }

}

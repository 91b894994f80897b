/*
 * Small helpers for the reset cinematic: particle start and stop hooks, a per-frame material
 * offset, lightning variant playback that reports back to ResetAnimManager, a Z-axis rotator and a
 * chain of particle trails.
 */
using UnityEngine;

public class AnimatorParticles : MonoBehaviour
{
    public ParticleSystem m_Particles;

    public void PlayParticles()
    {
        m_Particles.Play();
        
    }
    public void StopParticles()
    {
        m_Particles.Stop();
    }
}
public class EditorMaterialOffset : MonoBehaviour
{
    [Range(0.65f, 1.0f)]
    public float m_MaterialOffset;
    public Material m_Mat;

    void Start () {
		
	}

    void Update()
    {
        // Reapplies the vertical texture offset every frame, so changes to the slider show
        // immediately.
        m_Mat.SetTextureOffset("_MainTex", new Vector2(0, m_MaterialOffset));
    }
}
public class LightningToAnimManager : MonoBehaviour
{
    public ResetAnimManager m_Manager;
    public Animator m_Animator;
    public bool m_IsCommunicator;
    private int m_LightningVariant;

    public void BeginLightning(int _variant)
    {
        m_LightningVariant = _variant;
    }

    public void DoLightningLoop()
    {
       
        // Plays the variant stored by BeginLightning, e.g. "3_Lightning2" for variant 2.
        m_Animator.Play("3_Lightning" + m_LightningVariant);
    }

    public void AnimFinished()
    {
        if (m_IsCommunicator)
            m_Manager.Scene01EndLightning();
    }
}
public class ParticleRotator : MonoBehaviour
{
    public float m_RotSpeed = 45.0f;
    Vector3 m_RotVec = new Vector3(0f,0f,1f);
	

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns about the Z axis at m_RotSpeed degrees per second, independent of frame rate.
        this.transform.Rotate(m_RotVec * Time.deltaTime * m_RotSpeed);

    }
}
public class ParticleSizeChanger : MonoBehaviour
{
    public ParticleSystem[] m_Particles;
    private int m_idx;

    public void StartTrail()
    {
        m_idx = 0;
        m_Particles[m_idx].Play();
        for (int i = 1; i < m_Particles.Length; i++)
            m_Particles[i].Stop();
    }
    /// <summary>
    /// The index has no upper bound; each call plays the next trail in the array.
    /// </summary>
    public void NextTrail()
    {
        m_idx++;
        m_Particles[m_idx].Play();
    }

    public void StopPrevious()
    {
        // Stops the trail before the current one, so NextTrail must have run at least once since
        // StartTrail.
        m_Particles[m_idx - 1].Stop(false);
    }
}

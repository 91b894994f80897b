/*
 * Starts one of a fixed set of particle systems, chosen by a ParticleFX value used as its array
 * index.
 */
using _ProjectRocket;
using UnityEngine;
using UnityEngine.UI;

public class ManagerParticleFX : TacoBase
{
    public ParticleSystem[] m_ParticleRefs;
    static ManagerParticleFX _instance;
    public static ManagerParticleFX Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    public void DisplayFX(ParticleFX _id)
    {
        // Ids past the array end are ignored.
        if ((int)_id < this.m_ParticleRefs.Length)
            this.m_ParticleRefs[(int)_id].Play();
    }


}

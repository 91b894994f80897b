/*
 * Plays a particle burst over one city slot: DisplayAt places this object at that slot's height
 * helper, pushed along z by m_Offset, and starts the particles.
 */
using UnityEngine;
using UnityEngine.UI;

public class GourmetFX : TacoBase
{
    public ParticleSystem m_LevelDownParticles;
    public float m_Offset = 2;
    static GourmetFX _instance;
    public static GourmetFX Instance { get { return _instance; } }

    void Awake()
    {
        // The most recently awakened copy becomes Instance.
        _instance = this;
    }
    public void DisplayAt(int _idx)
    {
        this.transform.position = new Vector3(
            CityBuilder.Instance.m_HeightHelpers[_idx].position.x,
            CityBuilder.Instance.m_HeightHelpers[_idx].position.y,
            CityBuilder.Instance.m_HeightHelpers[_idx].position.z + m_Offset);


        m_LevelDownParticles.Play();
    }

}

/*
 * Shows the level-down particles at a city slot: DisplayAt reads the slot's height helper from
 * CityBuilder, shifts its z by m_Offset, moves there and plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDownFX : TacoBase
{
    public ParticleSystem m_LevelDownParticles;
    public float m_Offset = 2;
    static LevelDownFX _instance;
    public static LevelDownFX Instance { get { return _instance; } }

    void Awake()
    {
        // Instance holds whichever copy woke last.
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

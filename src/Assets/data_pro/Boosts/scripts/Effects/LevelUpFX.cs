/*
 * Plays the level-up effect for a city slot: DisplayAt moves onto the slot's helper, runs the
 * particles and the LevelUpFX animation, and has PurchaseFX flash the same slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpFX : MonoBehaviour
{
    public ParticleSystem m_LevelUpParticles;
    public ParticleSystem m_LevelUpUiParticles;
    public Animator m_Anim;
    public float m_Offset;
    static LevelUpFX _instance;
    public static LevelUpFX Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }
    public void DisplayAt(int _idx)
    {
        
        // Height is forced to 0 instead of the helper's y.
        this.transform.position = new Vector3(
            CityBuilder.Instance.m_HeightHelpers[_idx].position.x,
            0,
            CityBuilder.Instance.m_HeightHelpers[_idx].position.z + m_Offset);


        m_LevelUpParticles.Play();
        m_Anim.Play("LevelUpFX");
        PurchaseFX.Instance.LevelUpAt(_idx);
    }

    public void PlayUI()
    {
        m_LevelUpUiParticles.Play();
    }
}

/*
 * Places a burst and a trail particle effect at the target's position and starts both; both can be
 * stopped together, or the trail alone.
 */
using UnityEngine;

public class PinataParticles : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem m_Burst;
	[SerializeField]
	private ParticleSystem m_Trail;

	public Transform m_Target;

	#region Particles Control

	public void PlayParticles()
	{
		m_Burst.transform.position = m_Target.position;
		m_Trail.transform.position = m_Target.position;
		// Passing true also plays or stops each system's child particle systems.
		m_Burst.Play(true);
		m_Trail.Play(true);
	}

	public void StopParticles()
	{
		m_Burst.Stop(true);
		m_Trail.Stop(true);
	}

	public void StopTrail()
	{
		m_Trail.Stop(true);
	}

	#endregion
}

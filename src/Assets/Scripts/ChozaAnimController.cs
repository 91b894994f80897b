using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The quest oven ("Choza"): its animations, the progress bar and the iteration lights
public class ChozaAnimController : MonoBehaviour
{
	public enum AnimID { Idle, Shake, ShakeSoft }

	public Animator m_ChozaAnim;
	public Animator m_BarbaAnim;
	public ParticleSystem m_ChozaParticles;
	public Image m_BarFiller;
	public Image m_BarImage;
	public Sprite[] m_BarSprites = new Sprite[3];
	public Image[] m_Lights = new Image[3];

	public float m_PinataAnimTime = 2f;
	public float m_RewardAnimTime = 1.5f;

	AnimID m_CurAnim = AnimID.Idle;

	public void PlayAnimation(AnimID _id)
	{
		if (_id == m_CurAnim)
			return;
		m_CurAnim = _id;
		m_ChozaAnim.Play("Choza_" + _id.ToString());
	}

	public void AllIdle()
	{
		m_CurAnim = AnimID.Idle;
		m_ChozaAnim.Play("Choza_Idle");
		m_BarbaAnim.Play("Barba_Idle");
	}

	public void BarbaAppear()
	{
		m_BarbaAnim.Play("Barba_Appear");
	}

	public void BarbaHide()
	{
		m_BarbaAnim.Play("Barba_Hide");
	}

	// Iteration with prize: the oven opens and shows the super pinata
	public void DisplayPinata()
	{
		m_ChozaAnim.Play("Choza_Pinata");
		StartCoroutine(FinishAnimation(m_PinataAnimTime));
	}

	// Other iterations: the oven pays out and goes back to idle, lighting the iteration reached
	public void ReturnToIdle(int _questIteration)
	{
		m_ChozaAnim.Play("Choza_Reward");
		UpdateLights(_questIteration + 1);
		StartCoroutine(FinishAnimation(m_RewardAnimTime));
	}

	IEnumerator FinishAnimation(float _time)
	{
		yield return new WaitForSeconds(_time);
		AllIdle();
		QuestManager.Instance.AnimationFinish();
	}

	public void UpdateBarSprite(int _questIteration)
	{
		m_BarImage.sprite = m_BarSprites[Mathf.Min(_questIteration, m_BarSprites.Length - 1)];
	}

	public void UpdateBarValue(float _value)
	{
		m_BarFiller.fillAmount = Mathf.Clamp(_value, 0f, 1f);
	}

	public void UpdateLights(int _questIteration)
	{
		for (int i = 0; i < m_Lights.Length; i++)
			m_Lights[i].enabled = i < _questIteration;
	}
}

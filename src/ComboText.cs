/*
 * Shows the given combo text and plays its pop animation on the Animator.
 */
using UnityEngine;
using TMPro;

// The "xN" combo text
public class ComboText : MonoBehaviour
{
	public TextMeshProUGUI m_Text;
	public Animator m_Anim;

	public void DisplayText(string _text)
	{
		m_Text.text = _text;
		m_Anim.Play("ComboText_Pop");
	}
}

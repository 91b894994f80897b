using UnityEngine;
using TMPro;

// A text that pops when it changes
public class TextMeshAnimated : MonoBehaviour
{
	public TextMeshProUGUI m_Text;
	public Animator m_Anim;

	public string text
	{
		get { return m_Text.text; }
		set
		{
			if (m_Text.text != value)
				m_Anim.Play("TextPop");
			m_Text.text = value;
		}
	}
}

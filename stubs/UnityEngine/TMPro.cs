// Stands in for the Unity engine's TextMeshPro package (TMPro), kept as plain state.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text
	{
		private Renderer m_Renderer;
		/// <summary>The MeshRenderer on the same object (added if there is none).</summary>
		public Renderer renderer
		{
			get
			{
				if (m_Renderer == null) m_Renderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
				return m_Renderer;
			}
		}
	}
}

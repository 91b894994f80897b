// Stands in for the Unity engine: the uGUI components (UnityEngine.UI), kept as plain state.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		private Material m_Material;
		public Color color { get; set; } = Color.white;
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>No tween: the alpha is set at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}
		/// <summary>No tween: the colour is set at once.</summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Selectable : MonoBehaviour
	{
		private Image m_Image;
		public bool interactable { get; set; } = true;
		/// <summary>The target graphic: the Image on the same object (added if there is none, as a scene would hold one).</summary>
		public Image image
		{
			get
			{
				if (m_Image == null) m_Image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
				return m_Image;
			}
			set { m_Image = value; }
		}
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		private float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class Scrollbar : Selectable
	{
		private float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class GraphicRaycaster : MonoBehaviour { }
}

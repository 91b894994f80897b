// Stands in for the Unity engine: the uGUI components (UnityEngine.UI), kept as plain state, and the event a slider raises.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		private UnityAction<T0> m_Calls;
		public void AddListener(UnityAction<T0> call) { m_Calls += call; }
		public void Invoke(T0 arg0) { if (m_Calls != null) m_Calls(arg0); }
	}
}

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

	/// <summary>A change of value raises onValueChanged, as Unity's does.</summary>
	public class Slider : Selectable
	{
		private float m_Value;
		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
		public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class Scrollbar : Selectable
	{
		private float m_Value;
		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
		public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class GraphicRaycaster : MonoBehaviour { }
}

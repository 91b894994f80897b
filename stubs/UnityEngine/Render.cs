// Stands in for the Unity engine: animation (whose clips call their events), audio, particles, camera and rendering, kept as plain state that the
// game reads back (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Animators whose state has clip events still to come; the frame loop fires them.
		private static readonly List<Animator> s_Playing = new List<Animator>();
		private readonly List<(string m_State, float m_Time, string m_Method)> m_Events = new List<(string, float, string)>();
		private readonly List<(string m_State, float m_Time, string m_Method)> m_Due = new List<(string, float, string)>();
		private string m_State = "";
		private double m_PlayTime;
		public float speed { get; set; } = 1f;

		/// <summary>The stand-in's own hook for the scene (Unity keeps these in the state's clip): when _state plays,
		/// _time seconds in, _method is called on every script of the animator's object, as an animation event is.</summary>
		public void AddEvent(string _state, float _time, string _method) { m_Events.Add((_state, _time, _method)); }

		public void Play(string stateName)
		{
			m_State = stateName;
			m_PlayTime = EngineHost.s_Time;
			m_Due.Clear();
			m_Due.AddRange(m_Events.Where(e => e.m_State == stateName).OrderBy(e => e.m_Time));
			if (m_Due.Count > 0 && !s_Playing.Contains(this)) s_Playing.Add(this);
		}

		/// <summary>Each frame: the events whose time has come in the state an enabled animator on an active object plays.</summary>
		internal static void FireEvents()
		{
			foreach (Animator a in s_Playing.ToArray())
			{
				while (a.m_Due.Count > 0 && !a.m_Destroyed && a.enabled && a.gameObject.activeInHierarchy && EngineHost.s_Time >= a.m_PlayTime + a.m_Due[0].m_Time - 1e-5)
				{
					string l_Method = a.m_Due[0].m_Method;
					a.m_Due.RemoveAt(0);
					List<MonoBehaviour> l_Receivers = a.gameObject.m_Components.OfType<MonoBehaviour>().Where(mb => EngineHost.FindMethod(mb.GetType(), l_Method, 0) != null).ToList();
					if (l_Receivers.Count == 0) Debug.LogError("'" + a.name + "' AnimationEvent '" + l_Method + "' has no receiver!");
					foreach (MonoBehaviour mb in l_Receivers) EngineHost.Send(mb, l_Method);
				}
				if (a.m_Due.Count == 0 || a.m_Destroyed) s_Playing.Remove(a);
			}
		}
		public void StopPlayback() { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
	}

	public struct AnimatorStateInfo
	{
		private readonly string m_Name;
		internal AnimatorStateInfo(string _name) { m_Name = _name; }
		public bool IsName(string name) { return m_Name == name || (m_Name != null && m_Name.EndsWith("." + name)); }
	}

	public class AnimationClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; } = 30f;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private double m_PlayStart;   // game time at which time 0 of the clip would have played
		private float m_Time;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		private double Elapsed { get { return EngineHost.s_Time - m_PlayStart; } }
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Elapsed < clip.length); } }
		public float time
		{
			get
			{
				if (!isPlaying) return m_Playing ? 0f : m_Time;
				return (float)(loop && clip.length > 0f ? Elapsed % clip.length : Elapsed);
			}
			set
			{
				m_Time = value;
				m_PlayStart = EngineHost.s_Time - value;
			}
		}
		public int timeSamples { get { return (int)(time * 44100f); } set { time = value / 44100f; } }
		public void Play()
		{
			m_Playing = clip != null;
			m_PlayStart = EngineHost.s_Time - m_Time;
		}
		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;

		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForEach(withChildren, p => { p.isPlaying = true; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForEach(withChildren, p => { p.isPlaying = false; }); }
		public void Clear() { }
		public void Clear(bool withChildren) { }

		private void ForEach(bool _withChildren, Action<ParticleSystem> _act)
		{
			_act(this);
			if (_withChildren) ForChildren(transform, _act);
		}
		private static void ForChildren(Transform _t, Action<ParticleSystem> _act)
		{
			for (int i = 0; i < _t.childCount; i++)
			{
				ParticleSystem p = _t.GetChild(i).GetComponent<ParticleSystem>();
				if (p != null) _act(p);
				ForChildren(_t.GetChild(i), _act);
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		/// <summary>Plain orthographic mapping: screen centre = camera position, screen height = 2 * orthographicSize.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				cam.y + (position.y - Screen.height / 2f) * unitsPerPixel, cam.z + position.z);
		}
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public abstract class Renderer : Component
	{
		private Material m_Material;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { m_Material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object { }

	public class Sprite : Object
	{
		public Rect rect { get; internal set; } = new Rect { width = 100f, height = 100f };
	}

	/// <summary>Nothing is drawn and the game reads no property back: the setters keep nothing.</summary>
	public class Material : Object
	{
		public void SetFloat(string name, float value) { }
		public void SetTexture(string name, Texture value) { }
		public void SetVector(string name, Vector4 value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
		public void SetTextureScale(string name, Vector2 value) { }
	}
}

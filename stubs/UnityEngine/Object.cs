// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform) and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		private static bool IsNull(Object _o) { return ReferenceEquals(_o, null) || _o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object _other) { return ReferenceEquals(this, _other) || (_other == null && m_Destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		private readonly RectTransform m_Transform;
		private bool m_Active = true;

		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineHost.RegisterObject(this);
			// Every new GameObject gets a RectTransform here, whereas in Unity a plain new
			// GameObject gets an ordinary Transform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.RegisterComponent(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
					if (!t.m_GameObject.m_Active || t.m_GameObject.m_Destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			List<GameObject> subtree = new List<GameObject>();
			CollectSubtree(m_Transform, subtree);
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
			m_Active = value;
			for (int i = 0; i < subtree.Count; i++)
			{
				bool now = subtree[i].activeInHierarchy;
				if (now == before[i]) continue;
				if (now) EngineHost.ActivateObject(subtree[i]);
				else EngineHost.DeactivateObject(subtree[i]);
			}
		}

		private static void CollectSubtree(Transform _t, List<GameObject> _list)
		{
			_list.Add(_t.m_GameObject);
			foreach (Transform child in _t.m_Children.ToArray()) CollectSubtree(child, _list);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T found) return found;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineHost.RegisterComponent(c);
			EngineHost.FillPlaceholders(c);
			if (c is MonoBehaviour mb) EngineHost.ActivateBehaviour(mb);
			return c;
		}

		/// <summary>First active object with that name.</summary>
		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name containing '/' is never read as a hierarchy
			// path, unlike Unity's GameObject.Find, which walks such a path.
			foreach (GameObject go in EngineHost.s_Objects)
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
		}
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) EngineHost.EnabledChanged(mb);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Live;      // OnEnable sent, OnDisable not yet
		internal bool m_Started;
		internal System.Reflection.MethodInfo m_Update;
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition;
		private Vector3 m_LocalScale = Vector3.one;
		private Vector3 m_EulerAngles;

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (!ReferenceEquals(p, null)) p.m_Children.Add(this);
			if (worldPositionStays) position = world;
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		/// <summary>Direct child with that name, or null.</summary>
		public Transform FindChild(string n)
		{
			foreach (Transform t in m_Children)
				if (t.name == n) return t;
			return null;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 position
		{
			// World position is just the sum of the local positions up the parent chain, for
			// example a parent at (1,0,0) and a child local (2,0,0) give (3,0,0); Unity also
			// applies each parent's rotation and scale.
			get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : value - m_Parent.position; }
		}
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 eulerAngles { get { return m_EulerAngles; } set { m_EulerAngles = value; } }
		/// <summary>
		/// The Euler angles are simply added, which is not how Unity's Rotate works: it composes
		/// the rotation in local space.
		/// </summary>
		public void Rotate(Vector3 eulers) { m_EulerAngles = m_EulerAngles + eulers; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The header text and the range or space values are ignored here, while Unity's attributes
	/// keep them in public fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}

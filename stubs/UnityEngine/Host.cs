// Stands in for the Unity engine: the player loop and scene loading (EngineHost is the stand-in's own hook for
// the start program and the tests, not a Unity API), plus SceneManager, Application, Debug, Screen, SystemInfo,
// Resources and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized, TypeAttributes.Serializable: how Unity decides what it serializes

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		internal static double s_Time;
		internal static int s_FrameCount;
		internal static bool s_InFrame;
		internal static bool s_InEndOfFrame;
		internal static bool s_Building;
		private static bool s_ReloadRequested;
		private static Action s_Build;
		private static readonly Queue<Touch[]> s_TouchQueue = new Queue<Touch[]>();
		private static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();

		/// <summary>Every exception thrown by a message, coroutine step or Invoke (caught and printed, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Game time one Frame() advances.</summary>
		public static float FrameStep { get; set; } = 1f / 30f;

		public static void SetScene(Action _build) { s_Build = _build; }

		/// <summary>Destroys every object and builds the registered scene again (Awake deferred until the build is done).</summary>
		public static void LoadScene()
		{
			s_ReloadRequested = false;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Live) { mb.m_Live = false; Send(mb, "OnDisable"); }
			// Objects are only flagged as destroyed and dropped; no OnDestroy message is sent,
			// whereas Unity calls OnDestroy on each behaviour of an unloaded scene.
			foreach (Component c in s_Components) c.m_Destroyed = true;
			foreach (GameObject go in s_Objects) go.m_Destroyed = true;
			s_Objects.Clear();
			s_Components.Clear();
			s_Behaviours.Clear();
			foreach (Coroutine c in s_Coroutines) c.m_Done = true;
			s_Coroutines.Clear();
			s_Invokes.Clear();
			if (s_Build == null) return;
			s_Building = true;
			try { s_Build(); }
			finally { s_Building = false; }
			foreach (Component c in s_Components.ToArray()) FillPlaceholders(c);
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy) ActivateObject(go);
		}

		/// <summary>SceneManager.LoadScene / Application.LoadLevel: at the end of the current frame, or now outside a frame.</summary>
		internal static void RequestReload()
		{
			if (s_InFrame) s_ReloadRequested = true;
			else LoadScene();
		}

		/// <summary>Runs one frame: Starts, Update, coroutines, Invokes, end-of-frame coroutines, pending reload.</summary>
		public static void Frame()
		{
			s_FrameCount++;
			s_Time += FrameStep;
			Time.deltaTime = FrameStep;
			Time.time = (float)s_Time;
			// Touches come only from QueueTouches, one queued set per frame and none once the
			// queue is empty; Unity reads them from the device.
			Input.s_Touches = s_TouchQueue.Count > 0 ? s_TouchQueue.Dequeue() : new Touch[0];
			Input.s_Keys = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();
			s_InFrame = true;
			try
			{
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Started && mb.m_Live && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						Send(mb, "Start");
					}
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (mb.m_Update != null && mb.m_Started && mb.m_Live && !mb.m_Destroyed) Call(mb, mb.m_Update, null);
				Animator.FireEvents();
				foreach (Coroutine c in s_Coroutines.ToArray())
				{
					if (c.m_Done || s_FrameCount < c.m_ResumeFrame) continue;
					if (c.m_Wait == Coroutine.Wait.NextFrame || (c.m_Wait == Coroutine.Wait.Seconds && s_Time >= c.m_ResumeTime - 1e-5))
						c.Step();
				}
				foreach (PendingInvoke inv in s_Invokes.ToArray())
				{
					if (s_Time < inv.m_DueTime - 1e-5 || !s_Invokes.Remove(inv) || inv.m_Owner.m_Destroyed) continue;
					MethodInfo m = FindMethod(inv.m_Owner.GetType(), inv.m_MethodName, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + inv.m_Owner.GetType().Name + "." + inv.m_MethodName + " couldn't be called.");
					else Call(inv.m_Owner, m, null);
				}
				s_InEndOfFrame = true;
				foreach (Coroutine c in s_Coroutines.ToArray())
					if (!c.m_Done && c.m_Wait == Coroutine.Wait.EndOfFrame && s_FrameCount >= c.m_ResumeFrame) c.Step();
			}
			finally
			{
				s_InFrame = false;
				s_InEndOfFrame = false;
			}
			if (s_ReloadRequested) LoadScene();
		}

		/// <summary>Runs frames until _seconds of game time have passed.</summary>
		public static void RunFor(float _seconds)
		{
			int frames = (int)Math.Ceiling(_seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void SendApplicationPause(bool _paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationPause", _paused);
		}

		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>All components of type T on live objects (active or not), in creation order.</summary>
		public static List<T> FindAll<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in s_Components)
				if (!c.m_Destroyed && c is T t) found.Add(t);
			return found;
		}

		public static T Find<T>()
		{
			foreach (Component c in s_Components)
				if (!c.m_Destroyed && c is T t) return t;
			return default(T);
		}

		/// <summary>Each call = the touches of one coming frame (consumed one call per frame).</summary>
		public static void QueueTouches(params Touch[] _touches) { s_TouchQueue.Enqueue(_touches); }
		/// <summary>The key is down during the next frame.</summary>
		public static void QueueKeyDown(KeyCode _key) { s_PendingKeys.Add(_key); }

		// ---- lifecycle ----

		internal static void RegisterObject(GameObject _go) { s_Objects.Add(_go); }

		internal static void RegisterComponent(Component _c)
		{
			s_Components.Add(_c);
			if (!(_c is MonoBehaviour mb) || mb.GetType().Assembly == s_Engine) return;   // the engine's own UI behaviours get no messages
			// Update is the only per-frame message looked up; unlike Unity, this loop never calls
			// LateUpdate or FixedUpdate.
			mb.m_Update = FindMethod(mb.GetType(), "Update", 0);
			s_Behaviours.Add(mb);
		}

		internal static void ActivateObject(GameObject _go)
		{
			foreach (Component c in _go.m_Components.ToArray())
				if (c is MonoBehaviour mb) ActivateBehaviour(mb);
		}

		internal static void ActivateBehaviour(MonoBehaviour _mb)
		{
			if (s_Building || _mb.m_Destroyed || !_mb.gameObject.activeInHierarchy) return;
			if (!_mb.m_Awoken)
			{
				_mb.m_Awoken = true;
				Send(_mb, "Awake");
			}
			if (_mb.enabled && !_mb.m_Live && !_mb.m_Destroyed && _mb.gameObject.activeInHierarchy)
			{
				_mb.m_Live = true;
				Send(_mb, "OnEnable");
			}
		}

		internal static void DeactivateObject(GameObject _go)
		{
			foreach (Component c in _go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (mb.m_Live) { mb.m_Live = false; Send(mb, "OnDisable"); }
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (ReferenceEquals(co.m_Owner, mb)) co.Stop();
			}
		}

		internal static void EnabledChanged(MonoBehaviour _mb)
		{
			if (_mb.enabled) ActivateBehaviour(_mb);
			else if (_mb.m_Live) { _mb.m_Live = false; Send(_mb, "OnDisable"); }
		}

		// ---- messages ----

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Instance method of that name and parameter count, any visibility, most derived first; null if none.</summary>
		internal static MethodInfo FindMethod(Type _type, string _name, int _paramCount)
		{
			(Type, string, int) key = (_type, _name, _paramCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = _type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == _name && !m.IsGenericMethodDefinition && m.GetParameters().Length == _paramCount) { found = m; break; }
			s_Methods[key] = found;
			return found;
		}

		internal static void Send(MonoBehaviour _mb, string _message, params object[] _args)
		{
			MethodInfo m = FindMethod(_mb.GetType(), _message, _args.Length);
			if (m != null) Call(_mb, m, _args);
		}

		private static void Call(MonoBehaviour _mb, MethodInfo _m, object[] _args)
		{
			try { _m.Invoke(_mb, BindingFlags.DoNotWrapExceptions, null, _args, null); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception _e)
		{
			Exceptions.Add(_e);
			Console.Error.WriteLine(_e.ToString());
		}

		// ---- blank placeholders ----

		private static readonly Assembly s_Engine = typeof(Object).Assembly;
		private static readonly Dictionary<Type, List<FieldInfo>> s_SerializedFields = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>Gives each null engine-object reference Unity would serialize on _c a blank object (after a scene's build,
		/// or earlier for the scene set-up that sets the state of those blanks).</summary>
		public static void FillPlaceholders(Component _c)
		{
			if (_c.GetType().Assembly == s_Engine) return;
			FillFields(_c, _c, 0);
		}

		private static void FillFields(object _holder, Component _owner, int _depth)
		{
			foreach (FieldInfo f in SerializedFields(_holder.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(_holder);
				if (IsEngineObjectType(ft))
				{
					// Unity leaves an unassigned reference null, so using it throws; here it gets
					// a blank instead, e.g. a null Image field becomes a new child object named
					// after the field, holding an Image with a blank sprite of that name.
					if ((Object)value == null) f.SetValue(_holder, MakeBlank(ft, f.Name, _owner));
					continue;
				}
				// A null array or List field, and any null class field inside another, stays null
				// here, whereas Unity's serializer gives them an empty or new value.
				if (value == null && _depth == 0 && IsPlainSerializable(ft) && !ft.IsArray && !ft.IsAbstract
					&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(ft, true);   // Unity never leaves a serializable class field null
					f.SetValue(_holder, value);
				}
				if (value == null) continue;
				Type element = ft.IsArray ? ft.GetElementType()
					: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
				if (element != null)
				{
					IList list = (IList)value;
					for (int i = 0; i < list.Count; i++)
					{
						if (IsEngineObjectType(element))
						{
							if ((Object)list[i] == null) list[i] = MakeBlank(element, f.Name + "[" + i + "]", _owner);
						}
						else if (_depth == 0 && list[i] != null && IsPlainSerializable(element))
						{
							object item = list[i];
							FillFields(item, _owner, 1);
							if (element.IsValueType) list[i] = item;
						}
					}
				}
				else if (_depth == 0 && IsPlainSerializable(ft))
				{
					FillFields(value, _owner, 1);
					if (ft.IsValueType) f.SetValue(_holder, value);
				}
			}
		}

		private static List<FieldInfo> SerializedFields(Type _type)
		{
			List<FieldInfo> fields;
			if (s_SerializedFields.TryGetValue(_type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (Type t = _type; t != null && t != typeof(object) && t.Assembly != s_Engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						fields.Add(f);
			s_SerializedFields[_type] = fields;
			return fields;
		}

		private static bool IsEngineObjectType(Type _t)
		{
			return _t.Assembly == s_Engine && typeof(Object).IsAssignableFrom(_t) && _t != typeof(Object)
				&& _t != typeof(Component) && _t != typeof(Behaviour) && _t != typeof(MonoBehaviour);
		}

		private static bool IsPlainSerializable(Type _t)
		{
			return !_t.IsPrimitive && !_t.IsEnum && _t != typeof(string) && (_t.Attributes & TypeAttributes.Serializable) != 0
				&& _t.Assembly != s_Engine && _t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(_t)
				&& !typeof(Delegate).IsAssignableFrom(_t) && !_t.IsInterface;
		}

		private static Object MakeBlank(Type _type, string _name, Component _owner)
		{
			if (!typeof(Component).IsAssignableFrom(_type) && _type != typeof(GameObject))
			{
				Object blank = (Object)Activator.CreateInstance(_type, true);
				blank.name = _name;
				return blank;
			}
			GameObject go = new GameObject(_name);
			go.transform.SetParent(_owner.transform, false);
			if (_type == typeof(GameObject)) return go;
			if (typeof(Transform).IsAssignableFrom(_type)) return go.transform;
			Component part = go.AddComponent(_type);
			if (part is UI.Image) ((UI.Image)part).sprite = new Sprite { name = _name };
			return part;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>
		/// Only stored; Frame always advances by FrameStep, while Unity uses this value to cap the
		/// frame rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Only prints the address; Unity opens it with the system's handler, such as a browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		/// <summary>The game has one scene: any index reloads it at the end of the frame.</summary>
		public static void LoadLevel(int index) { EngineHost.RequestReload(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 pixels; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Taken from the .NET GC's available-memory figure, in megabytes; Unity reports the
		/// device's installed memory.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class Resources
	{
		/// <summary>Serves Resources/&lt;path&gt;.&lt;any extension&gt; next to the program; only TextAsset.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
				if (file == full || Path.Combine(dir, Path.GetFileNameWithoutExtension(file)) == full)
					return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The game has one scene: any index reloads it at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestReload(); }
	}
}

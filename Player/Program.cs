// The start: does the Unity player's part. It loads the scene (SceneSetup), runs frames in real time,
// sends the phone's pause/quit messages and hands the player's input in, one line of standard input each.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	// A paused phone runs no frames; the start's clock moves on while it is paused.
	static bool s_Paused;

	public static void Main()
	{
		// The game's threads and the reader thread take the invariant culture, so "wait 0.5"
		// parses with a dot and numbers print the same on any machine. CurrentCulture covers this
		// thread, which is already running.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.SetScene(SceneSetup.Build);
		EngineHost.LoadScene();

		// The reader thread blocks on input, while the frame loop only polls with TryTake, so
		// frames keep running while no line comes.
		BlockingCollection<string> l_Lines = new BlockingCollection<string>();
		Thread l_Reader = new Thread(() =>
		{
			string l_Line;
			while ((l_Line = Console.ReadLine()) != null)
				l_Lines.Add(l_Line);
			// End of input is handled as a "quit" line, so the game still gets its pause and quit.
			l_Lines.Add("quit");
		});
		// A background thread does not keep the process alive once Main returns while ReadLine
		// still waits.
		l_Reader.IsBackground = true;
		l_Reader.Start();

		// Game time moves by FrameStep each frame, and the loop sleeps while game time is ahead of
		// this clock. When it is behind, frames run back to back without sleeping until it catches
		// up.
		Stopwatch l_Clock = Stopwatch.StartNew();
		double l_GameTime = 0;
		while (true)
		{
			string l_Command;
			while (l_Lines.TryTake(out l_Command))
			{
				// Lines are handled before the pause check, so a "resume" runs frames in the same
				// pass.
				if (!Run(l_Command.Trim()))
					return;
			}
			if (s_Paused)
			{
				Thread.Sleep(10);
				// While paused, game time is pulled up to the clock, so no backlog of catch-up
				// frames runs on resume.
				l_GameTime = l_Clock.Elapsed.TotalSeconds;
				continue;
			}
			EngineHost.Frame();
			l_GameTime += EngineHost.FrameStep;
			// E.g. game time 2.030 s and clock 2.0125 s is 17.5 ms ahead, truncated to a 17 ms
			// sleep.
			int l_Ahead = (int)((l_GameTime - l_Clock.Elapsed.TotalSeconds) * 1000);
			if (l_Ahead > 0)
				Thread.Sleep(l_Ahead);
		}
	}

	// One line of input; false when the player quits.
	public static bool Run(string _line)
	{
		string[] l_Words = _line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (l_Words.Length == 0)
			return true;
		try
		{
			switch (l_Words[0])
			{
				case "quit":
					// The pause goes out before the quit, so whatever the game does on pausing
					// also runs before it quits.
					EngineHost.SendApplicationPause(true);
					EngineHost.SendApplicationQuit();
					return false;
				case "pause": s_Paused = true; EngineHost.SendApplicationPause(true); return true;
				case "resume": s_Paused = false; EngineHost.SendApplicationPause(false); return true;
				case "wait": Wait(float.Parse(l_Words[1])); return true;
				// Write, not WriteLine: every line of ShowScreen already ends in "\n".
				case "screen": Console.Write(ShowScreen()); return true;
				case "tap": Touch(l_Words, false); return true;
				case "swipe": Touch(l_Words, true); return true;
			}
			Console.WriteLine(l_Words[0] == "slide" ? Slide(l_Words[1], float.Parse(l_Words[2], CultureInfo.InvariantCulture)) : Call(l_Words[0], l_Words.Skip(1).ToArray()));
		}
		catch (Exception e)
		{
			// Invoke wraps what the called method throws in a TargetInvocationException, and the
			// inner exception carries the game's message. A missing argument or an unparsable
			// number also lands here. A failing line never ends the loop.
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
		return true;
	}

	// "Class.Method args" presses a button wired to that public method; "Class.field" reads a value;
	// "Class[i]." reaches the i-th object of that class in the scene's order.
	public static string Call(string _target, string[] _args)
	{
		// The last dot splits class from member. A target without a dot throws here and is
		// answered with an error line.
		int l_Dot = _target.LastIndexOf('.');
		string l_Class = _target.Substring(0, l_Dot), l_Member = _target.Substring(l_Dot + 1);
		if (l_Class == "PremiumStoreManager" && l_Member == "PurchaseSuccess")
			return "refused: PurchaseSuccess is the store's answer to a purchase, not a button";
		Component l_Object = Find(l_Class);
		if (l_Object == null)
			return "no " + l_Class + " in the scene";
		Type l_Type = l_Object.GetType();
		const BindingFlags l_Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		// Methods are looked up as public only, while fields and properties below may be private.
		// IsSpecialName skips property accessors and operators. The first method by that name
		// whose leading parameters take the given words, and whose remaining parameters all have
		// defaults, is used.
		MethodInfo l_Method = l_Type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault(m => !m.IsSpecialName && m.Name == l_Member && m.GetParameters().Length >= _args.Length
			&& m.GetParameters().Skip(_args.Length).All(p => p.HasDefaultValue));
		if (l_Method != null)
		{
			ParameterInfo[] l_Params = l_Method.GetParameters();
			object[] l_Values = l_Params.Select((p, i) => i < _args.Length ? Parse(_args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object l_Result = l_Method.Invoke(l_Object, l_Values);
			return l_Method.ReturnType == typeof(void) ? "ok" : Show(l_Result);
		}
		// A field is tried before a property of the same name.
		FieldInfo l_Field = l_Type.GetField(l_Member, l_Flags);
		if (l_Field != null)
			return Show(l_Field.GetValue(l_Object));
		PropertyInfo l_Property = l_Type.GetProperty(l_Member, l_Flags);
		if (l_Property != null)
			return Show(l_Property.GetValue(l_Object));
		return "no " + l_Member + " on " + l_Class;
	}

	// "Class" or "Class[i]": the first, or the i-th, object of that class in the scene's order.
	static Component Find(string _class)
	{
		int l_Index = 0, l_Bracket = _class.IndexOf('[');
		if (l_Bracket >= 0)
		{
			l_Index = int.Parse(_class.Substring(l_Bracket + 1).TrimEnd(']'));
			_class = _class.Substring(0, l_Bracket);
		}
		// Matches on the short class name, in the order FindAll gives. An index past the last
		// match yields null, answered as "no Class in the scene".
		return EngineHost.FindAll<MonoBehaviour>().Where(c => c.GetType().Name == _class).ElementAtOrDefault(l_Index);
	}

	static object Parse(string _text, Type _type)
	{
		if (_type.IsEnum)
			return Enum.Parse(_type, _text);
		// Enums parse by name; everything else uses the invariant culture, so "1.5" fits a float
		// parameter.
		return Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
	}

	static string Show(object _value)
	{
		// Objects with a string "text" property show their text. Arrays are joined with ", ", each
		// element going through Show.
		PropertyInfo l_Text = _value == null ? null : _value.GetType().GetProperty("text", typeof(string));
		if (l_Text != null)
			return (string)l_Text.GetValue(_value);
		if (_value is Array)
			return string.Join(", ", ((Array)_value).Cast<object>().Select(Show));
		return _value == null ? "null" : Convert.ToString(_value, CultureInfo.InvariantCulture);
	}

	// "wait N": N seconds of frames, or while paused N seconds of the clock that the game finds away on resume.
	static void Wait(float _seconds)
	{
		if (s_Paused)
			UnbiasedTime.s_Away += TimeSpan.FromSeconds(_seconds);
		else
			EngineHost.RunFor(_seconds);
	}

	// What the phone shows: the open canvases of each owner with its texts, the cameras on, the tutorial's hands.
	static string ShowScreen()
	{
		string l_Screen = "";
		List<MonoBehaviour> l_Game = EngineHost.FindAll<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(ManoTap).Assembly).ToList();
		Func<Component, (string, Component)> l_Named = _part => NamedIn(l_Game, _part);
		// Canvases are grouped by the game object whose field holds them. Canvases no field holds
		// form one group with a null owner, which lists names but no texts. The texts listed are
		// all those under the owner, not only those under that canvas.
		foreach (IGrouping<Component, (string, Component)> l_Open in EngineHost.FindAll<Canvas>().Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(l_Named).GroupBy(n => n.Item2))
		{
			l_Screen += string.Join(", ", l_Open.Select(n => n.Item1)) + "\n";
			foreach (TMPro.TMP_Text l_Text in EngineHost.FindAll<TMPro.TMP_Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy && t.text != "" && Under(t.transform, l_Open.Key)))
				l_Screen += "  " + l_Text.name + ": " + l_Text.text.Replace("\n", " ") + "\n";
		}
		l_Screen += "cameras: " + string.Join(", ", EngineHost.FindAll<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(c => l_Named(c).Item1)) + "\n";
		return l_Screen + "hands: " + string.Join(", ", EngineHost.FindAll<ManoTap>().Where(h => h.gameObject.activeInHierarchy).Select(h => l_Named(h).Item1)) + "\n";
	}

	// "Owner.field" (Owner[i] past the first of its class) and the owner: the game's object whose field or array holds _part.
	static (string, Component) NamedIn(List<MonoBehaviour> _game, Component _part)
	{
		foreach (MonoBehaviour l_Owner in _game)
			for (Type t = l_Owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo l_Field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					object l_Value = l_Field.GetValue(l_Owner);
					// Only arrays of reference types cast to object[]; an array of value types is
					// never searched.
					int l_Index = l_Value is object[] ? Array.IndexOf((object[])l_Value, _part) : -1;
					if (l_Value == (object)_part || l_Index >= 0)
					{
						// The index counts objects of the owner's exact class in scene order and
						// shows only past the first, as in "PopUpManager.m_PopupCameras[2]".
						int l_Nth = _game.Where(c => c.GetType() == l_Owner.GetType()).ToList().IndexOf(l_Owner);
						return (l_Owner.GetType().Name + (l_Nth > 0 ? "[" + l_Nth + "]" : "") + "." + l_Field.Name + (l_Index >= 0 ? "[" + l_Index + "]" : ""), l_Owner);
					}
				}
		return (_part.name, null);
	}

	static bool Under(Transform _part, Component _owner)
	{
		for (Transform t = _part; _owner != null && t != null; t = t.parent)
			if (t == _owner.transform)
				return true;
		return false;
	}

	// A touch at the screen's centre: "tap", or "swipe" across the taco.
	static void Touch(string[] _words, bool _swipe)
	{
		if (s_Paused)
			return;
		// "tap 5" repeats the gesture five times; without a number it runs once.
		int l_Count = _words.Length > 1 ? int.Parse(_words[1]) : 1;
		for (int i = 0; i < l_Count; i++)
		{
			Vector2 l_From = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			// A swipe runs 40% of the width to the right. On a 1080-wide screen it goes from 540
			// to 972, with its Moved point at 756.
			Vector2 l_To = _swipe ? l_From + new Vector2(Screen.width * 0.4f, 0) : l_From;
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Began, position = l_From });
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Moved, position = (l_From + l_To) * 0.5f });
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Ended, position = l_To });
			// Four frames per gesture let the game handle it before the next one begins.
			EngineHost.RunFor(EngineHost.FrameStep * 4);
		}
	}

	// A finger's drag of a slider or scrollbar ("Class.field value", value 0..1): its value moves there and it raises
	// onValueChanged. The finger's down and up are the handlers the slider's own object wires (e.g. BarrelPressed/BarrelReleased).
	static string Slide(string _target, float _value)
	{
		int l_Dot = _target.LastIndexOf('.');
		// Without a dot the class name is empty, no class matches, and the answer is "no slider".
		Component l_Object = Find(_target.Substring(0, Math.Max(l_Dot, 0)));
		object l_Bar = l_Object == null ? null : l_Object.GetType().GetField(_target.Substring(l_Dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(l_Object);
		if (!(l_Bar is UnityEngine.UI.Slider || l_Bar is UnityEngine.UI.Scrollbar))
			return "no slider " + _target;
		if (!((UnityEngine.UI.Selectable)l_Bar).interactable)
			return "the slider does not move";
		// Setting through the value property goes through the setter, which clamps to the bar's
		// range and raises onValueChanged only when the value changes.
		l_Bar.GetType().GetProperty("value").SetValue(l_Bar, _value);
		return "ok";
	}
}

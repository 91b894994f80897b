// The start: does the Unity player's part. It loads the scene (SceneSetup), runs frames in real time,
// sends the phone's pause/quit messages and hands the player's input in, one line of standard input each.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineHost.SetScene(SceneSetup.Build);
		EngineHost.LoadScene();

		BlockingCollection<string> l_Lines = new BlockingCollection<string>();
		Thread l_Reader = new Thread(() =>
		{
			string l_Line;
			while ((l_Line = Console.ReadLine()) != null)
				l_Lines.Add(l_Line);
			l_Lines.Add("quit");
		});
		l_Reader.IsBackground = true;
		l_Reader.Start();

		Stopwatch l_Clock = Stopwatch.StartNew();
		double l_GameTime = 0;
		while (true)
		{
			string l_Command;
			while (l_Lines.TryTake(out l_Command))
			{
				if (!Run(l_Command.Trim()))
					return;
			}
			EngineHost.Frame();
			l_GameTime += EngineHost.FrameStep;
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
		switch (l_Words[0])
		{
			case "quit":
				EngineHost.SendApplicationPause(true);
				EngineHost.SendApplicationQuit();
				return false;
			case "pause": EngineHost.SendApplicationPause(true); return true;
			case "resume": EngineHost.SendApplicationPause(false); return true;
			case "wait": EngineHost.RunFor(float.Parse(l_Words[1])); return true;
			case "tap": Touch(l_Words, false); return true;
			case "swipe": Touch(l_Words, true); return true;
			case "slide": Console.WriteLine(Slide(l_Words[1], float.Parse(l_Words[2], CultureInfo.InvariantCulture))); return true;
		}
		try
		{
			Console.WriteLine(Call(l_Words[0], l_Words.Skip(1).ToArray()));
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
		return true;
	}

	// "Class.Method args" presses a button wired to that method; "Class.field" reads a value.
	public static string Call(string _target, string[] _args)
	{
		int l_Dot = _target.LastIndexOf('.');
		string l_Class = _target.Substring(0, l_Dot), l_Member = _target.Substring(l_Dot + 1);
		Component l_Object = EngineHost.FindAll<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == l_Class);
		if (l_Object == null)
			return "no " + l_Class + " in the scene";
		Type l_Type = l_Object.GetType();
		const BindingFlags l_Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		MethodInfo l_Method = l_Type.GetMethods(l_Flags).FirstOrDefault(m => m.Name == l_Member && m.GetParameters().Length >= _args.Length
			&& m.GetParameters().Skip(_args.Length).All(p => p.HasDefaultValue));
		if (l_Method != null)
		{
			ParameterInfo[] l_Params = l_Method.GetParameters();
			object[] l_Values = l_Params.Select((p, i) => i < _args.Length ? Parse(_args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object l_Result = l_Method.Invoke(l_Object, l_Values);
			return l_Method.ReturnType == typeof(void) ? "ok" : Show(l_Result);
		}
		FieldInfo l_Field = l_Type.GetField(l_Member, l_Flags);
		if (l_Field != null)
			return Show(l_Field.GetValue(l_Object));
		PropertyInfo l_Property = l_Type.GetProperty(l_Member, l_Flags);
		if (l_Property != null)
			return Show(l_Property.GetValue(l_Object));
		return "no " + l_Member + " on " + l_Class;
	}

	static object Parse(string _text, Type _type)
	{
		if (_type.IsEnum)
			return Enum.Parse(_type, _text);
		return Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
	}

	static string Show(object _value)
	{
		if (_value is TMPro.TMP_Text)
			return ((TMPro.TMP_Text)_value).text;
		if (_value is Array)
			return string.Join(", ", ((Array)_value).Cast<object>().Select(Show));
		return _value == null ? "null" : Convert.ToString(_value, CultureInfo.InvariantCulture);
	}

	// A touch at the screen's centre: "tap", or "swipe" across the taco.
	static void Touch(string[] _words, bool _swipe)
	{
		int l_Count = _words.Length > 1 ? int.Parse(_words[1]) : 1;
		for (int i = 0; i < l_Count; i++)
		{
			Vector2 l_From = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector2 l_To = _swipe ? l_From + new Vector2(Screen.width * 0.4f, 0) : l_From;
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Began, position = l_From });
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Moved, position = (l_From + l_To) * 0.5f });
			EngineHost.QueueTouches(new Touch { phase = TouchPhase.Ended, position = l_To });
			EngineHost.RunFor(EngineHost.FrameStep * 4);
		}
	}

	// A finger's drag of a slider or scrollbar ("Class.field value", value 0..1): its value moves there and it raises
	// onValueChanged. The finger's down and up are the handlers the slider's own object wires (e.g. BarrelPressed/BarrelReleased).
	static string Slide(string _target, float _value)
	{
		int l_Dot = _target.LastIndexOf('.');
		Component l_Object = EngineHost.FindAll<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == _target.Substring(0, Math.Max(l_Dot, 0)));
		object l_Bar = l_Object == null ? null : l_Object.GetType().GetField(_target.Substring(l_Dot + 1))?.GetValue(l_Object);
		if (!(l_Bar is UnityEngine.UI.Slider || l_Bar is UnityEngine.UI.Scrollbar))
			return "no slider " + _target;
		if (!((UnityEngine.UI.Selectable)l_Bar).interactable)
			return "the slider does not move";
		try
		{
			l_Bar.GetType().GetProperty("value").SetValue(l_Bar, _value);
		}
		catch (Exception e)
		{
			return "error: " + (e.InnerException ?? e).Message;
		}
		return "ok";
	}
}

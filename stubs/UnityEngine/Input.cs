// Stands in for the Unity engine: touch and key input, handed in per frame by EngineHost.QueueTouches/QueueKeyDown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// There is no Stationary phase here, unlike Unity's TouchPhase.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode { Y = 121 }
}

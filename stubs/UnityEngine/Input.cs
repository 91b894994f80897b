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
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}

// Stands in for the Unity engine: coroutines, Invoke and frame time (MonoBehaviour's scheduling members,
// Coroutine, WaitForSeconds, WaitForEndOfFrame, Time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Other }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_ResumeFrame;
		internal double m_ResumeTime;
		internal Coroutine m_WaitingOn;
		internal Coroutine m_Child;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine() { }

		/// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
		internal void Step()
		{
			while (!m_Done)
			{
				bool more;
				try { more = m_Routine.MoveNext(); }
				catch (Exception e) { EngineHost.Report(e); more = false; }
				if (m_Done) return;
				if (!more) { Finish(); return; }
				object y = m_Routine.Current;
				if (y is WaitForSeconds w)
				{
					m_Wait = Wait.Seconds;
					// Waits here use EngineHost's game time with no time scale, while Unity's
					// WaitForSeconds is scaled by Time.timeScale.
					m_ResumeTime = EngineHost.s_Time + w.m_Seconds;
					m_ResumeFrame = EngineHost.s_FrameCount + 1;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					m_Wait = Wait.EndOfFrame;
					m_ResumeFrame = EngineHost.s_InFrame && !EngineHost.s_InEndOfFrame ? EngineHost.s_FrameCount : EngineHost.s_FrameCount + 1;
					return;
				}
				Coroutine target = y as Coroutine;
				if (y is IEnumerator nested)
				{
					target = m_Owner.StartRoutine(nested, null);
					m_Child = target;
				}
				if (target != null)
				{
					if (target.m_Done) continue;
					m_Wait = Wait.Other;
					m_WaitingOn = target;
					target.m_Waiters.Add(this);
					return;
				}
				m_Wait = Wait.NextFrame;
				m_ResumeFrame = EngineHost.s_FrameCount + 1;
				return;
			}
		}

		private void Finish()
		{
			m_Done = true;
			EngineHost.s_Coroutines.Remove(this);
			foreach (Coroutine waiter in m_Waiters.ToArray())
			{
				if (waiter.m_Done || waiter.m_WaitingOn != this) continue;
				waiter.m_WaitingOn = null;
				waiter.Step();
			}
		}

		internal void Stop()
		{
			if (m_Done) return;
			m_Done = true;
			EngineHost.s_Coroutines.Remove(this);
			if (m_Child != null) m_Child.Stop();
		}
	}

	internal sealed class PendingInvoke
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal double m_DueTime;
	}

	public partial class MonoBehaviour
	{
		internal Coroutine StartRoutine(IEnumerator _routine, string _methodName)
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				EngineHost.Report(new InvalidOperationException("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"));
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = this, m_Routine = _routine, m_MethodName = _methodName };
			EngineHost.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, args.Length);
			if (m == null)
			{
				EngineHost.Report(new MissingMethodException("Coroutine '" + methodName + "' couldn't be started!"));
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { EngineHost.Report(e); return null; }
			return StartRoutine(routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.s_Coroutines.ToArray())
				if (c.m_Owner == this && c.m_MethodName == methodName) c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.s_Invokes.Add(new PendingInvoke { m_Owner = this, m_MethodName = methodName, m_DueTime = EngineHost.s_Time + time });
		}
	}

	public static class Time
	{
		/// <summary>
		/// Set to EngineHost.FrameStep each frame rather than measured; Unity's deltaTime is the
		/// scaled time the last frame took.
		/// </summary>
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float time { get; internal set; }
	}
}

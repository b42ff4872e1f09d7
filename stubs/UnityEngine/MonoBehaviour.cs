// Stand-in for the Unity engine: MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = hasValue
				? Engine.FindMethod(GetType(), methodName, 1) ?? Engine.FindMethod(GetType(), methodName, 0)
				: Engine.FindMethod(GetType(), methodName, 0) ?? Engine.FindMethod(GetType(), methodName, 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { hasValue ? value : null } : null);
			}
			catch (TargetInvocationException e)
			{
				Engine.ReportException(e.InnerException ?? e);
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		internal override void EngineAwake() { Engine.Send(this, "Awake"); }
		internal override void EngineEnable() { Engine.Send(this, "OnEnable"); }
		internal override void EngineDisable() { Engine.Send(this, "OnDisable"); }

		internal override void EngineDestroy()
		{
			if (m_Awoken)
				Engine.Send(this, "OnDestroy");
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			Engine.CopySerializedFields(source, this, map);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_LastFrame;
		internal bool m_Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress here is only 0 until done and 1 once done, unlike Unity, where an operation
		/// reports fractional progress while it runs.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
	}
}

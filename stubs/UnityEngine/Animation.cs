// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip and animation events (time only, no poses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		/// <summary>
		/// Settable here with a default of 1 second, unlike Unity, where length is read-only and
		/// comes from the clip data.
		/// </summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set
			{
				m_Events.Clear();
				if (value != null)
					m_Events.AddRange(value);
				m_Events.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		internal List<AnimationEvent> EventList { get { return m_Events; } }
	}

	public sealed class AnimationState
	{
		internal Animation m_Animation;
		internal AnimationClip m_Clip;
		internal WrapMode m_WrapMode;

		public string name { get; set; }
		public AnimationClip clip { get { return m_Clip; } }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float length { get { return m_Clip.length; } }

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				WrapMode w = m_WrapMode != WrapMode.Default ? m_WrapMode : m_Animation.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		internal AnimationState Copy(Animation owner)
		{
			return new AnimationState { m_Animation = owner, m_Clip = m_Clip, m_WrapMode = m_WrapMode, name = name, time = time, speed = speed, layer = layer, enabled = enabled, weight = weight };
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.enabled)
						return true;
				return false;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States)
				if (s.name == name)
					return s;
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState s = Find(newName);
			if (s == null)
			{
				s = new AnimationState { m_Animation = this, name = newName };
				m_States.Add(s);
			}
			s.m_Clip = clip;
			s.m_WrapMode = clip.wrapMode;
			if (m_Clip == null)
				m_Clip = clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (m_Clip == null)
				return false;
			foreach (AnimationState s in m_States)
				if (s.m_Clip == m_Clip)
					return Play(s.name);
			return false;
		}

		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			StopLayer(s);
			s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		/// <summary>
		/// fadeLength is ignored here: the clip starts at once with full weight and the others on
		/// its layer stop at once, unlike Unity, which blends the weights over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = Find(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			if (s.enabled)
			{
				StopLayer(s);
				return;
			}
			Play(animation);
		}

		void StopLayer(AnimationState keep)
		{
			foreach (AnimationState o in m_States)
				if (o != keep && o.layer == keep.layer && o.enabled)
				{
					o.enabled = false;
					o.time = 0f;
				}
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing here; Unity applies the current state of every animation to the object.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		internal override void EngineAwake()
		{
			if (playAutomatically && m_Clip != null)
				Play();
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			Animation s = (Animation)source;
			playAutomatically = s.playAutomatically;
			wrapMode = s.wrapMode;
			m_Clip = s.m_Clip;
			m_States.Clear();
			foreach (AnimationState st in s.m_States)
				m_States.Add(st.Copy(this));
		}

		internal static void AdvanceAll()
		{
			float dt = Time.deltaTime;
			foreach (Component c in Engine.s_Components.ToArray())
				if (c is Animation a && a.m_Live && !a.m_Destroyed)
					a.Advance(dt);
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled || m_Destroyed)
					continue;
				float len = s.length, from = s.time, to = from + dt * s.speed;
				WrapMode w = s.EffectiveWrap;
				s.time = to;
				// PingPong wraps back to the start like Loop here, unlike Unity, where it plays
				// backward from the end.
				if (w == WrapMode.Loop || w == WrapMode.PingPong)
				{
					if (len > 0f && s.speed > 0f)
					{
						int laps = 0;
						while (to >= len && laps++ < 1000)
						{
							FireEvents(s, from, len, true);
							from = 0f;
							to -= len;
						}
						s.time = to;
					}
					FireEvents(s, from, to, false);
				}
				else if (w == WrapMode.ClampForever)
				{
					FireEvents(s, from, Math.Min(to, len), to >= len);
					if (to >= len)
						s.time = len;
				}
				else if (s.speed >= 0f ? to >= len : to <= 0f)
				{
					if (s.speed >= 0f)
						FireEvents(s, from, len, true);
					if (s.enabled && s.time == to)
					{
						s.enabled = false;
						s.time = 0f;
					}
				}
				else
					FireEvents(s, from, to, false);
			}
		}

		// Fires the events with from <= time < to (time <= to when inclusive).
		void FireEvents(AnimationState s, float from, float to, bool inclusive)
		{
			if (s.m_Clip == null || to <= from && !(inclusive && to == from))
				return;
			foreach (AnimationEvent e in s.m_Clip.EventList.ToArray())
				if (e.time >= from && (e.time < to || inclusive && e.time <= to))
					Fire(e);
		}

		void Fire(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in m_GameObject.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.m_Destroyed)
					continue;
				MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName, 0);
				object[] args = null;
				if (m == null)
				{
					m = Engine.FindMethod(b.GetType(), e.functionName, 1);
					if (m == null)
						continue;
					Type p = m.GetParameters()[0].ParameterType;
					object arg = p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter : p == typeof(int) ? e.intParameter : p == typeof(AnimationEvent) ? (object)e : e.objectReferenceParameter;
					args = new[] { arg };
				}
				received = true;
				Engine.Call(b, m, args);
			}
			if (!received)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}
}

// Stand-in for the Unity engine: AudioClip and AudioSource (play state and time only, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;

		internal static AudioClip Make(string name, float length) { return new AudioClip { name = name, length = length }; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Make(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
		}
	}

	public class AudioSource : Behaviour
	{
		const float SampleRate = 44100f;

		bool m_Playing;
		bool m_Paused;
		float m_Delay;
		readonly List<float> m_OneShots = new List<float>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float time { get; set; }

		public bool isPlaying { get { return m_Playing || m_OneShots.Count > 0; } }

		public void Play()
		{
			if (!m_Paused)
				time = 0f;
			m_Paused = false;
			m_Delay = 0f;
			m_Playing = clip != null;
		}

		public void Play(ulong delay)
		{
			Play();
			m_Delay = delay / SampleRate;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			m_Delay = Math.Max(0f, delay);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		/// <summary>
		/// volumeScale is ignored, unlike in Unity, where it scales loudness; a one-shot only keeps
		/// isPlaying true for the clip's length.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				m_OneShots.Add(clip.length);
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_OneShots.Clear();
			time = 0f;
		}

		public void Pause()
		{
			if (!m_Playing)
				return;
			m_Playing = false;
			m_Paused = true;
		}

		/// <summary>
		/// This plays whenever a clip is set, as if playOnAwake were always on; Unity skips this
		/// when playOnAwake is off.
		/// </summary>
		internal override void EngineAwake()
		{
			if (clip != null)
				Play();
		}

		internal static void AdvanceAll()
		{
			foreach (Component c in Engine.s_Components.ToArray())
				if (c is AudioSource a && a.m_Live && !a.m_Destroyed)
					a.Advance(Time.FrameTime);
		}

		void Advance(float dt)
		{
			for (int i = m_OneShots.Count - 1; i >= 0; i--)
			{
				m_OneShots[i] -= dt;
				if (m_OneShots[i] <= 0f)
					m_OneShots.RemoveAt(i);
			}
			if (!m_Playing)
				return;
			if (m_Delay > 0f)
			{
				m_Delay -= dt;
				return;
			}
			time += dt;
			float len = clip != null ? clip.length : 0f;
			if (time < len)
				return;
			if (loop && len > 0f)
				time %= len;
			else
			{
				m_Playing = false;
				time = 0f;
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			AudioSource s = (AudioSource)source;
			clip = s.clip;
			loop = s.loop;
			volume = s.volume;
		}
	}
}

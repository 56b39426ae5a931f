// Stand-in for Unity's legacy Animation (Animation, AnimationClip, AnimationState): which clip plays and for how long, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		internal float m_fStartTime;
		internal bool m_bPlaying;

		internal bool running { get { return m_bPlaying && clip != null && Time.time - m_fStartTime < clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		private List<AnimationState> m_listStates = new List<AnimationState>();
		private List<string> m_listQueued = new List<string>();

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = find(newName);
			if (state == null)
			{
				state = new AnimationState { name = newName };
				m_listStates.Add(state);
			}
			state.clip = clip;
		}

		private AnimationState find(string strName)
		{
			foreach (AnimationState state in m_listStates)
			{
				if (state.name == strName)
					return state;
			}
			return null;
		}

		private void advanceQueue()
		{
			while (m_listQueued.Count > 0 && !anyRunning())
			{
				start(m_listQueued[0], true);
				m_listQueued.RemoveAt(0);
			}
		}

		private bool anyRunning()
		{
			foreach (AnimationState state in m_listStates)
			{
				if (state.running)
					return true;
			}
			return false;
		}

		private bool start(string strName, bool bStopOthers)
		{
			AnimationState stateNew = find(strName);
			if (stateNew == null)
				return false;
			if (bStopOthers)
			{
				foreach (AnimationState state in m_listStates)
					state.m_bPlaying = false;
			}
			stateNew.m_bPlaying = true;
			stateNew.m_fStartTime = Time.time;
			return true;
		}

		public bool isPlaying
		{
			get
			{
				// Queued clips start only when isPlaying is read or PlayQueued is called, unlike
				// Unity, where the queue advances by itself.
				advanceQueue();
				return anyRunning();
			}
		}

		// the default clip
		public bool Play()
		{
			if (clip == null)
				return false;
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			m_listQueued.Clear();
			return start(animation, true);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored. Unity blends over that time, but here the switch is instant
			// and queued clips are dropped.
			Play(animation);
		}

		public void Blend(string animation)
		{
			start(animation, false);
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = find(animation);
			if (state == null)
				return null;
			m_listQueued.Add(animation);
			advanceQueue();
			return state;
		}

		public void Stop()
		{
			m_listQueued.Clear();
			foreach (AnimationState state in m_listStates)
				state.m_bPlaying = false;
		}
	}
}

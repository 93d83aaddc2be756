// Stand-in for the Spine runtime's Unity components (Spine is not here): SkeletonRenderer, Spine.Unity.SkeletonAnimation
// with the kit's own extras (LoadAsset, SetEmpty, m_Start / m_Event / m_Complete), and the global SkeletonAnimation.
// Setting AnimationName plays that animation for a fixed second (again and again with loop) and raises start, its
// event and complete. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		// null until an asset is loaded
		public Skeleton Skeleton { get; protected set; }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		const float Length = 1f;
		// the only animation event the callers handle: the death animation's "dead"
		static readonly Dictionary<string, string> s_Events = new Dictionary<string, string> { { "D_01", "dead" } };

		public bool loop;
		public event AnimationState.StartEndDelegate m_Start;
		public event AnimationState.EventDelegate m_Event;
		public event AnimationState.CompleteDelegate m_Complete;
		AnimationState m_State;

		public AnimationState state { get { return m_State ?? (m_State = new AnimationState()); } }

		// setting it plays that animation from its start, unless it is playing already
		public string AnimationName
		{
			get { return m_State != null ? m_State.m_Name : null; }
			set
			{
				AnimationState s = state;
				if (value == s.m_Name && !s.m_Done) return;
				s.m_Name = value;
				s.m_Loop = loop;
				s.m_Time = 0f;
				s.m_Loops = 0;
				s.m_Done = string.IsNullOrEmpty(value);
				if (!s.m_Done && m_Start != null) m_Start(s, 0);
			}
		}

		// the kit's extras: load a skeleton from a resource path (`loaded` runs at once); drop it and its animation
		public void LoadAsset(string path, string name, Action loaded = null)
		{
			Skeleton = new Skeleton();
			if (loaded != null) loaded();
		}

		public void SetEmpty()
		{
			Skeleton = null;
			AnimationName = null;
		}

		void Update()
		{
			AnimationState s = m_State;
			if (s == null || s.m_Done) return;
			float fBefore = s.m_Time;
			s.m_Time += Time.deltaTime;
			string pEvent;
			if (fBefore < Length / 2 && s.m_Time >= Length / 2 && m_Event != null && s_Events.TryGetValue(s.m_Name, out pEvent))
				m_Event(s, 0, new Event(pEvent));
			if (s.m_Time < Length) return;
			int nLoops = ++s.m_Loops;
			if (s.m_Loop) s.m_Time -= Length;
			else s.m_Done = true;
			s.RaiseComplete(nLoops);
			if (m_Complete != null) m_Complete(s, 0, nLoops);
		}
	}
}

public class SkeletonAnimation : Spine.Unity.SkeletonAnimation { }

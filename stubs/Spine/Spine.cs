// Stand-in for the Spine runtime (Spine is not here): AnimationState, Event, Skeleton, Slot. The skeleton stands in for
// loaded skeleton data; the state holds the animation that plays (see SkeletonAnimation.cs). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;
		internal string m_Name;
		internal bool m_Loop;
		internal bool m_Done = true;
		internal float m_Time;
		internal int m_Loops;

		internal void RaiseComplete(int nLoops) { if (Complete != null) Complete(this, 0, nLoops); }

		// the current animation's name (the handlers compare it)
		public override string ToString() { return m_Name ?? "<none>"; }
	}

	public class Event
	{
		readonly string m_Name;

		internal Event(string name) { m_Name = name; }

		public override string ToString() { return m_Name; }
	}

	public class Slot
	{
		public float A { get; set; } = 1f;
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> m_Slots = new Dictionary<string, Slot>();
		Color m_Color = Color.white;

		public float A { get { return m_Color.a; } set { m_Color.a = value; } }

		public void SetColor(Color color) { m_Color = color; }

		// there is no skeleton data: every named slot exists
		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!m_Slots.TryGetValue(slotName, out slot)) m_Slots[slotName] = slot = new Slot();
			return slot;
		}
	}
}

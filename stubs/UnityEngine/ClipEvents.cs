// Stand-in for the animation clips in the art (the art is not here): a prefab whose clip calls its scripts' methods by
// name (animation events; nothing in the code calls them) gets them called in clip order, one each 0.5 s after it starts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	class ClipEvents : MonoBehaviour
	{
		internal static readonly Dictionary<string, string[]> g_Clips = new Dictionary<string, string[]>
		{
			{ "ResGUI/BattleWnd/AssemblyCutInEff", new[] { "PlayEff1", "PlayEff2", "End" } },
			{ "ResGUI/BattleWnd/BossCutInEff", new[] { "IconFinish", "AllObjectFinish" } },
		};

		internal string[] m_Events;
		float m_fTime;
		int m_nNext;

		void Update()
		{
			m_fTime += Time.deltaTime;
			for (; m_nNext < m_Events.Length && m_fTime >= 0.5f * (m_nNext + 1); m_nNext++)
				foreach (Component c in gameObject.m_Components.ToArray())
				{
					MethodInfo m = c.GetType().GetMethod(m_Events[m_nNext], Type.EmptyTypes);
					if (m != null) m.Invoke(c, null);
				}
		}
	}
}

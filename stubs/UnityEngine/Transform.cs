// Stand-in for the Unity engine's Transform (the engine is not here): parent / ordered children, local and world
// position (world = parent's world + parent's world scale * local; rotation is kept but does not move children).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Panel;
		Vector3 m_LocalPosition;
		Vector3 m_LocalScale = Vector3.one;
		Vector3 m_LocalEuler;
		Quaternion m_Rotation = Quaternion.identity;

		internal Transform() { }

		public Transform parent
		{
			get
			{
				if (m_Parent != null && m_Parent.gameObject.m_Placeholder > 0 && gameObject.m_Placeholder == m_Parent.gameObject.m_Placeholder + 1)
					return m_Panel ?? (m_Panel = Placeholder.Panel(gameObject));
				return m_Parent;
			}
			set
			{
				for (Transform t = value; t != null; t = t.m_Parent) if (t == this) return;
				if (value == m_Parent) return;
				Vector3 pos = position, scale = LossyScale;
				Detach();
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				else if (!gameObject.m_Asset) PlayerLoop.s_Roots.Add(gameObject);
				position = pos;
				localScale = Div(scale, m_Parent != null ? m_Parent.LossyScale : Vector3.one);
				PlayerLoop.AwakeTree(gameObject);
			}
		}

		internal void Detach()
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else PlayerLoop.s_Roots.Remove(gameObject);
			m_Parent = null;
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
		/// <summary>
		/// In this stub eulerAngles reads and writes the same field as localEulerAngles, and
		/// neither is tied to rotation; in Unity eulerAngles is the world rotation, so it includes
		/// the parents' rotations.
		/// </summary>
		public Vector3 eulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
		public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }

		internal Vector3 LossyScale { get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.LossyScale, m_LocalScale); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Mul(m_Parent.LossyScale, m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Div(value - m_Parent.position, m_Parent.LossyScale); }
		}

		public void Translate(Vector3 translation) { position += translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
	}
}

// Stand-in for the Unity engine's GameObject (the engine is not here): a node of the scene tree holding components.
// A blank placeholder (made from missing art, see Placeholder.cs) adds a missing component on GetComponent<T>().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Asset;
		internal int m_Placeholder;
		internal GameObject m_PanelOf;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) PlayerLoop.s_Roots.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}
		internal bool InScene
		{
			get { Transform t = m_Transform; while (t.m_Parent != null) t = t.m_Parent; return !t.gameObject.m_Asset && !m_Destroyed; }
		}
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			// Passes the same value on to m_PanelOf first, which Unity's SetActive does not do.
			if (m_PanelOf != null) m_PanelOf.SetActive(value);
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			// Only Awake runs on activation here; Unity also calls OnEnable on activation and
			// OnDisable on deactivation.
			if (value) PlayerLoop.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_Placeholder > 0) Placeholder.Fill(c);
			if (InScene && activeInHierarchy) PlayerLoop.Awake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			if (m_Placeholder == 0 || !typeof(Component).IsAssignableFrom(type)) return null;
			// For a placeholder, a requested Collider becomes a BoxCollider because the abstract
			// type cannot be created; Unity's GetComponent never adds a component.
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			return type.IsAbstract ? null : AddComponent(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list, false);
			return list.ToArray();
		}

		internal void Collect<T>(List<T> list, bool firstOnly)
		{
			if (!activeInHierarchy && InScene) return;
			foreach (Component c in m_Components)
			{
				if (c is T) { list.Add((T)(object)c); if (firstOnly) return; }
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.gameObject.Collect(list, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}

		/// <summary>
		/// No OnDestroy is called here, unlike Unity.
		/// </summary>
		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_Components) c.m_Destroyed = true;
			m_Transform.Detach();
			m_Destroyed = true;
		}
	}
}

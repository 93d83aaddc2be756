// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (the engine is not here). The player loop
// (PlayerLoop.cs) calls Awake / Start / Update / FixedUpdate / LateUpdate by name and runs the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return m_GameObject != null ? m_GameObject.GetComponent<T>() : default(T); }
		public T GetComponentInChildren<T>()
		{
			var list = new List<T>();
			if (m_GameObject != null) m_GameObject.Collect(list, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>() : new T[0]; }

		internal override void DestroyNow()
		{
			// Destroying a Transform is silently ignored here, while Unity refuses to destroy a
			// Transform and logs an error.
			if (this is Transform) return;
			m_Destroyed = true;
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		/// <summary>
		/// Setting enabled only stores the flag here; Unity also calls OnEnable or OnDisable when
		/// the value changes on an active object.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal int m_Frame;
		internal float m_WaitUntil;
		internal WWW m_Www;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}

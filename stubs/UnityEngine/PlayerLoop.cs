// Stand-in for the Unity engine's player loop (the engine is not here). Stand-in API: Step(deltaTime) runs one frame:
// posted messages, Start, Update, FixedUpdate, LateUpdate, coroutines, end-of-frame Destroy, LoadLevel, key reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> s_Posted = new List<Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int s_Frame;

		public static int frameCount { get { return s_Frame; } }

		public static void Step(float deltaTime)
		{
			s_Frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;

			Action[] posted = s_Posted.ToArray();
			s_Posted.Clear();
			foreach (Action a in posted) Guard(a);

			var comps = new List<Component>();
			foreach (GameObject root in s_Roots.ToArray()) CollectActive(root, comps);
			foreach (Component c in comps)
			{
				if (c.m_Started || !c.m_Awoken || !Runs(c)) continue;
				c.m_Started = true;
				Call(c, "Start");
			}
			// FixedUpdate runs exactly once per frame here, after Update and with the frame's
			// deltaTime; Unity runs it on a fixed timestep, zero or more times per frame, before
			// Update.
			foreach (string m in new[] { "Update", "FixedUpdate", "LateUpdate" })
				foreach (Component c in comps)
					if (c.m_Started && Runs(c)) Call(c, m);

			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Frame == s_Frame) continue;
				if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { s_Coroutines.Remove(co); continue; }
				if (Time.time < co.m_WaitUntil || (co.m_Www != null && !co.m_Www.isDone)) continue;
				if (!Advance(co)) s_Coroutines.Remove(co);
			}

			for (int i = 0; i < s_Destroy.Count; i++)
			{
				if (s_Destroy[i].Value > Time.time) continue;
				Object o = s_Destroy[i].Key;
				s_Destroy.RemoveAt(i--);
				if (o) o.DestroyNow();
			}

			if (Application.s_PendingLevel != null)
			{
				string level = Application.s_PendingLevel;
				Application.s_PendingLevel = null;
				s_Coroutines.Clear();
				s_Destroy.Clear();
				Guard(() => Application.BuildLevel(level));
			}
			Input.ClearKeys();
		}

		static void CollectActive(GameObject go, List<Component> list)
		{
			if (!go || !go.m_ActiveSelf) return;
			list.AddRange(go.m_Components);
			foreach (Transform t in go.transform.m_Children.ToArray()) CollectActive(t.gameObject, list);
		}

		static bool Runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return c && (b == null || b.m_Enabled) && c.gameObject.activeInHierarchy && c.gameObject.InScene;
		}

		internal static void Awake(Component c)
		{
			if (c.m_Awoken) return;
			c.m_Awoken = true;
			// No OnEnable follows Awake here; Unity calls it right after Awake on enabled
			// behaviours.
			Call(c, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.InScene || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray()) if (c) Awake(c);
			foreach (Transform t in go.transform.m_Children.ToArray()) AwakeTree(t.gameObject);
		}

		internal static void DestroyLater(Object obj, float time) { s_Destroy.Add(new KeyValuePair<Object, float>(obj, time)); }

		// delivers a message like the engine's UnitySendMessage: next frame, to the active object of that name
		internal static void SendMessage(string objectName, string method, string arg)
		{
			s_Posted.Add(() =>
			{
				GameObject go = Find(objectName);
				if (go == null) { Debug.LogError("SendMessage: no active object '" + objectName + "'"); return; }
				foreach (Component c in go.m_Components.ToArray())
				{
					MethodInfo mi = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
					if (mi != null) Guard(() => mi.Invoke(c, new object[] { arg }));
				}
			});
		}

		static GameObject Find(string name)
		{
			var stack = new Stack<GameObject>(s_Roots);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				if (!go.activeInHierarchy) continue;
				if (go.name == name) return go;
				foreach (Transform t in go.transform.m_Children) stack.Push(t.gameObject);
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			if (Advance(co)) s_Coroutines.Add(co);
			return co;
		}

		static bool Advance(Coroutine co)
		{
			co.m_Frame = s_Frame;
			co.m_WaitUntil = 0f;
			co.m_Www = null;
			try
			{
				if (!co.m_Routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Report(e);
				return false;
			}
			object y = co.m_Routine.Current;
			// WaitForEndOfFrame, like any other yielded value except WaitForSeconds and WWW,
			// resumes on the next frame's pass here; Unity resumes it at the end of the current
			// frame.
			if (y is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
			co.m_Www = y as WWW;
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo mi;
			if (byName.TryGetValue(name, out mi)) return mi;
			for (Type t = type; t != null && mi == null && t != typeof(Component); t = t.BaseType)
				mi = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return byName[name] = mi;
		}

		static void Call(Component c, string name)
		{
			MethodInfo mi = FindMethod(c.GetType(), name);
			if (mi != null) Guard(() => mi.Invoke(c, null));
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		// A fault that repeats every frame is printed once (the console would otherwise fill with it).
		static readonly HashSet<string> s_Reported = new HashSet<string>();

		static void Report(Exception e)
		{
			string trace = e.StackTrace ?? string.Empty;
			if (s_Reported.Add(e.GetType().Name + trace.Split('\n')[0])) Debug.LogError(e);
		}
	}
}

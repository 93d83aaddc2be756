// Stand-in for missing art (the engine's prefabs are not here): a component added to a blank placeholder object gets
// its null public fields of engine object types (and the null slots of pre-sized arrays) filled with blank placeholder
// children named after the field; a field named like "...Prefab..." gets a blank prefab asset instead.
using System;
using System.Reflection;

namespace UnityEngine
{
	static class Placeholder
	{
		const int MaxDepth = 4;

		internal static GameObject NewPrefab(string name, int depth)
		{
			return new GameObject(name, true) { m_Placeholder = depth };
		}

		internal static void Fill(Component c)
		{
			GameObject owner = c.gameObject;
			if (owner.m_Placeholder >= MaxDepth) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (typeof(Object).IsAssignableFrom(t))
				{
					if (f.GetValue(c) == null) f.SetValue(c, Make(owner, f.Name, t));
				}
				else if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()) && f.GetValue(c) != null)
				{
					var a = (Array)f.GetValue(c);
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Make(owner, f.Name + i, t.GetElementType()), i);
				}
			}
		}

		static Object Make(GameObject owner, string name, Type type)
		{
			if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)) return null;
			GameObject go = NewPrefab(name, owner.m_Placeholder + 1);
			if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0)
			{
				go.transform.m_Parent = owner.transform;
				owner.transform.m_Children.Add(go.transform);
				go.m_Asset = false;
			}
			if (type == typeof(GameObject)) return go;
			return go.GetComponent(type);
		}
	}
}

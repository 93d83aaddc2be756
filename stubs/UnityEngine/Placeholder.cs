// Stand-in for missing art (the engine's prefabs are not here): a component added to a blank placeholder object gets
// its null public fields of engine object types (and null array slots; a null or empty array gets ListCount) filled with blank placeholder
// children named after the field; a field named like "...Prefab..." gets a blank prefab asset instead, one named "...Self"
// the owner's own component (the art puts it on the window itself, e.g. MapWnd's zoom tweens). A public list
// that the art fills (empty, of engine / UI kit objects or plain values, or a null list of objects) gets ListCount
// entries: blank children named after the field, or default values. A component that the art usually sets up otherwise
// than new (IPlaceholderArt) gets that setting on its blank field object.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	interface IPlaceholderArt
	{
		void SetBlankArt();
	}

	static class Placeholder
	{
		const int MaxDepth = 4;
		const int ListCount = 10;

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
					if (f.GetValue(c) == null) f.SetValue(c, f.Name.EndsWith("Self") && typeof(Component).IsAssignableFrom(t) ? owner.GetComponent(t) : Make(owner, f.Name, t));
				}
				else if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
				{
					var a = (Array)f.GetValue(c);
					if (a == null || a.Length == 0) f.SetValue(c, a = Array.CreateInstance(t.GetElementType(), ListCount));
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Make(owner, f.Name + i, t.GetElementType()), i);
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
				{
					Type e = t.GetGenericArguments()[0];
					var list = (IList)f.GetValue(c);
					bool objects = typeof(Object).IsAssignableFrom(e);
					if (list == null ? !objects : list.Count > 0 || (objects && e.Assembly != typeof(Object).Assembly) || (!objects && !e.IsValueType)) continue;
					if (list == null) f.SetValue(c, list = (IList)Activator.CreateInstance(t));
					for (int i = 0; i < ListCount; i++)
						list.Add(objects ? Make(owner, f.Name + i, e) : Activator.CreateInstance(e));
				}
			}
		}

		// The panel a placeholder's field object sits in within the art: a blank object out of the scene whose SetActive
		// shows or hides that field object, so hiding a field object's parent does not hide the whole window.
		internal static Transform Panel(GameObject field)
		{
			return new GameObject(field.name + "(Panel)", true) { m_PanelOf = field }.transform;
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
			Component c = go.GetComponent(type);
			if (c is IPlaceholderArt) ((IPlaceholderArt)c).SetBlankArt();
			return c;
		}
	}
}

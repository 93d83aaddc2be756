// Stand-in for the Unity engine's Instantiate (the engine is not here): a deep copy of a GameObject, its children and
// its components' fields; references to objects inside the copied tree point at the copies;
// arrays and lists are copied, delegates are not (the engine does not copy them either).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null) return original.ShallowCopy();

			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) Remap(pair.Value, map);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			PlayerLoop.AwakeTree(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Placeholder = src.m_Placeholder;
			if (parent != null)
			{
				PlayerLoop.s_Roots.Remove(go);
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			Transform st = src.transform, dt = go.transform;
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.localEulerAngles = st.localEulerAngles;
			dt.rotation = st.rotation;
			map[src] = go;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || !c) continue;
				var cc = (Component)c.ShallowCopy();
				cc.m_GameObject = go;
				cc.m_Awoken = cc.m_Started = false;
				go.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_Children) CopyTree(child.gameObject, dt, map);
			return go;
		}

		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			// Only fields declared on the component's own classes are remapped, and only direct
			// Object references, arrays and generic lists. References inside nested serializable
			// class instances keep pointing at the original objects, while Unity's serialized copy
			// remaps those too.
			for (Type t = target.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v = f.GetValue(target);
					if (v == null) continue;
					if (v is Delegate) f.SetValue(target, null);
					else if (v is Object) f.SetValue(target, Map((Object)v, map));
					else if (v is Array)
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object) a.SetValue(Map((Object)a.GetValue(i), map), i);
						f.SetValue(target, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						var l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object o in (IList)v) l.Add(o is Object ? Map((Object)o, map) : o);
						f.SetValue(target, l);
					}
				}
		}

		static Object Map(Object o, Dictionary<Object, Object> map)
		{
			Object r;
			return (object)o != null && map.TryGetValue(o, out r) ? r : o;
		}
	}
}

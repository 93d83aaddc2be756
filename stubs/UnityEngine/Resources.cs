// Stand-in for the Unity engine's Resources (the engine's packed assets are not here): `Resources/<path>.xml|.txt`
// beside the program is a TextAsset; sound (AudioClip, the game's sound folders) is absent (null); any other path is
// a blank placeholder prefab (Placeholder.cs), playing its clip's events where the art has one (ClipEvents.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly string[] s_SoundFolders = { "ResDATA/BGM/", "ResDATA/SOUND/" };

		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".xml", ".txt" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file, Encoding.UTF8));
				}
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(AudioClip) || Array.Exists(s_SoundFolders, f => path.StartsWith(f))) return null;
			GameObject prefab;
			if (!s_Prefabs.TryGetValue(path, out prefab) || !prefab)
			{
				s_Prefabs[path] = prefab = Placeholder.NewPrefab(Path.GetFileName(path), 1);
				string[] events;
				if (ClipEvents.g_Clips.TryGetValue(path, out events)) prefab.AddComponent<ClipEvents>().m_Events = events;
			}
			if (type != null && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			return type == null || type.IsInstanceOfType(prefab) ? prefab : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

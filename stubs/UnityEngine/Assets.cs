// Stand-in for the Unity engine's asset types (the engine is not here): TextAsset, AudioClip, Texture, Texture2D,
// Material, Shader, AssetBundle, AsyncOperation. There is no art or sound; only what the callers read is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		internal TextAsset(string name, string text) { this.name = name; m_Text = text; }
		public string text { get { return m_Text; } }
	}

	public class AudioClip : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		public Shader shader;
		public bool HasProperty(string propertyName) { return true; }
		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
	}

	public class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}

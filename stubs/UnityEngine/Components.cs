// Stand-in for the Unity engine's built-in components (the engine is not here): Renderer, ParticleRenderer,
// Collider, BoxCollider, Camera, AudioSource, ParticleSystem. Nothing is drawn or heard; their state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class ParticleRenderer : Renderer
	{
		internal static readonly List<GameObject> s_Main = new List<GameObject>();

		// the kit's extra: registers the object's particles with the main renderer; here it is only recorded
		public static void AddParticleRenderMain(GameObject go) { s_Main.Add(go); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool m_Playing;
		public bool isPlaying { get { return m_Playing && clip != null; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public class ParticleSystem : Component
	{
		bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}
}

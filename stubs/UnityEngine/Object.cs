// Stand-in for the Unity engine's UnityEngine.Object (the engine is not here): the base of every scene object.
namespace UnityEngine
{
	public class Object
	{
	}
}

// Stand-in for Unity's engine: a collider (fields only).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}

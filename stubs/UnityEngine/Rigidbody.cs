// Stand-in for Unity's engine: a physics body (fields only).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}
}

// Stand-in for Unity's engine: a camera (fields only).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;
	}
}

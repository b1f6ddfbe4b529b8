// Stand-in for Unity's engine: one finger on the screen.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId;
		public Vector3 position;
		public Vector3 deltaPosition;
		public TouchPhase phase;
	}
}

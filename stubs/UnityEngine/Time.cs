// Stand-in for Unity's engine: frame timing, set by the host loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;
	}
}

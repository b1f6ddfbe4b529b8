// Stand-in for Unity's engine: whether the game is playing, set by the host loop.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying;
	}
}

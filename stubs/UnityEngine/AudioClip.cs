// Stand-in for Unity's engine: a sound asset (blank).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}

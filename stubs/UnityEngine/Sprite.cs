// Stand-in for Unity's engine: a sprite asset (blank).
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}

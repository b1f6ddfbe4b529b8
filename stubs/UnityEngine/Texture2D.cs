// Stand-in for Unity's engine: an image asset (blank).
namespace UnityEngine
{
	public class Texture2D : Object
	{
	}
}

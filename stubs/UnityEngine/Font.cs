// Stand-in for Unity's engine: a font asset (blank).
namespace UnityEngine
{
	public class Font : Object
	{
	}
}

// Stand-in for Unity's engine: a material (fields only).
namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue = 2000;
	}
}

// Stand-in for Unity's engine: something drawn, with its bounds and materials (fields only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds;
		public Material[] materials = new Material[] { new Material() };
	}
}

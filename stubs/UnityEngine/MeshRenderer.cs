// Stand-in for Unity's engine: a mesh renderer (fields only).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}

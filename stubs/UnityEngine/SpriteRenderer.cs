// Stand-in for Unity's engine: a sprite renderer (fields only).
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
}

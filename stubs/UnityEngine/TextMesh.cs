// Stand-in for Unity's engine: 3D text (fields only).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public Font font;
		public float characterSize = 1f;
	}
}

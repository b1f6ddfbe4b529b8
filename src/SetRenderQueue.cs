/*
 * Sets the render queue of every material on this object's renderers and its children's, inactive
 * ones included, whenever SetProperties is called.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	private int renderQueue = 3000;

	public void SetProperties()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.materials)
				material.renderQueue = renderQueue;
		}
	}
}

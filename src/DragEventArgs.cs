using UnityEngine;

/// <summary>
/// A drag over a scroll area; deltaPosition is the movement since the last event.
/// </summary>
public class DragEventArgs
{
	public Vector3 deltaPosition;
}

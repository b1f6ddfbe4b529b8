using UnityEngine;
using System.Collections;

/// <summary>
/// Animation a GuiBehaviour plays when its screen is shown (fade in) or hidden (fade out).
/// </summary>
public abstract class GUIAnimationController : MonoBehaviour
{
	public abstract IEnumerator FadeInCoroutine(float time);

	public abstract IEnumerator FadeOutCoroutine(float time);
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every screen and popup. SetGuiActive shows or hides the screen's object, plays its
/// GUIAnimationController (fade in after showing, fade out before hiding) and tells GuiManager.
/// </summary>
public class GuiBehaviour : MonoBehaviour
{
	public bool inputActive = false;

	[SerializeField]
	private float animationTime = 0.3f;

	private Coroutine animationRoutine = null;

	public bool activeSelf
	{
		get { return gameObject.activeSelf; }
	}

	public virtual void SetGuiActive(bool active)
	{
		GUIAnimationController animation = GetComponent<GUIAnimationController>();
		inputActive = active;

		if (animationRoutine != null)
		{
			StopCoroutine(animationRoutine);
			animationRoutine = null;
		}

		if (active)
		{
			gameObject.SetActive(true);
			GuiManager.instance.OnGuiShown(this);
			if (animation != null)
				animationRoutine = StartCoroutine(animation.FadeInCoroutine(animationTime));
		}
		else
		{
			GuiManager.instance.OnGuiHidden(this);
			if (animation != null && gameObject.activeInHierarchy)
				animationRoutine = StartCoroutine(FadeOutAndHide(animation));
			else
				gameObject.SetActive(false);
		}
	}

	private IEnumerator FadeOutAndHide(GUIAnimationController animation)
	{
		IEnumerator fade = animation.FadeOutCoroutine(animationTime);
		while (fade.MoveNext())
			yield return fade.Current;

		gameObject.SetActive(false);
	}
}

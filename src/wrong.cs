/*
 * Flashes text mesh 0 and one chosen text mesh from white to red and back, twice per call. It
 * chains three steps: SetColorCoroutine fades to red over 0.1 s, ChangeColorCoroutine starts
 * ResetColorCoroutine to fade back, and ChangeBackColorCoroutine restarts the cycle while
 * animCount stays above zero. Timing uses unscaled delta time, so Time.timeScale does not affect
 * it.
 */
using UnityEngine;
using System.Collections;

public class wrong : MonoBehaviour {
	[SerializeField]
	private TextMesh[] textMeshes;

	private Coroutine currentCoroutine = null;

	private int animCount;
	private int _anim;
	/// <summary>
	/// anim indexes textMeshes; at least three meshes are needed because indices 0 to 2 are all
	/// reset, and an anim of 0 flashes only the first mesh.
	/// </summary>
	public void PlayWrongAnim(int anim)
	{
		_anim = anim;
		if(currentCoroutine != null)
			StopCoroutine(currentCoroutine);
		currentCoroutine = StartCoroutine(SetColorCoroutine());
		// ResetColorCoroutine decrements the count at each fade-back, so 2 gives two red flashes.
		animCount = 2;
	}

	// STATES
	private IEnumerator SetColorCoroutine()
	{
		float percent = 0;
		float elapsed = 0;
		
		textMeshes[0].color = Color.white;
		textMeshes[1].color = Color.white;
		textMeshes[2].color = Color.white;
		
		while(percent <= 1)
		{
			textMeshes[0].color = Color.Lerp(Color.white,Color.red,percent);
			textMeshes[_anim].color = Color.Lerp(Color.white,Color.red,percent);
			
			yield return null;
			elapsed += Time.unscaledDeltaTime;
			// percent reaches 1 after 0.1 s of unscaled time, and the loop runs while percent is
			// at most 1.
			percent = elapsed/(0.1f);
		}
		
		ChangeColorCoroutine();
	}
	
	private IEnumerator ResetColorCoroutine(float time)
	{
		animCount--;
		float	percent	= 0;
		float	elapsed	= 0;
		
		textMeshes[0].color = Color.white;
		textMeshes[1].color = Color.white;
		textMeshes[2].color = Color.white;

		while(percent <= 1)
		{
			textMeshes[0].color = Color.Lerp(Color.red,Color.white,percent);
			textMeshes[_anim].color = Color.Lerp(Color.red,Color.white,percent);

			yield return null;
			elapsed	+= Time.unscaledDeltaTime;
			percent	 = elapsed/time;
		}

		ChangeBackColorCoroutine();
	}
	
	private void ChangeColorCoroutine()
	{
		textMeshes[0].color = Color.red;
		textMeshes[_anim].color = Color.red;
		
		if(currentCoroutine != null)
			StopCoroutine(currentCoroutine);
		
		currentCoroutine = StartCoroutine(ResetColorCoroutine(0.1f));	
	}
	
	private void ChangeBackColorCoroutine()
	{
		textMeshes[0].color = Color.white;
		textMeshes[1].color = Color.white;
		textMeshes[2].color = Color.white;

		textMeshes[0].color = Color.white;
		textMeshes[_anim].color = Color.white;
		// After the second fade-back animCount is 0, so no new cycle starts.
		if(animCount > 0)
		{	
			if(currentCoroutine != null)
				StopCoroutine(currentCoroutine);
		
			currentCoroutine = StartCoroutine(SetColorCoroutine());
		}
		else
		{
			StopCoroutine(currentCoroutine);
		}
	}
}

/*
 * Slides groups of GUI objects off the four screen edges when fading out and back in when fading
 * in. Awake finds the GUI camera by name if none is assigned. For each object it then stores its
 * starting local position and an off-screen one, worked out from the camera's orthographic
 * half-extents and the object's renderer bounds. The fade coroutines lerp between the two using
 * unscaled time. Colliders, except the excluded ones, are turned off at the start of fade-out and
 * back on at the end of fade-in. Awake must run before either coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiAnimationSides : GUIAnimationController 
{
	private enum Direction
	{
		left,
		right,
		up,
		down
	}

	[SerializeField]
	private GameObject[] leftObjects;
	/// <summary>
	/// Each row i holds [i,0], the starting local position, and [i,1], the off-screen local
	/// position.
	/// </summary>
	private Vector3[,] leftFinalPosition;
	[SerializeField]
	private GameObject[] rightObjects;
	private Vector3[,] rightFinalPosition;
	[SerializeField]
	private GameObject[] upObjects;
	private Vector3[,] upFinalPosition;
	[SerializeField]
	private GameObject[] downObjects;
	private Vector3[,] downFinalPosition;

	[SerializeField]
	private List<Renderer> excludeRenderers;
	[SerializeField]
	private List<Collider> excludeColliders;
	[SerializeField]
	private Camera guiCamera;

	private void Awake()
	{
		if(guiCamera == null)
		{
			guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
		}

		InitializeDock(leftObjects, ref leftFinalPosition, Direction.left);
		InitializeDock(rightObjects, ref rightFinalPosition, Direction.right);
		InitializeDock(upObjects, ref upFinalPosition, Direction.up);
		InitializeDock(downObjects, ref downFinalPosition,Direction.down);
	}

	private void InitializeDock(GameObject[] goArray, ref Vector3[,] vectorArray, Direction direction)
	{
		vectorArray= new Vector3[goArray.Length, 2];

		// orthographicSize is half the view height, and the width is half the height times aspect;
		// size 5 with aspect 1.6 gives 8 by 5.
		float orthographicsHeight = guiCamera.orthographicSize;
		float orthographicWidth = orthographicsHeight * guiCamera.aspect;
		
		Vector3 cameraSize = new Vector3(orthographicWidth, orthographicsHeight, 0);

		for(int i = 0; i < goArray.Length; ++i)
		{
			vectorArray[i,0] = goArray[i].transform.localPosition;
			// A new Bounds sits at the origin with zero size, so the first non-excluded renderer
			// seeds it; that keeps the origin out of the encapsulation. If excludeRenderers is
			// null, or every renderer is excluded, the bounds stay at the origin.
			Bounds localBounds=new Bounds();

			Renderer[] rnds = goArray[i].GetComponentsInChildren<Renderer>(true);
			for(int j=0;j<rnds.Length;j++)
			{
				if(excludeRenderers!=null && !excludeRenderers.Contains(rnds[j]))
				{
					localBounds=rnds[j].bounds;
					break;
				}
			}

			for(int j=0;j<rnds.Length;j++)
			{
				if(excludeRenderers!=null && !excludeRenderers.Contains(rnds[j]))
				{
					localBounds.Encapsulate(rnds[j].bounds);
				}
			}
			
			switch(direction)
			{
			case Direction.left:
				// The offset is the half width plus the gap between |x| and |bounds.max.x|. With
				// half width 8, x 6 and max.x 7, the target x is -9. Only x changes.
				Vector3 offset=Vector3.left * (cameraSize.x + Mathf.Abs(Mathf.Abs(goArray[i].transform.localPosition.x)- Mathf.Abs(localBounds.max.x)));
				vectorArray[i,1] = new Vector3(offset.x, goArray[i].transform.localPosition.y, goArray[i].transform.localPosition.z);
				break;
			case Direction.right:
				offset = Vector3.right * (cameraSize.x + Mathf.Abs(Mathf.Abs(goArray[i].transform.localPosition.x)- Mathf.Abs(localBounds.min.x)));
				vectorArray[i,1] = new Vector3(offset.x, goArray[i].transform.localPosition.y, goArray[i].transform.localPosition.z);
				break;
			case Direction.up:
				// Up measures from bounds.min.y and down from bounds.max.y, mirroring left and
				// right; only y changes.
				offset =Vector3.up * (cameraSize.y + Mathf.Abs(Mathf.Abs(goArray[i].transform.localPosition.y)- Mathf.Abs(localBounds.min.y)));
				vectorArray[i,1] = new Vector3(goArray[i].transform.localPosition.x, offset.y, goArray[i].transform.localPosition.z);
				break;
			case Direction.down:
				offset = Vector3.down * (cameraSize.y + Mathf.Abs(Mathf.Abs(goArray[i].transform.localPosition.y)- Mathf.Abs(localBounds.max.y)));
				vectorArray[i,1] = new Vector3(goArray[i].transform.localPosition.x, offset.y, goArray[i].transform.localPosition.z);
				break;
			}

		}
	}

	public override IEnumerator FadeOutCoroutine (float time)
	{
		float percent = 0f;
		float elapsed = 0f;


		// Colliders are turned off before moving so nothing can be clicked during the slide.
		// excludeColliders must not be null.
		foreach (Collider col in GetComponentsInChildren<Collider>(true)) 
		{
			if(!excludeColliders.Contains(col))
			{
				col.enabled = false;
			}
		}

		while (percent < 1.0f)
		{
			// Unscaled time keeps the slide running while Time.timeScale is 0.
			elapsed += Time.unscaledDeltaTime;
			// percent may pass 1 on the last frame, but Vector3.Lerp clamps it, so objects end
			// exactly on their targets.
			percent = elapsed / time;

			for(int i = 0; i < leftObjects.Length; ++i)
			{
				leftObjects[i].transform.localPosition = Vector3.Lerp(leftFinalPosition[i,0], leftFinalPosition[i,1], percent);
			}

			for(int i = 0; i < rightObjects.Length; ++i)
			{
				rightObjects[i].transform.localPosition = Vector3.Lerp(rightFinalPosition[i,0], rightFinalPosition[i,1], percent);
			}

			for(int i = 0; i < upObjects.Length; ++i)
			{
				upObjects[i].transform.localPosition = Vector3.Lerp(upFinalPosition[i,0], upFinalPosition[i,1], percent);
			}

			for(int i = 0; i < downObjects.Length; ++i)
			{
				downObjects[i].transform.localPosition = Vector3.Lerp(downFinalPosition[i,0], downFinalPosition[i,1], percent);
			}

			yield return null;
		}
	}
	
	public override IEnumerator FadeInCoroutine (float time)
	{
		float percent = 0f;
		float elapsed = 0f;

		// This is the fade-out path run backward, from the off-screen positions to the starting
		// ones.
		while (percent < 1.0f)
		{
			elapsed += Time.unscaledDeltaTime;
			percent = elapsed / time;
			
			for(int i = 0; i < leftObjects.Length; ++i)
			{
				leftObjects[i].transform.localPosition = Vector3.Lerp(leftFinalPosition[i,1], leftFinalPosition[i,0], percent);
			}
			
			for(int i = 0; i < rightObjects.Length; ++i)
			{
				rightObjects[i].transform.localPosition = Vector3.Lerp(rightFinalPosition[i,1], rightFinalPosition[i,0], percent);
			}
			
			for(int i = 0; i < upObjects.Length; ++i)
			{
				upObjects[i].transform.localPosition = Vector3.Lerp(upFinalPosition[i,1], upFinalPosition[i,0], percent);
			}
			
			for(int i = 0; i < downObjects.Length; ++i)
			{
				downObjects[i].transform.localPosition = Vector3.Lerp(downFinalPosition[i,1], downFinalPosition[i,0], percent);
			}

			yield return null;
		}

		// Colliders come back only after the slide ends, so input returns once the objects are in
		// place.
		foreach (Collider col in GetComponentsInChildren<Collider>(true)) 
		{
			if(!excludeColliders.Contains(col))
			{
				col.enabled = true;
			}
		}
	}
}

/*
 * A MonoBehaviour whose Start and OnDestroy hooks do nothing.
 */
using UnityEngine;

public class GooglePlusButton : MonoBehaviour
{
	void Start()
	{
	}
	
	void OnDestroy()
	{
	}
}

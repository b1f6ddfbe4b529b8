using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the stack of screens shown through SetGuiActive; the screen on top has the input.
/// </summary>
public class GuiManager : MonoBehaviour
{
	static private GuiManager g_instance = null;

	private List<GuiBehaviour> screens = new List<GuiBehaviour>();

	static public GuiManager instance
	{
		get
		{
			if (g_instance == null)
				g_instance = GameObject.FindObjectOfType<GuiManager>();

			return g_instance;
		}
	}

	public void OnGuiShown(GuiBehaviour screen)
	{
		screens.Remove(screen);
		if (screens.Count > 0)
			screens[screens.Count - 1].inputActive = false;
		screens.Add(screen);
	}

	public void OnGuiHidden(GuiBehaviour screen)
	{
		screens.Remove(screen);
	}

	/// <summary>
	/// Gives the screen under the closed popup its input back.
	/// </summary>
	public void OnPopupClosed()
	{
		if (screens.Count > 0)
			screens[screens.Count - 1].inputActive = true;
	}

	/// <summary>
	/// Hides the top screen, shows the one before it, then runs the action.
	/// </summary>
	public void ChangeGUIBack(Action action = null)
	{
		if (screens.Count > 1)
		{
			screens[screens.Count - 1].SetGuiActive(false);
			screens[screens.Count - 1].SetGuiActive(true);
		}

		if (action != null)
			action();
	}
}

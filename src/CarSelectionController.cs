using UnityEngine;

public class CarSelectionController : GuiBehaviour
{
	[SerializeField]
	private GameObject guiConfirm;

	public void HideGUIConfirm()
	{
		guiConfirm.SetActive(false);
	}

	/// <summary>
	/// The confirm dialog's decline: closes it and gives the screen its input.
	/// </summary>
	public void AcceptYourMediocrityOnClick()
	{
		HideGUIConfirm();
		inputActive = true;
	}
}

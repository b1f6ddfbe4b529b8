using UnityEngine;

public class CarController : MonoBehaviour
{
	[SerializeField]
	private GameObject teslaButton;

	/// <summary>
	/// The tesla control shows while pulses are in stock.
	/// </summary>
	public void checkTesla()
	{
		teslaButton.SetActive(ZombieStore.instance.FindProduct("pulse").Quantity > 0);
	}
}

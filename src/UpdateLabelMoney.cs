/*
 * Keeps the TextMesh showing the Cash stock with group separators in the configured culture, for
 * example "50,000" in en-US. It draws once on Start, then again on each change until destroyed.
 */
using UnityEngine;
using Market;

[RequireComponent(typeof(TextMesh))]
public class UpdateLabelMoney : MonoBehaviour
{
	void Start()
	{
		ZombieStore.instance.OnCashChanged += OnCashChanged;
		OnCashChanged(ZombieStore.instance.FindCurrency("Cash"));
	}

	void OnDestroy()
	{
		if (ZombieStore.instance != null)
			ZombieStore.instance.OnCashChanged -= OnCashChanged;
	}

	private void OnCashChanged(Currency currency)
	{
		if (currency.Id == "Cash")
			GetComponent<TextMesh>().text = currency.Stock.ToString("N0", Configuration.Instance.currentCulture);
	}
}

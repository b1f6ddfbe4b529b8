// Stand-in for the billing service: prices from a table the host fills; purchases answer unpaid unless a test sets answerPaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
	public class StoreOpenIAB : MonoBehaviour
	{
		public bool initialized;

		// SKU -> price text, e.g. "cashPack1" -> "$0.99". Filled by the host.
		public Dictionary<string, string> prices = new Dictionary<string, string>();

		// Only a test's own code sets this; nothing here does.
		public bool answerPaid;

		public void Initialize()
		{
			initialized = true;
			Debug.Log("Billing initialized");
		}

		public void QueryProductDetails(string[] skus, Action<OnePF.SkuDetails[]> callback)
		{
			StartCoroutine(AnswerProductDetails(skus, callback));
		}

		private IEnumerator AnswerProductDetails(string[] skus, Action<OnePF.SkuDetails[]> callback)
		{
			yield return null;

			List<OnePF.SkuDetails> details = new List<OnePF.SkuDetails>();
			foreach (string sku in skus)
			{
				string price;
				if (prices.TryGetValue(sku, out price))
					details.Add(new OnePF.SkuDetails(sku, price));
			}

			if (callback != null)
				callback(details.ToArray());
		}

		public bool Purchase(string productId)
		{
			bool paid = answerPaid;
			Debug.Log("Billing purchase: " + productId + (paid ? " paid" : " unpaid"));
			return paid;
		}
	}
}

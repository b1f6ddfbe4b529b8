// Replacement of the maker's store framework: the local save of products and currencies, as JSON in PlayerPrefs.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Market
{
	public class StorageSJSON : MonoBehaviour
	{
		public const string PrefsKey = "Market.StorageSJSON";

		private Dictionary<string, Dictionary<string, string>> products = new Dictionary<string, Dictionary<string, string>>();
		private Dictionary<string, Dictionary<string, string>> currencies = new Dictionary<string, Dictionary<string, string>>();

		public Product GetProduct(string id)
		{
			Product product = new Product(id, string.Empty, string.Empty, string.Empty, 0);
			Dictionary<string, string> data;
			if (products.TryGetValue(id, out data))
				product.Deserialize(data);
			return product;
		}

		public Currency GetCurrency(string id)
		{
			Currency currency = new Currency(id, 0);
			Dictionary<string, string> data;
			if (currencies.TryGetValue(id, out data))
				currency.Deserialize(data);
			return currency;
		}

		public void SetProduct(Product product)
		{
			products[product.Id] = product.Serialize();
		}

		public void SetCurrency(Currency currency)
		{
			currencies[currency.Id] = currency.Serialize();
		}

		public void Read(out string data)
		{
			data = PlayerPrefs.GetString(PrefsKey, string.Empty);
			products = new Dictionary<string, Dictionary<string, string>>();
			currencies = new Dictionary<string, Dictionary<string, string>>();

			if (data.Length == 0)
				return;

			Dictionary<string, Dictionary<string, Dictionary<string, string>>> saved = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(data);
			Dictionary<string, Dictionary<string, string>> part;
			if (saved.TryGetValue("products", out part))
				products = part;
			if (saved.TryGetValue("currencies", out part))
				currencies = part;
		}

		public void Save(out string data)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> saved = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			saved["products"] = products;
			saved["currencies"] = currencies;

			data = JsonSerializer.Serialize(saved);
			PlayerPrefs.SetString(PrefsKey, data);
		}
	}
}

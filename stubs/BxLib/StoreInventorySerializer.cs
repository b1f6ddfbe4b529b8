// Replacement of the maker's cloud serializer: products and currencies as dictionaries, to and from JSON bytes.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace BxLib.Store
{
	public class StoreInventorySerializer : MonoBehaviour
	{
		private Dictionary<string, Dictionary<string, string>> products = new Dictionary<string, Dictionary<string, string>>();
		private Dictionary<string, Dictionary<string, string>> currencies = new Dictionary<string, Dictionary<string, string>>();

		public void SetProduct(string id, Dictionary<string, string> data)
		{
			products[id] = data;
		}

		public void SetCurrency(string id, Dictionary<string, string> data)
		{
			currencies[id] = data;
		}

		public Dictionary<string, string> GetProduct(string id)
		{
			Dictionary<string, string> data;
			if (products.TryGetValue(id, out data))
				return data;
			return null;
		}

		public Dictionary<string, string> GetCurrency(string id)
		{
			Dictionary<string, string> data;
			if (currencies.TryGetValue(id, out data))
				return data;
			return null;
		}

		public byte[] SerializeToByteArray()
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> inventory = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			inventory["products"] = products;
			inventory["currencies"] = currencies;
			return JsonSerializer.SerializeToUtf8Bytes(inventory);
		}

		public void DeserializeFromByteArray(byte[] data)
		{
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> inventory = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(data);
			products = new Dictionary<string, Dictionary<string, string>>();
			currencies = new Dictionary<string, Dictionary<string, string>>();

			Dictionary<string, Dictionary<string, string>> part;
			if (inventory.TryGetValue("products", out part))
				products = part;
			if (inventory.TryGetValue("currencies", out part))
				currencies = part;
		}
	}
}

// Replacement of the maker's store framework: a currency of the store, with its stock.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class Currency
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private float stock;

		public Currency(string id, float stock)
		{
			this.id = id;
			this.stock = stock;
		}

		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		public float Stock
		{
			get { return stock; }
			set { stock = value; }
		}

		public Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["id"] = id;
			data["stock"] = stock.ToString(CultureInfo.InvariantCulture);
			return data;
		}

		public void Deserialize(Dictionary<string, string> data)
		{
			string value;
			if (data.TryGetValue("id", out value))
				id = value;
			if (data.TryGetValue("stock", out value))
				stock = float.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}

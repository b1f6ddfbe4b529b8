// Replacement of the maker's store framework: a product of the store, with its owned quantity.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class Product
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private string inapId;

		[SerializeField]
		private string name;

		[SerializeField]
		private string description;

		[SerializeField]
		private float quantity;

		[SerializeField]
		private bool equipped;

		public Product(string id, string inapId, string name, string description, float quantity)
		{
			this.id = id;
			this.inapId = inapId;
			this.name = name;
			this.description = description;
			this.quantity = quantity;
		}

		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		public string Name
		{
			get { return name; }
		}

		public string Description
		{
			get { return description; }
		}

		public float Quantity
		{
			get { return quantity; }
			set { quantity = value; }
		}

		public bool Equipped
		{
			get { return equipped; }
			set { equipped = value; }
		}

		public bool IsBought()
		{
			return quantity > 0;
		}

		public bool IsIAP()
		{
			return !string.IsNullOrEmpty(inapId);
		}

		public Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["id"] = id;
			data["quantity"] = quantity.ToString(CultureInfo.InvariantCulture);
			data["equipped"] = equipped ? "true" : "false";
			return data;
		}

		public void Deserialize(Dictionary<string, string> data)
		{
			string value;
			if (data.TryGetValue("id", out value))
				id = value;
			if (data.TryGetValue("quantity", out value))
				quantity = float.Parse(value, CultureInfo.InvariantCulture);
			if (data.TryGetValue("equipped", out value))
				equipped = bool.Parse(value);
		}
	}
}

// Replacement of the maker's store framework: the store that holds products and currencies and runs transactions.
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
	public class Store : MonoBehaviour
	{
		static private Store g_current = null;

		private List<Product> products = new List<Product>();
		private List<Currency> currencies = new List<Currency>();

		static public Store Current
		{
			get { return g_current; }
			set { g_current = value; }
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public void AddProduct(Product product)
		{
			products.Add(product);
		}

		public void AddCurrency(Currency currency)
		{
			currencies.Add(currency);
		}

		public Product FindProduct(string id)
		{
			foreach (Product product in products)
			{
				if (product.Id == id)
					return product;
			}
			return null;
		}

		public Currency FindCurrency(string id)
		{
			foreach (Currency currency in currencies)
			{
				if (currency.Id == id)
					return currency;
			}
			return null;
		}

		public void Give(Product product, float quantity)
		{
			product.Quantity += quantity;
		}

		public void Give(string id, float quantity)
		{
			Give(FindProduct(id), quantity);
		}

		public virtual bool Give(Currency currency, float quantity)
		{
			currency.Stock += quantity;
			return true;
		}

		public bool Take(Product product, float quantity)
		{
			if (product == null || product.Quantity < quantity)
				return false;

			product.Quantity -= quantity;
			return true;
		}

		public virtual bool Take(Currency currency, float quantity)
		{
			if (currency.Stock < quantity)
				return false;

			currency.Stock -= quantity;
			return true;
		}

		public void Equip(Product product)
		{
			product.Equipped = true;
		}

		public void Buy(ITransaction transaction)
		{
			TransactionVirtual virtualTransaction = transaction as TransactionVirtual;
			if (virtualTransaction != null)
			{
				BuyVirtual(virtualTransaction);
				return;
			}

			TransactionOpenIAB iabTransaction = transaction as TransactionOpenIAB;
			if (iabTransaction != null)
			{
				BuyOpenIAB(iabTransaction);
			}
		}

		private void BuyVirtual(TransactionVirtual transaction)
		{
			Product product = transaction.Product;
			Currency currency = transaction.Currency;
			float cost = transaction.Price * transaction.Quantity;

			if (transaction.BuyOnce && product.IsBought())
			{
				transaction.RaiseFail();
				return;
			}

			if (currency.Stock < cost || !Take(currency, cost))
			{
				transaction.RaiseFail();
				return;
			}

			Give(product, transaction.Quantity);
			transaction.RaiseSuccess();
		}

		private void BuyOpenIAB(TransactionOpenIAB transaction)
		{
			Product product = transaction.Product;

			if (product == null || (transaction.BuyOnce && product.IsBought()))
			{
				transaction.RaiseFail();
				return;
			}

			StoreOpenIAB billing = GetComponent<StoreOpenIAB>();
			if (billing != null && billing.Purchase(product.Id))
			{
				Give(product, transaction.Quantity);
				transaction.RaiseSuccess();
			}
			else
			{
				transaction.RaiseFail();
			}
		}
	}
}

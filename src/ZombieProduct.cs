/*
 * Extends the Market product with an integer price and the id of the currency it is paid in. The
 * currency id defaults to "Cash", and both values are Unity-serialized fields behind public
 * read-write properties.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Market;

[System.Serializable]
public class ZombieProduct : Product
{
	[SerializeField]
	private int _price;
	public int Price
	{
		get { return _price; }
		set { _price = value; }
	}
	
	[SerializeField]
	private string _currencyId;
	public string CurrencyId
	{
		get { return _currencyId; }
		set { _currencyId = value; }
	}	
	
	public ZombieProduct(string id, string inapId, string name, string description, float quantity, int price, string currId="Cash") : base(id, inapId, name, description,quantity)
	{
		_price = price;
		_currencyId = currId;
	}
}

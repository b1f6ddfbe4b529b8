/*
 * A store product that also records which player car it stands for; only the constructor sets the
 * car.
 */
using UnityEngine;
using Market;

[System.Serializable]
public class CarProduct : ZombieProduct
{
	[SerializeField]
	private ePlayerCarType _type;
	public ePlayerCarType Type
	{
		get { return _type; }
	}

	public CarProduct(string id, string inapId, string name, string description, float quantity, int price, ePlayerCarType type, string currId="Cash") : base(id, inapId, name, description, quantity, price, currId)
	{
		_type = type;
	}
}

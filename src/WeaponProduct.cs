/*
 * A store product that also records which weapon it stands for; only the constructor sets the
 * weapon.
 */
using UnityEngine;
using Market;

[System.Serializable]
public class WeaponProduct : ZombieProduct
{
	[SerializeField]
	private eWeaponType _type;
	public eWeaponType Type
	{
		get { return _type; }
	}

	public WeaponProduct(string id, string inapId, string name, string description, float quantity, int price, eWeaponType type, string currId="Cash") : base(id, inapId, name, description, quantity, price, currId)
	{
		_type = type;
	}
}

/*
 * Defines a shop upgrade: a ZombieProduct that also carries a maximum level, which is set once in
 * the constructor and exposed read-only.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Market;

[System.Serializable]
public class Upgrade : ZombieProduct
{
	[SerializeField]
	private int _max;
	public int MaxLevel
	{
		get { return _max; }
	}

	public Upgrade(string id, string inapId, string name, string description, float quantity, int price, int maxLevel, string currId="Cash") : base(id, inapId, name, description, quantity, price, currId)
	{
		_max = maxLevel;
	}
}

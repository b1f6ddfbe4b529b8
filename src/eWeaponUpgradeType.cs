/// <summary>
/// Four weapon upgrade kinds, numbered zero to three.
/// </summary>
public enum eWeaponUpgradeType
{
	WeaponUpgrade0,
	WeaponUpgrade1,
	WeaponUpgrade2,
	WeaponUpgrade3
}

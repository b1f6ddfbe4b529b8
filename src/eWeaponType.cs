/// <summary>
/// Nine weapons: ZombieStore.Start generates upgrades for each.
/// </summary>
public enum eWeaponType
{
	Machinegun,
	PlasmaCannon,
	RocketLauncher,
	FlameThrower,
	Weapon4,
	Weapon5,
	Weapon6,
	Weapon7,
	Weapon8
}

/// <summary>
/// Sixteen cars: ZombieStore.Start generates upgrades for each.
/// </summary>
public enum ePlayerCarType
{
	CarF150,
	CarMustang2,
	CarPontiacTank,
	CarKFZ,
	Car4,
	Car5,
	Car6,
	Car7,
	Car8,
	Car9,
	Car10,
	Car11,
	Car12,
	Car13,
	Car14,
	Car15
}

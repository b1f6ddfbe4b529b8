/// <summary>
/// Three car upgrade kinds, numbered zero to two.
/// </summary>
public enum eCarUpgradeType
{
	CarUpgrade0,
	CarUpgrade1,
	CarUpgrade2
}

/// <summary>
/// Player categories; uncategorized is 0 and the others follow from 1 to 4.
/// </summary>
public enum ePlayerStatType
{
	uncategorized = 0,
	churner,
	noSpender,
	lowNPSpenders,
	highNPSpenders
}

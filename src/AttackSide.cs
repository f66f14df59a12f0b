/// <summary>
/// Attack side values, with NONE as the default of 0.
/// </summary>
public enum AttackSide
{
	NONE, FRONT, SIDE, REAR
}

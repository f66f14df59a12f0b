/// <summary>
/// Lists three function shapes by name: COS, CUBE_UP and LINEAR.
/// </summary>
public enum MathFunctions
{
	COS, CUBE_UP, LINEAR
}

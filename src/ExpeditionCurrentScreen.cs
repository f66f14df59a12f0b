/// <summary>
/// Expedition screens: MAIN is the default of 0, followed by HANGAR and WARP_IN.
/// </summary>
public enum ExpeditionCurrentScreen
{
	MAIN, HANGAR, WARP_IN
}

// How ships roll around their long axis while idle: speed in degrees per second, the largest roll angle,
// and the bounds of the random pause between rolls in seconds.
public static class RollSettings
{
	public static float rollSpeed = 30f;
	public static float maxRollAngle = 15f;
	public static float minIntervalBound = 3f;
	public static float maxIntervalBound = 8f;
}

/// <summary>
/// Six defect kinds, covering turning, the engine, the guns and fire.
/// </summary>
public enum DefectTypes
{
	DISABLE_TURN_LEFT,
	DISABLE_TURN_RIGHT,
	DISABLE_TURN,
	ENGINE_CRASH,
	DISABLE_GUNS,
	FIRE
}

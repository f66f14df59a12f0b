/// <summary>
/// Battle modes; finishTutorial treats CAMPAIGN_MODE differently from the other three.
/// </summary>
public enum BattleMode
{
	CAMPAIGN_MODE, SKIRMISH_MODE, SKIRMISH_DOGFIGHT_MODE, EXPEDITION_MODE
}

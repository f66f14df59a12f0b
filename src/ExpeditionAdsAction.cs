/// <summary>
/// Expedition ad action values, with NONE as the default of 0.
/// </summary>
public enum ExpeditionAdsAction
{
    NONE,
    EXP,
    CREDITS,
    CREDITS_WITHOUT_EXP,
}

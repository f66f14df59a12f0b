/*
 * Holds the battle's running cost, experience and credit totals as shared static fields that any
 * code can read or add to; Clear resets all four.
 */
using UnityEngine;

public static class ExpeditionBattleStatistics
{
    public static int PlayersFleetTotalCost = 0;
    public static int EnemysFleetTotalCost = 0;
    public static int ExpEarned = 0;
    public static int CreditsEarnedDestroy = 0;

    public static void Clear()
    {
        PlayersFleetTotalCost = 0;
        EnemysFleetTotalCost = 0;
        ExpEarned = 0;
        CreditsEarnedDestroy = 0;
    }
}

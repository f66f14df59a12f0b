/*
 * Scene "gui": the fleet set-up panel (FleetManager) and the skirmish and dogfight lobbies.
 */
using UnityEngine;

public static class FleetPanels
{
    public static void Build(GameObject canvas)
    {
    }
}

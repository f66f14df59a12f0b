/*
 * Scene "gui": the expeditions screens (ExpeditionScreenManager and its widgets).
 */
using UnityEngine;

public static class ExpeditionPanels
{
    public static void Build(GameObject canvas)
    {
    }
}

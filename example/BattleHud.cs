/*
 * The battle scenes' interface: HUD panel, pause panel, info popup (PostprocessEnabler, GameGuiBehaviour, ...).
 */
using UnityEngine;

public static class BattleHud
{
    public static void Build(GameObject canvas, GameObject camera)
    {
    }
}

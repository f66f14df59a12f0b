using UnityEngine;

// Ship abilities: their types, names and descriptions, the gun lock, the path function of a turn and the gas damage.
public static class Abilities
{
    // The order is the serialized value (ShipAbility.ID, HelpMenuAbilHelper.Type); append only.
    public enum AbilityType
    {
        none,
        mines,
        homingThorpede,
        homingMissle,
        gas,
        rocket_barrage,
        zond,
        double_angle,
        rage,
        long_range,
        shield,
        radar,
        mirage,
        emc,
        halfRoundTurn,
        turnAround,
        doubleThrottle
    }

    /// <summary>
    /// The AI uses half-round turn, turn-around and mirage when its target is closer than this (world units).
    /// </summary>
    public static float aiUse180360abilitiesRange = 12.0f;

    /// <summary>
    /// The AI uses double throttle when its target is farther than this (world units).
    /// </summary>
    public static float aiUseDTRange = 35.0f;

    public static string GetName(AbilityType type)
    {
        switch (type)
        {
            case AbilityType.mines: return "Minefield";
            case AbilityType.homingThorpede: return "Homing Torpedo";
            case AbilityType.homingMissle: return "Homing Missile";
            case AbilityType.gas: return "Gas Cloud";
            case AbilityType.rocket_barrage: return "Rocket Barrage";
            case AbilityType.zond: return "Probe";
            case AbilityType.double_angle: return "Wide Arc";
            case AbilityType.rage: return "Rapid Fire";
            case AbilityType.long_range: return "Long Range";
            case AbilityType.shield: return "Energy Shield";
            case AbilityType.radar: return "Radar";
            case AbilityType.mirage: return "Mirage";
            case AbilityType.emc: return "ECM Pulse";
            case AbilityType.halfRoundTurn: return "Half-Round Turn";
            case AbilityType.turnAround: return "Turn Around";
            case AbilityType.doubleThrottle: return "Double Throttle";
        }
        return "None";
    }

    public static string GetDesc(AbilityType type)
    {
        switch (type)
        {
            case AbilityType.mines: return "Drops a trail of mines behind the ship during the turn.";
            case AbilityType.homingThorpede: return "Launches a slow, heavy torpedo that homes in on the nearest enemy.";
            case AbilityType.homingMissle: return "Launches a fast missile that homes in on the nearest enemy.";
            case AbilityType.gas: return "Fires a canister that leaves a corrosive cloud damaging every ship inside.";
            case AbilityType.rocket_barrage: return "Fires a salvo of six rockets during the turn.";
            case AbilityType.zond: return "Launches a probe that reveals enemies hidden in nebulae.";
            case AbilityType.double_angle: return "Doubles the firing arc of every gun for this turn.";
            case AbilityType.rage: return "Guns reload twice as fast for this turn.";
            case AbilityType.long_range: return "Increases the range of every gun for this turn.";
            case AbilityType.shield: return "Raises a shield that absorbs all damage for this turn.";
            case AbilityType.radar: return "Triples the vision radius for this turn.";
            case AbilityType.mirage: return "Projects two decoy copies of the ship that draw enemy fire.";
            case AbilityType.emc: return "Three electromagnetic pulses destroy hostile missiles nearby.";
            case AbilityType.halfRoundTurn: return "Turns the ship 180 degrees on a short path. Guns hold fire.";
            case AbilityType.turnAround: return "Spins the ship a full circle while moving. Guns hold fire.";
            case AbilityType.doubleThrottle: return "Doubles the ship's travel distance for this turn.";
        }
        return string.Empty;
    }

    /// <summary>
    /// True while the ability keeps the ship's guns from firing: the ship spins and cannot aim.
    /// </summary>
    public static bool getLockGun(AbilityType type)
    {
        return type == AbilityType.halfRoundTurn || type == AbilityType.turnAround;
    }

    /// <summary>
    /// The point at t (0..1) of the cubic Bézier curve p1..p4 and the ship's heading there: the z euler angle (degrees,
    /// clockwise from TagsStorage.oneVec, as the ships' rotation (0, 180, z) reads it). angleZ is 10000 ("keep the rotation")
    /// where the curve has no direction.
    /// </summary>
    public static void MoveFunc(float t, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out float x, out float y, out float angleZ)
    {
        float u = 1 - t;
        x = u * u * u * p1.x + 3 * u * u * t * p2.x + 3 * u * t * t * p3.x + t * t * t * p4.x;
        y = u * u * u * p1.y + 3 * u * u * t * p2.y + 3 * u * t * t * p3.y + t * t * t * p4.y;

        Vector2 d = (p2 - p1) * (3 * u * u) + (p3 - p2) * (6 * u * t) + (p4 - p3) * (3 * t * t);
        if (d.sqrMagnitude < 1e-8f)
        {
            // at a cusp or an end with coincident control points: the chord p1-p4 (or the next control point) gives the way
            d = t < 0.5f ? (p3 - p1) : (p4 - p2);
            if (d.sqrMagnitude < 1e-8f)
            {
                angleZ = 10000f;
                return;
            }
        }

        Vector2 one = TagsStorage.oneVec;
        angleZ = Vector2.Angle(one, d);
        if (one.x * d.y - one.y * d.x > 0.0f)
        {
            angleZ = 360.0f - angleZ;
        }
    }

    public static class GasParameters
    {
        /// <summary>Share of the ship's full HP that one 0.3 s tick in a gas cloud burns.</summary>
        public static float damagePerTick = 0.01f;

        public static int getGasDamage(Templates.PlaneTemplate plane, Templates.PlaneTemplates id)
        {
            float coeff = damagePerTick;
            if (id == Templates.PlaneTemplates.AllyShieldedFighter || id == Templates.PlaneTemplates.EnemyShieldedFighter)
            {
                coeff /= 2;
            }
            return System.Math.Max(1, (int)Mathf.Round(plane.hp * coeff));
        }
    }
}

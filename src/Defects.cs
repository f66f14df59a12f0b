// Ship defects that a gun hit can cause; a defected ship suffers it for one turn (the kinds of DefectTypes).
public class Defects
{
    public class Defect
    {
        public virtual string getName()
        {
            return "Defect";
        }
    }

    public class DisableTurnLeft : Defect
    {
        public override string getName() { return "Left thrusters down"; }
    }

    public class DisableTurnRight : Defect
    {
        public override string getName() { return "Right thrusters down"; }
    }

    public class DisableTurn : Defect
    {
        public override string getName() { return "Steering jammed"; }
    }

    public class EngineCrash : Defect
    {
        public override string getName() { return "Engine damaged"; }
    }

    public class DisableGuns : Defect
    {
        public override string getName() { return "Guns disabled"; }
    }

    public class Fire : Defect
    {
        /// <summary>Seconds between two burns.</summary>
        public float fireReuse = 0.5f;
        /// <summary>Share of the ship's full HP that one burn takes.</summary>
        public float fireDamage = 0.01f;

        public override string getName() { return "Fire on board"; }
    }

    public static Defect Create(DefectTypes type)
    {
        switch (type)
        {
            case DefectTypes.DISABLE_TURN_LEFT: return new DisableTurnLeft();
            case DefectTypes.DISABLE_TURN_RIGHT: return new DisableTurnRight();
            case DefectTypes.DISABLE_TURN: return new DisableTurn();
            case DefectTypes.ENGINE_CRASH: return new EngineCrash();
            case DefectTypes.DISABLE_GUNS: return new DisableGuns();
            default: return new Fire();
        }
    }

    /// <summary>A defect of a random kind, for a hit that causes one.</summary>
    public static Defect getRandomDefect()
    {
        return Create((DefectTypes)UnityEngine.Random.Range(0, 6));
    }
}

/*
 * Moves this object along a cubic Bezier curve that starts at its owner ship's pose and ends at a
 * target point, fading the material in and out along the way. Launch takes the owner and reads its
 * plane template. It places attackIcon at the middle of the template's range in the given
 * direction, copies the owner's pose, computes the control points and registers the object with
 * GameStorage. Each STEP call advances the curve parameter by one fixed step and sets position and
 * heading. MeshMaterial must be assigned before the first STEP.
 */
using UnityEngine;

using static Templates;

public class MirageBeh : MonoBehaviour {

    private MissleSide side;
    public MissleSide MirageSide { get { return side; } }
    private Transform selfTransform;
    public Transform SelfTransform { get { return selfTransform; } }
    public GameObject[] fireObjects;

    private Color mesh_color;
    private Color mesh_color_opacity;
    private FriendlySpaceship f_scr;
    private EnemySpaceship e_scr;

    // Use this for initialization
    void Start ()
    {
        selfTransform = transform;
	}

    private UnityEngine.Material _mesh_mat;
    public Material MeshMaterial
    {
        set
        {
            _mesh_mat = value;
            // Stores the material's current colour and the same colour with alpha 0; these are the
            // two ends of the fade in STEP.
            mesh_color = new Color(_mesh_mat.GetColor("_Color").r, _mesh_mat.GetColor("_Color").g, _mesh_mat.GetColor("_Color").b, _mesh_mat.GetColor("_Color").a);
            mesh_color_opacity = new Color(mesh_color.r, mesh_color.g, mesh_color.b, 0f);
        }
    }

    public FriendlySpaceship OwnerFriendlyScript { get { return f_scr; } } 
    public EnemySpaceship OwnerEnemyScript { get { return e_scr; } }

    public GameObject attackIcon;
    private PlaneTemplate plane_template;
    public void Launch(UnityEngine.Object owner, float dir)
    {
        t = 0;
        // Matches exact runtime types only, so a subclass of either ship class sets neither
        // script.
        f_scr = (owner.GetType() == typeof(FriendlySpaceship))?(owner as FriendlySpaceship):null;
        e_scr = (owner.GetType() == typeof(EnemySpaceship)) ? (owner as EnemySpaceship) : null;
        if (f_scr != null)
        {
            plane_template = f_scr.getPlaneTemplate();
            side = MissleSide.FRIENDLY;
        }
        if (e_scr != null)
        {
            plane_template = e_scr.getPlaneTemplate();
            side = MissleSide.ENEMY;
        }
        // The target sits at the middle of the range, along -y rotated by -dir degrees about z;
        // for example, minRange 4 and maxRange 8 give an offset of 6.
        attackIcon.transform.localPosition = Quaternion.Euler(0, 0, -dir) * new Vector2(0, -Mathf.Lerp(plane_template.minRange, plane_template.maxRange, 0.5f));
        if (selfTransform == null)
            selfTransform = transform;
        if (f_scr != null)
        {
            selfTransform.position = f_scr.SelfTransform.position;
            selfTransform.rotation = f_scr.SelfTransform.rotation;
        }
        if (e_scr != null)
        {
            selfTransform.position = e_scr.SelfTransform.position;
            selfTransform.rotation = e_scr.SelfTransform.rotation;
        }
        gameObject.SetActive(true);
        // Runs twice because point2 reads point4 before point4 is assigned in the same call; the
        // second pass uses the attack icon position stored by the first.
        CalculatePath();
        CalculatePath();
        GameStorage.getInstance().AddActiveMirage(this);
    }

    private Vector2 point1;
    private Vector2 point2;
    private Vector2 point3;
    private Vector2 point4;
    private Vector2 pointz;

    private void CalculatePath()
    {
        point1 = transform.position;
        // point2 is an offset from the start along the owner's own axis. It grows with the size of
        // the turn relative to maxTurnAngle and with the distance relative to maxRange, and is
        // then scaled by lowerSmooth.
        point2 = (Quaternion.Euler(0, 0, -transform.eulerAngles.z) *
            new Vector2(0, plane_template.minRange *
            Mathf.Abs(getAngleDst(transform.eulerAngles.z, getAttackIconAngle()) / plane_template.maxTurnAngle) *
            -Vector2.Distance(point1, point4) / plane_template.maxRange))
            * plane_template.lowerSmooth;
        point2 += point1;
        point4 = attackIcon.transform.position;
        pointz = (point4 - point2) / 2;
        // (y, -x) is pointz turned 90 degrees clockwise. point3 therefore bows sideways from the
        // midpoint between point2 and point4, to the side given by the signed turn, scaled by the
        // turn and distance ratios and by upperSmooth.
        point3 = new Vector2(pointz.y, -pointz.x) *
            getAngleDst(transform.eulerAngles.z, getAttackIconAngle()) / plane_template.maxTurnAngle * Vector2.Distance(point1, point4) /
            plane_template.maxRange * plane_template.upperSmooth;
        point3 = point3 + point2 + pointz;
    }

    private Vector2 v2tmp1;
    private Vector2 v2tmp2;
    private float f1tmp;
    private float f2tmp;
    private float f3tmp;
    private float angtmp;


    /// <summary>
    /// Returns the shortest angular difference between two z angles, signed by the cross product of
    /// their direction vectors: negative when to lies counterclockwise of fr. Example: fr 350 and
    /// to 10 differ by 340, which folds to 20; to is 20 degrees counterclockwise, so the result is
    /// -20.
    /// </summary>
    private float getAngleDst(float fr, float to)
    {
        v2tmp1 = Quaternion.Euler(0, 0, fr) * TagsStorage.oneVec;
        v2tmp2 = Quaternion.Euler(0, 0, to) * TagsStorage.oneVec;
        f1tmp = v2tmp1.x * v2tmp2.y - v2tmp1.y * v2tmp2.x;
        f2tmp = fr - to;
        if (Mathf.Abs(f2tmp) > 180)
            f2tmp = 360 - Mathf.Abs(f2tmp);
        if (f1tmp > 0)
            return -Mathf.Abs(f2tmp);
        else
            return Mathf.Abs(f2tmp);
    }

    /// <summary>
    /// Gives the direction to the attack icon as a 0..360 angle from oneVec, measured clockwise.
    /// Vector2.Angle returns 0..180, and a positive cross product, meaning the icon is
    /// counterclockwise, maps angle a to 360 - a.
    /// </summary>
    private float getAttackIconAngle()
    {
        v2tmp1 = TagsStorage.oneVec;
        v2tmp2 = new Vector2(attackIcon.transform.position.x - transform.position.x, attackIcon.transform.position.y - transform.position.y);
        f1tmp = v2tmp1.x * v2tmp2.y - v2tmp1.y * v2tmp2.x;
        f2tmp = Vector2.Angle(v2tmp1, v2tmp2);
        if (f1tmp <= 0)
            return f2tmp;
        else
            return 180 - f2tmp + 180;
    }



    private float t;

    private float x;
    private float y;
    private Vector3 tmpVec;

    public void STEP()
    {
        // t goes from 0 toward 1 over STEP_TIME seconds of fixed steps; for example, STEP_TIME 2
        // with fixedDeltaTime 0.02 takes 100 calls. Nothing here caps t at 1.
        t += Time.fixedDeltaTime / GameStorage.STEP_TIME;
        // The material stays transparent until t reaches 0.1 and reaches full alpha at 0.25; from
        // 0.85 it fades back to transparent at 1.
        if(t<0.25f)
        {
            _mesh_mat.SetColor("_Color", Color.Lerp(mesh_color_opacity, mesh_color, Mathf.InverseLerp(0.1f, 0.25f, Mathf.Clamp(t, 0.1f, 0.25f))));
        }
        else if(t>0.85f)
        {
           _mesh_mat.SetColor("_Color", Color.Lerp(mesh_color, mesh_color_opacity, Mathf.InverseLerp(0.85f, 1f, t)));
        }
        else
        {
            _mesh_mat.SetColor("_Color", mesh_color);
        }
        // A cubic Bezier in Bernstein form: t 0 gives point1 and t 1 gives point4.
        x = Mathf.Pow(1 - t, 3) * point1.x + 3 * Mathf.Pow(1 - t, 2) * t * point2.x + 3 * (1 - t) * Mathf.Pow(t, 2) * point3.x + Mathf.Pow(t, 3) * point4.x;
        y = Mathf.Pow(1 - t, 3) * point1.y + 3 * Mathf.Pow(1 - t, 2) * t * point2.y + 3 * (1 - t) * Mathf.Pow(t, 2) * point3.y + Mathf.Pow(t, 3) * point4.y;
        tmpVec.x = x;
        tmpVec.y = y;
        tmpVec.z = transform.position.z;
        v2tmp1.x = x - transform.position.x;
        v2tmp1.y = y - transform.position.y;
        v2tmp2 = TagsStorage.oneVec;
        // The heading is taken from the old position to the new point, before the position is
        // assigned, and mapped to 0..360 clockwise from oneVec in the same way as
        // getAttackIconAngle.
        f1tmp = v2tmp2.x * v2tmp1.y - v2tmp2.y * v2tmp1.x;
        f2tmp = Vector2.Angle(v2tmp2, v2tmp1);
        if (f1tmp > 0)
            f2tmp = 180 - f2tmp + 180;
        transform.eulerAngles = new Vector3(0, 180, f2tmp);
        transform.position = tmpVec;
    }
}

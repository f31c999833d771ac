/*
 * Moves a transform between two positions over the ease. StartEase picks the endpoints: plain from
 * and to by default. With offset, the start is the current position and to becomes a displacement.
 * A target replaces the end with the target's position, read once at start. Space chooses local or
 * world coordinates, and only the axes flagged x, y and z are written.
 */
using UnityEngine;

public class EaserPosition : EaserObject
{
    [SerializeField]
    private Transform easeObject;
    public EaserEase easeType;
    public Vector3 from;
    public Vector3 to;
    private Vector3 _from;
    private Vector3 _to;
    public Transform target;
    public Space space = Space.Self;
    public bool x = true;
    public bool y = true;
    public bool z = true;
    public bool offset;

    /// <summary>
    /// Unity calls this Awake, not the base one, so it repeats Initialize and then defaults
    /// easeObject to this object's own transform.
    /// </summary>
    void Awake()
    {
        Initialize();

        if (easeObject == null)
            easeObject = transform;
    }

    void SetPosition(Vector3 value)
    {
        Vector3 v;

        // Reads the current position first, so unflagged axes keep their present values.
        if (space == Space.Self)
        {
            v = easeObject.localPosition;
        }
        else
        {
            v = easeObject.position;
        }

        if (x)
            v.x = value.x;
        if (y)
            v.y = value.y;
        if (z)
            v.z = value.z;

        if (space == Space.Self)
        {
            easeObject.localPosition = v;
        }
        else
        {
            easeObject.position = v;
        }
    }

    void Update()
    {
        if (isFinished)
            return;
        if (isPaused)
            return;

        // The value is set before the timer advances, so the exact end value comes from Finish,
        // not from Update.
        if (t < 1f)
        {
            var v = Easer.EaseVector3(easeType, _from, _to, t); // ease
            SetPosition(v);
            UpdateTimer();
        }
    }

    /// <summary>
    /// finish ease
    /// </summary>
    public override void Finish()
    {
        var v = Easer.EaseVector3(easeType, _from, _to, 1f); // ease
        SetPosition(v);
        base.Finish();
    }

    public override void StartEase(float time = 0f)
    {
        // The base call runs first, so OnStartEase handlers run before the start position is
        // applied.
        base.StartEase(time);

        _from = from;
        _to = to;

        if (offset)
        {
            if (space == Space.Self)
            {
                _from = easeObject.localPosition;
            }
            else
            {
                _from = easeObject.position;
            }
            // E.g. current (1,2,0) and to (3,0,0) give an end of (4,2,0).
            _to = _from + to;
        }

        // The target overrides only the end; the start still follows offset.
        if (target != null)
        {
            if (space == Space.Self)
            {
                _to = target.localPosition;
            }
            else
            {
                _to = target.position;
            }
        }

        // set from position
        SetPosition(_from);
    }
}

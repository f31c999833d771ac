/*
 * Eases a transform's local scale from one vector to another. StartEase applies the start at once,
 * and Finish sets the exact end. With offset, the start is the current scale and to is added to
 * it.
 */
using UnityEngine;

public class EaserScale : EaserObject
{
    [SerializeField]
    private Transform easeObject;
    public EaserEase easeType;
    public Vector3 from;
    public Vector3 to;
    private Vector3 _from;
    private Vector3 _to;
    public bool offset;

    void Awake()
    {
        Initialize();

        if (easeObject == null)
            easeObject = transform;
    }

    void Update()
    {
        if (isFinished)
            return;
        if (isPaused)
            return;

        if (t < 1f)
        {
            var v = Easer.EaseVector3(easeType, _from, _to, t); // ease
            easeObject.localScale = v;
            UpdateTimer();
        }
    }

    /// <summary>
    /// finish ease
    /// </summary>
    public override void Finish()
    {
        var v = Easer.EaseVector3(easeType, _from, _to, 1f);  // ease
        easeObject.localScale = v;
        base.Finish();
    }

    public override void StartEase(float time = 0f)
    {
        base.StartEase(time);

        _from = from;
        _to = to;

        if (offset)
        {
            _from = easeObject.localScale;
            // E.g. scale (1,1,1) and to (0.5,0.5,0) give an end of (1.5,1.5,1).
            _to = _from + to;
        }

        easeObject.localScale = _from;
    }
}

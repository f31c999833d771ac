/*
 * Eases a tk2d sprite's colour between two colours. StartEase applies the start colour at once,
 * and Finish sets the exact end colour.
 */
using UnityEngine;

public class EaserTk2dSpriteColor : EaserObject
{
    [SerializeField]
    private tk2dSprite sprite;
    public EaserEase easeType;
    public Color from;
    public Color to;
    private Color _from;
    private Color _to;
    public bool offset;

    void Awake()
    {
        Initialize();
        if(sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }

    void Update()
    {
        if(isFinished)
            return;
        if(isPaused)
            return;

        if (t < 1f)
        {
            var c = Easer.EaseColor(easeType, _from, _to, t);
            sprite.color = c;
            UpdateTimer();
        }
    }

    /// <summary>
    /// finish ease
    /// </summary>
    public override void Finish()
    {
        var c = Easer.EaseColor(easeType, _from, _to, 1f);
        sprite.color = c;
        base.Finish();
    }

    public override void StartEase(float time = 0f)
    {
        base.StartEase(time);

        _from = from;
        _to = to;

        if (offset)
        {
            // Offset only takes the start from the current colour; unlike the other easers, to
            // stays absolute and is not added.
            _from = sprite.color;
        }
        sprite.color = _from;
    }
}

/*
 * Serializable alpha tween data: a float target, a start value behind a property, and TweenAlpha
 * set as its type on construction.
 */
using UnityEngine;

[System.Serializable]
public class TweenAlphaObject : BaseTweenObject
{
    public float tweenValue;
    private float _startValue;

    public TweenAlphaObject()
    {
        tweenType = TweenType.TweenAlpha;
    }

    public float startValue
    {
        get { return _startValue; }
        set { _startValue = value; }
    }
}

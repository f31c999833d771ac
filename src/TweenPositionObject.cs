/*
 * Serializable position tween data: a Vector3 target, a start value behind a property, and
 * TweenPosition set as its type on construction.
 */
using UnityEngine;

[System.Serializable]
public class TweenPositionObject : BaseTweenObject
{
    public Vector3 tweenValue;
    private Vector3 _startValue;

    public TweenPositionObject()
    {
        tweenType = TweenType.TweenPosition;
    }

    public Vector3 startValue
    {
        get { return _startValue; }
        set { _startValue = value; }
    }
}

/*
 * Each frame while enabled, overwrites the selected axes of this object's position with the
 * matching components of `position`, in world or local space. The axes that are not flagged keep
 * their current values.
 */
using UnityEngine;

public class TransformSetter : MonoBehaviour
{
    [SerializeField] private bool _isEnabled = true;
    public Space space;
    public Vector3 position;

    public bool x = true;
    public bool y = true;
    public bool z = true;

    #region Properties

    public bool isEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;
        }
    }

    #endregion

    #region Behaviours

    void Start()
    {

    }

    void Update()
    {
        if (isEnabled == false)
        {
            return;
        }

        // The current position is read first so that unflagged axes survive. Example: position
        // (0,5,0) with only y set and a current position of (3,1,2) gives (3,5,2).
        Vector3 _position = Vector3.zero;

        if (space == Space.World)
        {
            _position = transform.position;
        }
        else
        {
            _position = transform.localPosition;
        }

        if (x)
        {
            _position.x = position.x;
        }
        if (y)
        {
            _position.y = position.y;
        }
        if (z)
        {
            _position.z = position.z;
        }

        if (space == Space.World)
        {
            transform.position = _position;
        }
        else
        {
            transform.localPosition = _position;
        }
    }

    #endregion
}

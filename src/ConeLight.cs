/*
 * Turns a light transform on the z axis so it points the way a tile-map character faces. The
 * isEnabled setter shows or hides the light's GameObject and, when it turns the light on, takes
 * one step toward the target angle. Update repeats that step every frame. When smooth is on, each
 * step covers a fixed fraction of the shortest signed gap to the target, so the turn slows as it
 * nears the target and its speed depends on frame rate.
 */
using UnityEngine;

public class ConeLight : MonoBehaviour 
{
    public Transform conelight;
    public TileMapCharacterController controller;

    /// <summary>
    /// Current z rotation in degrees. It is kept between frames as the starting point for smoothing
    /// and is never wrapped, so it can leave the 0 to 360 range, for example -45.
    /// </summary>
    public float angle = 0f;

    [SerializeField]
    private bool _isEnabled;

    public bool isEnabled
    {
        get { return _isEnabled; }
        set 
        {
            _isEnabled = value;

            if (_isEnabled == false)
            {
                conelight.gameObject.SetActive(false);
            }
            else
            {
                // Initialize
                conelight.gameObject.SetActive(true);
                DoSetAngle();
            }
        }
    }

    public bool autoEnable = true;
    /// <summary>
    /// Fraction of the remaining gap covered each frame when smooth is on: 0.5 halves the gap every
    /// frame, 1 snaps to the target, and 0 never moves.
    /// </summary>
    public float rotation = 0.5f;
    public bool smooth = true;

    private float targetAngles = 0;

    private Vector3 eulerAngles = Vector3.zero;

    void OnEnable()
    {
        // With autoEnable, the light follows this component's enabled state.
        if (autoEnable)
            isEnabled = true;
    }

    void OnDisable()
    {
         if (autoEnable)
             isEnabled = false;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (isEnabled == false)
        {
            conelight.gameObject.SetActive(false);
            return;
        }
        else
        {
            conelight.gameObject.SetActive(true);
            DoSetAngle();
        }
    }

    private void DoSetAngle()
    {
        // Left maps to 0, Down to 90, Right to 180 and Up to 270; any other direction falls back
        // to 0.
        switch (controller.direction)
        {
            case Direction.Up:
                targetAngles = 270;
                break;
            case Direction.Down:
                targetAngles = 90;
                break;
            case Direction.Left:
                targetAngles = 0;
                break;
            case Direction.Right:
                targetAngles = 180;
                break;

            default:
                targetAngles = 0;
                break;
        }


        if (smooth)
        {
            float delta = targetAngles - angle;
            // Floor-based wrap into [0, 360) that also works for negative gaps, e.g. target 0 and
            // angle 270 give -270, which becomes 90.
            delta = delta - Mathf.Floor(delta / 360.0f) * 360.0f;

            // Folding to at most 180 makes the turn go the short way, e.g. target 270 and angle 0
            // give 270, then -90; with rotation 0.5 the angle becomes -45.
            if (delta > 180)
                delta -= 360;

            if (delta < -180)
                delta += 360;

            float d = delta * rotation;
            angle += d;
        }
        else
        {
            angle = targetAngles;
        }

        // The eulerAngles field keeps x and y at 0, so any x or y tilt on the light is replaced
        // every frame.
        eulerAngles.z = angle;
        conelight.eulerAngles = eulerAngles;
    }
}

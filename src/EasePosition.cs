/*
 * Moves this object from its current position to a destination with an EaseVector, in world or
 * local space as `space` selects. StartEase picks the destination and records the current position
 * as the ease's start. The destination is a target transform's position, or the current position
 * plus `to` when `offset` is set, or else whatever ease.to already holds. Update then writes the
 * eased value to the transform each frame until the ease ends, and then raises OnEndEase once.
 */
using UnityEngine;

public class EasePosition : MonoBehaviour
{
    public EaseVector ease;
    public Space space;
    public Transform target;
    public bool offset = false;

    public Vector3 to;

    public bool autoStart = false;
    public bool enableRestart;

    private bool isStarted = false;
    public event System.Action OnEndEase;

    public bool isEnded { get { return ease.isEnded; } }

    private void OnEnable()
    {
        // OnEnable runs before Start, so with both enableRestart and autoStart set, StartEase runs
        // twice on the first enable.
        if(enableRestart == false)
        {
            return;
        }

        // Snapping to ease.from first matters because StartEase reads the current position as the
        // new start; without it a restart would begin wherever the object last stopped.
        if(space == Space.World)
        {
            transform.position = ease.from;
        }
        else
        {
            transform.localPosition = ease.from;
        }

        StartEase();
    }

    private void Awake()
    {
    }

    void Start()
    {
        if(autoStart)
        {
            StartEase();
        }
    }

    public void StartEase()
    {
        isStarted = true;

        if (target != null)
        {
            if (space == Space.World)
            {
                ease.to = target.position;
            }
            else
            {
                ease.to = target.localPosition;
            }
        }
        else if (offset)
        {
            if (space == Space.World)
            {
                // Example: a position of (1,0,0) with a `to` of (0,2,0) gives an ease.to of
                // (1,2,0).
                ease.to = transform.position + to;
            }
            else
            {
                ease.to = transform.localPosition + to;
            }
        }

        if ( space == Space.World)
        {
            ease.from = transform.position;
        }
        else
        {
            ease.from = transform.localPosition;
        }

        ease.Start();
    }

    void Update()
    {
        // Until StartEase runs, the transform is left free for other code to move.
        if (isStarted == false)
        {
            return;
        }

        ease.Update();

        if (space == Space.World)
        {
            transform.position = ease.value;
        }
        else
        {
            transform.localPosition = ease.value;
        }

        // On its last update the ease sets value to `to`, so the transform has landed exactly on
        // the destination before the event fires.
        if (ease.isEnded)
        {
            isStarted = false;
            if (OnEndEase != null)
			{
                OnEndEase();
            }
        }
    }
}

/*
 * Drives one event object's movement each frame through an EventCommandMove that Awake creates and
 * wires to the sibling EventObject. Start fills the random and toward-player routes with one
 * command each, then leaves movement paused until Play is called. Update picks a route from the
 * current page's move_type and restarts it whenever it ends, so every route loops.
 */
using UnityEngine;

public class TileMapCharacterMove : MonoBehaviour
{
    public EventCommandMove move;
    public bool isPlaying;

    public MoveRoute route;
    public MoveRoute random;
    public MoveRoute moveTowardPlayer;

    public EventObject eventObject;

    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    /// <summary>
    /// Stores the route and hands it to the mover; Update keeps playing it only when there is no
    /// current page or move_type is not 0, 1 or 2.
    /// </summary>
    public void SetMoveRoute(MoveRoute route)
    {
        this.route = route;
        move.SetMoveRoute(route, 0);
    }

    void Awake()
    {
        eventObject = GetComponent<EventObject>();
        move = new EventCommandMove();
        move.eventObject = eventObject;
    }

	// Use this for initialization
	void Start ()
    {
        MoveCommand moveRanfom = new MoveCommand();
        moveRanfom.code = MoveCommand.Code.MoveAtRandom;
        random.list.Add(moveRanfom);

        MoveCommand moveTowardPlayer = new MoveCommand();
        moveTowardPlayer.code = MoveCommand.Code.MoveTowardPlayer;
        this.moveTowardPlayer.list.Add(moveTowardPlayer);
        // The mover is started here but isPlaying is cleared, so nothing moves until Play; both
        // routes must already exist, since Start only appends to their lists.
        move.Start();
        isPlaying = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (isPlaying == false)
        {
            return;
        }

        if (eventObject.currentPageData != null)
        {
            switch (eventObject.currentPageData.move_type)
            {
                // A move_type of 0 keeps the object still, because returning skips the mover's
                // Update.
                case 0:
                    return;
                case 1: // ランダム
                    // The route is restarted only on the frame it changes, so a route in progress
                    // is not reset every frame.
                    if (move.route != random)
                    {
                        move.route = random;
                        move.Start();
                    }
                    move.Update();
                    if (move.isEnded)
                    {
                        move.Start();
                    }
                    return;
                case 2: // 近づく
                    if (move.route != moveTowardPlayer)
                    {
                        move.route = moveTowardPlayer;
                        move.Start();
                    }
                    move.Update();
                    if (move.isEnded)
                    {
                        move.Start();
                    }
                    return;
            }
        }
        move.Update();
        if (move.isEnded)
        {
            move.Start();
        }
    }
}

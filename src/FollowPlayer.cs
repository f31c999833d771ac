/*
 * Moves this object each frame, after the Update calls, to follow a target transform. It copies
 * only the chosen axes, adds an offset and then bounds the result through a LimitedVector. The
 * target defaults to the battle's player and is switched to the nearest enemy when closestEnemy is
 * set.
 */
using UnityEngine;


public class FollowPlayer : MonoBehaviour
{

    public CharacterBehavior player;


    public Transform target;

    public bool closestEnemy;

    public Vector3 offset;

    public LimitedVector limit;


    public bool x = true;
    public bool y = true;
    public bool z = true;

    public bool isEnabled = true;


    void Start()
    {

    }

    void Update()
    {

    }

    void LateUpdate()
    {
        // Running in LateUpdate lets the target finish its own movement for the frame before this
        // object follows it.
        DoSetPosition();
    }


    void SetPosition( Vector3 position )
    {

        // Axes that are switched off keep this object's current coordinate, and the offset is
        // added only on enabled axes: with only x on, target x 5 and offset x 2, x becomes 7 while
        // y and z stay put.
        Vector3 pos = transform.position;

        if( x ) {
            pos.x = position.x;
            pos.x += offset.x;
        }
        if( y ) {
            pos.y = position.y;
            pos.y += offset.y;
        }
        if( z ) {
            pos.z = position.z;
            pos.z += offset.z;
        }

        pos = limit.Limit( pos );


        transform.position = pos;
    }

    void DoSetPosition()
    {
        if( !isEnabled )
            return;

        player = Singleton<BattleManager>.instance.player;


        if( target == null ) {
            target = player.transform;
        }

        if( closestEnemy ) {
            CharacterBehavior characterBehavior = BattleManager.SearchClosestEnemy();
            // If no enemy is found, the previous target is kept, which may be an earlier enemy
            // rather than the player.
            if( characterBehavior != null )
                target = characterBehavior.transform;
        }



        SetPosition( target.position );
    }
}

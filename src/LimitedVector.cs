/*
 * Clamps or loops the chosen components of a vector into a per-axis min/max range; FollowPlayer
 * uses it to bound its followed position.
 */
using System;
using UnityEngine;



[Serializable]
public class LimitedVector
{


    public Vector3 min;
    public Vector3 max;

    public bool x;
    public bool y;
    public bool z;

    public bool loopX = false;
    public bool loopY = false;
    public bool loopZ = false;


    /// <summary>
    /// Vector3 is a struct, so the argument is a copy and the caller's value is untouched. Axes
    /// whose flag is off come back unchanged, and a loop flag only has an effect when its axis flag
    /// is on.
    /// </summary>
    public Vector3 Limit( Vector3 vector )
    {
        if( x ) {
            if( loopX ) {
                vector.x = CustomUtility.LimitLoop( vector.x, min.x, max.x );
            } else {
                vector.x = CustomUtility.Limit( vector.x, min.x, max.x );
            }
        }

        if( y ) {
            if( loopY ) {
                vector.y = CustomUtility.LimitLoop( vector.y, min.y, max.y );
            } else {
                vector.y = CustomUtility.Limit( vector.y, min.y, max.y );
            }
        }

        if( z ) {
            if( loopZ ) {
                vector.z = CustomUtility.LimitLoop( vector.z, min.z, max.z );
            } else {
                vector.z = CustomUtility.Limit( vector.z, min.z, max.z );
            }
        }


        return vector;
    }
}

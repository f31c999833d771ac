/*
 * Produces a random vector whose enabled components are drawn from per-axis min/max ranges.
 */
using System;
using UnityEngine;



[Serializable]
public class RandomVector
{


    public Vector3 min;
    public Vector3 max;

    public bool x;
    public bool y;
    public bool z;

    public void Set( RandomVector other ) {
        min = other.min;
        max = other.max;
        x = other.x;
        y = other.y;
        z = other.z;
    }

    /// <summary>
    /// Each read draws fresh values. Disabled axes yield 0 rather than min, so with only x enabled
    /// and a range of 1 to 3 the result is (x, 0, 0).
    /// </summary>
    public Vector3 random {
        get {
            float vx = 0.0f;
            float vy = 0.0f;
            float vz = 0.0f;

            if( x ) {
                vx = UnityEngine.Random.Range( min.x, max.x );
            }
            if( y ) {
                vy = UnityEngine.Random.Range( min.y, max.y );
            }
            if( z ) {
                vz = UnityEngine.Random.Range( min.z, max.z );
            }

            return new Vector3( vx, vy, vz );
        }
    }
}

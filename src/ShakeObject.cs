/*
 * Jitters a transform's local position by random offsets around a captured rest position, either
 * for a set time or until stopped. The Shake overloads set the duration and power range and then
 * start the shake. Update applies a new offset each frame, or only once every shakeWait seconds,
 * and Stop restores the rest position.
 */
using UnityEngine;


public class ShakeObject : MonoBehaviour
{


    public Transform target;

    public float time;

    public float timer { get; protected set; }

    public float shakeWait;

    public float shakeWaitTimer { get; protected set; }

    /// <summary>
    /// Set only in Start from shakeWait, so changing shakeWait later does not turn waiting on or
    /// off.
    /// </summary>
    public bool useShakeWait { get; protected set; }


    public bool useTimer = true;

    public bool isShake { get; protected set; }


    public Vector3 minPower;
    public Vector3 maxPower;
    Vector3 startPosition;

    void Start()
    {

        if( null == target ) {
            target = transform;
        }

        isShake = false;

        startPosition = target.localPosition;

        if( shakeWait > 0 ) {
            useShakeWait = true;
        } else {
            useShakeWait = false;
        }
    }

    void Update()
    {

        // While the game is paused, the shake keeps its last offset and no timer advances.
        if( Time.timeScale == 0 )
            return;


        if( isShake ) {


            if( useShakeWait ) {
                // When the wait counter has run out, it is refilled and this frame shakes;
                // otherwise the frame is skipped. The shake timer still runs down on skipped
                // frames, but its expiry is only checked on frames that shake.
                if( shakeWaitTimer <= 0 ) {
                    shakeWaitTimer = shakeWait;
                } else {
                    shakeWaitTimer -= Time.deltaTime * 1;
                    timer -= Time.deltaTime * 1;
                    return;
                }
            }




            float x = Random.Range( minPower.x, maxPower.x );
            float y = Random.Range( minPower.y, maxPower.y );
            float z = Random.Range( minPower.z, maxPower.z );
            Vector3 power = new Vector3( x, y, z );


            target.localPosition = startPosition + power;


            if( useTimer ) {

                timer -= Time.deltaTime * 1;

                if( timer <= 0 ) {
                    Stop();
                }

            }


        }


    }


    //秒、パワー最小最大

    public void Shake( float time )
    {
        this.time = time;
        Shake();
    }

    public void Shake( float time, Vector3 power )
    {
        this.time = time;

        // Builds a symmetric range, so power (0.2, 0, 0) shakes x between -0.2 and 0.2.
        minPower = new Vector3( -power.x, -power.y, -power.z );
        maxPower = new Vector3( power.x, power.y, power.z );

        Shake();
    }
    public void Shake( float time, Vector3 minPower, Vector3 maxPower )
    {
        this.time = time;

        this.minPower = minPower;
        this.maxPower = maxPower;

        Shake();
    }

    public void Shake( Vector3 minPower, Vector3 maxPower )
    {
        this.minPower = minPower;
        this.maxPower = maxPower;

        Shake();
    }


    public void Shake()
    {

        // Stopping first puts the target back at its rest position, so the position captured below
        // does not include the current offset.
        if( isShake ) {
            Stop();
        }

        isShake = true;

        timer = time;

        shakeWaitTimer = shakeWait;

        startPosition = target.localPosition;
    }

    public void Stop()
    {
        isShake = false;

        timer = 0;

        shakeWaitTimer = 0;

        target.localPosition = startPosition;
    }


}

/*
 * Spins the target each frame by adding vector times speed degrees per second to its Euler angles.
 */
using UnityEngine;



public class Rotation : MonoBehaviour
{

    public Transform target;

    public Vector3 vector;
    public float speed;


    void Start()
    {

    }

    void Update()
    {

        Vector3 euler = target.eulerAngles;


        target.eulerAngles = euler + vector * speed * Time.deltaTime;


    }
}

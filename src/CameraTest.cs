/*
 * Each frame, moves nine marker transforms onto the world positions of the main game camera's
 * corners, edge midpoints and center, read from the static GameCamera.main, so those points can be
 * seen in the scene.
 */
using UnityEngine;
using Rewired;

public class CameraTest : MonoBehaviour
{    
    public Transform ul;
    public Transform uc;
    public Transform ur;
    public Transform ll;
    public Transform lc;
    public Transform lr;
    public Transform ml;
    public Transform mc;
    public Transform mr;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {	
        // Every marker must be assigned in the inspector, and GameCamera.main must already be set
        // by GameCamera's Awake; otherwise these reads throw.
        ul.transform.position = GameCamera.main.upperLeft;
        ur.transform.position = GameCamera.main.upperRight;
        uc.transform.position = GameCamera.main.upperCenter;

        ll.transform.position = GameCamera.main.lowerLeft;
        lr.transform.position = GameCamera.main.lowerRight;
        lc.transform.position = GameCamera.main.lowerCenter;

        ml.transform.position = GameCamera.main.middleLeft;
        mr.transform.position = GameCamera.main.middleRight;
        mc.transform.position = GameCamera.main.middleCenter;
    }
}

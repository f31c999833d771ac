/*
 * Moves the object along vector, scaled by speed and frame time, until the timer finishes, then
 * despawns it; StartLift restarts the timer and clears isFinished so movement resumes.
 */
using UnityEngine;

public class Lift : MonoBehaviour {

    public Timer time;

    public float speed = 1f;

    public Vector3 vector;

    [SerializeField]
    SpawnObject spawnObject;

    public bool isFinished;

    public bool pingpong;


    // Use this for initialization
    public void StartLift()
    {
        this.time.StartTimer();
        this.isFinished = false;
    }

    void Finish()
    {
        // Guard keeps Despawn to one call per run.
        if (this.isFinished)
            return;

        this.isFinished = true;
        spawnObject.Despawn();
    }

    void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (this.isFinished)
            return;

        this.time.UpdateTimer();

        if (this.time.isFinished)
            this.Finish();

        // Still moves on the finishing frame.
        var position = this.transform.position;
        position += this.vector * this.speed * Time.deltaTime;
        this.transform.position = position;
	}
}

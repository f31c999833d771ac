/*
 * Counts steps toward a target count that is kept at one or more, and reports completion and
 * progress.
 */
using UnityEngine;

[System.Serializable]
public class Counter {
    public int count { get { return _count; } set { _count = value; if(_count <= 0) _count = 1; else if (counter > count) counter = count; } }
    public int counter { get { return _counter; } set { _counter = value; if(_counter < 0) _counter = 0; } }
    [SerializeField] int _counter;
    [SerializeField] int _count = 1;

    public bool isFinished { get { return counter >= count; } }

    /// <summary>
    /// With counter 3 and count 4, t is 0.75; at or past count it is 1.
    /// </summary>
    public float t { get { if (isFinished) return 1f; else return (float)counter / count; } }

    public void Add(int value = 1) {
        counter += value;
    }

    public void Reset() {
        counter = 0;
    }
}

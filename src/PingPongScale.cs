/*
 * Pulses the object's uniform scale between 0.4 and 0.7 at 0.2 units per second, so one sweep
 * takes about 1.5 seconds. AddVariant sets the starting scale. The limits and rate are static, so
 * all instances share them.
 */
using UnityEngine;

public class PingPongScale : MonoBehaviour 
{
    private Transform tf;
    private static float min = 0.4f;
    private static float max = 0.7f;
    private static float sizeovertime = 0.2f;
    private float startWith;

    private int dir;
    void Start()
    {
        tf = transform;
        dir = 1;
    }

    public void AddVariant(float variant, int dir)
    {
        startWith = variant;
    }

	// Update is called once per frame
	void Update () 
    {
        // The direction flips only after the scale has crossed a limit, so the scale can pass 0.4
        // or 0.7 by up to one frame's step before turning.
        startWith += dir * sizeovertime * Time.deltaTime;
        if (startWith > max)
        {
            dir = -1;
        }
        else if (startWith < min)
        {
            dir = 1;
        }
        tf.localScale = Vector3.one * startWith;
	}
}

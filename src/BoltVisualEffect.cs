/*
 * Runs a timed effect that pushes two child transforms apart horizontally from the effect's
 * center, then hides the object.
 */
using System.Collections;
using UnityEngine;

public class BoltVisualEffect : VisualEffect 
{
    [SerializeField] private Transform left;
    [SerializeField] private Transform right;
    [SerializeField] private float speed;

    public void SetTimeOut(float timeOut) 
    {
        gameObject.SetActive(true);
        StartCoroutine(Effect(timeOut));
    }

    private IEnumerator Effect(float timeOut)
    {
        Vector3 v3Left = Vector3.left * (speed);
        Vector3 v3Right = Vector3.right * (speed);
        // Both halves restart at the local origin on every call, so a reused effect always begins
        // closed.
        left.localPosition = right.localPosition = Vector3.zero;

        while (timeOut > 0)
        {
            // Each frame moves each side outward by speed times deltaTime. For example, speed 4
            // over a 0.5 timeOut leaves each about 2 units from center.
            left.localPosition += v3Left * Time.deltaTime;
            right.localPosition += v3Right * Time.deltaTime;

            timeOut -= Time.deltaTime;
            yield return Utils.Yielder.waitForEndOfFrame;
        }

        // Hides the object once the countdown passes zero.
        gameObject.SetActive(false);
    }
}

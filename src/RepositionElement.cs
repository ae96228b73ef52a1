/*
 * Slides an element into place: Init stores its current local position as the destination.
 * PlaceAtStart snaps it to startPosition, and Reposition animates from startPosition to the
 * destination over a given number of seconds.
 */
using UnityEngine;
using System.Collections;
using static Utils;

public class RepositionElement : MonoBehaviour
{
    [SerializeField]
    private Vector3 originalPosition;

    [SerializeField]
    private Vector3 startPosition;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        originalPosition = transform.localPosition;
    }

    public void Reposition(float time)
    {
        StartCoroutine(RepositionCour(time));
    }

    /// <summary>
    /// Places at start.
    /// </summary>
    public void PlaceAtStart()
    {
        transform.localPosition = startPosition;
    }

    private IEnumerator RepositionCour(float time)
    {
        Transform tf = transform;
        float t = 0;
        // For example, a time of 0.5 advances t by 2 per second. A time of zero or less gives
        // infinity, so t passes 1 on the first frame and the element lands at once.
        float timeIncrease = time > 0 ? 1 / time : float.PositiveInfinity;

        while (t < 1f)
        {
            t += Time.deltaTime * timeIncrease;
            tf.localPosition = Vector3.Lerp(startPosition, originalPosition, t);

            yield return Yielder.waitForEndOfFrame;
        }
        // Vector3.Lerp clamps t, but this final assignment still sets the destination exactly
        // after the loop.
        tf.localPosition = originalPosition;
    }
}

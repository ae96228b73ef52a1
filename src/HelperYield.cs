/*
 * Caches Unity yield instructions so coroutines can reuse one end-of-frame object, one
 * fixed-update object and one WaitForSeconds per duration, instead of allocating new ones on each
 * yield.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelperYield
{
    WaitForEndOfFrame waitforendofframe = new WaitForEndOfFrame();
    WaitForFixedUpdate waitforfixedupdate = new WaitForFixedUpdate();
    Dictionary<float, WaitForSeconds> yieldDict;

    public HelperYield()
    {
        waitforendofframe = new WaitForEndOfFrame();
        waitforfixedupdate = new WaitForFixedUpdate();
        yieldDict = new Dictionary<float, WaitForSeconds>();
    }

    public WaitForEndOfFrame waitForEndOfFrame
    {
        get
        {
            return waitforendofframe;
        }
    }

    public WaitForFixedUpdate waitForFixedUpdate
    {
        get
        {
            return waitforfixedupdate;
        }
    }

    public WaitForSeconds GetTimeYielder(float second)
    {
        // Keys are exact float values, so 0.5f and 0.50001f each get their own cached
        // WaitForSeconds.
        if (!yieldDict.ContainsKey(second))
        {
            yieldDict.Add(second, new WaitForSeconds(second));
        }
        return yieldDict[second];
    }
}

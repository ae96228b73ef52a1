/*
 * Opens the log panel when two pointer presses land within doubleClickTime seconds, e.g. presses
 * at 2.0 and 2.2 with a 0.3 limit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HelperLogPicker : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    float doubleClickTime;

    float lastTime;

    HelperLog log;

    void Start()
    {
        log = HelperSystem.Log;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Time.time - lastTime < doubleClickTime)
        {
            //double click
            log.ShowLog(true);
        }
        lastTime = Time.time;
    }
}

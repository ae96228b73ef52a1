/*
 * In-game log viewer. When activeLog is set, Init subscribes to Unity's threaded log callback, and
 * each Log, Warning or Error message is appended to a shared StringBuilder as a timestamped line
 * wrapped in a rich-text color tag. ShowLog toggles the panel and copies the collected text into
 * logText only when it is shown. With activeLog off, the picker is hidden and every method returns
 * before touching the builder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class HelperLog : MonoBehaviour {

    StringBuilder builder;

    [SerializeField]
    Text logText;

    [SerializeField]
    GameObject logPanel;

    [SerializeField]
    GameObject logPicker;

    [SerializeField]
    bool activeLog;

    public void Init()
    {
        if (!activeLog)
        {
            logPicker.SetActive(false);
            return;
        }
        logPicker.SetActive(true);

        builder = new StringBuilder();
        // The threaded callback can fire from any thread, which is why every append and the final
        // read lock the builder.
        Application.logMessageReceivedThreaded += Application_logMessageReceivedThreaded;

        if (!activeLog)
            transform.GetChild(0).gameObject.SetActive(false);
    }

    void Application_logMessageReceivedThreaded(string condition, string stackTrace, LogType type)
    {
        if (!activeLog)
            return;
        // Only Log, Error and Warning are handled; other types such as Exception or Assert are
        // dropped.
        switch (type)
        {
            case (LogType.Log):
                {
                    LogNormal(condition);
                    break;
                }

            case (LogType.Error):
                {
                    LogError(condition, stackTrace);
                    break;

                }
            case (LogType.Warning):
                {
                    LogWarning(condition);
                    break;
                }
        }
    }

    public void LogNormal(string log)
    {
        // This early return also keeps lock from receiving the null builder that is left when Init
        // skips creating it.
        if (!activeLog)
            return;
        lock (builder)
            builder.Append("<color=white>[")
            .Append(System.DateTime.Now.ToString())
            .Append("]")
            .Append(log)
            .Append("</color>")
            .AppendLine();
    }

    public void LogWarning(string log)
    {
        if (!activeLog)
            return;
        lock (builder)
            builder.Append("<color=yellow>[")
            .Append(System.DateTime.Now.ToString())
            .Append("]")
            .Append(log)
            .Append("</color>")
            .AppendLine();
    }

    public void LogError(string log, string extras="")
    {
        if (!activeLog)
            return;
        lock (builder)
            builder.Append("<color=red>[")
            .Append(System.DateTime.Now.ToString())
            .Append("]")
            .Append(log)
            .Append(" - e : ")
            .Append(extras)
            .Append("</color>")
            .AppendLine();
    }

    public void ShowLog(bool show)
    {
        if (!activeLog)
            return;
        logPanel.SetActive(show);

        if (show)
        {
            lock (builder)
                logText.text = builder.ToString();
        }
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Runs WWW requests in coroutines on a hidden helper object and hands each finished request to its
/// callback.
/// </summary>
public static class WWWRequest
{
    /// <summary>
    /// An empty MonoBehaviour that exists only to run coroutines, because this class is not itself
    /// a component.
    /// </summary>
    private class RequestHelper : MonoBehaviour {

    }

    private static RequestHelper helper;

    public static void GET(string url, callback<WWW> done)
    {
        if (helper == null)
        {
            GameObject obj = new GameObject("__WWWRequest__");
            helper = obj.AddComponent<RequestHelper>();
        }
        helper.StartCoroutine(Request(url, done));
    }

    private static IEnumerator Request(string url, callback<WWW> done)
    {
        using (WWW w = new WWW(url))
        {
            yield return w;
            done(w);
        }
    }
}

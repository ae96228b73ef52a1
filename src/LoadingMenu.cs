/*
 * Drives the loading screen: Start begins the system generator's asynchronous start-up, then polls
 * its progress once per frame. Once progress reaches 1, it loads the main scene by its build
 * index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using static Utils;
public class LoadingMenu : MonoBehaviour
{
    public SystemGenerator systemGenerator;
    public float defaultLoadingTime;
    public int mainSceneIndex;

    private void Start()
    {
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        //start loading systems
        systemGenerator.StartSystemAsync();

        // Polling waits for the end of each frame between reads. If progress never reaches 1f, the
        // scene switch is never reached.
        float progress = systemGenerator.GetLoadingProgress();
        while (progress < 1f)
        {
            yield return Yielder.waitForEndOfFrame;
            progress = systemGenerator.GetLoadingProgress();
        }

        SceneManager.LoadScene(mainSceneIndex);
    }
}

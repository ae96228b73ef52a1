// Stand-in for UnityEngine.SceneManagement's SceneManager (Unity engine, not available here): scenes are builders registered by index.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Outside a frame: at once. During a frame: at the end of that frame.
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex);
    }
}

// Stand-in for UnityEngine's Screen (Unity engine, not available here): a fixed-size screen, 720 x 1280 unless set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }
}

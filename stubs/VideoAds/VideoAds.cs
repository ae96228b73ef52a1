// Stand-in for the Vungle, AdColony and Unity Ads SDKs (video-ad services, not available here): each shows a video ad
// by printing one line; nothing is played and no reward is given.
using System;

namespace VideoAds
{
    public static class Vungle
    {
        public static void ShowVideo() => Console.WriteLine("Vungle: ShowVideo");
    }

    public static class AdColony
    {
        public static void ShowVideo() => Console.WriteLine("AdColony: ShowVideo");
    }

    public static class UnityAds
    {
        public static void ShowVideo() => Console.WriteLine("UnityAds: ShowVideo");
    }
}

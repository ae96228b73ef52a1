// Stand-in for the Facebook SDK (an outside sign-in and invite service, not available here): a login answered through
// two events, and an invite of friends; each call prints one line. The login answers completed unless a test says otherwise.
using System;

namespace Facebook
{
    public static class Account
    {
        public static event Action OnLoginCompleted, OnLoginFailed;
        static volatile bool loginFails;

        public static void Login()
        {
            bool fails = loginFails;
            Console.WriteLine($"Facebook: Login: {(fails ? "failed" : "completed")}");
            (fails ? OnLoginFailed : OnLoginCompleted)?.Invoke();
        }

        public static void InviteFriends() => Console.WriteLine("Facebook: InviteFriends");

        // Only tests call this; nothing in the game or the start may.
        public static void SetLoginFailsForTests(bool fails) => loginFails = fails;

        // A fresh engine (EngineLoop.Reset) is a fresh start: no handlers are left from the last one.
        internal static void Reset() => OnLoginCompleted = OnLoginFailed = null;
    }
}

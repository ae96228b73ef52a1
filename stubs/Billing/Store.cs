// Stand-in for the app-store billing service (in-app purchases, not available here): answers every purchase unpaid unless a test says otherwise.
using System;

namespace Billing
{
    public static class Store
    {
        static volatile bool answerPaid;

        public static void Init() => Console.WriteLine("Store: Init");

        public static bool Buy(string productId)
        {
            bool paid = answerPaid;
            Console.WriteLine($"Store: Buy {productId}: {(paid ? "paid" : "unpaid")}");
            return paid;
        }

        // Only tests call this; nothing in the game or the start may.
        public static void SetAnswerPaidForTests(bool paid) => answerPaid = paid;
    }
}

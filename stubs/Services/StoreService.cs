// Stand-in for the app store's billing service: every purchase is answered at once, unpaid unless a
// test asked for paid answers.
using System;
using UnityEngine;

namespace AppStore
{
    public static class StoreService
    {
        private static bool s_Paid;

        static StoreService()
        {
            EngineLoop.onReset += () => s_Paid = false;
        }

        /// <summary>
        /// Calls onResult(productId, paid) before returning.
        /// </summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            onResult(productId, s_Paid);
        }

        /// <summary>
        /// For tests only: makes later purchases answer paid (or unpaid again). EngineLoop.Reset
        /// sets it back to unpaid.
        /// </summary>
        public static void SetAnswerForTest(bool paid)
        {
            s_Paid = paid;
        }
    }
}

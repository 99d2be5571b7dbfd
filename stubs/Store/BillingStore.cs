// Stand-in for the app store's billing service: no store is reached and every purchase is answered
// unpaid. Only a test's own call may make it answer paid.
using System;

namespace Store
{
    public static class BillingStore
    {
        static bool answerPaid;

        /// <summary>For tests only: the answer the store gives from now on.</summary>
        public static void AnswerPaidForTests(bool paid) => answerPaid = paid;

        public static bool Purchase(string productId)
        {
            Console.WriteLine("Store purchase " + productId + (answerPaid ? ": paid" : ": unpaid"));
            return answerPaid;
        }
    }
}

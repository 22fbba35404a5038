// Stand-in for the app store's billing service (not the game's code) behind IAPBilling and the
// ads' in-app purchases. A plain stand-in, no network and no store: every purchase is answered
// unpaid, unless a test has itself asked for a paid answer with AnswerNextPurchasePaid.
namespace Billing
{
    public static class Store
    {
        private static int paidAnswers;

        /// <summary>
        /// True only when paid: each AnswerNextPurchasePaid call pays for exactly one purchase.
        /// </summary>
        public static bool Purchase(string sku)
        {
            if (paidAnswers > 0)
            {
                paidAnswers--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// For tests only: the next single purchase is answered paid.
        /// </summary>
        public static void AnswerNextPurchasePaid()
        {
            paidAnswers++;
        }
    }
}

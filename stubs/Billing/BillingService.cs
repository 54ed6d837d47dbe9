// Stand-in for the app store's billing service, a device service that takes the player's payments.
// It takes no payment: every purchase answers unpaid. Only a test's own call (AnswerPaid) may have
// it answer paid. Not the real billing service.
namespace Billing
{
    public static class BillingService
    {
        static bool s_answerPaid;

        /// <summary>For tests only: whether the purchases that follow answer paid.</summary>
        public static void AnswerPaid(bool paid)
        {
            s_answerPaid = paid;
        }

        /// <summary>Asks the player to pay for the product; the callback gets whether it was paid.</summary>
        public static void Purchase(string productId, int quantity, EB.Action<bool> paid)
        {
            paid(s_answerPaid);
        }
    }
}

// Stand-in for the in-app billing service of the phone's store, which the game's
// GoogleInAppManager asks to sell a product (on a device: the store's purchase sheet). Nobody pays
// here: every purchase is answered unpaid (the buyer cancelled), unless a test's own call has set
// the answer of the next purchase with AnswerNextPurchasePaid.
using System;

namespace Services
{
    // The store's answer to one purchase: paid or not, and for a paid one its receipt.
    public class BillingPurchase
    {
        public bool paid;
        public string sku;
        public string orderId;
        public string purchaseData;
        public string signature;
    }

    public static class Billing
    {
        private static BillingPurchase nextPaid;

        // Test control: the next purchase is answered paid with this receipt (once).
        public static void AnswerNextPurchasePaid(string orderId, string purchaseData, string signature)
        {
            nextPaid = new BillingPurchase();
            nextPaid.paid = true;
            nextPaid.orderId = orderId;
            nextPaid.purchaseData = purchaseData;
            nextPaid.signature = signature;
        }

        // Test control: drops an answer set and not yet used.
        public static void ClearAnswers()
        {
            nextPaid = null;
        }

        // Asks the store to sell the product sku; onAnswer gets the store's answer.
        public static void Purchase(string sku, Action<BillingPurchase> onAnswer)
        {
            BillingPurchase answer = nextPaid ?? new BillingPurchase();
            nextPaid = null;
            answer.sku = sku;
            if (onAnswer != null)
            {
                onAnswer(answer);
            }
        }
    }
}

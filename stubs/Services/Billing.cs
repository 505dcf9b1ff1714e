// Stand-in for the in-app billing service of the phone's store, which the game's
// GoogleInAppManager asks to sell a product (on a device: the store's purchase sheet). Nobody pays
// here: every purchase is answered unpaid (the buyer cancelled).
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
        // Asks the store to sell the product sku; onAnswer gets the store's answer.
        public static void Purchase(string sku, Action<BillingPurchase> onAnswer)
        {
            BillingPurchase answer = new BillingPurchase();
            answer.sku = sku;
            if (onAnswer != null)
            {
                onAnswer(answer);
            }
        }
    }
}

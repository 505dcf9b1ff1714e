/*
 * Groups the five text values that describe one purchase and its signature.
 */
namespace Model
{
    public struct purchase_info
    {
        public string result;
        public string orderId;
        public string sku;
        public string purchaseData;
        public string signature;
    }
}

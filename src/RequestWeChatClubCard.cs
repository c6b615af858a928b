/*
 * Describes one club-card operation: card, customer, shop, time and amounts as strings. A payment
 * split over several methods is listed in the payMentMethod array, one PaymentMethodList
 * name-and-amount pair per method.
 */
namespace Obneza.Meal
{
    public class RequestWeChatClubCard
    {
        public string operateType { get; set; }
        public string clubCardNo { get; set; }
        public string customerName { get; set; }
        public string clubCardStatus { get; set; }
        public string mobileNo { get; set; }
        public string shopName { get; set; }
        public string operateTime { get; set; }
        public string totalAmount { get; set; }
        public string giftAmount { get; set; }
        public string balance { get; set; }
        /// <summary>
        /// Unlike the other members, this is a field rather than a property.
        /// </summary>
        public PaymentMethodList[] payMentMethod;
        public string collarName { get; set; }
        public string price { get; set; }
    }

    public class PaymentMethodList
    {
        public string payMentName { get; set; }
        public string payAmount { get; set; }
    }
}

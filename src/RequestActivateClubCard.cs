/*
 * Carries a club-card activation request with the card to abolish, the amount to transfer and the
 * card to retain; every value, amounts included, is a string.
 */
namespace Obneza.Meal
{
    public class RequestActivateClubCard
    {
        public string activateCardNo { get; set; }
        public string activateAmount { get; set; }
        public string activateCustomer { get; set; }
        public string activateMobile { get; set; }
        public string abolishCardNo { get; set; }
        public string transferAmount { get; set; }
        public string activateBalance { get; set; }
        public string retainCardNo { get; set; }
    }
}

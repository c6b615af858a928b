/*
 * Holds a prepaid club-card consumption request: payer, card, amount, balance and remark, all kept
 * as strings.
 */
namespace Obneza.Meal
{
    public class RequestPrepaidConsumeClubCard
    {
        public string name { get; set; }
        public string mobile { get; set; }
        public string paycardNo { get; set; }
        public string payamount { get; set; }
        public string totalBalance { get; set; }
        public string remark { get; set; }
    }
}

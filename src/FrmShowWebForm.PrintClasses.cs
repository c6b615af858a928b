using System.Collections.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// The mobile-payment summary that the web page hands over for printing (JSON): the totals
    /// by payment kind and the income by payment kind, each a title, an amount and a count.
    /// </summary>
    public partial class FrmShowWebForm
    {
        public class RequestPrintMobileSummary
        {
            public List<TotalPayList> TotalPayList { get; set; }
            public List<IncomePayList> IncomePayList { get; set; }
        }

        public class TotalPayList
        {
            public string title { get; set; }
            public decimal amount { get; set; }
            public int qty { get; set; }
        }

        public class IncomePayList
        {
            public string title { get; set; }
            public decimal amount { get; set; }
            public int qty { get; set; }
        }
    }
}

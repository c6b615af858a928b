/*
 * Adds a name lookup to the payment methods table.
 */
namespace Obneza.HsHotelDAL
{
    public partial class HotelBaseInfoDataSet
    {
        public partial class PaymentMethodsDataTable
        {
            /// <summary>
            /// The payment method of that name, or null.
            /// </summary>
            public PaymentMethodsRow FindbyPaymentMethodsName(string paymentMethodName)
            {
                // Scans rows in table order and returns the first exact, case-sensitive match, so
                // with duplicate names the earliest row wins.
                foreach (PaymentMethodsRow row in this)
                {
                    if (row.PaymentMethodName == paymentMethodName)
                    {
                        return row;
                    }
                }
                return null;
            }
        }
    }
}

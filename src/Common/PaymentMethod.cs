using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;

namespace Obneza.Common
{
    public class PaymentMethod
    {
        public HotelBaseInfoDataSet.PaymentMethodsDataTable GetPaymentMethods()
        {
            return new PaymentMethodsTableAdapter().GetData();
        }

        /// <summary>
        /// The payment method with the id; null when there is none.
        /// </summary>
        public HotelBaseInfoDataSet.PaymentMethodsRow GetAPaymentMethod(int paymentMethodId)
        {
            return GetPaymentMethods().FindById(paymentMethodId);
        }
    }
}

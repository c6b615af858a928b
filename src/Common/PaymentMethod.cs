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
    }
}

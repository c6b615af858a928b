/*
 * Reads the payment-method table and writes a changed copy of it back.
 */
using Obneza.HsHotelDAL;

namespace Obneza.Common
{
    public interface IPaymentMethod
    {
        HotelBaseInfoDataSet.PaymentMethodsDataTable GetPaymentMethods();

        int Update(HotelBaseInfoDataSet.PaymentMethodsDataTable table);
    }
}

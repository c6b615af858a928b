/*
 * Reads and saves payment methods through PaymentMethodsTableAdapter, as the database-backed
 * IPaymentMethod.
 */
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;

namespace Obneza.Common
{
    public class DBPaymentMethod : IPaymentMethod
    {
        public HotelBaseInfoDataSet.PaymentMethodsDataTable GetPaymentMethods()
        {
            return new PaymentMethodsTableAdapter().GetData();
        }

        public int Update(HotelBaseInfoDataSet.PaymentMethodsDataTable table)
        {
            // Writes the table's added, changed and deleted rows in one call.
            return new PaymentMethodsTableAdapter().Update(table);
        }
    }
}

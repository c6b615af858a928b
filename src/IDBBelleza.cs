using System;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet;

namespace Obneza.Meal
{
    /// <summary>
    /// The store of the mall and hotel interface settings (key and value), the HL payment-method
    /// mapping, the HL export log and the day's payments.
    /// </summary>
    public interface IDBBelleza
    {
        string GetValue(string key);

        void SetValue(string key, string value);

        IBelleZaPaymentMethodsDataTable GetPaymentMethods();

        void SetPayments(IBelleZaPaymentMethodsDataTable table);

        IBelleZaExportLogsDataTable GetDocnos();

        void SetDocnos(IBelleZaExportLogsDataTable table);

        PaymentCollectionsDataTable GetPayAmount(DateTime businessDate);
    }
}

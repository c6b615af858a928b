/*
 * Reads and writes the settings, payment methods and export logs that this part of the program
 * keeps, plus the payments collected on a business date. Each method creates a new table adapter
 * and hands the call straight through to it, so no state is kept between calls.
 */
using System;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet;

namespace Obneza.Meal
{
    public class DBBelleza : IDBBelleza
    {
        /// <summary>
        /// An unset key reads as an empty string.
        /// </summary>
        public string GetValue(string key)
        {
            return new IBelleZaSettingsTableAdapter().GetValue(key) ?? string.Empty;
        }

        public void SetValue(string key, string value)
        {
            new IBelleZaSettingsTableAdapter().SetValue(key, value);
        }

        public IBelleZaPaymentMethodsDataTable GetPaymentMethods()
        {
            return new IBelleZaPaymentMethodsTableAdapter().GetData();
        }

        public void SetPayments(IBelleZaPaymentMethodsDataTable table)
        {
            // The adapter's Update writes each row according to its RowState, so added, changed
            // and deleted rows are all saved in one call.
            new IBelleZaPaymentMethodsTableAdapter().Update(table);
        }

        public IBelleZaExportLogsDataTable GetDocnos()
        {
            return new IBelleZaExportLogsTableAdapter().GetData();
        }

        public void SetDocnos(IBelleZaExportLogsDataTable table)
        {
            // As with SetPayments, pending changes to the log rows are written according to their
            // RowState.
            new IBelleZaExportLogsTableAdapter().Update(table);
        }

        public PaymentCollectionsDataTable GetPayAmount(DateTime businessDate)
        {
            return new PaymentCollectionsTableAdapter().GetDataByBusinessDate(businessDate);
        }
    }
}

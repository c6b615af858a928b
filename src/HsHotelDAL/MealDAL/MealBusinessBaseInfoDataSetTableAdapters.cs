using System;

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters
{
    public class IBelleZaSettingsTableAdapter : TableAdapterBase
    {
        public string GetValue(string key)
        {
            return (string)Scalar("select SettingValue from dbo.IBelleZaSettings where SettingKey = @p0", key);
        }

        public int SetValue(string key, string value)
        {
            return Execute("insert into dbo.IBelleZaSettings (SettingKey, SettingValue) values (@p0, @p1) "
                + "on conflict (SettingKey) do update set SettingValue = excluded.SettingValue", key, value);
        }
    }

    public class IBelleZaPaymentMethodsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable>("select * from dbo.IBelleZaPaymentMethods");
        }

        public int Update(MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable table)
        {
            return Update(table, "IBelleZaPaymentMethods");
        }
    }

    public class IBelleZaExportLogsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.IBelleZaExportLogsDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.IBelleZaExportLogsDataTable>("select * from dbo.IBelleZaExportLogs");
        }

        public int Update(MealBusinessBaseInfoDataSet.IBelleZaExportLogsDataTable table)
        {
            return Update(table, "IBelleZaExportLogs");
        }
    }

    public class PaymentCollectionsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// One row per payment line of the bills settled on the business date.
        /// </summary>
        public MealBusinessBaseInfoDataSet.PaymentCollectionsDataTable GetDataByBusinessDate(DateTime businessDate)
        {
            return GetData<MealBusinessBaseInfoDataSet.PaymentCollectionsDataTable>(
                "select m.PaymentMethodNo, p.PayAmount from dbo.Meal_PaymentList p "
                + "join dbo.Meal_Bills b on b.Id = p.BillId join dbo.PaymentMethods m on m.Id = p.PaymentMethodId "
                + "where b.IsCheckedOut and b.BusinessDate = @p0 order by b.PayDatetime, m.PaymentMethodNo", businessDate.Date);
        }
    }
}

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

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters
{
    public class BussinessHoursTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours order by BusinessHourNo");
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataByActive(bool isActive)
        {
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where IsInActive <> @p0 order by BusinessHourNo", isActive);
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where Id = @p0", id);
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataByRegionId(Guid regionId, bool isValid)
        {
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where ManageRegionId = @p0 and IsInActive <> @p1 order by BusinessHourNo", regionId, isValid);
        }

        public int Update(MealBusinessBaseInfoDataSet.BussinessHoursDataTable table)
        {
            return Update(table, "BussinessHours");
        }

        public string GetNextNo(string current)
        {
            return NextNo("BussinessHours", "BusinessHourNo", current);
        }
    }

    public class ReservedTimeWithBusinessHoursTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable GetDataByBusinessHourId(int businessHourId)
        {
            return GetData<MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable>("select * from dbo.ReservedTimeWithBusinessHours where BusinessHourId = @p0", businessHourId);
        }

        public int Update(MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable table)
        {
            return Update(table, "ReservedTimeWithBusinessHours");
        }
    }

    public class V_ReservedTimeWithBusinessHoursTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable>("select * from dbo.V_ReservedTimeWithBusinessHours order by BusinessHourNo");
        }

        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable>("select * from dbo.V_ReservedTimeWithBusinessHours where Id = @p0", id);
        }
    }

    public class CaptainsOrdersTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable>("select * from dbo.CaptainsOrders order by CaptainsOrderNo");
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetDataByIsReturnSales(bool isReturnSales)
        {
            return GetData<MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable>("select * from dbo.CaptainsOrders where IsReturnSales = @p0 order by CaptainsOrderNo", isReturnSales);
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetDataById(Guid id)
        {
            return GetData<MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable>("select * from dbo.CaptainsOrders where Id = @p0", id);
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetDataByNo(string captainsOrderNo)
        {
            return GetData<MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable>("select * from dbo.CaptainsOrders where CaptainsOrderNo = @p0", captainsOrderNo);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.CaptainsOrders where Id = @p0", id);
        }

        public int Update(MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable table)
        {
            return Update(table, "CaptainsOrders");
        }

        public string GetNextNo(string current)
        {
            return NextNo("CaptainsOrders", "CaptainsOrderNo", current);
        }
    }
}

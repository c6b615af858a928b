/*
 * Holds the adapters for the meal business's base data: settings, payment methods, export logs,
 * business hours and their reserved times, CaptainsOrders, tastes, AvoidCertainFoods, Derations,
 * ReturnSales, and Suits with their dishes. Each method hands fixed SQL and its arguments, which
 * fill @p0, @p1 and so on in order, to TableAdapterBase. Reads go through GetData, changes through
 * Execute, single values through Scalar, saving a typed table through Update(table, name), and the
 * next code number through NextNo(table, column, current). Some IsInActive filters compare with <>
 * and others with =, so the same bool can select opposite sets of rows.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters
{
    public class IBelleZaSettingsTableAdapter : TableAdapterBase
    {
        public string GetValue(string key)
        {
            // The result of Scalar is cast straight to string. A null result passes as null, but
            // any other object that is not a string, DBNull included, makes the cast throw
            // InvalidCastException.
            return (string)Scalar("select SettingValue from dbo.IBelleZaSettings where SettingKey = @p0", key);
        }

        public int SetValue(string key, string value)
        {
            // This is a PostgreSQL upsert. The first call for a key inserts it, and later calls
            // overwrite SettingValue through excluded, so a key never gets a second row. ON
            // CONFLICT (SettingKey) needs a unique index or constraint on SettingKey, or the
            // statement fails.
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

        /// <summary>
        /// Like the other Update methods in this file, it only adds the database table name; the
        /// writing itself is done by TableAdapterBase.Update.
        /// </summary>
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
            // The inner joins drop any payment line whose bill or payment method is missing. Only
            // bills with IsCheckedOut true count, and a null IsCheckedOut is not true, so those
            // bills are left out as well. .Date drops the time, so 18:45 on a day selects that
            // day's bills. A bill paid two ways yields two rows, ordered by PayDatetime and then
            // PaymentMethodNo; summing per method is up to the caller.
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
            // Returns every business hour, inactive ones included.
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours order by BusinessHourNo");
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataByActive(bool isActive)
        {
            // Passing true returns the rows whose IsInActive is false, and passing false returns
            // the inactive ones. A null IsInActive matches neither, because <> against null is
            // never true.
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where IsInActive <> @p0 order by BusinessHourNo", isActive);
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where Id = @p0", id);
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetDataByRegionId(Guid regionId, bool isValid)
        {
            // isValid works like isActive in GetDataByActive: true keeps only the region's rows
            // whose IsInActive is false.
            return GetData<MealBusinessBaseInfoDataSet.BussinessHoursDataTable>("select * from dbo.BussinessHours where ManageRegionId = @p0 and IsInActive <> @p1 order by BusinessHourNo", regionId, isValid);
        }

        public int Update(MealBusinessBaseInfoDataSet.BussinessHoursDataTable table)
        {
            return Update(table, "BussinessHours");
        }

        public string GetNextNo(string current)
        {
            // Passes the table, its number column and the current number to the base NextNo, which
            // decides how the next number is formed.
            return NextNo("BussinessHours", "BusinessHourNo", current);
        }
    }

    public class ReservedTimeWithBusinessHoursTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable GetDataByBusinessHourId(int businessHourId)
        {
            // Returns the reserved times linked to a single business hour by its int Id.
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
            // Filters on the row's own Id, sorted as in GetData.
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
            // Compares IsReturnSales with =, so the bool selects the rows holding that same value.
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
            // Deletes in the database at once, outside any Update, so a CaptainsOrdersDataTable
            // loaded earlier still shows the row.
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

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters
{
    public class TastesTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.TastesDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.TastesDataTable>("select * from dbo.Tastes order by TasteNo");
        }

        public MealBusinessBaseInfoDataSet.TastesDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.TastesDataTable>("select * from dbo.Tastes where Id = @p0", id);
        }

        public int DeleteById(int id)
        {
            // Deletes by Id straight away; a TastesDataTable loaded earlier is not changed.
            return Execute("delete from dbo.Tastes where Id = @p0", id);
        }

        public int Update(MealBusinessBaseInfoDataSet.TastesDataTable table)
        {
            return Update(table, "Tastes");
        }

        public string GetNextNo(string current)
        {
            return NextNo("Tastes", "TasteNo", current);
        }
    }

    public class AvoidCertainFoodsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable GetData()
        {
            // Has no filter, so every AvoidCertainFoods row is returned, sorted by
            // AvoidCertainFoodNo.
            return GetData<MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable>("select * from dbo.AvoidCertainFoods order by AvoidCertainFoodNo");
        }
    }

    public class DerationsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.DerationsDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.DerationsDataTable>("select * from dbo.Derations order by DerationNo");
        }

        public MealBusinessBaseInfoDataSet.DerationsDataTable GetDataByActive(bool isActive)
        {
            // As in BussinessHours, true returns the rows whose IsInActive is false, and a null
            // IsInActive is left out either way.
            return GetData<MealBusinessBaseInfoDataSet.DerationsDataTable>("select * from dbo.Derations where IsInActive <> @p0 order by DerationNo", isActive);
        }

        public MealBusinessBaseInfoDataSet.DerationsDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.DerationsDataTable>("select * from dbo.Derations where Id = @p0", id);
        }

        public int DeleteById(int id)
        {
            return Execute("delete from dbo.Derations where Id = @p0", id);
        }

        public int Update(MealBusinessBaseInfoDataSet.DerationsDataTable table)
        {
            return Update(table, "Derations");
        }

        public string GetNextNo(string current)
        {
            // Same pattern as the other GetNextNo methods, here with the Derations table and its
            // DerationNo column.
            return NextNo("Derations", "DerationNo", current);
        }
    }

    public class ReturnSalesTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.ReturnSalesDataTable>("select * from dbo.ReturnSales order by ReturnSalesNo");
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetDataByActive(bool isActive)
        {
            // Uses the same <> comparison, so true returns the active ReturnSales rows.
            return GetData<MealBusinessBaseInfoDataSet.ReturnSalesDataTable>("select * from dbo.ReturnSales where IsInActive <> @p0 order by ReturnSalesNo", isActive);
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetDataById(int id)
        {
            return GetData<MealBusinessBaseInfoDataSet.ReturnSalesDataTable>("select * from dbo.ReturnSales where Id = @p0", id);
        }

        public int DeleteById(int id)
        {
            return Execute("delete from dbo.ReturnSales where Id = @p0", id);
        }

        public int Update(MealBusinessBaseInfoDataSet.ReturnSalesDataTable table)
        {
            return Update(table, "ReturnSales");
        }

        public string GetNextNo(string current)
        {
            return NextNo("ReturnSales", "ReturnSalesNo", current);
        }
    }

    public class SuitsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuitsByIsInActive(bool isInActive)
        {
            // Only forwards to GetDataByIsInActive, so both return the same rows.
            return GetDataByIsInActive(isInActive);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetData()
        {
            return GetData<MealBusinessBaseInfoDataSet.SuitsDataTable>("select * from dbo.Suits order by SuitNo");
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetDataByIsInActive(bool isInActive)
        {
            // Here IsInActive is compared with =, so true returns the inactive Suits. That is the
            // opposite of what true selects in the GetDataByActive methods above.
            return GetData<MealBusinessBaseInfoDataSet.SuitsDataTable>("select * from dbo.Suits where IsInActive = @p0 order by SuitNo", isInActive);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetDataById(Guid id)
        {
            return GetData<MealBusinessBaseInfoDataSet.SuitsDataTable>("select * from dbo.Suits where Id = @p0", id);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetDataBySuitNo(string suitNo)
        {
            return GetData<MealBusinessBaseInfoDataSet.SuitsDataTable>("select * from dbo.Suits where SuitNo = @p0", suitNo);
        }

        /// <summary>
        /// Number and name are LIKE patterns; guests and price are left out when 0.
        /// </summary>
        public MealBusinessBaseInfoDataSet.SuitsDataTable Query(string suitNo, string suitName, int numberOfGuests, decimal price, bool isInActive)
        {
            // Number and name must carry their wildcards from the caller: "%" matches any value,
            // and text with no % or _ matches only exactly. A null SuitNo or SuitName never
            // matches LIKE. For example, ("S%", "%", 0, 88m, false) returns the active Suits whose
            // number starts with S and whose price is 88, for any guest count. A price of exactly
            // 0 cannot be searched for.
            return GetData<MealBusinessBaseInfoDataSet.SuitsDataTable>("select * from dbo.Suits where SuitNo like @p0 and SuitName like @p1 "
                + "and (@p2 = 0 or NumberOfGuests = @p2) and (@p3 = 0 or Price = @p3) and IsInActive = @p4 order by SuitNo", suitNo, suitName, numberOfGuests, price, isInActive);
        }

        public string GetNextNo(string current)
        {
            return NextNo("Suits", "SuitNo", current);
        }
    }

    public class SuitDetailsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.SuitDetailsDataTable GetData()
        {
            // Sorting by SuitId and then SortOrder keeps each set meal's dishes together and in
            // SortOrder.
            return GetData<MealBusinessBaseInfoDataSet.SuitDetailsDataTable>("select * from dbo.SuitDetails order by SuitId, SortOrder");
        }

        public MealBusinessBaseInfoDataSet.SuitDetailsDataTable GetDataBySuitId(Guid suitId)
        {
            return GetData<MealBusinessBaseInfoDataSet.SuitDetailsDataTable>("select * from dbo.SuitDetails where SuitId = @p0 order by SortOrder", suitId);
        }

        public int ExchangeFood(Guid oldFoodId, Guid newFoodId, Guid suitId)
        {
            // The arguments fill @p0 = oldFoodId, @p1 = newFoodId and @p2 = suitId, so the @p1 in
            // SET is the new dish. Every line of that one set meal holding the old dish is
            // switched, and other set meals keep it. A SuitsRow whose SuitDetails are already
            // loaded still shows the old dish.
            return Execute("update dbo.SuitDetails set FoodId = @p1 where FoodId = @p0 and SuitId = @p2", oldFoodId, newFoodId, suitId);
        }
    }

    public class V_SuitDetailsTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable GetDataBySuitId(Guid suitId)
        {
            // Filters and sorts like SuitDetailsTableAdapter.GetDataBySuitId, but reads
            // V_SuitDetails.
            return GetData<MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable>("select * from dbo.V_SuitDetails where SuitId = @p0 order by SortOrder", suitId);
        }
    }

    public class SuitProfitRatioTableAdapter : TableAdapterBase
    {
        public MealBusinessBaseInfoDataSet.SuitProfitRatioDataTable GetData()
        {
            // Returns every SuitProfitRatio row, sorted by SuitNo.
            return GetData<MealBusinessBaseInfoDataSet.SuitProfitRatioDataTable>("select * from dbo.SuitProfitRatio order by SuitNo");
        }
    }
}

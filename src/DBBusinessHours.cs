/*
 * Declares and implements access to the business hours and their reservation times. Each method
 * creates a new table adapter and either passes the call on or narrows a query result to a single
 * row.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// Business-hour data access, which lets callers use this interface instead of the adapters
    /// directly.
    /// </summary>
    public interface IBusinessHours
    {
        MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours();

        MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours(bool IsActive);

        int Update(MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses);

        /// <summary>
        /// CurrentValue is passed in and replaced with the next number.
        /// </summary>
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);

        MealBusinessBaseInfoDataSet.BussinessHoursRow GetABusinessHour(int hourId);

        MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable GetV_ReservedTime4BusinessHours();

        MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursRow GetAReservedTime4BusinessHour(int businessHourId);

        int Update(MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursRow reservedTime);

        MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursRow GetAV_ReservedTime4BusinessHour(int businessHourId);

        /// <summary>
        /// Filters by region and by the active or valid flag.
        /// </summary>
        MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHoursByRegionId(Guid regionId, bool isValid);
    }

    public class DBBusinessHours : IBusinessHours
    {
        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours()
        {
            return new BussinessHoursTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHours(bool IsActive)
        {
            return new BussinessHoursTableAdapter().GetDataByActive(IsActive);
        }

        public int Update(MealBusinessBaseInfoDataSet.BussinessHoursDataTable businessHourses)
        {
            return new BussinessHoursTableAdapter().Update(businessHourses);
        }

        /// <summary>
        /// This implementation always returns true with an empty ErrorMsg. The adapter computes the
        /// next number from the value passed in, and that value is overwritten.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new BussinessHoursTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursRow GetABusinessHour(int hourId)
        {
            MealBusinessBaseInfoDataSet.BussinessHoursDataTable table = new BussinessHoursTableAdapter().GetDataById(hourId);
            // Returns null when no business hour has the Id, and the first row otherwise.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable GetV_ReservedTime4BusinessHours()
        {
            return new V_ReservedTimeWithBusinessHoursTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursRow GetAReservedTime4BusinessHour(int businessHourId)
        {
            MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable table = new ReservedTimeWithBusinessHoursTableAdapter().GetDataByBusinessHourId(businessHourId);
            // Returns null when the business hour has no reserved-time row.
            return table.Count == 0 ? null : table[0];
        }

        public int Update(MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursRow reservedTime)
        {
            // The whole table that holds the row is updated, so any other pending rows in that
            // table are saved as well, each according to its RowState.
            return new ReservedTimeWithBusinessHoursTableAdapter().Update((MealBusinessBaseInfoDataSet.ReservedTimeWithBusinessHoursDataTable)reservedTime.Table);
        }

        public MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursRow GetAV_ReservedTime4BusinessHour(int businessHourId)
        {
            MealBusinessBaseInfoDataSet.V_ReservedTimeWithBusinessHoursDataTable table = new V_ReservedTimeWithBusinessHoursTableAdapter().GetDataById(businessHourId);
            // Returns null when the view has no row for that Id.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessBaseInfoDataSet.BussinessHoursDataTable GetBusinessHoursByRegionId(Guid regionId, bool isValid)
        {
            return new BussinessHoursTableAdapter().GetDataByRegionId(regionId, isValid);
        }
    }
}

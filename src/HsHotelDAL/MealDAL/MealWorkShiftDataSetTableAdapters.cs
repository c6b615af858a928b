/*
 * Reads work shifts from dbo.Meal_WorkShift, their details and the view dbo.Meal_V_WorkShift
 * through the shared TableAdapterBase helpers, passing arguments as @p0, @p1 and so on in order. A
 * shift counts as current while IsWorkShift is false, and every "current" query builds on one
 * shared SQL prefix. Update writes a changed shift table back to dbo.Meal_WorkShift.
 */
using System;
using Npgsql;

namespace Obneza.HsHotelDAL.MealDAL.MealWorkShiftDataSetTableAdapters
{
    /// <summary>
    /// A shift is current until it is handed over (IsWorkShift).
    /// </summary>
    public class Meal_WorkShiftTableAdapter : TableAdapterBase
    {
        private const string Current = "select * from dbo.Meal_WorkShift where not IsWorkShift ";

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetDataById(Guid id)
        {
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>("select * from dbo.Meal_WorkShift where Id = @p0", id);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrent()
        {
            // All shifts not yet handed over, at every computer, earliest start first.
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>(Current + "order by WorkBeginTime");
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentByIp(string ip)
        {
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>(Current + "and ComputerIp = @p0 order by WorkBeginTime", ip);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentByEmployeeAndIp(string ip, Guid employeeId)
        {
            // The ip binds as p0 and the employee as p1, the order of the arguments; unlike the
            // ip-only query, no order is applied.
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>(Current + "and ComputerIp = @p0 and EmployeeId = @p1", ip, employeeId);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentByEmployeeId(Guid employeeId)
        {
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>(Current + "and EmployeeId = @p0", employeeId);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentByEmployeeIdHotelBuessdate(Guid employeeId, DateTime hotelBuessDate, string hourNo)
        {
            // The time of day is dropped from the business date before matching, and the hour
            // number is compared as the text given.
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDataTable>(Current + "and EmployeeId = @p0 and HotelBuessDate = @p1 and BusinessHourNo = @p2", employeeId, hotelBuessDate.Date, hourNo);
        }

        public int Update(MealWorkShiftDataSet.Meal_WorkShiftDataTable table)
        {
            return Update(table, "Meal_WorkShift");
        }
    }

    public class Meal_WorkShiftDetailsTableAdapter : TableAdapterBase
    {
        public MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable GetDataByWorkShiftId(Guid workShiftId)
        {
            return GetData<MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable>("select * from dbo.Meal_WorkShiftDetails where WorkShiftId = @p0", workShiftId);
        }
    }

    public class Meal_V_WorkShiftTableAdapter : TableAdapterBase
    {
        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetDataById(Guid id)
        {
            return GetData<MealWorkShiftDataSet.Meal_V_WorkShiftDataTable>("select * from dbo.Meal_V_WorkShift where Id = @p0", id);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetDataByBuessDate(DateTime hotelBuessDate)
        {
            // Shifts of the whole business day from the view, handed over or not, earliest start
            // first.
            return GetData<MealWorkShiftDataSet.Meal_V_WorkShiftDataTable>("select * from dbo.Meal_V_WorkShift where HotelBuessDate = @p0 order by WorkBeginTime", hotelBuessDate.Date);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetDataByBuessDateAndIp(DateTime hotelBuessDate, string ip)
        {
            // The date binds as p0 and the ip as p1.
            return GetData<MealWorkShiftDataSet.Meal_V_WorkShiftDataTable>("select * from dbo.Meal_V_WorkShift where HotelBuessDate = @p0 and ComputerIp = @p1 order by WorkBeginTime", hotelBuessDate.Date, ip);
        }
    }
}

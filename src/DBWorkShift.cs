/*
 * Reads and saves cashier shifts, their hand-over details and the shift view, with a new table
 * adapter created for each call. UpdateOperateWorkShift writes a shift and its details on one
 * connection inside one transaction. ReWorkShiftBegin loads an existing shift and inserts a new
 * open one that copies its cashier, computer, business date and period. The lookups named Current
 * read shifts by computer, employee or business date.
 */
using System;
using Npgsql;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealWorkShiftDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IWorkShift
    {
        MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftByBuessDateAndIp(DateTime BusinessDate, string ComputerIp);

        int UpdateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dt);

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftById(Guid id);

        MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable GetMealWorkShiftDetailsByWorkShiftId(Guid WorkShiftId);

        void UpdateOperateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dtMealWorkShift, MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable dtMealWorkShiftDetails);

        Guid ReWorkShiftBegin(Guid WorkShiftId, decimal byMoeny);

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByEmployeeAndIp(string Ip, Guid EmployeeId);

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetAllCurrentWorkShift();

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByIp(string Ip);

        MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftByBuessDate(DateTime BusinessDate);

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeId(Guid employeeId);

        MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftById(Guid id);

        MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeIdHotelBuessdate(Guid employeeId, DateTime HtelBuessdate, string HourNo);
    }

    /// <summary>
    /// Cashier shifts (Meal_WorkShift): a shift is current until it is handed over (IsWorkShift).
    /// </summary>
    public class DBWorkShift : IWorkShift
    {
        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftByBuessDateAndIp(DateTime BusinessDate, string ComputerIp)
        {
            return new Meal_V_WorkShiftTableAdapter().GetDataByBuessDateAndIp(BusinessDate, ComputerIp);
        }

        /// <summary>
        /// Returns the number of rows the adapter changed.
        /// </summary>
        public int UpdateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dt)
        {
            return new Meal_WorkShiftTableAdapter().Update(dt);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftById(Guid id)
        {
            return new Meal_WorkShiftTableAdapter().GetDataById(id);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable GetMealWorkShiftDetailsByWorkShiftId(Guid WorkShiftId)
        {
            return new Meal_WorkShiftDetailsTableAdapter().GetDataByWorkShiftId(WorkShiftId);
        }

        /// <summary>
        /// Saves the shift and its hand-over details in one transaction.
        /// </summary>
        public void UpdateOperateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dtMealWorkShift, MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable dtMealWorkShiftDetails)
        {
            // Both tables share this connection's transaction. If either update throws, Commit is
            // never reached, and disposing the uncommitted transaction rolls back both writes.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // The shift rows are written before the detail rows.
                TableAdapterBase.Update(dtMealWorkShift, "Meal_WorkShift", transaction);
                TableAdapterBase.Update(dtMealWorkShiftDetails, "Meal_WorkShiftDetails", transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Begins the next shift of the same cashier at the same computer, business date and
        /// period, with the given float; returns its id.
        /// </summary>
        public Guid ReWorkShiftBegin(Guid WorkShiftId, decimal byMoeny)
        {
            MealWorkShiftDataSet.Meal_WorkShiftDataTable table = new Meal_WorkShiftTableAdapter().GetDataById(WorkShiftId);
            // The id must exist. If it does not, the table is empty and indexing row 0 throws.
            MealWorkShiftDataSet.Meal_WorkShiftRow old = table[0];
            // The new row is built from the same table as the old one. When the table is saved,
            // the old row is still unchanged from the fill, so only the new row is inserted.
            MealWorkShiftDataSet.Meal_WorkShiftRow row = table.NewMeal_WorkShiftRow();
            row.Id = Guid.NewGuid();
            row.EmployeeId = old.EmployeeId;
            row.ComputerIp = old.ComputerIp;
            row.HotelBuessDate = old.HotelBuessDate;
            // The period is copied only when it is set, because reading a null typed column
            // throws.
            if (!old.IsBusinessHourNoNull())
            {
                row.BusinessHourNo = old.BusinessHourNo;
            }
            // The start time comes from the server clock rather than from this computer.
            row.WorkBeginTime = HsHotelEnvironment.GetServerDatetime();
            row.BYMoney = byMoeny;
            // A false value leaves the new shift current, meaning it has not been handed over yet.
            row.IsWorkShift = false;
            table.AddMeal_WorkShiftRow(row);
            // Inserts the new shift.
            new Meal_WorkShiftTableAdapter().Update(table);
            return row.Id;
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByEmployeeAndIp(string Ip, Guid EmployeeId)
        {
            // Note that the arguments are taken in the order ip, then employee.
            return new Meal_WorkShiftTableAdapter().GetCurrentByEmployeeAndIp(Ip, EmployeeId);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetAllCurrentWorkShift()
        {
            // Returns the shifts not yet handed over, across every computer and employee.
            return new Meal_WorkShiftTableAdapter().GetCurrent();
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByIp(string Ip)
        {
            return new Meal_WorkShiftTableAdapter().GetCurrentByIp(Ip);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftByBuessDate(DateTime BusinessDate)
        {
            return new Meal_V_WorkShiftTableAdapter().GetDataByBuessDate(BusinessDate);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeId(Guid employeeId)
        {
            return new Meal_WorkShiftTableAdapter().GetCurrentByEmployeeId(employeeId);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftById(Guid id)
        {
            return new Meal_V_WorkShiftTableAdapter().GetDataById(id);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeIdHotelBuessdate(Guid employeeId, DateTime HtelBuessdate, string HourNo)
        {
            // The period number is passed as a string, along with the employee and business date.
            return new Meal_WorkShiftTableAdapter().GetCurrentByEmployeeIdHotelBuessdate(employeeId, HtelBuessdate, HourNo);
        }
    }
}

/*
 * Passes every work-shift read and update straight to a DBWorkShift held behind the IWorkShift
 * interface, adding no logic of its own. Each method returns whatever the data layer returns, so
 * empty tables, null results and exceptions come back to the caller unchanged. The class holds no
 * state beyond that one data-access object, which each instance creates for itself.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using System.Windows.Forms;
namespace Obneza.Meal
{
    public class WorkShiftMeal
    {
        /// <summary>
        /// Created per instance; replacing it with another IWorkShift implementation changes where
        /// every method below reads and writes.
        /// </summary>
        private IWorkShift mWorkshift = new DBWorkShift();
        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShift(DateTime BusinessDate,string ComputerIp)
        {
            return mWorkshift.GetVWorkShiftByBuessDateAndIp(BusinessDate,ComputerIp);
        }

        public int UpdateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dt)
        {
            return mWorkshift.UpdateWorkShift(dt);
        }
        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftById(Guid id)
        {
            return mWorkshift.GetMealWorkShiftById(id);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable GetMealWorkShiftDetailsByWorkShiftId(Guid WorkShiftId)
        {
            return mWorkshift.GetMealWorkShiftDetailsByWorkShiftId(WorkShiftId);
        }

        /// <summary>
        /// Hands both the shift table and its detail table to the data layer in a single call
        /// instead of through separate update methods.
        /// </summary>
        public void UpdateOperateWorkShift(MealWorkShiftDataSet.Meal_WorkShiftDataTable dtMealWorkShift, MealWorkShiftDataSet.Meal_WorkShiftDetailsDataTable dtMealWorkShiftDetails)
        {
            mWorkshift.UpdateOperateWorkShift(dtMealWorkShift, dtMealWorkShiftDetails);
        }
        //重新开班
        public Guid ReWorkShiftBegin(Guid WorkShiftId, decimal byMoeny)
        {
            // Returns whatever Guid the data layer yields for the given shift ID; byMoeny is
            // passed through unchanged.
            return mWorkshift.ReWorkShiftBegin(WorkShiftId,byMoeny);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByEmployeeAndIp(string Ip,Guid EmployeeId)
        {
            return mWorkshift.GetMealWorkShiftByEmployeeAndIp(Ip,EmployeeId);
        }
        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetAllCurrentWorkShift()
        {
            return mWorkshift.GetAllCurrentWorkShift();
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetMealWorkShiftByIp(string Ip)
        {
            return mWorkshift.GetMealWorkShiftByIp(Ip);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftByBuessDate(DateTime BusinessDate)
        {
            return mWorkshift.GetVWorkShiftByBuessDate(BusinessDate);
        }

        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeId(Guid employeeId)
        {
            return mWorkshift.GetCurrentWorkShiftByEmployeeId(employeeId);
        }

        public MealWorkShiftDataSet.Meal_V_WorkShiftDataTable GetVWorkShiftById(Guid id)
        {
            return mWorkshift.GetVWorkShiftById(id);
        }

        /// <summary>
        /// Employee ID, hotel business date and HourNo all go to the data layer unchanged as the
        /// lookup filters.
        /// </summary>
        public MealWorkShiftDataSet.Meal_WorkShiftDataTable GetCurrentWorkShiftByEmployeeIdHotelBuessdate(Guid employeeId,DateTime HtelBuessdate, string HourNo)
        {
            return mWorkshift.GetCurrentWorkShiftByEmployeeIdHotelBuessdate(employeeId,HtelBuessdate,HourNo);
        }
    }
}

/*
 * Reads and writes order slips at two levels: the base-info CaptainsOrders records, and the
 * per-table Meal_CaptainsOrders slips that point to them through CaptainsOrderId. Each method
 * builds a fresh table adapter, runs one query or update and returns its result, so the class
 * holds no state and its calls need no set order. Single-row lookups turn an empty result into
 * null. IsHaveCaptainsOrder is declared only on the class, so it can't be reached through
 * ICaptainsOrder.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ICaptainsOrder
    {
        MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders();

        MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders(bool isReturnSales);

        int Update(MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable captainsOrder);

        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);

        MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetMeal_CaptainsOrders(Guid Meal_ArrangedTableId);

        int UpdateMealCaptainsOrders(MealBusinessDataSet.Meal_CaptainsOrdersDataTable meal_CaptainsOrders);

        MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(Guid captainsOrderId);

        MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(String captainsOrderNo);

        MealBusinessDataSet.Meal_CaptainsOrdersRow GetAMeal_CaptainsOrderById(Guid mealCaptainsId);

        int DeleteCaptainsOrderById(Guid id);

        string GetFirstOperator(Guid ArrangedTableId, string ReturnType);
    }

    public class DBCaptainsOrder : ICaptainsOrder
    {
        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders()
        {
            return new CaptainsOrdersTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable GetCaptainsOrders(bool isReturnSales)
        {
            return new CaptainsOrdersTableAdapter().GetDataByIsReturnSales(isReturnSales);
        }

        public int Update(MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable captainsOrder)
        {
            // Writes every added, changed and deleted row of the table in one adapter call and
            // returns the number of rows affected.
            return new CaptainsOrdersTableAdapter().Update(captainsOrder);
        }

        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            // There is no failure path here: ErrorMsg is always empty and the method always
            // returns true, so any error from the adapter reaches the caller as an exception.
            ErrorMsg = string.Empty;
            // The adapter works out the next number from the current one, and the result
            // overwrites the caller's value through the ref parameter.
            CurrentValue = new CaptainsOrdersTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetMeal_CaptainsOrders(Guid Meal_ArrangedTableId)
        {
            // Gives every slip of one table session. A session is one Meal_ArrangedTables row, not
            // a physical dining table.
            return new Meal_CaptainsOrdersTableAdapter().GetDataByArrangedTableId(Meal_ArrangedTableId);
        }

        public int UpdateMealCaptainsOrders(MealBusinessDataSet.Meal_CaptainsOrdersDataTable meal_CaptainsOrders)
        {
            return new Meal_CaptainsOrdersTableAdapter().Update(meal_CaptainsOrders);
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(Guid captainsOrderId)
        {
            MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable table = new CaptainsOrdersTableAdapter().GetDataById(captainsOrderId);
            // Only the first row is taken. An empty result gives null rather than an exception, so
            // callers must check before using the row.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow GetACaptainsOrder(String captainsOrderNo)
        {
            MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable table = new CaptainsOrdersTableAdapter().GetDataByNo(captainsOrderNo);
            // This is a lookup by number. If several rows share the number only the first returned
            // row is given, and no match gives null.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.Meal_CaptainsOrdersRow GetAMeal_CaptainsOrderById(Guid mealCaptainsId)
        {
            MealBusinessDataSet.Meal_CaptainsOrdersDataTable table = new Meal_CaptainsOrdersTableAdapter().GetDataById(mealCaptainsId);
            return table.Count == 0 ? null : table[0];
        }

        public int DeleteCaptainsOrderById(Guid id)
        {
            // Returns the count of rows removed, so 0 means no base-info slip had that Id.
            return new CaptainsOrdersTableAdapter().DeleteById(id);
        }

        /// <summary>
        /// ReturnType names what to give of the employee who took the table's first slip:
        /// "EmployeeName", else the EmployeeNo.
        /// </summary>
        public string GetFirstOperator(Guid ArrangedTableId, string ReturnType)
        {
            return new Meal_CaptainsOrdersTableAdapter().GetFirstOrderer(ArrangedTableId, ReturnType);
        }

        /// <summary>
        /// Whether the table already has a slip from this orderer with this seat (sequence) number.
        /// </summary>
        public bool IsHaveCaptainsOrder(Guid arrangedTableId, Guid ordererId, string seqNo)
        {
            // Any count above zero reads as true, so duplicates still give a plain yes. DBDining's
            // slip creation does not run this check itself, so the check is the caller's job.
            return new Meal_CaptainsOrdersTableAdapter().CountByOrdererAndSequenceNo(arrangedTableId, ordererId, seqNo) > 0;
        }
    }
}

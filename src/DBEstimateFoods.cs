/*
 * Reads and writes dish quantity estimates kept per dish, business hour and business date, either
 * as raw EstimateFoods rows or as rows of the V_EstimateFoods view. Each method builds its own
 * table adapter, so calls share no state. Single-row lookups return the first match or null. Both
 * Update overloads write through the same EstimateFoods DeleteById and Save calls and then accept
 * the row's changes.
 */
using System;
using System.Data;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IEstimateFoods
    {
        MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoods();
        MealKitchenDataSet.V_EstimateFoodsRow GetAV_EstimateFood(Guid FoodId, int BusinessHourId, DateTime BusinessDate);
        MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods();
        MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods(string FoodNo, string businessHourNo, DateTime BeginDate, DateTime EndDate);
        MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid Id);
        MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid FoodId, Int32 BusinessHourId, DateTime BusinessDate);
        void Update(MealKitchenDataSet.EstimateFoodsRow mrow);
        void Update(MealKitchenDataSet.V_EstimateFoodsRow mrow);
        void Delete(Guid Id);
        void DeleteBeforeCurrentBusinessDate(DateTime businessDate);
        MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoodList(Int32 BusinessHourId, DateTime BusinessDate);
    }

    public class DBEstimateFoods : IEstimateFoods
    {
        public MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoods()
        {
            return new EstimateFoodsTableAdapter().GetData();
        }

        /// <summary>
        /// Finds the view row for one dish, business hour and date; it returns null when nothing
        /// matches and the first row when several do.
        /// </summary>
        public MealKitchenDataSet.V_EstimateFoodsRow GetAV_EstimateFood(Guid FoodId, int BusinessHourId, DateTime BusinessDate)
        {
            MealKitchenDataSet.V_EstimateFoodsDataTable table = new V_EstimateFoodsTableAdapter().GetDataByFood(FoodId, BusinessHourId, BusinessDate);
            return table.Count == 0 ? null : table[0];
        }

        public MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods()
        {
            return new V_EstimateFoodsTableAdapter().GetData();
        }

        /// <summary>
        /// Unlike the id-based lookups, this one filters by dish number and business-hour number
        /// over the span from BeginDate to EndDate, handing all four values to the adapter
        /// unchanged.
        /// </summary>
        public MealKitchenDataSet.V_EstimateFoodsDataTable GetV_EstimateFoods(string FoodNo, string businessHourNo, DateTime BeginDate, DateTime EndDate)
        {
            return new V_EstimateFoodsTableAdapter().GetDataByQuery(FoodNo, businessHourNo, BeginDate, EndDate);
        }

        public MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid Id)
        {
            MealKitchenDataSet.EstimateFoodsDataTable table = new EstimateFoodsTableAdapter().GetDataById(Id);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Uses the same key as GetAV_EstimateFood but returns the table row, which is the row type
        /// the first Update overload saves.
        /// </summary>
        public MealKitchenDataSet.EstimateFoodsRow GetAEstimateFood(Guid FoodId, Int32 BusinessHourId, DateTime BusinessDate)
        {
            MealKitchenDataSet.EstimateFoodsDataTable table = new EstimateFoodsTableAdapter().GetDataByFood(FoodId, BusinessHourId, BusinessDate);
            return table.Count == 0 ? null : table[0];
        }

        public void Update(MealKitchenDataSet.EstimateFoodsRow mrow)
        {
            // A deleted row's current values can't be read (DataRow throws), so the key is taken
            // from its Original version and only that id is sent to DeleteById.
            if (mrow.RowState == DataRowState.Deleted)
            {
                new EstimateFoodsTableAdapter().DeleteById((Guid)mrow["Id", DataRowVersion.Original]);
            }
            else
            {
                // Added, Modified and any other state go to Save together with the RowState; a
                // DBNull comment is passed as null.
                new EstimateFoodsTableAdapter().Save(mrow.RowState, mrow.Id, mrow.FoodId, mrow.BusinessHourId, mrow.BusinessDate, mrow.EstimateQuantity, mrow.IsCommentNull() ? null : mrow.Comment);
            }
            // This runs only after the adapter call returns, so a write that throws leaves the
            // row's pending state in place for a retry. On success the row becomes Unchanged, or
            // is detached if it was deleted, so a later save won't send the same change again.
            mrow.AcceptChanges();
        }

        /// <summary>
        /// Writes the limit's own columns from the view row.
        /// </summary>
        public void Update(MealKitchenDataSet.V_EstimateFoodsRow mrow)
        {
            // Mirrors the table-row overload step for step; the view row's Id serves as the
            // EstimateFoods key and is read from the Original version when the row is deleted.
            if (mrow.RowState == DataRowState.Deleted)
            {
                new EstimateFoodsTableAdapter().DeleteById((Guid)mrow["Id", DataRowVersion.Original]);
            }
            else
            {
                new EstimateFoodsTableAdapter().Save(mrow.RowState, mrow.Id, mrow.FoodId, mrow.BusinessHourId, mrow.BusinessDate, mrow.EstimateQuantity, mrow.IsCommentNull() ? null : mrow.Comment);
            }
            // Accepting commits every column of the view row as it stands, including columns that
            // the write above did not send.
            mrow.AcceptChanges();
        }

        public void Delete(Guid Id)
        {
            new EstimateFoodsTableAdapter().DeleteById(Id);
        }

        /// <summary>
        /// Clears estimates for earlier days in a single adapter call, and the date given is passed
        /// unchanged as the cutoff.
        /// </summary>
        public void DeleteBeforeCurrentBusinessDate(DateTime businessDate)
        {
            new EstimateFoodsTableAdapter().DeleteBeforeBusinessDate(businessDate);
        }

        /// <summary>
        /// Returns every estimate row for one business hour on one date, as table rows that the
        /// first Update overload accepts.
        /// </summary>
        public MealKitchenDataSet.EstimateFoodsDataTable GetEstimateFoodList(Int32 BusinessHourId, DateTime BusinessDate)
        {
            return new EstimateFoodsTableAdapter().GetDataByBusinessHour(BusinessHourId, BusinessDate);
        }
    }
}

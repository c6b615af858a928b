/*
 * Reads and writes food discount schemes and the per-food-type rates attached to each one. Every
 * single-scheme lookup goes through WithSettings, which keeps the first matching row and hangs its
 * rates on that row's FoodDiscountSetting property. Update(FoodDiscountsRow) reads that property
 * back and rewrites the stored rates in the same Npgsql transaction as the scheme. The employee
 * checks build on GetAFoodDiscountByEmpId, so they see that same first row.
 */
using System;
using System.Data;
using Npgsql;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IFoodDiscount
    {
        FoodDataSet.FoodDiscountsDataTable GetFoodDiscount();
        int Update(FoodDataSet.FoodDiscountsDataTable foodDiscounts);
        int Update(FoodDataSet.FoodDiscountsRow AFoodDiscount);
        int DeleteAFoodDiscount(Guid foodDiscountId);
        FoodDataSet.FoodDiscountsRow GetAFoodDiscount(Guid foodDisId);
        bool IsDiscountUnconstrained(Guid approverId, out bool isLimitDiscount);
        FoodDataSet.FoodDiscountsRow GetAFoodDiscountByEmpId(Guid approverId);
        FoodDataSet.FoodDiscountsRow GetAFoodDiscount(string clubCardNo, DateTime businessDate);
        FoodDataSet.V_DiscountSettingDataTable GetAFoodDiscountSettings(Guid foodDisId);
        bool CheckOperatorDiscount(Guid employeeId, DateTime businessdate, out string errString);
    }

    public class DBFoodDiscount : IFoodDiscount, IAutoIncrease
    {
        /// <summary>
        /// The adapter derives the next number from the value passed in and replaces it. Whenever
        /// the method returns, it returns true with ErrorMsg empty, so an adapter failure can only
        /// show up as an exception.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new FoodDiscountsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public FoodDataSet.FoodDiscountsDataTable GetFoodDiscount()
        {
            return new FoodDiscountsTableAdapter().GetData();
        }

        public int Update(FoodDataSet.FoodDiscountsDataTable foodDiscounts)
        {
            return new FoodDiscountsTableAdapter().Update(foodDiscounts);
        }

        /// <summary>
        /// Writes the scheme and puts its attached rates in place of those stored, in one
        /// transaction; a deleted row removes the scheme with its rates.
        /// </summary>
        public int Update(FoodDataSet.FoodDiscountsRow AFoodDiscount)
        {
            int count;
            // Disposing the transaction before Commit rolls it back, so if any statement throws,
            // both the scheme and its rates stay as they were stored.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // ImportRow copies the row with its RowState and versions into a fresh table, so
                // the generic updater sees just this one row and inserts it if Added or updates it
                // if Modified.
                FoodDataSet.FoodDiscountsDataTable table = new FoodDataSet.FoodDiscountsDataTable();
                if (AFoodDiscount.RowState == DataRowState.Deleted)
                {
                    // A deleted row's current values can no longer be read, so the key comes from
                    // its Original version.
                    count = DBSuit.Execute(transaction, "delete from dbo.FoodDiscounts where Id = @p0", AFoodDiscount["Id", DataRowVersion.Original]);
                }
                else
                {
                    table.ImportRow(AFoodDiscount);
                    count = TableAdapterBase.Update(table, "FoodDiscounts", transaction);
                    // A null FoodDiscountSetting leaves the stored rates untouched, while an
                    // attached but empty table deletes them all.
                    if (AFoodDiscount.FoodDiscountSetting != null)
                    {
                        // Delete-then-reinsert: each kept rate goes back with its own Id, so
                        // additions, edits and removals all come down to one rewrite.
                        DBSuit.Execute(transaction, "delete from dbo.FoodDiscountSetting where FoodDiscountId = @p0", AFoodDiscount.Id);
                        foreach (FoodDataSet.FoodDiscountSettingRow setting in AFoodDiscount.FoodDiscountSetting)
                        {
                            // Rows marked deleted are dropped by not reinserting them; reading
                            // their fields would throw.
                            if (setting.RowState != DataRowState.Deleted)
                            {
                                DBSuit.Execute(transaction, "insert into dbo.FoodDiscountSetting (Id, FoodDiscountId, FoodTypeId, Discount) values (@p0, @p1, @p2, @p3)",
                                    setting.Id, AFoodDiscount.Id, setting.FoodTypeId, setting.Discount);
                            }
                        }
                    }
                }
                transaction.Commit();
            }
            // AcceptChanges runs only after Commit, so a failed write leaves the row's pending
            // state in place. Afterwards an Added or Modified row is Unchanged and a Deleted one
            // is detached.
            AFoodDiscount.AcceptChanges();
            // The count covers the scheme row only, as the updater or the delete statement reports
            // it; the rate statements are not counted.
            return count;
        }

        public int DeleteAFoodDiscount(Guid foodDiscountId)
        {
            return new FoodDiscountsTableAdapter().DeleteById(foodDiscountId);
        }

        /// <summary>
        /// The first row of the table with its rates attached, or null.
        /// </summary>
        private static FoodDataSet.FoodDiscountsRow WithSettings(FoodDataSet.FoodDiscountsDataTable table)
        {
            // When the query matches several schemes, only the first in the adapter's order is
            // used.
            if (table.Count == 0)
            {
                return null;
            }
            table[0].FoodDiscountSetting = new FoodDiscountSettingTableAdapter().GetDiscountSettingByDiscountId(table[0].Id);
            return table[0];
        }

        public FoodDataSet.FoodDiscountsRow GetAFoodDiscount(Guid foodDisId)
        {
            return WithSettings(new FoodDiscountsTableAdapter().GetDataById(foodDisId));
        }

        /// <summary>
        /// Whether the employee's own scheme lets them discount freely, and whether within the
        /// rate limits; false for an employee with none.
        /// </summary>
        public bool IsDiscountUnconstrained(Guid approverId, out bool isLimitDiscount)
        {
            FoodDataSet.FoodDiscountsRow row = GetAFoodDiscountByEmpId(approverId);
            // Both outputs come from one lookup, and the out value is assigned before returning on
            // the null path too.
            isLimitDiscount = row != null && row.IsLimitDiscount;
            return row != null && row.IsDiscountUnconstrained;
        }

        public FoodDataSet.FoodDiscountsRow GetAFoodDiscountByEmpId(Guid approverId)
        {
            return WithSettings(new FoodDiscountsTableAdapter().GetDataByEmployeeId(approverId));
        }

        public FoodDataSet.FoodDiscountsRow GetAFoodDiscount(string clubCardNo, DateTime businessDate)
        {
            return WithSettings(new FoodDiscountsTableAdapter().GetDataByClubCardNo(clubCardNo, businessDate));
        }

        public FoodDataSet.V_DiscountSettingDataTable GetAFoodDiscountSettings(Guid foodDisId)
        {
            return new V_DiscountSettingTableAdapter().GetDataByFoodDiscountId(foodDisId);
        }

        /// <summary>
        /// True when the employee has a scheme in force on the date; otherwise errString says why.
        /// </summary>
        public bool CheckOperatorDiscount(Guid employeeId, DateTime businessdate, out string errString)
        {
            errString = string.Empty;
            FoodDataSet.FoodDiscountsRow row = GetAFoodDiscountByEmpId(employeeId);
            if (row == null)
            {
                errString = "该员工没有优惠方式";
                return false;
            }
            // Dates are compared without their time, and both ends are inclusive, while a null end
            // is open. For example, a scheme ending on day D passes at 23:00 on D and fails on
            // D+1, and a scheme with no EndDate passes on any later day.
            if ((!row.IsBeginDateNull() && row.BeginDate.Date > businessdate.Date) || (!row.IsEndDateNull() && row.EndDate.Date < businessdate.Date))
            {
                // The message quotes the scheme's name so the operator can tell which scheme has
                // lapsed or not yet started.
                errString = "该员工的优惠方式“" + row.FoodDiscountName + "”不在有效期内";
                return false;
            }
            return true;
        }
    }
}

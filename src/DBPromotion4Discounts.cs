/*
 * Reads and saves discount promotion schemes (Meal_Promotion4Discounts), their detail lines and a
 * view of a scheme, and also produces scheme numbers. Reads and the single-scheme delete each use
 * one generated adapter call. Saving opens one Npgsql connection and one transaction, so the
 * schemes table and the details table are committed together. If either write throws, Commit is
 * never reached, and disposing the transaction rolls back whatever was written.
 */
using System;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IPromotion4Discounts
    {
        PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4Discounts();
        PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4DiscountsById(Guid id);
        /// <summary>
        /// The details table may be null, in which case only the schemes are saved.
        /// </summary>
        void UpDateMealPromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsDataTable dt, PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable dtDetails);
        PromotionDataSet.Meal_V_Promotion4DiscountsDataTable GetVPromotion4Discounts(Guid id);
        PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable GetPromotionDetails4Discounts(Guid id);
        bool GetPromotionNo(string prefix, string tableName, string middle, int length, ref string CurrentValue, out string ErrorMsg);
        void DeletePromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsRow drow);
    }

    public class DBPromotion4Discounts : IPromotion4Discounts
    {
        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4Discounts()
        {
            return new Meal_Promotion4DiscountsTableAdapter().GetData();
        }

        public PromotionDataSet.Meal_Promotion4DiscountsDataTable GetPromotion4DiscountsById(Guid id)
        {
            return new Meal_Promotion4DiscountsTableAdapter().GetDataById(id);
        }

        /// <summary>
        /// Writes the schemes, then their details, in one transaction (a deleted scheme takes
        /// its details with it).
        /// </summary>
        public void UpDateMealPromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsDataTable dt, PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable dtDetails)
        {
            // Both the connection and the transaction are disposed on leaving this block. A
            // transaction left uncommitted by an exception is rolled back, so neither table keeps
            // a partial write.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Schemes are written before their details, inside the same transaction.
                TableAdapterBase.Update(dt, "Meal_Promotion4Discounts", transaction);
                // With null details, a scheme can be edited without touching its lines.
                if (dtDetails != null)
                {
                    TableAdapterBase.Update(dtDetails, "Meal_PromotionDetails4Discounts", transaction);
                }
                transaction.Commit();
            }
        }

        public PromotionDataSet.Meal_V_Promotion4DiscountsDataTable GetVPromotion4Discounts(Guid id)
        {
            return new Meal_V_Promotion4DiscountsTableAdapter().GetDataByPromotionId(id);
        }

        public PromotionDataSet.Meal_PromotionDetails4DiscountsDataTable GetPromotionDetails4Discounts(Guid id)
        {
            return new Meal_PromotionDetails4DiscountsTableAdapter().GetDataByPromotionId(id);
        }

        /// <summary>
        /// The next number of tableName: prefix and middle, then a sequence number, length
        /// characters in all.
        /// </summary>
        public bool GetPromotionNo(string prefix, string tableName, string middle, int length, ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            // prefix and middle are joined into one stem before the call; for example, "A" and "B"
            // give the stem "AB". The adapter works out the next number for that stem in
            // tableName, within length characters. The method always returns true and leaves
            // ErrorMsg empty.
            CurrentValue = new Meal_Promotion4DiscountsTableAdapter().GetNextNo(prefix + middle, tableName, length);
            return true;
        }

        public void DeletePromotion4Discounts(PromotionDataSet.Meal_Promotion4DiscountsRow drow)
        {
            // Deletes by the row's Id directly in the database; this code does not mark the row
            // deleted in its own table, so that table still holds the row.
            new Meal_Promotion4DiscountsTableAdapter().DeleteById(drow.Id);
        }
    }
}

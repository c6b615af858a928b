/*
 * Data access for set meals (suits), their dish lines and the dishes that may stand in for one
 * another; each call makes its own table adapter. Reads go straight to the adapters. The two
 * multi-table writes, Update and SaveAlternativeFoods, open one connection and one transaction,
 * clear the stored child rows and insert them again through the shared Execute helper, so a
 * failure before Commit stores nothing. Execute binds its values by position to @p0, @p1 and so
 * on, so each SQL text and its argument list must stay in the same order.
 */
using System;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface ISuit
    {
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);
        MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits();
        MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(bool isInActive);
        MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(string SuitNo, string SuitName, int NumberOfGuests, decimal Price, bool IsInActive);
        int Update(MealBusinessBaseInfoDataSet.SuitsRow mRow);
        MealBusinessBaseInfoDataSet.SuitsRow GetASuit(Guid Id);
        MealBusinessBaseInfoDataSet.SuitsRow GetASuit(string SuitNo);
        MealBusinessBaseInfoDataSet.SuitDetailsDataTable GetSuitDetails(Guid SuitId);
        MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable GetV_SuitDetails(Guid SuitId);
        MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4Suit(Guid CaptainsOrderId);
        bool ExchangeSuitFood(Guid OldFoodId, Guid NewFoodId, Guid SuitId);
        MealBusinessBaseInfoDataSet.SuitProfitRatioDataTable GetSuitProfitRatioDataTable();
        FoodDataSet.AlternativeFoodsViewDataTable GetAlternativeFoodsView();
        FoodDataSet.AlternativeFoodsDataTable GetAlternativeFoods();
        void SaveAlternativeFoods(FoodDataSet.AlternativeFoodListDataTable alterDT, Guid foodId);
        int DeleteAlternativeFoodsByFoodId(Guid foodid);
        FoodDataSet.AlternativeFoodListDataTable GetAlternativeFoodList(Guid foodid);
        FoodDataSet.AlternativeFoodListDataTable GetFoodList();
    }

    public class DBSuit : ISuit
    {
        /// <summary>
        /// The next suit number comes from GetNextNo, given the current value. The method always
        /// returns true with an empty ErrorMsg, so a failure reaches the caller as an exception.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            CurrentValue = new SuitsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits()
        {
            return new SuitsTableAdapter().GetData();
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(bool isInActive)
        {
            return new SuitsTableAdapter().GetDataByIsInActive(isInActive);
        }

        public MealBusinessBaseInfoDataSet.SuitsDataTable GetSuits(string SuitNo, string SuitName, int NumberOfGuests, decimal Price, bool IsInActive)
        {
            return new SuitsTableAdapter().Query(SuitNo, SuitName, NumberOfGuests, Price, IsInActive);
        }

        /// <summary>
        /// Writes the set meal and puts its attached dishes in place of those stored, in one
        /// transaction; a deleted row removes the set meal with its dishes.
        /// </summary>
        public int Update(MealBusinessBaseInfoDataSet.SuitsRow mRow)
        {
            // count holds only the rows affected by the Suits statement; the SuitDetails writes
            // are not added to it.
            int count;
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                if (mRow.RowState == DataRowState.Deleted)
                {
                    // The current values of a deleted row can't be read, so the Id is taken from
                    // the row's Original version.
                    count = Execute(transaction, "delete from dbo.Suits where Id = @p0", mRow["Id", DataRowVersion.Original]);
                }
                else
                {
                    // The upsert serves new and changed suits alike: with no row of that Id it
                    // inserts, otherwise the conflict clause overwrites every other column.
                    // PostgreSQL reports one affected row in either case, so any RowState other
                    // than Deleted takes this path.
                    count = Execute(transaction, "insert into dbo.Suits (Id, SuitNo, SuitName, NumberOfGuests, Price, IsInActive) values (@p0, @p1, @p2, @p3, @p4, @p5) "
                        + "on conflict (Id) do update set SuitNo = excluded.SuitNo, SuitName = excluded.SuitName, NumberOfGuests = excluded.NumberOfGuests, "
                        + "Price = excluded.Price, IsInActive = excluded.IsInActive", mRow.Id, mRow.SuitNo, mRow.SuitName, mRow.NumberOfGuests, mRow.Price, mRow.IsInActive);
                    // A null SuitDetails leaves the stored lines untouched, while an empty one
                    // deletes them all, because the delete runs and the loop then inserts nothing.
                    if (mRow.SuitDetails != null)
                    {
                        // The stored lines are cleared first, so lines the caller removed
                        // disappear and every kept line is written again with its own Id under
                        // mRow.Id.
                        Execute(transaction, "delete from dbo.SuitDetails where SuitId = @p0", mRow.Id);
                        foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow detail in mRow.SuitDetails)
                        {
                            Execute(transaction, "insert into dbo.SuitDetails (Id, SuitId, FoodId, Price, Quantity, Specification, SpecificationNo, IsChangeBySuitQuantity, SortOrder) "
                                + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", detail.Id, mRow.Id, detail.FoodId, detail.Price, detail.Quantity,
                                detail.Specification, detail.SpecificationNo, detail.IsChangeBySuitQuantity, detail.SortOrder);
                        }
                    }
                }
                // Nothing is stored until this point. If any statement throws, the transaction is
                // disposed uncommitted and rolled back, AcceptChanges below is skipped and mRow
                // keeps its pending state.
                transaction.Commit();
            }
            // Runs only after a successful commit: an added or modified row becomes Unchanged, and
            // a deleted row is removed from its table.
            mRow.AcceptChanges();
            return count;
        }

        internal static int Execute(NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, transaction.Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return command.ExecuteNonQuery();
        }

        public MealBusinessBaseInfoDataSet.SuitsRow GetASuit(Guid Id)
        {
            MealBusinessBaseInfoDataSet.SuitsDataTable table = new SuitsTableAdapter().GetDataById(Id);
            // Null when no suit has the Id; otherwise the first row returned. GetASuit(string) and
            // GetAMeal_CaptainsOrders4Suit follow the same rule.
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessBaseInfoDataSet.SuitsRow GetASuit(string SuitNo)
        {
            MealBusinessBaseInfoDataSet.SuitsDataTable table = new SuitsTableAdapter().GetDataBySuitNo(SuitNo);
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessBaseInfoDataSet.SuitDetailsDataTable GetSuitDetails(Guid SuitId)
        {
            return new SuitDetailsTableAdapter().GetDataBySuitId(SuitId);
        }

        public MealBusinessBaseInfoDataSet.V_SuitDetailsDataTable GetV_SuitDetails(Guid SuitId)
        {
            return new V_SuitDetailsTableAdapter().GetDataBySuitId(SuitId);
        }

        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow GetAMeal_CaptainsOrders4Suit(Guid CaptainsOrderId)
        {
            MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable table = new Meal_CaptainsOrders4SuitsTableAdapter().GetDataByCaptainsOrderId(CaptainsOrderId);
            return table.Count == 0 ? null : table[0];
        }

        public bool ExchangeSuitFood(Guid OldFoodId, Guid NewFoodId, Guid SuitId)
        {
            // True when the exchange changed at least one row; a count of 0 gives false.
            return new SuitDetailsTableAdapter().ExchangeFood(OldFoodId, NewFoodId, SuitId) > 0;
        }

        public MealBusinessBaseInfoDataSet.SuitProfitRatioDataTable GetSuitProfitRatioDataTable()
        {
            return new SuitProfitRatioTableAdapter().GetData();
        }

        public FoodDataSet.AlternativeFoodsViewDataTable GetAlternativeFoodsView()
        {
            return new AlternativeFoodsViewTableAdapter().GetData();
        }

        public FoodDataSet.AlternativeFoodsDataTable GetAlternativeFoods()
        {
            return new AlternativeFoodsTableAdapter().GetData();
        }

        /// <summary>
        /// The dishes of alterDT (their FoodId) become the alternatives of foodId, in place of
        /// those stored, in one transaction.
        /// </summary>
        public void SaveAlternativeFoods(FoodDataSet.AlternativeFoodListDataTable alterDT, Guid foodId)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // All stored alternatives of foodId are removed first, so an empty alterDT leaves
                // the dish with none.
                Execute(transaction, "delete from dbo.AlternativeFoods where FoodId = @p0", foodId);
                foreach (FoodDataSet.AlternativeFoodListRow row in alterDT)
                {
                    // Deleted rows are left out: their current values can't be read, and leaving
                    // them out is what removes them from the stored list.
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // Each link gets a fresh Guid as its Id; the row's FoodId becomes
                        // AlternativeFoodId and foodId becomes the owner. The row states in
                        // alterDT are left as they were.
                        Execute(transaction, "insert into dbo.AlternativeFoods (Id, FoodId, AlternativeFoodId) values (@p0, @p1, @p2)", Guid.NewGuid(), foodId, row.FoodId);
                    }
                }
                transaction.Commit();
            }
        }

        public int DeleteAlternativeFoodsByFoodId(Guid foodid)
        {
            return new AlternativeFoodsTableAdapter().DeleteByFoodId(foodid);
        }

        public FoodDataSet.AlternativeFoodListDataTable GetAlternativeFoodList(Guid foodid)
        {
            return new AlternativeFoodListTableAdapter().GetDataByFoodId(foodid);
        }

        public FoodDataSet.AlternativeFoodListDataTable GetFoodList()
        {
            return new AlternativeFoodListTableAdapter().GetData();
        }
    }
}

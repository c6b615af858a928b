/*
 * Keeps the links between chefs and the dishes they cook. It offers reads of all links, a view of
 * them, one chef's links, one link by Id or by dish, a batch write and a per-chef delete. The
 * batch write runs in one transaction; in old chef report mode it first removes any other chef
 * from each newly linked dish. The reads and the delete each use a fresh adapter.
 */
using System;
using System.Data;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IChef4Foods
    {
        MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods();
        MealKitchenDataSet.V_Chef4FoodsDataTable GetV_Chef4Foods();
        MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods(Guid chef);
        MealKitchenDataSet.Chef4FoodsRow GetAChef4Food(Guid Id);
        MealKitchenDataSet.Chef4FoodsRow GetAChef4FoodByFoodId(Guid FoodId);
        int Update(MealKitchenDataSet.Chef4FoodsDataTable mChef4Foods, bool isUseOldChefReport);
        bool Delete(Guid chef);
    }

    public class DBChef4Foods : IChef4Foods
    {
        public MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods()
        {
            return new Chef4FoodsTableAdapter().GetData();
        }

        public MealKitchenDataSet.V_Chef4FoodsDataTable GetV_Chef4Foods()
        {
            return new V_Chef4FoodsTableAdapter().GetData();
        }

        public MealKitchenDataSet.Chef4FoodsDataTable GetChef4Foods(Guid chef)
        {
            // All links of one chef, or an empty table.
            return new Chef4FoodsTableAdapter().GetDataByChefId(chef);
        }

        public MealKitchenDataSet.Chef4FoodsRow GetAChef4Food(Guid Id)
        {
            MealKitchenDataSet.Chef4FoodsDataTable table = new Chef4FoodsTableAdapter().GetDataById(Id);
            // Lookup by link Id: the first row, or null.
            return table.Count == 0 ? null : table[0];
        }

        public MealKitchenDataSet.Chef4FoodsRow GetAChef4FoodByFoodId(Guid FoodId)
        {
            MealKitchenDataSet.Chef4FoodsDataTable table = new Chef4FoodsTableAdapter().GetDataByFoodId(FoodId);
            // Outside old chef report mode a dish can hold several links. Only the first returned
            // row is given here, and null when there is none.
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Writes the assignments in one transaction. With the old chef report a dish has one
        /// chef, so a dish newly assigned leaves the chef it had.
        /// </summary>
        public int Update(MealKitchenDataSet.Chef4FoodsDataTable mChef4Foods, bool isUseOldChefReport)
        {
            int count;
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                if (isUseOldChefReport)
                {
                    foreach (MealKitchenDataSet.Chef4FoodsRow row in mChef4Foods)
                    {
                        // Only rows added in this batch trigger the clean-up. Changed and deleted
                        // rows are left to the batch write.
                        if (row.RowState == DataRowState.Added)
                        {
                            // Removes every other link of that dish except this new row's own Id,
                            // inside the same transaction. Example: dish D is linked to chef A and
                            // a new row links D to chef B; A's link is deleted before B's row is
                            // inserted, and a failure later rolls the removal back too.
                            DBSuit.Execute(transaction, "delete from dbo.Chef4Foods where FoodId = @p0 and Id <> @p1", row.FoodId, row.Id);
                        }
                    }
                }
                // The batch write comes after the clean-up, so the new link is the only one the
                // dish keeps. The returned count is the number of rows the update affected.
                count = TableAdapterBase.Update(mChef4Foods, "Chef4Foods", transaction);
                transaction.Commit();
            }
            return count;
        }

        public bool Delete(Guid chef)
        {
            // True when at least one of the chef's links was removed.
            return new Chef4FoodsTableAdapter().DeleteByChefId(chef) > 0;
        }
    }
}

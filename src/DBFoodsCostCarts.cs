/*
 * Manages cost cards, each a food with its materials, quantities and units, along with material
 * processing standards. Reads go through generated table adapters. Writes bypass the adapters and
 * send SQL with positional parameters through the private Execute helper, on a connection from
 * TableAdapterBase.OpenConnection. Saves are insert-or-update on Id, so the same call either
 * creates a card or overwrites it, and SaveAFoodsCostCart replaces the card's material rows
 * wholesale inside one transaction with the card itself.
 */
using System;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IFoodsCostCarts
    {
        FoodsCostCartsDataSet.FoodsCostCartsDataTable GetFoodsCostCarts();
        FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCart(Guid id);
        FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCartByFoodId(Guid foodId);
        FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable GetFoodsCostDetails(Guid foodsCostCartId);
        void SaveAFoodsCostCart(FoodsCostCartsDataSet.FoodsCostCartsRow theFoodsCostCart);
        void DeleteAFoodsCostCart(Guid FoodsCostCartId);
        FoodsCostCartsDataSet.MaterialProcessingsDataTable QueryMaterialProcessings();
        FoodsCostCartsDataSet.V_MaterialProcessingStandardsDataTable GetAV_MaterialProcessingStandardsById(Guid materialProcessingStandardsId);
        FoodsCostCartsDataSet.V_MaterialProcessingDetailsDataTable GetV_MaterialProcessingDetailsById(Guid materialProcessingStandardsId);
        void SaveAMaterialProcessingStandards(FoodsCostCartsDataSet.V_MaterialProcessingStandardsRow theMaterialProcessingStandards);
        void DeleteAMaterialProcessingStandards(Guid MaterialProcessingStandardsId);
        FoodsCostCartsDataSet.V_FoodsCostCartsDataTable QueryFoodsCostCarts(int businessType);
        FoodsCostCartsDataSet.V_FoodsCostCartsDetailsDataTable GetV_FoodsCostCartsDetailsById(Guid FoodsCostCartsId);
        void SaveAFoodsCostCartsByView(FoodsCostCartsDataSet.V_FoodsCostCartsRow theFoodsCostCarts);
    }

    public class DBFoodsCostCarts : IFoodsCostCarts
    {
        public FoodsCostCartsDataSet.FoodsCostCartsDataTable GetFoodsCostCarts()
        {
            return new FoodsCostCartsTableAdapter().GetData();
        }

        public FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCart(Guid id)
        {
            FoodsCostCartsDataSet.FoodsCostCartsDataTable table = new FoodsCostCartsTableAdapter().GetDataById(id);
            // Returns null, not an exception, when no card has that Id.
            return table.Count == 0 ? null : table[0];
        }

        public FoodsCostCartsDataSet.FoodsCostCartsRow GetAFoodsCostCartByFoodId(Guid foodId)
        {
            FoodsCostCartsDataSet.FoodsCostCartsDataTable table = new FoodsCostCartsTableAdapter().GetDataByFoodId(foodId);
            // If a food has several cards, only the first one returned is used.
            return table.Count == 0 ? null : table[0];
        }

        public FoodsCostCartsDataSet.FoodsCostCartsDetailsDataTable GetFoodsCostDetails(Guid foodsCostCartId)
        {
            return new FoodsCostCartsDetailsTableAdapter().GetDataByFoodsCostCartsId(foodsCostCartId);
        }

        /// <summary>
        /// Writes the card and, when attached, its materials in place of those stored, in one
        /// transaction.
        /// </summary>
        public void SaveAFoodsCostCart(FoodsCostCartsDataSet.FoodsCostCartsRow theFoodsCostCart)
        {
            // Disposing the uncommitted transaction rolls it back, so a failed material insert
            // also undoes the card write and the delete of its old materials.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // on conflict (Id) makes this an upsert: a new Id inserts, and an existing one has
                // every listed column overwritten, so the row's RowState is not consulted;
                // PostgreSQL needs a unique constraint on Id for this to work. BusinessType is
                // tested with IsBusinessTypeNull first because the typed getter throws on a null
                // column; the null then reaches Execute, which stores it as SQL NULL.
                Execute(connection, transaction, "insert into dbo.FoodsCostCarts (Id, FoodId, appoint, QualityStandards, Step, BusinessType) values (@p0, @p1, @p2, @p3, @p4, @p5) "
                    + "on conflict (Id) do update set FoodId = excluded.FoodId, appoint = excluded.appoint, QualityStandards = excluded.QualityStandards, "
                    + "Step = excluded.Step, BusinessType = excluded.BusinessType",
                    theFoodsCostCart.Id, theFoodsCostCart.FoodId, theFoodsCostCart.appoint, theFoodsCostCart.QualityStandards, theFoodsCostCart.Step,
                    theFoodsCostCart.IsBusinessTypeNull() ? (object)null : theFoodsCostCart.BusinessType);
                // Null details leave the stored materials as they are, while an attached empty
                // table removes them all.
                if (theFoodsCostCart.FoodsCostCartsDetails != null)
                {
                    // The detail insert carries no Id, so rows are never matched up: every save
                    // deletes the card's materials and writes the current set afresh.
                    Execute(connection, transaction, "delete from dbo.FoodsCostCartsDetails where FoodsCostCartsId = @p0", theFoodsCostCart.Id);
                    foreach (FoodsCostCartsDataSet.FoodsCostCartsDetailsRow detail in theFoodsCostCart.FoodsCostCartsDetails)
                    {
                        // Deleted rows are left out of the new set, and their fields could not be
                        // read anyway.
                        if (detail.RowState != System.Data.DataRowState.Deleted)
                        {
                            // Each row is filed under the card's Id, whatever FoodsCostCartsId it
                            // carried before.
                            Execute(connection, transaction, "insert into dbo.FoodsCostCartsDetails (FoodsCostCartsId, MaterialId, MaterialName, Quantity, CardUnit, StockUnit, isAutoOutStock) "
                                + "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", theFoodsCostCart.Id, detail.MaterialId, detail.MaterialName, detail.Quantity, detail.CardUnit, detail.StockUnit, detail.isAutoOutStock);
                        }
                    }
                }
                // Only at this point do the card and all of its new materials become visible to
                // other connections, and they become visible together.
                transaction.Commit();
            }
        }

        private static void Execute(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The card goes with its materials.
        /// </summary>
        public void DeleteAFoodsCostCart(Guid FoodsCostCartId)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                // Runs outside any transaction, committing as soon as it executes.
                Execute(connection, null, "delete from dbo.FoodsCostCarts where Id = @p0", FoodsCostCartId);
            }
        }

        public FoodsCostCartsDataSet.MaterialProcessingsDataTable QueryMaterialProcessings()
        {
            return new MaterialProcessingsTableAdapter().GetData();
        }

        public FoodsCostCartsDataSet.V_MaterialProcessingStandardsDataTable GetAV_MaterialProcessingStandardsById(Guid materialProcessingStandardsId)
        {
            return new V_MaterialProcessingStandardsTableAdapter().GetDataById(materialProcessingStandardsId);
        }

        public FoodsCostCartsDataSet.V_MaterialProcessingDetailsDataTable GetV_MaterialProcessingDetailsById(Guid materialProcessingStandardsId)
        {
            return new V_MaterialProcessingDetailsTableAdapter().GetDataByStandardsId(materialProcessingStandardsId);
        }

        public void SaveAMaterialProcessingStandards(FoodsCostCartsDataSet.V_MaterialProcessingStandardsRow theMaterialProcessingStandards)
        {
            // A single upsert on Id, run on its own connection with no transaction, so it creates
            // or overwrites the standard in one step.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                // Only the base table's columns are taken from the view row; any other view
                // columns are not written.
                Execute(connection, null, "insert into dbo.MaterialProcessingStandards (Id, MaterialId, MaterialProcessingId, NetRate) values (@p0, @p1, @p2, @p3) "
                    + "on conflict (Id) do update set MaterialId = excluded.MaterialId, MaterialProcessingId = excluded.MaterialProcessingId, NetRate = excluded.NetRate",
                    theMaterialProcessingStandards.Id, theMaterialProcessingStandards.MaterialId, theMaterialProcessingStandards.MaterialProcessingId, theMaterialProcessingStandards.NetRate);
            }
        }

        public void DeleteAMaterialProcessingStandards(Guid MaterialProcessingStandardsId)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                Execute(connection, null, "delete from dbo.MaterialProcessingStandards where Id = @p0", MaterialProcessingStandardsId);
            }
        }

        public FoodsCostCartsDataSet.V_FoodsCostCartsDataTable QueryFoodsCostCarts(int businessType)
        {
            return new V_FoodsCostCartsTableAdapter().GetDataByBusinessType(businessType);
        }

        public FoodsCostCartsDataSet.V_FoodsCostCartsDetailsDataTable GetV_FoodsCostCartsDetailsById(Guid FoodsCostCartsId)
        {
            return new V_FoodsCostCartsDetailsTableAdapter().GetDataByFoodsCostCartsId(FoodsCostCartsId);
        }

        /// <summary>
        /// Writes the card's own columns from the view row.
        /// </summary>
        public void SaveAFoodsCostCartsByView(FoodsCostCartsDataSet.V_FoodsCostCartsRow theFoodsCostCarts)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            {
                // This is the same statement as the first step of SaveAFoodsCostCart; because it
                // is a single statement, it needs no transaction.
                Execute(connection, null, "insert into dbo.FoodsCostCarts (Id, FoodId, appoint, QualityStandards, Step, BusinessType) values (@p0, @p1, @p2, @p3, @p4, @p5) "
                    + "on conflict (Id) do update set FoodId = excluded.FoodId, appoint = excluded.appoint, QualityStandards = excluded.QualityStandards, "
                    + "Step = excluded.Step, BusinessType = excluded.BusinessType",
                    theFoodsCostCarts.Id, theFoodsCostCarts.FoodId, theFoodsCostCarts.appoint, theFoodsCostCarts.QualityStandards, theFoodsCostCarts.Step,
                    theFoodsCostCarts.IsBusinessTypeNull() ? (object)null : theFoodsCostCarts.BusinessType);
            }
        }
    }
}

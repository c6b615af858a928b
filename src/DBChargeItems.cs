/*
 * Provides data access for the table-charge side of a bill. It covers charge items, the timed
 * states of each table session, the charges worked out from them per table and per bill, their
 * discounts, and the dish sums they rest on. Most methods build a fresh table adapter and return
 * its result directly, so nothing is shared between calls. SaveArrangedTableState is the one write
 * that spans several tables: it saves states together with the charge rows attached to them, in a
 * single PostgreSQL transaction, through TableAdapterBase.
 */
using System;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters;

namespace Obneza.Meal
{
    public interface IChargeItems
    {
        ChargeItemsDataSet.ChargeItemsDataTable GetChargeItems();

        ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByBillId(Guid BillId);

        ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableState(Guid billid);

        void UpdateArrangedTableState(ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState);

        void DeleteArrangedTableChargesByBillId(Guid BillId);

        ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByArrangedId(Guid ArrangedTableId);

        ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByDiningTableId(Guid DiningTableId);

        decimal SelectSumDues4Food(Guid ArrangedTableId);

        decimal SelectSumDues4FoodNoGratis(Guid ArrangedTableId);

        decimal SelectSumBaseDues4Food(Guid ArrangedTableId);

        decimal SelectSumBaseDues4FoodNoGratis(Guid ArrangedTableId);

        int SelectNumberOfAdults(Guid ArrangedTableId);

        void SaveArrangedTableState(ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState);

        ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByArranged(Guid arrangedTableId);

        ChargeItemsDataSet.ChargeDiscountSettingDataTable QueryChargeDiscount(Guid BillId);

        void DeleteBillTimeChargesByBillId(Guid BillId);

        ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillTimeChargesByBillId(Guid billid);

        ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillChargesContainReversedByBillId(Guid billid);

        ChargeItemsDataSet.V_ArrangedTableChargesDataTable QueryArrangedTableCharges(Guid billid, Guid tableid);

        bool UpdateBillTimeChargesDiscount(Guid billid, Guid chargeitemid, int discount);

        bool UpdateArrangedTableChargesDiscont(Guid billid, Guid chargeitemid, int discount);

        decimal GetBillConsumeDiscount(Guid billid);

        void UpdateArrangedTableStateByBillId(Guid billid, bool isstoptime);

        void UpdateArrangedTableStateBuyOut(Guid arrangedTableId, bool isbuyout, int BuyOutRoomCharge, bool IsBoughtDeal);

        ChargeItemsDataSet.MealOrderFoodsDataTable GetOrderFoodsByArrangedTableId(Guid arrangedTableId);

        ChargeItemsDataSet.MealBusinessHoursDataTable GetBusinessHours();
    }

    public class DBChargeItems : IChargeItems
    {
        public ChargeItemsDataSet.ChargeItemsDataTable GetChargeItems()
        {
            return new ChargeItemsTableAdapter().GetData();
        }

        /// <summary>
        /// The current state of each table of the bill (one row a table).
        /// </summary>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByBillId(Guid BillId)
        {
            // Goes through GetLastStatesByBillId, whereas QueryArrangedTableState below uses
            // GetDataByBillId for the same bill.
            return new ArrangedTableStateTableAdapter().GetLastStatesByBillId(BillId);
        }

        /// <summary>
        /// Every timed span of the bill's tables, each to be charged.
        /// </summary>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableState(Guid billid)
        {
            return new ArrangedTableStateTableAdapter().GetDataByBillId(billid);
        }

        public void UpdateArrangedTableState(ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState)
        {
            // Writes added, changed and deleted state rows on their own. Any charge rows attached
            // to the table are not saved here; SaveArrangedTableState saves them.
            new ArrangedTableStateTableAdapter().Update(dtArrangedTableState);
        }

        public void DeleteArrangedTableChargesByBillId(Guid BillId)
        {
            // Removes all per-table charge rows of the bill in one statement, outside any
            // transaction. Nothing here works them out again.
            new ArrangedTableChargesTableAdapter().DeleteByBillId(BillId);
        }

        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByArrangedId(Guid ArrangedTableId)
        {
            // Charge items set for the dining table of one session, looked up by session Id.
            return new DiningTablesChargeItemsTableAdapter().GetDataByArrangedTableId(ArrangedTableId);
        }

        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByDiningTableId(Guid DiningTableId)
        {
            // The same kind of rows, looked up by the physical dining table instead of a session.
            return new DiningTablesChargeItemsTableAdapter().GetDataByDiningTableId(DiningTableId);
        }

        public decimal SelectSumDues4Food(Guid ArrangedTableId)
        {
            // The four dish sums call the same adapter query and differ only in two flags. The
            // second flag is false in the NoGratis variants, and the third is true in the Base
            // variants. So the plain sum passes (true, false), NoGratis passes (false, false),
            // Base passes (true, true) and BaseNoGratis passes (false, true).
            return new MealOrderFoodsTableAdapter().SumDues4Food(ArrangedTableId, true, false);
        }

        public decimal SelectSumDues4FoodNoGratis(Guid ArrangedTableId)
        {
            return new MealOrderFoodsTableAdapter().SumDues4Food(ArrangedTableId, false, false);
        }

        public decimal SelectSumBaseDues4Food(Guid ArrangedTableId)
        {
            return new MealOrderFoodsTableAdapter().SumDues4Food(ArrangedTableId, true, true);
        }

        public decimal SelectSumBaseDues4FoodNoGratis(Guid ArrangedTableId)
        {
            return new MealOrderFoodsTableAdapter().SumDues4Food(ArrangedTableId, false, true);
        }

        public int SelectNumberOfAdults(Guid ArrangedTableId)
        {
            // Reads the adult count through the same adapter as the dish sums.
            return new MealOrderFoodsTableAdapter().SelectNumberOfAdults(ArrangedTableId);
        }

        /// <summary>
        /// Saves the states with the charge rows worked out for them (DtArrangedTableCharges,
        /// DtBillTimeCharges), in one transaction.
        /// </summary>
        public void SaveArrangedTableState(ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState)
        {
            // Opens its own connection and transaction, apart from any other call. If any of the
            // writes below throws, Commit is never reached, and disposing the uncommitted
            // transaction rolls all of them back.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // States are written first, ahead of the charge rows that belong to them.
                TableAdapterBase.Update(dtArrangedTableState, "ArrangedTableState", transaction);
                // The two charge tables hang off the state table as properties. Either may be
                // null; a null one is skipped while the others are still saved.
                if (dtArrangedTableState.DtArrangedTableCharges != null)
                {
                    TableAdapterBase.Update(dtArrangedTableState.DtArrangedTableCharges, "ArrangedTableCharges", transaction);
                }
                if (dtArrangedTableState.DtBillTimeCharges != null)
                {
                    TableAdapterBase.Update(dtArrangedTableState.DtBillTimeCharges, "BillTimeCharges", transaction);
                }
                transaction.Commit();
            }
        }

        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByArranged(Guid arrangedTableId)
        {
            return new ArrangedTableStateTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public ChargeItemsDataSet.ChargeDiscountSettingDataTable QueryChargeDiscount(Guid BillId)
        {
            // Discount settings for the bill's charges, looked up by bill Id.
            return new ChargeDiscountSettingTableAdapter().GetDataByBillId(BillId);
        }

        public void DeleteBillTimeChargesByBillId(Guid BillId)
        {
            // Removes all of the bill's time charges in one statement, outside any transaction.
            new BillTimeChargesTableAdapter().DeleteByBillId(BillId);
        }

        public ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillTimeChargesByBillId(Guid billid)
        {
            return new V_BillTimeChargesTableAdapter().GetDataByBillId(billid);
        }

        /// <summary>
        /// The bill's charges, or, for a reversal's Id (V_ReversedBills), those of the bill it
        /// reversed: the charge rows are kept by bill whatever its state.
        /// </summary>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillChargesContainReversedByBillId(Guid billid)
        {
            return new V_BillTimeChargesTableAdapter().GetDataByBillIdContainReversed(billid);
        }

        public ChargeItemsDataSet.V_ArrangedTableChargesDataTable QueryArrangedTableCharges(Guid billid, Guid tableid)
        {
            // Charges for one dining table within one bill; a row must match both Ids.
            return new V_ArrangedTableChargesTableAdapter().GetDataByBillIdAndDiningTableId(billid, tableid);
        }

        public bool UpdateBillTimeChargesDiscount(Guid billid, Guid chargeitemid, int discount)
        {
            // True when the adapter changed at least one row. False when the bill has no time
            // charge for that charge item.
            return new BillTimeChargesTableAdapter().UpdateDiscount(billid, chargeitemid, discount) > 0;
        }

        public bool UpdateArrangedTableChargesDiscont(Guid billid, Guid chargeitemid, int discount)
        {
            // Follows the same rule for per-table charges: false means no row matched the bill and
            // charge item.
            return new ArrangedTableChargesTableAdapter().UpdateDiscount(billid, chargeitemid, discount) > 0;
        }

        public decimal GetBillConsumeDiscount(Guid billid)
        {
            // The discount amount read from the bill's time charges by the adapter.
            return new BillTimeChargesTableAdapter().GetDiscountAmount(billid);
        }

        public void UpdateArrangedTableStateByBillId(Guid billid, bool isstoptime)
        {
            // Sets the stop-time flag on the bill's table states in one call. The flag is written
            // as given, so true and false both go through this method.
            new ArrangedTableStateTableAdapter().UpdateStopTimeByBillId(billid, isstoptime);
        }

        public void UpdateArrangedTableStateBuyOut(Guid arrangedTableId, bool isbuyout, int BuyOutRoomCharge, bool IsBoughtDeal)
        {
            // Sets the buy-out flag, the room charge and IsBoughtDeal of the session's states in a
            // single update.
            new ArrangedTableStateTableAdapter().UpdateBuyOut(arrangedTableId, isbuyout, BuyOutRoomCharge, IsBoughtDeal);
        }

        public ChargeItemsDataSet.MealOrderFoodsDataTable GetOrderFoodsByArrangedTableId(Guid arrangedTableId)
        {
            // Dish rows of one session as this data set shapes them, for the charge calculation.
            return new MealOrderFoodsTableAdapter().GetDataByArrangedTableId(arrangedTableId);
        }

        public ChargeItemsDataSet.MealBusinessHoursDataTable GetBusinessHours()
        {
            // Business hours as this data set holds them.
            return new MealBusinessHoursTableAdapter().GetData();
        }
    }
}

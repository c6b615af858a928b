/*
 * Reads and updates the timed charges of a meal bill. These include the charge items, the items
 * set per dining table, the timing states of the bill's arranged tables, the per-table and
 * per-bill charge rows, discount settings, business hours, ordered foods and service charges. Most
 * bill-level queries find the bill's tables by joining Meal_ArrangedTables on BillId. State rows
 * come back oldest ArrangeDatetime first, and changes go back either as typed tables through the
 * base Update or as direct update statements.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters
{
    public class ChargeItemsTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.ChargeItemsDataTable GetData()
        {
            return GetData<ChargeItemsDataSet.ChargeItemsDataTable>("select * from dbo.ChargeItems order by No");
        }
    }

    public class DiningTablesChargeItemsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The trailing space lets callers append a where clause, or a further join, straight after
        /// the join. ChargeItemsNo is the joined item's No.
        /// </summary>
        private const string Select = "select d.*, c.No as ChargeItemsNo from dbo.DiningTablesChargeItems d join dbo.ChargeItems c on c.Id = d.ChargeItemsId ";

        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            return GetData<ChargeItemsDataSet.DiningTablesChargeItemsDataTable>(Select + "where d.DiningTableId = @p0 order by c.No", diningTableId);
        }

        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            // Adds a join to Meal_ArrangedTables so that the arranged table's DiningTableId
            // selects the rows. The extra join fits because Select stops before any where clause.
            return GetData<ChargeItemsDataSet.DiningTablesChargeItemsDataTable>(Select + "join dbo.Meal_ArrangedTables a on a.DiningTableId = d.DiningTableId where a.Id = @p0 order by c.No", arrangedTableId);
        }
    }

    public class ArrangedTableStateTableAdapter : TableAdapterBase
    {
        private const string OfBill = "select s.* from dbo.ArrangedTableState s join dbo.Meal_ArrangedTables a on a.Id = s.ArrangedTableId where a.BillId = @p0 ";

        /// <summary>
        /// The current state (IsLastState) of each table of the bill.
        /// </summary>
        public ChargeItemsDataSet.ArrangedTableStateDataTable GetLastStatesByBillId(Guid billId)
        {
            return GetData<ChargeItemsDataSet.ArrangedTableStateDataTable>(OfBill + "and s.IsLastState order by s.ArrangeDatetime", billId);
        }

        /// <summary>
        /// Every timed span (state) of the bill's tables, a table continued after a stop having
        /// one for each span.
        /// </summary>
        public ChargeItemsDataSet.ArrangedTableStateDataTable GetDataByBillId(Guid billId)
        {
            // Unlike GetLastStatesByBillId, there is no IsLastState filter. Earlier spans of the
            // same table therefore come back too, oldest ArrangeDatetime first.
            return GetData<ChargeItemsDataSet.ArrangedTableStateDataTable>(OfBill + "order by s.ArrangeDatetime", billId);
        }

        public ChargeItemsDataSet.ArrangedTableStateDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<ChargeItemsDataSet.ArrangedTableStateDataTable>("select * from dbo.ArrangedTableState where ArrangedTableId = @p0 order by ArrangeDatetime", arrangedTableId);
        }

        /// <summary>
        /// Stops the timing of the bill's tables at the server's time, or lets it run again.
        /// </summary>
        public int UpdateStopTimeByBillId(Guid billId, bool isStopTime)
        {
            // @p1 is used twice. When stopping, StopDatetime becomes the database's
            // localtimestamp; when resuming, the case keeps the old StopDatetime and only
            // IsStopTime changes. The from clause reaches the bill through Meal_ArrangedTables,
            // and only IsLastState rows change.
            return Execute("update dbo.ArrangedTableState s set IsStopTime = @p1, StopDatetime = case when @p1 then localtimestamp else s.StopDatetime end "
                + "from dbo.Meal_ArrangedTables a where a.Id = s.ArrangedTableId and a.BillId = @p0 and s.IsLastState", billId, isStopTime);
        }

        public int UpdateBuyOut(Guid arrangedTableId, bool isBuyOut, int buyOutRoomCharge, bool isBoughtDeal)
        {
            // Only the table's current state row (IsLastState) receives the buy-out values;
            // earlier spans keep their own values.
            return Execute("update dbo.ArrangedTableState set IsBuyOut = @p1, BuyOutRoomCharge = @p2, IsBoughtDeal = @p3 where ArrangedTableId = @p0 and IsLastState",
                arrangedTableId, isBuyOut, buyOutRoomCharge, isBoughtDeal);
        }

        public int Update(ChargeItemsDataSet.ArrangedTableStateDataTable table)
        {
            return Update(table, "ArrangedTableState");
        }
    }

    public class ArrangedTableChargesTableAdapter : TableAdapterBase
    {
        public int DeleteByBillId(Guid billId)
        {
            // The bill's rows are found through Meal_ArrangedTables.BillId, so this deletes only
            // the charges of tables that are listed there for this bill.
            return Execute("delete from dbo.ArrangedTableCharges where ArragedTablesId in (select Id from dbo.Meal_ArrangedTables where BillId = @p0)", billId);
        }

        /// <summary>
        /// Sets the discount (percent) of a charge item on the bill's tables and reprices it.
        /// </summary>
        public int UpdateDiscount(Guid billId, Guid chargeItemsId, int discount)
        {
            // Charge4Consume becomes (Dues4Cosume − ConsumeDis) × discount / 100, rounded to 2
            // places. For example, dues 200, ConsumeDis 20 and discount 80 give 180 × 80 / 100 =
            // 144, and a discount of 100 leaves the net 180 unchanged.
            return Execute("update dbo.ArrangedTableCharges set Discount = @p2, Charge4Consume = round((Dues4Cosume - ConsumeDis) * @p2 / 100, 2) "
                + "where ChargeItemsId = @p1 and ArragedTablesId in (select Id from dbo.Meal_ArrangedTables where BillId = @p0)", billId, chargeItemsId, discount);
        }
    }

    public class BillTimeChargesTableAdapter : TableAdapterBase
    {
        public int DeleteByBillId(Guid billId)
        {
            return Execute("delete from dbo.BillTimeCharges where BillId = @p0", billId);
        }

        public int UpdateDiscount(Guid billId, Guid chargeItemsId, int discount)
        {
            // Uses the same pricing as the per-table UpdateDiscount, applied to the per-bill rows
            // that it finds directly by BillId.
            return Execute("update dbo.BillTimeCharges set Discount = @p2, Charge4Consume = round((Dues4Cosume - ConsumeDis) * @p2 / 100, 2) where BillId = @p0 and ChargeItemsId = @p1",
                billId, chargeItemsId, discount);
        }

        /// <summary>
        /// What the discounts take off the bill's charges.
        /// </summary>
        public decimal GetDiscountAmount(Guid billId)
        {
            // Adds up what each row's discount removed. For the row with dues 200, ConsumeDis 20
            // and charge 144, that is 36. coalesce returns 0 when the bill has no rows, so
            // Convert.ToDecimal always receives a number.
            return Convert.ToDecimal(Scalar("select coalesce(sum(Dues4Cosume - ConsumeDis - Charge4Consume), 0) from dbo.BillTimeCharges where BillId = @p0", billId));
        }
    }

    public class V_BillTimeChargesTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.V_BillTimeChargesDataTable GetDataByBillId(Guid billId)
        {
            return GetData<ChargeItemsDataSet.V_BillTimeChargesDataTable>("select * from dbo.V_BillTimeCharges where BillId = @p0 order by ChargeItemsNo", billId);
        }

        /// <summary>
        /// The bill's charges; for a reversal's Id (V_ReversedBills), those of the bill it reversed.
        /// </summary>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable GetDataByBillIdContainReversed(Guid billId)
        {
            // coalesce uses the BillId of the Meal_ReversedBills row whose Id is billId, or billId
            // itself when there is no such row. Both ordinary bill Ids and reversal Ids therefore
            // work.
            return GetData<ChargeItemsDataSet.V_BillTimeChargesDataTable>("select * from dbo.V_BillTimeCharges where BillId = coalesce((select r.BillId from dbo.Meal_ReversedBills r where r.Id = @p0), @p0) "
                + "order by ChargeItemsNo", billId);
        }
    }

    public class V_ArrangedTableChargesTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.V_ArrangedTableChargesDataTable GetDataByBillIdAndDiningTableId(Guid billId, Guid diningTableId)
        {
            // Both keys must match, which gives one dining table's charges within the bill.
            return GetData<ChargeItemsDataSet.V_ArrangedTableChargesDataTable>("select * from dbo.V_ArrangedTableCharges where BillId = @p0 and DiningTableId = @p1 order by ChargeItemsNo", billId, diningTableId);
        }
    }

    public class ChargeDiscountSettingTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.ChargeDiscountSettingDataTable GetDataByBillId(Guid billId)
        {
            return GetData<ChargeItemsDataSet.ChargeDiscountSettingDataTable>("select * from dbo.ChargeDiscountSetting where BillId = @p0", billId);
        }
    }

    public class MealBusinessHoursTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.MealBusinessHoursDataTable GetData()
        {
            // Reads only three columns of BussinessHours, skipping rows flagged IsInActive, in
            // BusinessHourNo order.
            return GetData<ChargeItemsDataSet.MealBusinessHoursDataTable>("select Id, BeginTime, EndTime from dbo.BussinessHours where not IsInActive order by BusinessHourNo");
        }
    }

    public class MealOrderFoodsTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.MealOrderFoodsDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<ChargeItemsDataSet.MealOrderFoodsDataTable>("select * from dbo.Meal_OrderFoods where ArrangedTableId = @p0", arrangedTableId);
        }

        /// <summary>
        /// The table's food amount (dishes given free included or not); onlyBasis counts only
        /// the dishes that count toward a minimum spend (IsBasis).
        /// </summary>
        public decimal SumDues4Food(Guid arrangedTableId, bool withGratis, bool onlyBasis)
        {
            // withGratis false drops rows with OrderFoodCategory 2, and onlyBasis true keeps only
            // IsBasis rows. Take rows of 100 (category 2), 50 (IsBasis) and 30: they give 180 for
            // (true, false), 80 for (false, false) and 50 for (false, true). No rows at all gives
            // 0.
            return Convert.ToDecimal(Scalar("select coalesce(sum(Dues4Food), 0) from dbo.Meal_OrderFoods where ArrangedTableId = @p0 and (@p1 or OrderFoodCategory <> 2) and (not @p2 or IsBasis)",
                arrangedTableId, withGratis, onlyBasis));
        }

        public int SelectNumberOfAdults(Guid arrangedTableId)
        {
            // Reads Meal_ArrangedTables directly rather than Meal_OrderFoods.
            return Convert.ToInt32(Scalar("select NumberOfAdults from dbo.Meal_ArrangedTables where Id = @p0", arrangedTableId));
        }
    }

    public class Meal_ServiceChargesTableAdapter : TableAdapterBase
    {
        public ChargeItemsDataSet.Meal_ServiceChargesDataTable GetDataByBillId(Guid billId)
        {
            return GetData<ChargeItemsDataSet.Meal_ServiceChargesDataTable>("select * from dbo.Meal_ServiceCharges where BillId = @p0", billId);
        }

        public int Update(ChargeItemsDataSet.Meal_ServiceChargesDataTable table)
        {
            return Update(table, "Meal_ServiceCharges");
        }

        public int Update(ChargeItemsDataSet.Meal_ServiceChargesRow row)
        {
            // Saves the whole of row.Table, so any other changed rows in that table are written as
            // well, not just this row.
            return Update(row.Table, "Meal_ServiceCharges");
        }
    }
}

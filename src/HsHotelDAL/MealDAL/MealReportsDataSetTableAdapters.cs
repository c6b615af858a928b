/*
 * Runs report queries over bills, their reversals, dishes, payments, table sessions and captain's
 * orders, plus one total over a customer's settled bills; each call goes through TableAdapterBase
 * with its arguments bound in order as @p0, @p1. V_OrderFoodsTableAdapter.GetPlacedByBillId and
 * V_ArrangedTablesTableAdapter accept either a bill Id or an Id from Meal_ReversedBills, which
 * they resolve to the bill that was reversed.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters
{
    public class V_BillsTableAdapter : TableAdapterBase
    {
        public MealReportsDataSet.V_BillsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<MealReportsDataSet.V_BillsDataTable>("select * from dbo.V_Bills where Id = @p0", billId);
        }

        public MealReportsDataSet.V_BillsDataTable GetDataById(Guid id)
        {
            return GetData<MealReportsDataSet.V_BillsDataTable>("select * from dbo.V_Bills where Id = @p0", id);
        }

        public MealReportsDataSet.V_BillsDataTable GetDataByNo(string no)
        {
            return GetData<MealReportsDataSet.V_BillsDataTable>("select * from dbo.V_Bills where No = @p0", no);
        }

        /// <summary>
        /// The customer's latest settled bills, as many as asked.
        /// </summary>
        public MealReportsDataSet.V_BillsDataTable GetLastByCustomer(int count, Guid customerId)
        {
            // count is passed first as @p0 for limit and customerId second as @p1; the placeholder
            // numbers, not their place in the text, tie each argument to its slot. The newest
            // payment comes first.
            return GetData<MealReportsDataSet.V_BillsDataTable>("select * from dbo.V_Bills where CustomerId = @p1 and IsCheckedOut order by PayDatetime desc limit @p0", count, customerId);
        }

        /// <summary>
        /// What the customer's settled bills came to: in all, on average, and how many.
        /// </summary>
        public void SumByCustomer(Guid customerId, out decimal sumCost, out decimal averageCost, out decimal consumeCount)
        {
            // An aggregate without group by always yields one row, so Rows[0] exists even for a
            // customer with no settled bills; coalesce turns that case's null sum and average into
            // 0, and count(*) is already 0. It reads Meal_Bills itself, not the V_Bills view.
            System.Data.DataTable table = GetData<System.Data.DataTable>("select coalesce(sum(PayAmount), 0) as SumCost, coalesce(avg(PayAmount), 0) as AverageCost, count(*) as ConsumeCount "
                + "from dbo.Meal_Bills where CustomerId = @p0 and IsCheckedOut", customerId);
            sumCost = Convert.ToDecimal(table.Rows[0]["SumCost"]);
            // Math.Round on a decimal rounds a half to the even digit: 12.345 becomes 12.34 and
            // 12.355 becomes 12.36.
            averageCost = Math.Round(Convert.ToDecimal(table.Rows[0]["AverageCost"]), 2);
            consumeCount = Convert.ToDecimal(table.Rows[0]["ConsumeCount"]);
        }
    }

    public class V_ReversedBillsTableAdapter : TableAdapterBase
    {
        public MealReportsDataSet.V_ReversedBillsDataTable GetData()
        {
            return GetData<MealReportsDataSet.V_ReversedBillsDataTable>("select * from dbo.V_ReversedBills order by ReverseDatetime");
        }

        public MealReportsDataSet.V_ReversedBillsDataTable GetDataByBillNo(string billNo)
        {
            return GetData<MealReportsDataSet.V_ReversedBillsDataTable>("select * from dbo.V_ReversedBills where BillNo = @p0 order by ReverseDatetime", billNo);
        }
    }

    public class V_OrderFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bill's dishes, returns netted out or (withReturns) listed as they are; for a reversal's
        /// Id (V_ReversedBills), those of the bill it reversed.
        /// </summary>
        public MealReportsDataSet.V_OrderFoodsDataTable GetPlacedByBillId(Guid billId, bool withReturns)
        {
            // coalesce takes the reversed bill's Id when @p0 is a reversal and @p0 itself
            // otherwise. With withReturns false, return rows are dropped, and so is any dish whose
            // Quantity + ReturnedQuantity is 0 or less, e.g. 2 and -2; with true, every row is
            // kept.
            return GetData<MealReportsDataSet.V_OrderFoodsDataTable>("select * from dbo.V_OrderFoods where BillId = coalesce((select r.BillId from dbo.Meal_ReversedBills r where r.Id = @p0), @p0) and (@p1 or (not IsReturnSale and Quantity + ReturnedQuantity > 0)) "
                + "order by OrderDatetime", billId, withReturns);
        }

        public MealReportsDataSet.V_OrderFoodsDataTable GetDataByCaptainsOrderId(Guid captainsOrderId, bool withReturns)
        {
            // Unlike GetPlacedByBillId, false here only drops return rows without netting
            // ReturnedQuantity, and rows come in SequenceNo order.
            return GetData<MealReportsDataSet.V_OrderFoodsDataTable>("select * from dbo.V_OrderFoods where CaptainsOrderId = @p0 and (@p1 or not IsReturnSale) order by SequenceNo",
                captainsOrderId, withReturns);
        }
    }

    public class V_PaymentListTableAdapter : TableAdapterBase
    {
        public MealReportsDataSet.V_PaymentListDataTable GetDataByBillId(Guid billId)
        {
            return GetData<MealReportsDataSet.V_PaymentListDataTable>("select * from dbo.V_PaymentList where BillId = @p0 order by PayDatetime", billId);
        }
    }

    public class V_ArrangedTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bill's table sessions; for a reversal's Id, those of the bill it reversed.
        /// </summary>
        public MealReportsDataSet.V_ArrangedTablesDataTable GetDataByBillId(Guid billId)
        {
            // When no reversal has this Id, the subquery is null and the Id is used as a bill Id.
            return GetData<MealReportsDataSet.V_ArrangedTablesDataTable>("select * from dbo.V_ArrangedTables where BillId = coalesce((select r.BillId from dbo.Meal_ReversedBills r where r.Id = @p0), @p0) "
                + "order by ArrangeDatetime", billId);
        }
    }

    public class V_CaptainsOrdersTableAdapter : TableAdapterBase
    {
        public MealReportsDataSet.V_CaptainsOrdersDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<MealReportsDataSet.V_CaptainsOrdersDataTable>("select * from dbo.V_CaptainsOrders where ArrangedTableId = @p0 order by OrderDatetime", arrangedTableId);
        }
    }
}

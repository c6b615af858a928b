/*
 * Reads report data for settled meal bills by selecting from database functions (ufn… and
 * GetBills) or from views, filtered by business date range and LIKE patterns. Each method's
 * arguments fill @p0, @p1 in order, so they must follow the function's parameter order. Most
 * adapters have two constructors, a parameterless one and one that sets the base's CommandTimeout,
 * which lets a caller choose the timeout for each report.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters
{
    // The report functions (db/schema.sql) read the bills settled with a business date from
    // beginDate to endDate; "%" passes every value of a filter (LIKE).

    public class ufnReportCenter_SundryCollectionsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Leaves the base's CommandTimeout as it is.
        /// </summary>
        public ufnReportCenter_SundryCollectionsTableAdapter()
        {
        }

        /// <summary>
        /// Sets the base's CommandTimeout for this adapter. The other adapters that have this pair
        /// of constructors do the same.
        /// </summary>
        public ufnReportCenter_SundryCollectionsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnReportCenter_SundryCollectionsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string operatorNo, string billNo)
        {
            // The arguments fill @p0 to @p4 in this order: begin date, end date, business hour,
            // operator and bill number.
            return GetData<DS4LocalReport.ufnReportCenter_SundryCollectionsDataTable>("select * from dbo.ufnReportCenter_SundryCollections(@p0, @p1, @p2, @p3, @p4)", beginDate, endDate, businessHourNo, operatorNo, billNo);
        }
    }

    public class ufnReportCenter_PaymentCollectionsTableAdapter : TableAdapterBase
    {
        public ufnReportCenter_PaymentCollectionsTableAdapter()
        {
        }

        public ufnReportCenter_PaymentCollectionsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnReportCenter_PaymentCollectionsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string operatorNo, string billNo)
        {
            // Uses the same five arguments in the same order as the sundry collections report.
            return GetData<DS4LocalReport.ufnReportCenter_PaymentCollectionsDataTable>("select * from dbo.ufnReportCenter_PaymentCollections(@p0, @p1, @p2, @p3, @p4)", beginDate, endDate, businessHourNo, operatorNo, billNo);
        }
    }

    public class ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter : TableAdapterBase
    {
        public ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter()
        {
        }

        public ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnReportCenter_ConsignmentFoodSaleCollectionsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string operatorNo, string billNo)
        {
            return GetData<DS4LocalReport.ufnReportCenter_ConsignmentFoodSaleCollectionsDataTable>("select * from dbo.ufnReportCenter_ConsignmentFoodSaleCollections(@p0, @p1, @p2, @p3, @p4)", beginDate, endDate, businessHourNo, operatorNo, billNo);
        }
    }

    public class ufnBusinessReportTableAdapter : TableAdapterBase
    {
        public ufnBusinessReportTableAdapter()
        {
        }

        public ufnBusinessReportTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        /// <summary>
        /// statType "t" gives a row per period of the business date written as dateFormat
        /// ("YMD" a day, "YM" a month, "Y" a year).
        /// </summary>
        public DS4LocalReport.ufnBusinessReportDataTable GetData(DateTime beginDate, DateTime endDate, string statType, string dateFormat, string businessHourNo, string operatorNo)
        {
            // statType and dateFormat are passed as @p2 and @p3, ahead of the business hour and
            // operator filters.
            return GetData<DS4LocalReport.ufnBusinessReportDataTable>("select * from dbo.ufnBusinessReport(@p0, @p1, @p2, @p3, @p4, @p5)", beginDate, endDate, statType, dateFormat, businessHourNo, operatorNo);
        }
    }

    /// <summary>
    /// The settled bills' sign-bill payments (method 签单), with the bill's customer or company.
    /// </summary>
    public class V_ConsumeByOnTickTableAdapter : TableAdapterBase
    {
        public DS4LocalReport.V_ConsumeByOnTickDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string operatorNo, string billNo)
        {
            // between includes both ends, so rows dated endDate are counted. Results are ordered
            // by CustomerName, not by date.
            return GetData<DS4LocalReport.V_ConsumeByOnTickDataTable>("select * from dbo.V_ConsumeByOnTick where BusinessDate between @p0 and @p1 "
                + "and BusinessHourNo like @p2 and OperatorNo like @p3 and BillNo like @p4 order by CustomerName", beginDate, endDate, businessHourNo, operatorNo, billNo);
        }
    }

    }

namespace Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters
{
    /// <summary>
    /// The settled bills of the business dates given with a waiver, by approver (its Id as text),
    /// business period and operator number (LIKE, '%' for all).
    /// </summary>
    /// <summary>
    /// The same for discounts, also by discount category ('%' for all).
    /// </summary>
    public class ufnDiscountReportTableAdapter : TableAdapterBase
    {
        public ufnDiscountReportTableAdapter()
        {
        }

        public ufnDiscountReportTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnDiscountReportDataTable GetData(DateTime beginDate, DateTime endDate, string approverId, string businessHourNo, string billNo, string operatorNo)
        {
            // Here billNo is @p4 and operatorNo is @p5, whereas the ufnReportCenter adapters pass
            // the operator before the bill number.
            return GetData<DS4LocalReport.ufnDiscountReportDataTable>("select * from dbo.ufnDiscountReport(@p0, @p1, @p2, @p3, @p4, @p5)", beginDate, endDate, approverId, businessHourNo, billNo, operatorNo);
        }
    }

    public class V_GratisOrderFoodsTableAdapter : TableAdapterBase
    {
        public V_GratisOrderFoodsTableAdapter()
        {
        }

        public V_GratisOrderFoodsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.V_GratisOrderFoodsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string billNo, string foodNo, string approverNo, string operatorNo)
        {
            // coalesce turns a null BusinessHourNo, No, ApproverNo or OperatorNo into '', so '%'
            // still matches those rows (null like '%' would not). FoodNo is compared as it is, so
            // a row with a null FoodNo fails every pattern.
            return GetData<DS4LocalReport.V_GratisOrderFoodsDataTable>("select * from dbo.V_GratisOrderFoods where BusinessDate between @p0 and @p1 and coalesce(BusinessHourNo, '') like @p2 and coalesce(No, '') like @p3 "
                + "and FoodNo like @p4 and coalesce(ApproverNo, '') like @p5 and coalesce(OperatorNo, '') like @p6", beginDate, endDate, businessHourNo, billNo, foodNo, approverNo, operatorNo);
        }
    }

    // The bills (settled or not) and the approvers' derates, discounts and gifts of the settled ones.
    public class GetBillsTableAdapter : TableAdapterBase
    {
        public GetBillsTableAdapter()
        {
        }

        public GetBillsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.GetBillsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, bool isCheckOut, string tableNo, string operatorNo)
        {
            // isCheckOut is passed as the boolean @p3, between the business hour and table number
            // filters.
            return GetData<DS4LocalReport.GetBillsDataTable>("select * from dbo.GetBills(@p0, @p1, @p2, @p3, @p4, @p5)", beginDate, endDate, businessHourNo, isCheckOut, tableNo, operatorNo);
        }
    }

    public class ufnDerateReportTableAdapter : TableAdapterBase
    {
        public ufnDerateReportTableAdapter()
        {
        }

        public ufnDerateReportTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnDerateReportDataTable GetData(DateTime beginDate, DateTime endDate, string approverId, string businessHourNo, string billNo)
        {
            // Takes five arguments: there is no operator filter, and approverId comes before
            // businessHourNo.
            return GetData<DS4LocalReport.ufnDerateReportDataTable>("select * from dbo.ufnDerateReport(@p0, @p1, @p2, @p3, @p4)", beginDate, endDate, approverId, businessHourNo, billNo);
        }
    }
}

using System;

namespace Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters
{
    // The report functions (db/schema.sql) read the bills settled with a business date from
    // beginDate to endDate; "%" passes every value of a filter (LIKE).

    public class ufnReportCenter_SundryCollectionsTableAdapter : TableAdapterBase
    {
        public ufnReportCenter_SundryCollectionsTableAdapter()
        {
        }

        public ufnReportCenter_SundryCollectionsTableAdapter(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        public DS4LocalReport.ufnReportCenter_SundryCollectionsDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo, string operatorNo, string billNo)
        {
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
    public class ufnDerateReportTableAdapter : TableAdapterBase
    {
        public DS4LocalReport.ufnDerateReportDataTable GetData(DateTime beginDate, DateTime endDate, string approverId, string businessHourNo, string operatorNo)
        {
            return GetData<DS4LocalReport.ufnDerateReportDataTable>("select * from dbo.ufnDerateReport(@p0, @p1, @p2, @p3, @p4)", beginDate, endDate, approverId, businessHourNo, operatorNo);
        }
    }

    /// <summary>
    /// The same for discounts, also by discount category ('%' for all).
    /// </summary>
    public class ufnDiscountReportTableAdapter : TableAdapterBase
    {
        public DS4LocalReport.ufnDiscountReportDataTable GetData(DateTime beginDate, DateTime endDate, string approverId, string businessHourNo, string operatorNo, string discountCategory)
        {
            return GetData<DS4LocalReport.ufnDiscountReportDataTable>("select * from dbo.ufnDiscountReport(@p0, @p1, @p2, @p3, @p4, @p5)", beginDate, endDate, approverId, businessHourNo, operatorNo, discountCategory);
        }
    }

    public class V_GratisOrderFoodsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The dishes given free on the bills of the business dates from beginDate to endDate.
        /// </summary>
        public DS4LocalReport.V_GratisOrderFoodsDataTable GetData(DateTime beginDate, DateTime endDate, string billNo, string diningTableNo, string foodNo,
            string approverNo, string ordererNo)
        {
            return GetData<DS4LocalReport.V_GratisOrderFoodsDataTable>("select * from dbo.V_GratisOrderFoods where BusinessDate between @p0 and @p1 and BillNo like @p2 "
                + "and coalesce(DiningTableNo, '') like @p3 and FoodNo like @p4 and ApproverNo like @p5 and OrdererNo like @p6",
                beginDate.Date, endDate.Date, billNo, diningTableNo, foodNo, approverNo, ordererNo);
        }
    }
}

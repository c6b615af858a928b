/*
 * Wraps a bar-stock data store behind one IBarStockInOut created with each BarStock, forwarding
 * queries and carry-overs and passing the current operator's id on writes. The working month is
 * one month after the latest stored stock month. If no stock month is stored, the bar is
 * initialized first, which can fill that month in through a ref parameter. Batch carry-over counts
 * the months from the working month through the requested month and carries them over one at a
 * time, oldest first.
 */
using System;
using Obneza.Common;
using static Obneza.HsHotelDAL.MealDAL.BarStockDataSet;


namespace Obneza.Meal
{
    public class BarStock
    {
        private IBarStockInOut iStock = new DBBarStockInOut();

        public QueryCommoditiesDataTable QueryCommodities(string barNo, DateTime beginDate, DateTime endDate)
        {
            return iStock.QueryCommodities(barNo, beginDate, endDate);
        }

        /// <summary>
        /// 批量结转
        /// </summary>
        /// <param name="barNo"></param>
        /// <param name="carryOverMonth"></param>
        public void BarCarryOver(string barNo, string carryOverMonth)
        {
            // The yyyyMM input is turned into the first day of that month, so only year and month
            // matter below.
            DateTime carryMonth = Convert.ToDateTime(carryOverMonth.Substring(0, 4) + "-" + carryOverMonth.Substring(4, 2) + "-01 00:00:00");
            DateTime monthCurrent = GetCurrentStockMonth(barNo);
            int carryMonth4Number;
            if (carryMonth.Year == monthCurrent.Year)//同一年,直接减
            {
                carryMonth4Number = carryMonth.Month - monthCurrent.Month + 1;
            }
            else//跨年
            {
                // The year difference is zero within one year, so this also covers that case.
                // Example: working month November, target February of the next year gives 12 + (2
                // - 11) + 1 = 4 months.
                carryMonth4Number = (carryMonth.Year - monthCurrent.Year) * 12 + (carryMonth.Month - monthCurrent.Month) + 1;
            }
            // A target month earlier than the working month gives zero or fewer months and is
            // rejected.
            if (carryMonth4Number < 1)
            {
                throw new Exception("已结转到当前工作月，无需再结转。");
            }

            // Each pass closes the working month and then steps one month ahead, so the months are
            // closed in calendar order.
            for (int i = 0; i < carryMonth4Number; i++)
            {
                string stockMonth = monthCurrent.ToString("yyyyMM");
                iStock.BarCarryOver(barNo, stockMonth, HsHotelEnvironment.CurrentOperator.Id, string.Empty);
                monthCurrent = monthCurrent.AddMonths(1);
            }
        }

        public BarStockQueryDataTable BarStockQuery(DateTime begindatetime, DateTime enddatetime, Guid barId)
        {
            return iStock.BarStockQuery(begindatetime, enddatetime, barId);
        }

        public void BarStockCarryOver(Guid BarId, string CarryOverMonth, string comment)
        {
            iStock.BarStockCarryOver(BarId, CarryOverMonth, HsHotelEnvironment.CurrentOperator.Id, comment);
        }

        /// <summary>
        /// 获取当前工作月
        /// 0:初始化日期进入工作月
        /// 1:上次保存工作月的下一个月进入工作月
        /// </summary>
        /// <param name="BarNo"></param>
        /// <returns></returns>
        public DateTime GetCurrentStockMonth(string BarNo)
        {
            string StockMonth = iStock.GetMaxStockMonth(BarNo);
            //初始化酒吧
            if (StockMonth == string.Empty || StockMonth.Length < 6)
            {
                // Initialization may overwrite StockMonth through ref. If it still isn't six
                // characters long, server time is used below.
                InitializeBar(BarNo, ref StockMonth);
            }

            DateTime CurrentmonthDate;
            if (StockMonth.Length == 6)
            {
                CurrentmonthDate = Convert.ToDateTime(StockMonth.Substring(0, 4) + "-" + StockMonth.Substring(4, 2) + "-01 00:00:00");
                // The stored month is already closed, so work continues in the month after it.
                CurrentmonthDate = CurrentmonthDate.AddMonths(1);
            }
            else
            {
                // Server time is returned as it is, not moved to the start of a month.
                CurrentmonthDate = HsHotelEnvironment.GetServerDatetime();
            }
            return CurrentmonthDate;
        }

        public void InitializeBar(string barNo, ref string lastStockMonth)
        {
            iStock.InitializeBar(barNo, HsHotelEnvironment.CurrentOperator.Id, ref lastStockMonth);
        }
    }
}

/*
 * Wraps the bar stock-in data layer and allows a stock-in receipt to be saved or deleted only when
 * it falls in the bar's current working stock month. Both write paths first ask BarStock for that
 * bar's working month and compare it with the receipt date through IsStockMonth. On a mismatch
 * they throw before the data layer is reached. Queries pass straight through, and the
 * parameterless overload covers the server's current calendar month with % for receipt number and
 * bar.
 */
using System;
using System.Data.SqlClient;
using Obneza.Common;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.BarStockDataSetTableAdapters;


namespace Obneza.Meal
{
    /// <summary>
    /// 入库工作。
    /// </summary>
    public class BarStockIn
    {
        /// <summary>
        /// One data-access instance per object, shared by every query, save and delete.
        /// </summary>
        IBarStockInOut iStockIn = new DBBarStockInOut();

        /// <summary>
        /// 获取酒水的入库单信息
        /// </summary>
        /// <returns>入库单记录集</returns>
        public BarStockDataSet.V_StockInsDataTable GetStockIns()
        {
            DateTime datetimeNow = HsHotelEnvironment.GetServerDatetime();

            // Builds midnight on the first day of the server's month from text: for month M of
            // year Y it parses "Y-M-01 00:00".
            DateTime beginDate = Convert.ToDateTime(Convert.ToString(datetimeNow.Year) + "-" + Convert.ToString(datetimeNow.Month) + "-01 00:00");
            //--月底
            DateTime endDate = beginDate.AddMonths(1);
              
            // The end bound is the first day of the next month, and % is passed as the wildcard
            // for both receipt number and bar.
            return GetStockIns(beginDate, endDate, "%","%");
        }

        /// <summary>
        /// 保存入库单信息
        /// </summary>
        /// <param name="theStockIn">入库单信息行</param>
        /// <returns></returns>
        public void SaveAStockIn(BarStockDataSet.V_StockInsRow theStockIn)
        {
            //--工作月
            DateTime workMonth = new BarStock().GetCurrentStockMonth(theStockIn.BarNo);
            //------检查当前保存的入库单是否包含工作月
            if (!IsStockMonth(theStockIn.ReceiptDateTime, workMonth))
            {
                // Thrown before the data layer is called, so nothing is written for a receipt
                // outside the working month.
                throw new Exception("不是当前工作月的入库单，不能保存。");
            }

            //--执行保存
            iStockIn.SaveAStockIn(theStockIn);

        }

        /// <summary>
        /// 删除入库单
        /// </summary>
        /// <param name="theStockIn">入库单信息行</param>
        /// <returns></returns>
        public void DeleteAStockIn(BarStockDataSet.V_StockInsRow theStockIn)
        {
            //--工作月
            DateTime workMonth = new BarStock().GetCurrentStockMonth(theStockIn.BarNo);
            //------检查当前保存的入库单是否包含工作月
            if (!IsStockMonth(theStockIn.ReceiptDateTime, workMonth))
            {
                // Same month check as saving; the delete itself is done by Id alone.
                throw new Exception("不是当前工作月的入库单，不能删除。");
            }

            //--执行删除,
            iStockIn.DeleteAStockIn(theStockIn.Id);

        }

        /// <summary>
        /// 收货日期内的所有入库记录。
        /// </summary>
        /// <param name="beginReceiptDate">收货开始日期</param>
        /// <param name="endReceiptDate">收货终了日期</param>
        /// <param name="stockInNo">入库单号,可以输入通配符%</param>
        /// <returns>
        /// 入库单的DataTable数据。
        /// </returns>
        public BarStockDataSet.V_StockInsDataTable GetStockIns(DateTime beginReceiptDate, DateTime endReceiptDate,
            string stockInNo, string BarNo)
        {

            //apply object data adapter,执行查询操作
            return iStockIn.GetStockIns(beginReceiptDate, endReceiptDate, stockInNo, BarNo);
        }

        /// <summary>
        /// 某一入库单所包含的食材明细
        /// </summary>
        /// <param name="stockInId">入库id</param>
        /// <returns>
        /// 入库单明细的DataTable数据。
        /// </returns>
        public BarStockDataSet.V_StockDetailsDataTable GetStockInDetails(Guid stockInId)
        {

            //apply object data adapter,执行查询操作
            return iStockIn.GetStockDetails(stockInId);
        }

   
        /// <summary>
        /// Compares only year and month, ignoring day and time, so any receipt timestamp within the
        /// working month passes.
        /// </summary>
        private bool IsStockMonth(DateTime CurrDT, DateTime BarMonth)
        {
            //--检查是否同一年月
            if (CurrDT.Year == BarMonth.Year && CurrDT.Month == BarMonth.Month)
            {
                return true;
            }
            else 
            {
                return false;
            }
        
        }
   }//--Class BarStockIn
}

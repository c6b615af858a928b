/*
 * Gathers one day's business figures by querying four report table adapters over the same day
 * window and folding their rows into decimal totals and a list of payment strings, which are read
 * back through the public properties. GetMealBuessiness rebuilds each adapter with the configured
 * report timeout, then reads sundry collections, payments, the business report and consignment
 * food sales in turn. Several totals and the payment list are added to rather than reset, so a
 * second call on the same instance adds to the first call's figures.
 */
using System;
using System.Collections.Generic;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// 每日营业报表统计信息
    /// </summary>
    public class MealBuesinessSendMessage
    {
        ufnReportCenter_SundryCollectionsTableAdapter TaSundryCollections = new ufnReportCenter_SundryCollectionsTableAdapter();
        DS4LocalReport.ufnReportCenter_SundryCollectionsDataTable dtSundryCollections = new DS4LocalReport.ufnReportCenter_SundryCollectionsDataTable();
        ufnReportCenter_PaymentCollectionsTableAdapter TaPaymentCollections = new ufnReportCenter_PaymentCollectionsTableAdapter();
        ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter TaConsignmentFoodSaleCollections = new ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter();
        DS4LocalReport.ufnReportCenter_ConsignmentFoodSaleCollectionsDataTable dtCOnsignmentFoodsaleCollections = new DS4LocalReport.ufnReportCenter_ConsignmentFoodSaleCollectionsDataTable();
        ufnBusinessReportTableAdapter TaufnBusinessReport = new ufnBusinessReportTableAdapter();
        DS4LocalReport.ufnBusinessReportDataTable dtufnBusinessReport = new DS4LocalReport.ufnBusinessReportDataTable();
        /// <summary>
        /// The default of 50 is overwritten by MealEnvironment.ReportCommandTimeout at the start of
        /// GetMealBuessiness, which also replaces the adapters created above without a timeout.
        /// </summary>
        int commandTimeout = 50;

        decimal mChargeAmount;//消费总额
        decimal mGuestCount;//就餐人数
        decimal mDerateCount;//减免
        decimal mDiscountCount;//折扣
        decimal mSumGratis;//赠送
        decimal mSumOddment;//抹零
        decimal mSumReturn;//退菜
        decimal mTableCount;//翻台率
        decimal mGoodsSum;//寄存
        decimal mPerCharge;//每桌消费
        DS4LocalReport.ufnReportCenter_PaymentCollectionsDataTable mdtPaymentCollections = new DS4LocalReport.ufnReportCenter_PaymentCollectionsDataTable();
        /// <summary>
        /// GetMealBuessiness adds one entry per nonzero payment method, made of the name followed
        /// by the amount; this class never clears the list, and the setter replaces it as a whole.
        /// </summary>
        List<string> payList = new List<string>();
        decimal mPayAmount;//付款金额

        public List<string> PayList
        {
            get { return payList; }
            set { payList = value; }
        }
        #region 属性
        public decimal ChargeAmount
        {
            get { return mChargeAmount; }
            set { mChargeAmount = value; }
        }
        public decimal GuestCount
        {
            get { return mGuestCount; }
            set { mGuestCount = value; }
        }
        public decimal DerateCount
        {
            get { return mDerateCount; }
            set { mDerateCount = value; }
        }
        public decimal DiscountCount
        {
            get { return mDiscountCount; }
            set { mDiscountCount = value; }
        }
        public decimal SumGratis
        {
            get { return mSumGratis; }
            set { mSumGratis = value; }
        }
        public decimal SumOddment
        {
            get { return mSumOddment; }
            set { mSumOddment = value; }
        }
        public decimal SumReturn
        {
            get { return mSumReturn; }
            set { mSumReturn = value; }
        }
        public decimal TableCount
        {
            get { return mTableCount; }
            set { mTableCount = value; }
        }
        public decimal GoodsSum
        {
            get { return mGoodsSum; }
            set { mGoodsSum = value; }
        }
        public decimal PerCharge
        {
            get { return mPerCharge; }
            set { mPerCharge = value; }
        }
        public decimal PayAmount
        {
            get { return mPayAmount; }
            set { mPayAmount = value; }
        }

        #endregion
        public void GetMealBuessiness(DateTime BeginDate)
        {
            commandTimeout = MealEnvironment.ReportCommandTimeout;
            TaSundryCollections = new ufnReportCenter_SundryCollectionsTableAdapter(commandTimeout);
            TaPaymentCollections = new ufnReportCenter_PaymentCollectionsTableAdapter(commandTimeout);
            TaConsignmentFoodSaleCollections = new ufnReportCenter_ConsignmentFoodSaleCollectionsTableAdapter(commandTimeout);
            TaufnBusinessReport = new ufnBusinessReportTableAdapter(commandTimeout);

            // Each query covers BeginDate up to one second before the next day: for a BeginDate at
            // 00:00 that is 00:00:00 to 23:59:59 of the same day, while a BeginDate that carries a
            // time of day shifts the whole window.
            dtSundryCollections = TaSundryCollections.GetData(BeginDate, BeginDate.AddDays(1).AddSeconds(-1), "%", "%","%");
            foreach (DS4LocalReport.ufnReportCenter_SundryCollectionsRow row in dtSundryCollections)
            {
                // Rows are matched by their name text, and names not listed here are ignored;
                // because these are plain assignments, a later row with the same name replaces an
                // earlier one.
                if (row.SundryName == "消费总额")
                {
                    ChargeAmount = row.Volumes;
                }
                if (row.SundryName == "就餐人数")
                {
                    GuestCount = row.Volumes;
                }
                if (row.SundryName == "减免")
                {
                    DerateCount = row.Volumes;
                }
                // Both discount kinds add into one total on top of any value already held, e.g.
                // member 30 and approved 20 give DiscountCount 50.
                if (row.SundryName == "会员折扣" || row.SundryName == "批准折扣")
                {
                    DiscountCount += row.Volumes;
                }
                if (row.SundryName == "赠送")
                {
                    SumGratis = row.Volumes;
                }
                if (row.SundryName == "抹零")
                {
                    SumOddment = row.Volumes;
                }
                if (row.SundryName == "人均消费")
                {
                    PerCharge = row.Volumes;
                }
            }
            mdtPaymentCollections = TaPaymentCollections.GetData(BeginDate, BeginDate.AddDays(1).AddSeconds(-1), "%", "%", "%");
            foreach (DS4LocalReport.ufnReportCenter_PaymentCollectionsRow row in mdtPaymentCollections)
            {
                // Skips rows with no amount, the total row named 合计 so that it is not counted
                // twice, and zero amounts; e.g. a method paying 12.5 becomes the entry name +
                // "12.50" and adds 12.5 to PayAmount.
                if (!row.IsPayAmountNull()&&row.PaymentMethodName!="合计"&&row.PayAmount!=0)
                {
                    payList.Add(row.PaymentMethodName + row.PayAmount.ToString("0.00"));
                    mPayAmount += row.PayAmount;
                }
            }
            dtufnBusinessReport = TaufnBusinessReport.GetData(BeginDate, BeginDate.AddDays(1).AddSeconds(-1), "t", "YMD", "%", "%");
            foreach (DS4LocalReport.ufnBusinessReportRow row in dtufnBusinessReport)
            {
                // Table counts and returned-food charges are summed across every row the business
                // report returns for the window.
                TableCount += row.CountOfTables;
                SumReturn += row.ReturnSaleFoodsCharge;
            }
            dtCOnsignmentFoodsaleCollections = TaConsignmentFoodSaleCollections.GetData(BeginDate, BeginDate.AddDays(1).AddSeconds(-1), "%", "%", "%");
            foreach (DS4LocalReport.ufnReportCenter_ConsignmentFoodSaleCollectionsRow row in dtCOnsignmentFoodsaleCollections)
            {
                // GoodsSum is the sum of FoodDues over all consignment food sale rows; with no
                // rows it keeps its previous value.
                mGoodsSum += row.FoodDues;
            }
        }
    }
}

/*
 * Loads one open meal bill from the database, turns its ordered dishes and set meals into a
 * display table, totals it, and fills a Sybase DataWindow DataStore that prints the consumption
 * bill. SetDataWindowDisplay drives the flow in a fixed order. GetBillInfo fills the instance
 * tables and throws when the bill has no row or is checked out. CreateDisplayTable builds
 * dispayOrderFoodsDT and spreads each set's price over its detail dishes through
 * ReCalcSuitFoodsPrice and ComputeSuitFoodPrice, then ComputeBillPro recomputes line amounts and
 * the totals. MergeSameRow folds equal lines and return lines together and adds production-method
 * lines before rows are written, and CreateParentFoodTypeList can add per-parent-type subtotals to
 * the footer. The steps share state only through instance fields and the MealBusinessBaseInfo
 * caches, so an instance holds one bill at a time and its public tables and totals reflect the
 * last bill loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using Obneza.HsHotelDAL;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Sybase.DataWindow;
using NewMealBusinessDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using AreasManageDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;
using FoodDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// 打印消费单
    /// </summary>
    public class SampleSetPrintBill
    {
        /// <summary>
        /// Rows of the bill being printed; GetBillInfo replaces this table with the query result
        /// and takes its first row as mbillRow.
        /// </summary>
        private NewMealBusinessDataSet.Meal_BillsDataTable billDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsDataTable();
        /// <summary>
        /// Arranged-table rows of the bill; the one whose Id equals its own PrimaryArrangedTableId
        /// becomes mPrimaryArr.
        /// </summary>
        private NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
        /// <summary>
        /// Captain-order rows of the bill; CreateDisplayTable sorts dishes into ordinary, other and
        /// set-meal groups by comparing each row's CaptainsOrderId with the captain rows cached on
        /// MealBusinessBaseInfo.
        /// </summary>
        private NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable capDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable();
        /// <summary>
        /// Set-meal records linked to captain orders through Meal_CaptainsOrderId; each matched
        /// record supplies the price, name, quantity and discount of one synthetic set header line.
        /// </summary>
        private NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable cap4suitDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable();
        private NewMealBusinessDataSet.Meal_OrderFoodsDataTable mealorderfoodDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodsDataTable();
        /// <summary>
        /// Ordered dishes as loaded by GetBillInfo; CreateDisplayTable copies them into
        /// dispayOrderFoodsDT with ImportRow, so later edits touch the copies and leave these rows
        /// as loaded.
        /// </summary>
        private NewMealBusinessDataSet.OrderFoodsDataTable orderFoodsDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable();
        /// <summary>
        /// Working display table rebuilt by CreateDisplayTable: ordinary lines, synthetic set
        /// headers and their hidden detail lines, each with SortFlag, IsSuit, IsSuitDetail and
        /// FoodTypeNo set. ReCalcSuitFoodsPrice and ComputeBillPro then change prices and amounts
        /// in place.
        /// </summary>
        private NewMealBusinessDataSet.OrderFoodsDataTable dispayOrderFoodsDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable();
        /// <summary>
        /// Production-method rows of the bill, matched to display lines by OrderFoodId; they feed
        /// ProductionAmount in CreateDisplayTable and the extra method lines built in MergeSameRow.
        /// </summary>
        private NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable ofProductionDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
      
        private NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter billTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter arrTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter();

        private NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter captainTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter();
        private NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter orderfoodsTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter cap4suit = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter avoidTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter tastTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter();
        /// <summary>
        /// Used to fetch a single dish with GetAfood whenever the shared
        /// MealBusinessBaseInfo.FoodDT cache lacks it; the fetched row is then imported into that
        /// cache so later lookups find it.
        /// </summary>
        private NewMealBusinessDataSetTableAdapters.FoodsTableAdapter foodTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter foodtypeTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter();
        private AreasManageDataSetTableAdapters.DiningAreasTableAdapter diningareaTa = new Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter();
        private AreasManageDataSetTableAdapters.DiningTablesTableAdapter diningtableTa = new Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter seTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_ScoreCompensateTableAdapter scoreCompensateTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreCompensateTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_BillUseDepositTableAdapter billDepositTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillUseDepositTableAdapter();
        private HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters.SuitsTableAdapter suitTA = new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters.SuitsTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter useGBCouponsTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter();

        private NewMealBusinessDataSetTableAdapters.PromotionFoodsTableAdapter promotionFoodsTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PromotionFoodsTableAdapter();
        private FoodDataSetTableAdapters.FoodDiscountSettingTableAdapter fdsTa = new Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters.FoodDiscountSettingTableAdapter();

        private NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter orderFoodProductionTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter();

        private NewMealBusinessDataSetTableAdapters.Meal_PaymentListTableAdapter payTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_PaymentListTableAdapter();
        private NewMealBusinessDataSetTableAdapters.PayedListTableAdapter payedTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PayedListTableAdapter();

        private NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter serianoTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_BalanceSerialNoTableAdapter bserialnoTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BalanceSerialNoTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_FoodDiscountSettingTableAdapter fooddisTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodDiscountSettingTableAdapter();
        private NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter orderFoodProductionTA = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter();

        private Guid mOrderCaptionId = Guid.Empty;
        public ChargeItems chargeitems = new ChargeItems();
        /// <summary>
        /// Set by CreateDisplayTable: mOrderFoodFlag is the SortFlag of the last non-set line, and
        /// mSuitFlag the SortFlag reached after the last set header.
        /// </summary>
        private int mOrderFoodFlag = 0;
        private int mSuitFlag = 0;
        private DiningLock diningLock;

        private string mTableTastString = string.Empty;				//桌位口味字符串
        /// <summary>
        /// Held and exposed through TableAvoidString alongside the taste string; the bill-building
        /// methods here do not read either one.
        /// </summary>
        private string mTableAvoidString = string.Empty;
        /// <summary>
        /// Primary arranged table of the bill, set by GetBillInfo; the order serial number,
        /// operator lookup, guest count and start time printed on the bill all come from it.
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesRow mPrimaryArr;
        private NewMealBusinessDataSet.PromotionFoodsDataTable mPromotionFoodsDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PromotionFoodsDataTable();
        private FoodDataSet.FoodDiscountSettingDataTable mPromotionDiscountDT = new HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountSettingDataTable();
        private NewMealBusinessDataSet.Meal_PaymentListDataTable mPayListDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable();
        private NewMealBusinessDataSet.PayedListDataTable mPayedListDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable();
        private NewMealBusinessDataSet.Meal_SerialNoDataTable serialnoDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_SerialNoDataTable();
        private NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable balanceserialnoDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable();
        private NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable mMealFoodDiscontDT = new NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable();

        /// <summary>
        /// Dining table of the primary arrangement, looked up in the cached
        /// MealBusinessBaseInfo.DiningTablesDT and null when the cache lacks it; its number and
        /// name form the printed table caption.
        /// </summary>
        public AreasManageDataSet.DiningTablesRow tableRow;

        /// <summary>
        /// First bill row after GetBillInfo; its Id keys every other query of the bill and the
        /// PrintCount lookup.
        /// </summary>
        private NewMealBusinessDataSet.Meal_BillsRow mbillRow;
        public static bool IsDistinguishWine = false;
        public NewMealBusinessDataSet.Meal_BillsDataTable BillDT
        {
            get { return billDT; }
            set { billDT = value; }
        }
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable ArrDT
        {
            get { return arrDT; }
            set { arrDT = value; }
        }
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable CapDT
        {
            get { return capDT; }
            set { capDT = value; }
        }
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable Cap4suitDT
        {
            get { return cap4suitDT; }
            set { cap4suitDT = value; }
        }

        public NewMealBusinessDataSet.Meal_OrderFoodsDataTable MealorderfoodDT
        {
            get { return mealorderfoodDT; }
            set { mealorderfoodDT = value; }
        }
        public NewMealBusinessDataSet.OrderFoodsDataTable OrderFoodsDT
        {
            get { return orderFoodsDT; }
            set { orderFoodsDT = value; }
        }
        public NewMealBusinessDataSet.OrderFoodsDataTable DispayOrderFoodsDT
        {
            get { return dispayOrderFoodsDT; }
            set { dispayOrderFoodsDT = value; }
        }
        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable OfProductionDT
        {
            get { return ofProductionDT; }
            set { ofProductionDT = value; }
        }

        public NewMealBusinessDataSet.Meal_BillsRow BillRow
        {
            get { return mbillRow; }
            set { mbillRow = value; }
        }
        public string TableTastString
        {
            get { return mTableTastString; }
            set { mTableTastString = value; }
        }
        public string TableAvoidString
        {
            get { return mTableAvoidString; }
            set { mTableAvoidString = value; }
        }

        /// <summary>
        /// 促销菜
        /// </summary>
        public NewMealBusinessDataSet.PromotionFoodsDataTable PromotionFoodsDT
        {
            get { return mPromotionFoodsDT; }
            set { mPromotionFoodsDT = value; }
        }

        /// <summary>
        /// 促销菜折扣
        /// </summary>
        public FoodDataSet.FoodDiscountSettingDataTable PromotionDiscountDT
        {
            get { return mPromotionDiscountDT; }
            set { mPromotionDiscountDT = value; }
        }

        public NewMealBusinessDataSet.Meal_PaymentListDataTable PayListDT
        {
            get { return mPayListDT; }
            set { mPayListDT = value; }
        }

        /// <summary>
        /// 已经结算的账单信息
        /// </summary>
        public NewMealBusinessDataSet.PayedListDataTable PayedListDT
        {
            get { return mPayedListDT; }
            set { mPayedListDT = value; }
        }

        public NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable MealFoodDiscontDT
        {
            get { return mMealFoodDiscontDT; }
            set { mMealFoodDiscontDT = value; }
        }

        private decimal mVolumeOfConsumption;
        /// <summary>
        /// 消费总金额
        /// </summary>
        public decimal VolumeOfConsumption
        {
            // Sum of Dues4Food over non-production, non-detail display lines, recomputed from zero
            // by ComputeBillPro; Oddment derives from this value, so setting it changes the
            // oddment too.
            get { return mVolumeOfConsumption; }
            set { mVolumeOfConsumption = value; }
        }

        private decimal mPayAmount;
        /// <summary>
        /// 应付款项
        /// </summary>
        public decimal PayAmount
        {
            // Written only by ComputeBillPro, as consumption minus Oddment minus gratis value; it
            // stays 0 until that method has run.
            get
            {
                return mPayAmount;
            }
        }
        /// <summary>
        /// 找零
        /// </summary>
        public decimal Oddment
        {
            //余数类型按门店选项区分
            get
            {
                // Fraction dropped from the total, chosen by the store's oddment setting and
                // subtracted in ComputeBillPro. Truncate: 12.75 gives 0.75, so 12 is paid.
                // NegativesRoundDown: 12.75 gives 0.75 − 1 = −0.25, so 13 is paid, while a whole
                // total such as 12 gives 0. Any other setting gives 0 and the total is paid
                // exactly.
                decimal dec = this.VolumeOfConsumption;
                switch (MealEnvironment.OddmentSetting)
                {
                    case EnumOddmentSetting.Truncate:
                        return dec - Math.Truncate(dec);
                    case EnumOddmentSetting.NegativesRoundDown:
                        decimal ddd = dec - Math.Truncate(dec);
                        if (ddd > 0)
                            return ddd - 1;
                        else
                            return ddd;
                    case EnumOddmentSetting.FiveCents:
                        // Decimal Math.Round rounds halves to even, so 12.5 rounds to 12 and gives
                        // +0.5 while 13.5 rounds to 14 and gives −0.5; the check below turns +0.5
                        // into −0.5, so every half is charged upward, e.g. 12.5 is paid as 13.
                        // Other values round normally: 12.3 gives 0.3, 12.7 gives −0.3.
                        decimal tt = dec - Math.Round(dec);
                        if (tt.Equals(Convert.ToDecimal(0.5)))//abs(tt)=0.5 换为负值
                        {
                            tt = -Convert.ToDecimal(0.5);
                        }
                        return tt;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        private decimal mGratisValue;

        /// <summary>
        /// Sum of Dues4Food of gift lines, rebuilt by ComputeBillPro; it stays part of consumption
        /// and is subtracted again in PayAmount.
        /// </summary>
        public decimal GratisValue
        {
            get { return mGratisValue; }
        }



        /// <summary>
        /// 账单打印次数
        /// </summary>
        public int PrintCount
        {
            // Queried through MealBusiness on every read rather than cached, so mbillRow must
            // already have been set by GetBillInfo.
            get
            {
                return new MealBusiness().GetPayBillPrintCount(this.mbillRow.Id);
            }
        }

        /// <summary>
        /// Serial number of the primary arrangement, empty when the query returns no row; printed
        /// in the sequenceno field.
        /// </summary>
        private string mSerialNo = string.Empty;
        public string SerialNo
        {
            get { return mSerialNo; }
            set { mSerialNo = value; }
        }

        /// <summary>
        /// Serial number looked up by bill Id, empty when the query returns no row; printed in the
        /// serialno field.
        /// </summary>
        private string mBalanceSerialNo = string.Empty;
        public string BalanceSerialNo
        {
            get { return mBalanceSerialNo; }
            set { mBalanceSerialNo = value; }
        }

        /// <summary>
        /// Food and wine subtotals from ComputeBillPro, split by IsConsignment and net of each
        /// line's set-meal share; the footer uses them when wine is distinguished.
        /// </summary>
        private decimal mFoodSum = 0;
        public decimal FoodSum
        {
            get { return mFoodSum; }
            set { mFoodSum = value; }
        }

        private decimal mWineSum = 0;
        public decimal WineSum
        {
            get { return mWineSum; }
            set { mWineSum = value; }
        }

        /// <summary>
        /// Loads the bill and everything CreateDisplayTable needs into instance fields, replacing
        /// their earlier contents. It throws before loading anything else when the bill query
        /// returns no row or the bill is checked out, so nothing is printed for a closed table and
        /// the caller receives the message text.
        /// </summary>
        public void GetBillInfo(Guid mBillid)
        {
            //填充DataTable
            this.billDT = this.billTa.GetDataByBillId(mBillid);

            // A bill id without a row is rejected with the same message as a checked-out bill.
            if (this.billDT != null && billDT.Rows.Count < 1)
            {
                throw new Exception("台位已结账，不能打印消费单");
            }
            if (billDT.Rows.Count > 0)
            {
                this.mbillRow = this.billDT[0];
            }
            if (this.mbillRow.IsCheckedOut == true)
            {
                throw new Exception("台位已结账，不能打印消费单");
            }



            // Only the first arrangement whose Id equals its own PrimaryArrangedTableId is taken;
            // if none qualifies, mPrimaryArr and tableRow keep their earlier values, and the
            // serial lookup below reads mPrimaryArr.
            this.arrDT = this.arrTa.GetDataByBillId(this.mbillRow.Id);
            foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in this.arrDT)
            {
                if (arr.Id == arr.PrimaryArrangedTableId)
                {
                    this.mPrimaryArr = arr;
                    tableRow = MealBusinessBaseInfo.DiningTablesDT.FindById(mPrimaryArr.DiningTableId);
                    break;
                }
            }

            // Captain orders, set records and dishes are all loaded by bill Id, so the three
            // tables describe the same bill when CreateDisplayTable joins them.
            this.capDT = this.captainTa.GetDataByBillId(this.mbillRow.Id);
            this.cap4suitDT = this.cap4suit.GetDataByBillId(this.mbillRow.Id);
            this.orderFoodsDT = this.orderfoodsTa.GetData(this.mbillRow.Id);

            // The order serial number is keyed by the primary arrangement while the balance serial
            // number below is keyed by the bill; in both cases only the first returned row is
            // used.
            this.serialnoDT = this.serianoTA.GetData(this.mPrimaryArr.Id);
            if (this.serialnoDT.Rows.Count > 0)
            {
                this.mSerialNo = this.serialnoDT[0].SerialNo;
            }
            else
            {
                this.mSerialNo = string.Empty;
            }

            this.balanceserialnoDT = this.bserialnoTA.GetData(this.mbillRow.Id);
            if (this.balanceserialnoDT.Rows.Count > 0)
            {
                this.mBalanceSerialNo = this.balanceserialnoDT[0].SerialNo;
            }
            else
            {
                this.mBalanceSerialNo = string.Empty;
            }

            this.mMealFoodDiscontDT = this.fooddisTA.GetData(mbillRow.Id);

            // Production methods are loaded last; CreateDisplayTable and MergeSameRow read this
            // table and expect it to belong to the same bill.
            ofProductionDT = orderFoodProductionTa.GetDataByBillId(mbillRow.Id);
        }

        /// <summary>
        /// Rebuilds dispayOrderFoodsDT in three passes over capDT: dishes of the ordinary order
        /// captain first, then dishes of every captain order that is neither ordinary nor set-meal,
        /// then one synthetic header per set-meal order followed by its detail dishes, with
        /// SortFlag recording this order. Afterwards set prices are spread over details and
        /// production charges are summed per line. It must run after GetBillInfo and before
        /// ComputeBillPro.
        /// </summary>
        private void CreateDisplayTable()
        {
            ////整理行显示表
            try
            {
                // Cleared first so a second call on the same instance does not keep lines from an
                // earlier build.
                dispayOrderFoodsDT.Clear();
                int sortflag = 0;
                //首先整理非套菜带走的菜肴
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow cap in capDT)
                {
                    // Dishes join a captain order through food.CaptainsOrderId equal to cap.Id,
                    // while cap.CaptainsOrderId tells what kind of order it is.
                    if (cap.CaptainsOrderId == MealBusinessBaseInfo.OrderCaptainRow.Id)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow food in orderFoodsDT)
                        {
                            if (food.CaptainsOrderId == cap.Id)
                            {
                                // ImportRow copies the dish; FindById then fetches that copy so
                                // the edits below change the display line rather than
                                // orderFoodsDT.
                                dispayOrderFoodsDT.ImportRow(food);
                                NewMealBusinessDataSet.OrderFoodsRow NewFood = dispayOrderFoodsDT.FindById(food.Id);

                                // The type number comes from the shared dish cache; a dish missing
                                // there is fetched once with foodTa.GetAfood and added to the
                                // cache, and if it is still missing the line gets the fallback
                                // type number "99".
                                NewMealBusinessDataSet.FoodsRow FoodRow = MealBusinessBaseInfo.FoodDT.FindById(NewFood.FoodId);

                                if (FoodRow == null)
                                {
                                    NewMealBusinessDataSet.FoodsDataTable NewFoodsDataTable = foodTa.GetAfood(food.FoodId);
                                    if (NewFoodsDataTable.Rows.Count > 0)
                                    {
                                        MealBusinessBaseInfo.FoodDT.ImportRow(NewFoodsDataTable[0]);
                                        FoodRow = MealBusinessBaseInfo.FoodDT.FindById(food.FoodId);
                                    }
                                }
                                if (FoodRow != null)
                                {
                                    NewFood.FoodTypeNo = FoodRow.FoodTypeNo;
                                }
                                else
                                {
                                    NewFood.FoodTypeNo = "99";
                                }

                                // Ordinary lines are neither set headers nor set details and are
                                // shown; sortflag counts up by one per line, so the fifth imported
                                // dish gets SortFlag 5.
                                NewFood.IsSuit = false;
                                NewFood.IsSuitDetail = false;
                                sortflag++;
                                NewFood.SortFlag = sortflag;
                                NewFood.IsDisplay = true;
                            }
                        }
                    }
                }
                //打印带走
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow cap in capDT)
                {
                    // Second pass: captain orders of any other kind go after all ordinary lines
                    // and are handled the same way, continuing the same sortflag count.
                    if (cap.CaptainsOrderId != MealBusinessBaseInfo.OrderCaptainRow.Id &&
                        cap.CaptainsOrderId != MealBusinessBaseInfo.SuitCaptainRow.Id)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow food in orderFoodsDT)
                        {
                            if (food.CaptainsOrderId == cap.Id)
                            {
                                dispayOrderFoodsDT.ImportRow(food);
                                NewMealBusinessDataSet.OrderFoodsRow NewFood = dispayOrderFoodsDT.FindById(food.Id);

                                NewMealBusinessDataSet.FoodsRow FoodRow = MealBusinessBaseInfo.FoodDT.FindById(NewFood.FoodId);
                                if (FoodRow == null)
                                {
                                    NewMealBusinessDataSet.FoodsDataTable NewFoodsDataTable = foodTa.GetAfood(food.FoodId);
                                    if (NewFoodsDataTable.Rows.Count > 0)
                                    {
                                        MealBusinessBaseInfo.FoodDT.ImportRow(NewFoodsDataTable[0]);
                                        FoodRow = MealBusinessBaseInfo.FoodDT.FindById(food.FoodId);
                                    }
                                }
                                if (FoodRow != null)
                                {
                                    NewFood.FoodTypeNo = FoodRow.FoodTypeNo;
                                }
                                else
                                {
                                    NewFood.FoodTypeNo = "99";
                                }

                                NewFood.IsSuit = false;
                                NewFood.IsSuitDetail = false;
                                sortflag++;
                                NewFood.SortFlag = sortflag;
                                NewFood.IsDisplay = true;

                            }
                        }
                    }
                }
                // mSuitFlag starts from the last non-set SortFlag so it is meaningful even when
                // the bill has no set meals.
                this.mOrderFoodFlag = sortflag;
                //预排套菜
                this.mSuitFlag = this.mOrderFoodFlag;
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow cap in capDT)
                {
                   
                    if (cap.CaptainsOrderId == MealBusinessBaseInfo.SuitCaptainRow.Id)
                    {
                        // For each set-meal captain order only the first matching cap4suitDT
                        // record becomes a header, because both exits at the end of this block
                        // leave the inner loop after one match.
                        foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow suitmeal in this.cap4suitDT)
                        {
                            if (suitmeal.Meal_CaptainsOrderId == cap.Id)
                            {
                               
                                // The header is synthetic: it reuses the set record's Id as its
                                // own, takes the set charge item as its type, the type number
                                // ".TC", and is priced at Price4Suit per set.
                                NewMealBusinessDataSet.OrderFoodsRow NewFood = dispayOrderFoodsDT.NewOrderFoodsRow();
                                NewFood.Id = suitmeal.Id;
                                NewFood.CaptainsOrderId = cap.Id;
                                NewFood.SequenceNo = 0;
                                NewFood.FoodTypeId = MealBusinessBaseInfo.SuitChargeItemRow.Id;
                                NewFood.FoodTypeName = "套餐";
                                if (suitmeal.IsSuitIdNull())
                                    NewFood.FoodId = Guid.Empty;
                                else
                                    NewFood.FoodId = suitmeal.SuitId;

                                NewFood.FoodNo = "";
                                if (suitmeal.IsSuitNameNull() || suitmeal.SuitName == "")
                                {
                                    // Without a set name the label is built from guest count and
                                    // set price, e.g. 4 guests at 388 gives "4人388元套餐".
                                    NewFood.FoodName = suitmeal.NumberOfGuests.ToString() + "人" + suitmeal.Price4Suit.ToString() + "元套餐";
                                }
                                else
                                {
                                    NewFood.FoodName = suitmeal.SuitName;
                                }
                                NewFood.Spell = "";
                                NewFood.Specification = "套";
                                NewFood.ApplicablePriceSpec = (byte)EnumApplicablePriceSpec.Normal;
                                NewFood.Price = suitmeal.Price4Suit;
                                NewFood.IsBasis = true;
                                NewFood.IsDisableDiscount = false;
                                NewFood.Commission = 0;
                                NewFood.Quantity = (decimal)suitmeal.Quantity;
                                NewFood.CountUnitQuantity = 0;
                                NewFood.OrderFoodCategory = (byte)EnumOrderFoodCategory.Sale;
                                NewFood.IsDeleted = false;
                                NewFood.IsReturnSale = false;
                                NewFood.ReactOnId = suitmeal.Id;
                                NewFood.Comment = string.Empty;
                                // Header amounts: Dues4Food is Quantity × Price4Suit and
                                // Charge4Food applies the set discount, e.g. 2 × 388 at discount
                                // 90 gives 776 and 698.4; ComputeBillPro later resets both from
                                // Price and Quantity.
                                NewFood.Dues4Food = (decimal)suitmeal.Quantity * suitmeal.Price4Suit;
                                NewFood.Discount = suitmeal.Discount;
                                NewFood.Charge4Food = NewFood.Dues4Food * (decimal)suitmeal.Discount / 100;
                                NewFood.OrderDatetime = cap.OrderDatetime;
                                NewFood.IsServing = false;
                                NewFood.IsSubmitted = true;
                                NewFood.IsPrinted = false;
                                NewFood.IsHurried = false;
                                NewFood.IsServed = false;
                                NewFood.OrdererId = cap.OrdererId;
                                NewFood.OperatorId = cap.OperatorId;
                                NewFood.SpecificationNo = "0";
                                NewFood.ConsumptionRatio = 0;
                                NewFood.SubmitDatetime = cap.OrderDatetime;
                                NewFood.IsConsignment = false;
                                NewFood.ClubPriceDis = suitmeal.ClubPriceDis;
                                NewFood.IsScoreExchange = suitmeal.IsScoreExchange;
                                NewFood.IsPromotion = suitmeal.IsPromotion;
                                NewFood.IsSuit = true;
                                NewFood.IsSuitDetail = false;
                                NewFood.IsGroupBuyFood = suitmeal.IsGroupBuySuit;
                                if (suitmeal.IsPricePromotionIdNull() == false)
                                    NewFood.PricePromotionDis = suitmeal.PricePromotionDis;

                                if (suitmeal.IsPricePromotionIdNull() == false)
                                    NewFood.PricePromotionId = suitmeal.PricePromotionId;
                                NewFood.PricePromotionDis = suitmeal.PricePromotionDis;
                                // Each set header jumps 500 ahead, and its details take header +
                                // 1, header + 2 and so on: after 7 ordinary lines the first header
                                // is 507, its details 508 onward, and the next header 1007.
                                sortflag =  sortflag + 500;
                                NewFood.SortFlag = sortflag;
                                NewFood.IsDisplay = true;
                                NewFood.FoodTypeNo = ".TC";
                                dispayOrderFoodsDT.AddOrderFoodsRow(NewFood);

                                // flag counts the detail lines found; isCheck stays true only
                                // while every detail has been submitted.
                                int flag = 0;
                                bool isCheck = true;


                                foreach (NewMealBusinessDataSet.OrderFoodsRow subfood in orderFoodsDT)
                                {
                                    

                                    // Every dish of this set-meal captain order becomes a hidden
                                    // detail line; printing shows it only under its header and
                                    // only when set details are printed.
                                    if (subfood.CaptainsOrderId == cap.Id)
                                    {
                                        dispayOrderFoodsDT.ImportRow(subfood);
                                        NewMealBusinessDataSet.OrderFoodsRow NewSubFood = dispayOrderFoodsDT.FindById(subfood.Id);
                                        
                                        
                                        flag++;
                                        NewMealBusinessDataSet.FoodsRow FoodRow = MealBusinessBaseInfo.FoodDT.FindById(NewSubFood.FoodId);
                                        if (FoodRow == null)
                                        {
                                            NewMealBusinessDataSet.FoodsDataTable NewFoodsDataTable = foodTa.GetAfood(NewSubFood.FoodId);
                                            if (NewFoodsDataTable.Rows.Count > 0)
                                            {
                                                MealBusinessBaseInfo.FoodDT.ImportRow(NewFoodsDataTable[0]);
                                                FoodRow = MealBusinessBaseInfo.FoodDT.FindById(NewSubFood.FoodId);
                                            }
                                        }
                                        if (FoodRow != null)
                                        {
                                            NewSubFood.FoodTypeNo = FoodRow.FoodTypeNo;
                                        }
                                        else
                                        {
                                            NewSubFood.FoodTypeNo = "99";
                                        }

                                        NewSubFood.IsSuitDetail = true;
                                        NewSubFood.IsSuit = false;
                                        NewSubFood.SortFlag = sortflag + flag;
                                        NewSubFood.IsDisplay = false;

                                        if (!subfood.IsSubmitted)
                                        {
                                            isCheck = false;
                                        }
                                    }
                                }
                                // With details present the header's IsSubmitted mirrors theirs; a
                                // set with no details is marked not submitted. Either way the loop
                                // over set records ends here.
                                if (flag > 0)
                                {
                                    NewFood.IsSubmitted = isCheck;
                                    break;
                                }
                                NewFood.IsSubmitted = false;
                                break;

                            }
                        }
                        // mSuitFlag ends at the SortFlag of the last set header built.
                        this.mSuitFlag = sortflag;
                    }
                }

            }
            catch (Exception err)
            {
                // Any failure while building the table is passed on to the caller, and the price
                // and production steps below are then skipped.
                throw err;
            }

            // Set prices must be spread over details before ComputeBillPro runs, since it reads
            // the detail Price and SuitPriceDis written there.
            ReCalcSuitFoodsPrice();

            decimal TempProductionAmount = decimal.Zero;

            {
                // With production methods present, each non-header line gets ProductionAmount
                // summed from its nonzero method rows; detail lines are flagged but keep 0, so set
                // contents add no charge. Example: a dish with method amounts 5 and 3 gets 8.
                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                {
                    foreach (NewMealBusinessDataSet.OrderFoodsRow foodrow in dispayOrderFoodsDT)
                    {
                        TempProductionAmount = decimal.Zero;
                        // Set headers never collect production charges, so their ProductionAmount
                        // is set to 0.
                        if (!foodrow.IsSuit)
                        {
                            foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow row in ofProductionDT)
                            {

                                if (row.OrderFoodId == foodrow.Id && row.ProductionAmount != 0)
                                {
                                    foodrow.IsSetOfValueProduction = true;
                                    if (!foodrow.IsSuitDetail)
                                    {
                                        TempProductionAmount += row.ProductionAmount;
                                    }
                                }
                            }
                        }
                        foodrow.ProductionAmount = TempProductionAmount;
                    }

                }
                else
                {
                    // Without production rows, lines whose flag was carried over from the source
                    // rows are cleared and their amount set to 0, so no production charge enters
                    // the totals.
                    foreach (NewMealBusinessDataSet.OrderFoodsRow foodrow in dispayOrderFoodsDT)
                    {
                        if (foodrow.IsSetOfValueProduction)
                        {
                            foodrow.ProductionAmount = decimal.Zero;
                            foodrow.IsSetOfValueProduction = false;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Recomputes every non-production display line at full price with discount 100 and derives
        /// the totals. Example: a dish 2 × 18, a gift dish of 10 and a set at 50 whose details list
        /// at 70 with a share of 20 give consumption 36 + 10 + 50 = 96, gratis 10, food sum 36 + 10
        /// + 50 = 96, and with Truncate a pay amount of 86.
        /// </summary>
        public void ComputeBillPro()
        {
            // Totals restart from 0, so calling again after edits gives fresh totals instead of
            // adding to the old ones.
            mVolumeOfConsumption = 0;
            mGratisValue = 0;
            mWineSum = 0;
            mFoodSum = 0;
            foreach (NewMealBusinessDataSet.OrderFoodsRow food in dispayOrderFoodsDT)
            {
                if (food.IsProduction == false)
                {
                    // Earlier discounts and charges on the line, including what
                    // ReCalcSuitFoodsPrice wrote for details, are replaced by the undiscounted
                    // price plus production charges.
                    food.Dues4Food = food.Price * food.Quantity + food.ProductionAmount;
                    food.Discount = 100;
                    food.Charge4Food = food.Dues4Food;
                    // Only non-detail lines enter consumption, so a set counts once at its header
                    // price and its contents are not added again.
                    if (food.IsSuitDetail == false)
                    {//套餐里面只显示原始套餐金额，不做优惠，不做赠送的
                        this.mVolumeOfConsumption += food.Dues4Food;
                        // Gift lines stay in consumption but are charged 0 and added to gratis,
                        // which PayAmount subtracts again.
                        if (food.OrderFoodCategory == (byte)EnumOrderFoodCategory.Gift)
                        {
                            food.Dues4Food = food.Price * food.Quantity + food.ProductionAmount;
                            food.Discount = 100;
                            food.Charge4Food = 0;
                            this.mGratisValue += food.Dues4Food;
                        }
                    }
                    if (food.IsSuit == false)//套餐本身不算金额
                    {
                        // IsConsignment decides wine versus food; subtracting SuitPriceDis ×
                        // Quantity removes each detail's share of the set saving, so detail
                        // subtotals add up to the set price. Set headers are left out here, the
                        // reverse of consumption.
                        if (food.IsConsignment == true)
                        {
                            this.mWineSum += (food.Dues4Food - food.SuitPriceDis * food.Quantity);
                        }
                        else
                        {
                            this.mFoodSum += (food.Dues4Food - food.SuitPriceDis * food.Quantity);
                        }
                    }
                }
            }

            // Oddment reads mVolumeOfConsumption, so it is evaluated after the loop; a negative
            // oddment raises the amount to pay.
            this.mPayAmount = mVolumeOfConsumption - Oddment - mGratisValue;
        }

        /// <summary>
        /// Returns a new table with the lines of mOrderFoodDT folded together for printing, leaving
        /// the input as it is. Set headers are copied unchanged; any other line is added into the
        /// first earlier output line that matches it, or else copied and, if it carries production
        /// charges, followed by one indented line per production method. Lines that end with
        /// quantity 0 are then dropped together with their method lines.
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable MergeSameRow(NewMealBusinessDataSet.OrderFoodsDataTable mOrderFoodDT)
        {
            // When returns are not displayed, a return line merges into the line it reverses and
            // equal lines merge regardless of return state; when they are displayed, lines only
            // merge with lines of the same return state.
            bool isDisplayReturnFood = MealBusinessBaseInfo.IsDisplayReturnFood;

            NewMealBusinessDataSet.OrderFoodsDataTable mNewOrderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
            bool flag = false;

            try
            {
                NewMealBusinessDataSet.OrderFoodsRow row = null;
                foreach (NewMealBusinessDataSet.OrderFoodsRow food in mOrderFoodDT)
                {
                    flag = false;
                    if (food.IsSuit == true)
                    {
                        mNewOrderFoodsDT.ImportRow(food);
                    }
                    else
                    {
                        if (!isDisplayReturnFood && food.IsSetOfValueProduction)
                        {
                            foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow row5 in this.OfProductionDT)
                            {
                                if ((row5.OrderFoodId == food.Id) && (row5.IsReturnSale || row5.IsBack))
                                {
                                    break;
                                }
                            }
                        }
                        // Output detail lines of a different set are skipped as merge targets, so
                        // details of two sets never merge.
                        for (int i = 0; i < mNewOrderFoodsDT.Rows.Count; i++)
                        {
                            row = mNewOrderFoodsDT[i];
                            if (row.IsSuitDetail && (food.CaptainsOrderId != row.CaptainsOrderId))
                            {
                                continue;
                            }
                            // A return line whose ReactOnId is the Id of an earlier output line
                            // adds its quantity and amounts to that line; a return that fully
                            // offsets it leaves quantity 0, which the cleanup below removes.
                            if (!isDisplayReturnFood && (food.IsReturnSale && (food.ReactOnId == row.Id)))
                            {
                                mNewOrderFoodsDT[i].Charge4Food += food.Charge4Food;
                                mNewOrderFoodsDT[i].Quantity += food.Quantity;
                                mNewOrderFoodsDT[i].Dues4Food += food.Dues4Food;
                                flag = true;
                                break;
                            }
                            if (!isDisplayReturnFood || (food.IsReturnSale == row.IsReturnSale))
                            {
                                // All listed fields must match and neither line may carry
                                // production charges, since such lines get their own method lines
                                // that would no longer line up. Example: the same dish ordered as
                                // 18 × 1 and 18 × 2 becomes one line of 18 × 3 with summed
                                // amounts.
                                if (((food.FoodId == row.FoodId) && (food.OrderFoodCategory == row.OrderFoodCategory)) && ((food.IsScoreExchange == row.IsScoreExchange) && (food.IsPromotion == row.IsPromotion)) && (((food.Price == row.Price) && (food.Specification == row.Specification)) && ((food.SpecificationNo == row.SpecificationNo) && (food.FoodName == row.FoodName))) && (((food.IsSuitDetail == row.IsSuitDetail) && (food.Discount == row.Discount)) && ((food.ClubPriceDis == row.ClubPriceDis) && (food.IsGifts == row.IsGifts))) && (!food.IsSetOfValueProduction && !row.IsSetOfValueProduction))
                                {
                                    mNewOrderFoodsDT[i].Charge4Food += food.Charge4Food;
                                    mNewOrderFoodsDT[i].Quantity += food.Quantity;
                                    mNewOrderFoodsDT[i].Dues4Food += food.Dues4Food;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (!flag)
                        {
                            mNewOrderFoodsDT.ImportRow(food);
                            // Method lines follow only the copied line, so they sit directly after
                            // their parent in the output table.
                            if (food.IsSetOfValueProduction)
                            {
                                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow productionRow in this.OfProductionDT)
                                {
                                    if ((isDisplayReturnFood || (!productionRow.IsReturnSale && !productionRow.IsBack)) && ((productionRow.OrderFoodId == food.Id) && (productionRow.ProductionAmount != 0)))
                                    {
                                        // Each method line is synthetic with a new Id; FoodTypeId
                                        // holds the parent line's Id so the cleanup can find it,
                                        // and the name is indented with two spaces to print under
                                        // the dish.
                                        NewMealBusinessDataSet.OrderFoodsRow row2 = mNewOrderFoodsDT.NewOrderFoodsRow();
                                        row2.Id = Guid.NewGuid();
                                        row2.CaptainsOrderId = food.CaptainsOrderId;
                                        row2.SequenceNo = 0;
                                        row2.FoodTypeId = food.Id;
                                        row2.FoodTypeNo = food.FoodTypeNo;
                                        row2.FoodTypeName = food.FoodTypeName;
                                        row2.FoodId = row2.Id;
                                        row2.FoodNo = food.FoodNo;
                                        row2.FoodName = "  " + productionRow.ProductionMethodName;
                                        row2.Spell = productionRow.Spell;
                                        row2.Specification = "";
                                        row2.ApplicablePriceSpec = 1;
                                        // When IncreaseTypes is 1 the line costs the fixed
                                        // ProcessCharge; otherwise it costs the dish price times
                                        // Percentage over 100, rounded to 2 places, e.g. a dish at
                                        // 48 with 15 gives 7.20.
                                        if (productionRow.IncreaseTypes == 1)
                                        {
                                            row2.Price = productionRow.ProcessCharge;
                                        }
                                        else
                                        {
                                            row2.Price = Math.Round((decimal)((food.Price * productionRow.Percentage) / 100M), 2);
                                        }
                                        row2.IsBasis = true;
                                        row2.IsDisableDiscount = false;
                                        row2.Commission = 0;
                                        row2.Quantity = productionRow.ProductionQuantity;
                                        row2.CountUnitQuantity = 0;
                                        row2.OrderFoodCategory = food.OrderFoodCategory;
                                        row2.IsDeleted = false;
                                        row2.IsReturnSale = food.IsReturnSale;
                                        row2.ReactOnId = row2.Id;
                                        row2.Comment = string.Empty;
                                        // The method line is charged in full: Dues4Food and
                                        // Charge4Food both equal Price × ProductionQuantity at
                                        // discount 100, e.g. 7.20 × 2 gives 14.40.
                                        row2.Dues4Food = row2.Price * row2.Quantity;
                                        row2.Discount = 100;
                                        row2.Charge4Food = row2.Dues4Food;
                                        row2.OrderDatetime = productionRow.OrderDatetime;
                                        row2.IsServing = true;
                                        row2.IsSubmitted = food.IsSubmitted;
                                        row2.IsPrinted = false;
                                        row2.IsHurried = false;
                                        row2.IsServed = false;
                                        row2.OrdererId = productionRow.OrderId;
                                        row2.OperatorId = productionRow.OrderId;
                                        row2.SpecificationNo = "0";
                                        row2.ConsumptionRatio = 0;
                                        row2.IsConsignment = false;
                                        row2.ClubPriceDis = 0;
                                        row2.IsScoreExchange = false;
                                        row2.IsPromotion = false;
                                        row2.IsSuit = false;
                                        row2.IsSuitDetail = food.IsSuitDetail;
                                        row2.PricePromotionDis = 0;
                                        // IsProduction marks the line so printing writes no
                                        // discount and no cheep amount for it, and so the cleanup
                                        // below ties it to its parent.
                                        row2.IsProduction = true;
                                        row2.IsGroupBuyFood = food.IsGroupBuyFood;

                                        mNewOrderFoodsDT.AddOrderFoodsRow(row2);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception pp)
            {
                throw pp;
            }
            Guid ftID = Guid.Empty;
            // The index moves on only when nothing is removed, because removal shifts the next row
            // into the same index. ftID remembers only the last removed dish, which works because
            // method lines directly follow their parent. Example: a dish of 1 returned by 1 sums
            // to 0, so it and its method lines are dropped.
            for (int Int = 0; Int < mNewOrderFoodsDT.Rows.Count; )
            {
                NewMealBusinessDataSet.OrderFoodsRow foods = mNewOrderFoodsDT[Int];
                if (!foods.IsProduction && foods.Quantity == 0)
                {
                    ftID = foods.Id;
                    mNewOrderFoodsDT.RemoveOrderFoodsRow(foods);
                }
                else if (foods.IsProduction && foods.FoodTypeId == ftID)
                {
                    mNewOrderFoodsDT.RemoveOrderFoodsRow(foods);
                }
                else
                {
                    Int++;
                }
            }
            return mNewOrderFoodsDT;
        }

        /// <summary>
        /// Loads bill mBillid, builds and totals its lines, then writes header texts, item rows and
        /// footer totals into dw_printbill, which is reset and returned. The DataStore must define
        /// the text objects and columns named below. An exception from GetBillInfo reaches the
        /// caller before the DataStore is touched.
        /// </summary>
        public Sybase.DataWindow.DataStore SetDataWindowDisplay(Sybase.DataWindow.DataStore dw_printbill, Guid mBillid)
        {
            this.GetBillInfo(mBillid);
            this.CreateDisplayTable();
            this.ComputeBillPro();

            // The title comes from t_2's tag unless the tag is empty or "?", in which case the
            // default title text is used.
            if (dw_printbill.GetProperty("t_2.tag") == string.Empty || dw_printbill.GetProperty("t_2.tag") == "" || dw_printbill.GetProperty("t_2.tag") == "?")
            {
                dw_printbill.SetProperty("t_2.text", "消费单");
            }
            else
                dw_printbill.SetProperty("t_2.text", dw_printbill.GetProperty("t_2.tag"));

            if (this.mSerialNo == null)
            {
                this.mSerialNo = string.Empty;
            }
            // The order serial number is printed as an empty text when none was found.
            dw_printbill.SetProperty("sequenceno.text", this.mSerialNo);
            string tempOperator;
            CaptainsOrder capTemp = new CaptainsOrder();
            // With setting "1" or "2" the operator shown is the first one
            // CaptainsOrder.GetFirstOperator returns for the primary arrangement with kind "ORDER"
            // or "PDA", and the caption label changes to match; any other value shows the
            // logged-in employee's name.
            switch (MealBusinessBaseInfo.IsDisplayOperator)
            {
                case "1":
                    tempOperator = capTemp.GetFirstOperator(mPrimaryArr.Id, "ORDER");
                    dw_printbill.SetProperty("t_syy.text", tempOperator);
                    dw_printbill.SetProperty("t_1.text", "点菜员:");
                    break;
                case "2":
                    tempOperator = capTemp.GetFirstOperator(mPrimaryArr.Id, "PDA");
                    dw_printbill.SetProperty("t_syy.text", tempOperator);
                    dw_printbill.SetProperty("t_1.text", "点菜器:");
                    break;
                default:
                    //用户名显示到台位的右边[t_syy]
                    dw_printbill.SetProperty("t_syy.text", HsHotelEnvironment.CurrentOperator.EmployeeName);
                    break;
            }
            //酒店名显示到台位菜单的头部[t_head]
            dw_printbill.SetProperty("t_head.text", HsHotelEnvironment.HotelBaseInfo.HotelName);

            //台位号+名字显示到台位的下面[tableno]
            dw_printbill.SetProperty("tableno.text", this.tableRow.DiningTableNo + "（" + this.tableRow.DiningTableName + "）");

            //人数显示到台位的下右[customernum]
            dw_printbill.SetProperty("customernum.text", this.mPrimaryArr.NumberOfAdults.ToString());

            if (this.BalanceSerialNo == null)
            {
                dw_printbill.SetProperty("serialno.text", "");
            }
            else
            {
                dw_printbill.SetProperty("serialno.text", this.BalanceSerialNo.ToString());
            }


            // Start time is the arrangement time to the minute; the end field shows only today's
            // date in the current culture's short date format.
            dw_printbill.SetProperty("begintime.text", mPrimaryArr.ArrangeDatetime.ToString("yyyy-MM-dd HH:mm"));
            dw_printbill.SetProperty("overtime.text", DateTime.Now.ToShortDateString());

            //背景栏颜色[栏目头][共退兑足时价折]
            dw_printbill.SetProperty("foodname.Background.Color", "553648127");
            // Every column header gets the same background color value that foodname gets.
            dw_printbill.SetProperty("price.Background.Color", "553648127");
            dw_printbill.SetProperty("qty.Background.Color", "553648127");
            dw_printbill.SetProperty("unit.Background.Color", "553648127");
            dw_printbill.SetProperty("compute_1.Background.Color", "553648127");
            dw_printbill.SetProperty("discountcost_7.Background.Color", "553648127");
            dw_printbill.SetProperty("cheep.Background.Color", "553648127");
            dw_printbill.SetProperty("present.Background.Color", "553648127");

            //栏目文字大小[菜例合计]
            Font mFont = new Font(dw_printbill.GetProperty("t_footinsummary.Font.Face"), Convert.ToInt32(dw_printbill.GetProperty("t_footinsummary.Font.Height").Substring(1)));

            //取得打印宽度
            int prewidth = Convert.ToInt32(dw_printbill.GetProperty("t_footinsummary.Width"));
            // Font and width are read before Reset, which removes all existing rows so each call
            // starts from an empty bill.
            dw_printbill.Reset();

            //0818追加
            //下面FOR循环，插入dw_printbill的数据会被套餐和它下的菜肴分开，所以第一个套餐下的菜肴不会跟该套餐在同一页打印
            //解决办法：把dispayOrderFoodsDT的数据再分成一个新的datatable然后排序，现在只是显示时把共退的菜重新分类。实现下面代码里的功能，这样下面代码就可以不用再改。
            NewMealBusinessDataSet.OrderFoodsDataTable newshowDT = this.MergeSameRow(this.dispayOrderFoodsDT);
            // Printing works on the merged copy, sorted by type number and then dish number.
            newshowDT.DefaultView.Sort = "FoodTypeNo ASC,FoodNo ASC";

            // flag numbers each printed main line; a set header and its detail rows share the
            // group key ".套餐" plus this number in foodtypeno, which keeps them together.
            int flag = 0;
            foreach (System.Data.DataRowView row in newshowDT.DefaultView)
            {
                NewMealBusinessDataSet.OrderFoodsRow foodrow = row.Row as NewMealBusinessDataSet.OrderFoodsRow;
                // A zero-priced set header is dropped when neither set details nor returns are
                // printed; set detail lines never print in this pass and appear only under their
                // header further below.
                if (foodrow.IsSuit && foodrow.Price == 0 && !MealBusinessBaseInfo.IsPrintSuitDetails && !MealBusinessBaseInfo.IsDisplayReturnFood)
                {
                    continue;
                }
                if (foodrow.IsSuitDetail)
                {
                    continue;
                }

                // InsertRow(0) appends a row at the end of the DataStore and returns its row
                // number, which every following SetItem call on this line uses.
                int currIndex = dw_printbill.InsertRow(0);
                // The shown price is net of the promotion difference; tempcost below also removes
                // the member difference, and any error from writing tempcost is ignored.
                dw_printbill.SetItemDecimal(currIndex, "price", foodrow.Price-foodrow.PricePromotionDis);
                dw_printbill.SetItemString(currIndex, "unit", foodrow.Specification);
                dw_printbill.SetItemDecimal(currIndex, "qty", foodrow.Quantity);

                // Production method lines get no discount value written.
                if (!foodrow.IsProduction)
                {
                    dw_printbill.SetItemDecimal(currIndex, "discountcost_7", (decimal)foodrow.Discount);
                }

                try
                {
                    dw_printbill.SetItemDecimal(currIndex, "tempcost", foodrow.Price - foodrow.ClubPriceDis-foodrow.PricePromotionDis);
                }
                catch
                {
                }

                // A set header gets the group key instead of its type name, and its name starts
                // with a dot like the key.
                if (foodrow.IsSuit)
                {
                    dw_printbill.SetItemString(currIndex, "foodtypeno", ".套餐" + flag);
                    dw_printbill.SetItemString(currIndex, "foodname", "." + foodrow.FoodName);
                }
                else
                {
                    dw_printbill.SetItemString(currIndex, "foodtypeno", foodrow.FoodTypeName);
                    dw_printbill.SetItemString(currIndex, "foodname", foodrow.FoodName);
                }
                dw_printbill.SetItemString(currIndex, "foodtypename", foodrow.FoodTypeName);

                dw_printbill.SetItemString(currIndex, "foodid", foodrow.FoodId.ToString());
                dw_printbill.SetItemString(currIndex, "isdiscountable", foodrow.IsDisableDiscount.ToString());

                // Net amount of the line: (Dues4Food − member difference × Quantity − promotion
                // difference × Quantity) × Discount / 100. Example: 2 × 30 = 60 with differences 2
                // and 3 at discount 100 gives (60 − 4 − 6) = 50.
                decimal dec_Cheap = (foodrow.Dues4Food - foodrow.ClubPriceDis*foodrow.Quantity - foodrow.PricePromotionDis*foodrow.Quantity)
                    * (decimal)foodrow.Discount / 100;

                //退菜显示
                EnumOrderFoodCategory EM_foodcategory = (EnumOrderFoodCategory)foodrow.OrderFoodCategory;
                // The present column marks the line kind, and cheep shows its net amount: score
                // exchanges and gifts print 0, production lines print no amount, and other
                // categories write neither column.
                switch (EM_foodcategory)
                {
                    case EnumOrderFoodCategory.Sale:
                        if (foodrow.IsScoreExchange)
                        {
                            dw_printbill.SetItemString(currIndex, "present", "兑");
                            dw_printbill.SetItemDecimal(currIndex, "cheep", 0);
                        }
                        else if (foodrow.IsPromotion)
                        {
                            dw_printbill.SetItemString(currIndex, "present", "促");
                            dw_printbill.SetItemDecimal(currIndex, "cheep", dec_Cheap);
                        }
                        else if (foodrow.IsReturnSale)
                        {
                            dw_printbill.SetItemString(currIndex, "present", "退");
                            dw_printbill.SetItemDecimal(currIndex, "cheep", dec_Cheap);
                        }
                        else if (foodrow.IsProduction)
                        {
                            dw_printbill.SetItemString(currIndex, "present", "0");
                        }
                        else
                        {
                            dw_printbill.SetItemString(currIndex, "present", "0");
                            dw_printbill.SetItemDecimal(currIndex, "cheep", dec_Cheap);
                        }
                        break;
                    case EnumOrderFoodCategory.Gift:
                        dw_printbill.SetItemDecimal(currIndex, "cheep", 0);
                        dw_printbill.SetItemString(currIndex, "present", "1");
                        break;
                    default:
                        break;
                }

                // With details hidden but returns shown, a zero-priced line whose type name is the
                // set type gets a second row with negated quantity in the same group, charged 0
                // and marked as a return when the line is one.
                if (!MealBusinessBaseInfo.IsPrintSuitDetails && MealBusinessBaseInfo.IsDisplayReturnFood && foodrow.Price == 0 && foodrow.FoodTypeName == "套餐")
                {
                    currIndex = dw_printbill.InsertRow(0);
                    dw_printbill.SetItemDecimal(currIndex, "price", foodrow.Price);
                    dw_printbill.SetItemString(currIndex, "unit", foodrow.Specification);
                    dw_printbill.SetItemDecimal(currIndex, "qty", -1 * foodrow.Quantity);
                    dw_printbill.SetItemDecimal(currIndex, "discountcost_7", (decimal)foodrow.Discount);

                    dw_printbill.SetItemString(currIndex, "foodtypeno", ".套餐" + flag);
                    dw_printbill.SetItemString(currIndex, "foodname", "." + foodrow.FoodName);
                    if (foodrow.IsReturnSale)
                    {
                        dw_printbill.SetItemString(currIndex, "present", "退");
                    }
                    dw_printbill.SetItemDecimal(currIndex, "cheep", 0);

                    try
                    {
                        dw_printbill.SetItemDecimal(currIndex, "tempcost", foodrow.Price - foodrow.ClubPriceDis);
                    }
                    catch
                    {
                    }
                }

                // With set details printed, each detail of the same captain order is found in the
                // merged view and written after its header under the same group key, carrying only
                // name, unit and quantity; its foodid column holds the captain order Id.
                if (MealBusinessBaseInfo.IsPrintSuitDetails && foodrow.IsSuit == true)//添加选择显示不打印套餐明细
                {
                    foreach (DataRowView suitrow in newshowDT.DefaultView)
                    {
                        NewMealBusinessDataSet.OrderFoodsRow foodDetailrow = suitrow.Row as NewMealBusinessDataSet.OrderFoodsRow;
                        if (foodDetailrow.IsSuitDetail && foodDetailrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                        {
                            if (row != null)
                            {
                                currIndex = dw_printbill.InsertRow(0);
                                dw_printbill.SetItemString(currIndex, "foodname", foodDetailrow.FoodName);
                                dw_printbill.SetItemString(currIndex, "unit", foodDetailrow.Specification);
                                dw_printbill.SetItemDecimal(currIndex, "qty", foodDetailrow.Quantity);

                                dw_printbill.SetItemString(currIndex, "foodtypeno", ".套餐" + flag);
                                dw_printbill.SetItemString(currIndex, "foodtypename", ".套餐" + flag);
                                dw_printbill.SetItemString(currIndex, "foodid", foodDetailrow.CaptainsOrderId.ToString());
                                if (foodDetailrow.IsReturnSale)
                                {
                                    dw_printbill.SetItemString(currIndex, "present", "退");
                                }
                            }
                        }

                    }
                }
                // flag advances for every written main line, not only for sets, so each set gets a
                // distinct group key.
                flag++;
            }

            // The separator line is one dash plus round(prewidth / 16) + 2 more; e.g. a width of
            // 480 gives 480 / 16 = 30 and 33 dashes in all.
            string sparepage = "─";
            double sparedigit = 16d;
            for (int j = 0; j <= (Convert.ToInt32(Math.Round((double)(((double)prewidth) / sparedigit))) + 1); j++)
            {
                sparepage = sparepage + "─";
            }

            string totalstr = string.Empty;
            // With wine distinguished, a bill holding only wine (food subtotal 0, wine nonzero)
            // shows just the wine total; every other case shows both, even when both are 0.
            if (MealBusinessBaseInfo.IsDistinguishWine)
            {
                if (mFoodSum == 0 && this.mWineSum != 0)
                {
                    totalstr = sparepage;
                    totalstr += "\r\n酒水合计:" + mWineSum.ToString("0.00");
                }
                else
                {
                    totalstr = sparepage;
                    totalstr += "\r\n菜例合计:" + mFoodSum.ToString("0.00");
                    totalstr += "\r\n酒水合计:" + mWineSum.ToString("0.00");
                }
            }
            else
            {
                totalstr = sparepage;
                // Without the wine split the footer shows total consumption, gift lines included,
                // with two decimals.
                totalstr += "\r\n菜金合计:" + mVolumeOfConsumption.ToString("0.00");

                #region    按大类汇总

                // When the store prints parent type totals, CreateParentFoodTypeList rebuilds
                // dicFoodTypeParent from the display lines and one line per parent type is
                // appended.
                if (MealEnvironment.PrinterDisPlayParentFoodType)//打印按大类汇总
                {
                    CreateParentFoodTypeList();
                    string tempParentFoodType = string.Empty;
                    if (dicFoodTypeParent.Count > 0)
                    {
                        foreach (KeyValuePair<string, decimal> pair in dicFoodTypeParent)
                        {
                            // Each parent name goes through CommonMethod.AddSpace with 8 before
                            // the colon, and each sum is rounded to 2 places.
                            tempParentFoodType = CommonMethod.AddSpace(8, pair.Key, false) + ":";
                            totalstr = totalstr + "\r\n" + tempParentFoodType + Math.Round(pair.Value, 2);
                        }
                    }
                }
                #endregion
            }

            // Both footer objects receive the same text.
            dw_printbill.SetProperty("t_footall.text", totalstr);

            //增加赠送的小结功能
            dw_printbill.SetProperty("t_footinsummary.text", totalstr);
            // Sort orders the appended rows by the DataStore's own sort criteria.
            int ord = dw_printbill.Sort();

            return dw_printbill;
        }

        /// <summary>
        /// 重新计算套餐明细菜肴的优惠价
        /// </summary>
        public void ReCalcSuitFoodsPrice()
        {
            // For each set header, compares its Dues4Food and its member and promotion differences
            // with sums over its detail lines; when they disagree, spreads the header values over
            // the details in proportion to each dish's list price Price1. dtTemp holds one row per
            // distinct dish of the set: merged quantity, list price and current price. Results
            // land in each detail's Price, SuitPriceDis, ClubPriceDis, PricePromotionDis and
            // Charge4Food.
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("foodid", typeof(Guid));
            dtTemp.Columns.Add("qty", typeof(decimal));
            dtTemp.Columns.Add("price", typeof(decimal));
            dtTemp.Columns.Add("newprice", typeof(decimal));
            foreach (NewMealBusinessDataSet.OrderFoodsRow foodrow in dispayOrderFoodsDT)
            {
                if (foodrow.IsSuit == true)
                {
                    decimal suitPrice = 0;
                    decimal priceDis = 0;//折扣差价
                    decimal priceClup = 0;//会员差价
                    decimal pricePromotion = 0;//促销差价[原价-促销价]
                    decimal suitFoodsQty = 0;

                    // Detail lines belong to a header through the same CaptainsOrderId; the sums
                    // take the set value net of each detail's set share and the total member and
                    // promotion differences.
                    foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                    {
                        if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                        {
                            suitPrice += subrow.Dues4Food - subrow.SuitPriceDis * subrow.Quantity;
                            priceClup += subrow.ClubPriceDis * subrow.Quantity;
                            pricePromotion += subrow.PricePromotionDis * subrow.Quantity;
                            suitFoodsQty += subrow.Quantity;
                        }
                    }

                    // Nothing changes for this set when the header amount and both header
                    // differences times quantity already equal the detail sums.
                    if (!(foodrow.Dues4Food == suitPrice && foodrow.ClubPriceDis * foodrow.Quantity == priceClup
                        && foodrow.PricePromotionDis * foodrow.Quantity == pricePromotion))//add 20100728 套餐优惠价格与套餐中行菜肴的不同时需要对套餐重新计算优惠
                    {
                        // A free set clears every price field of its details, so its contents add
                        // nothing to any total.
                        if (foodrow.Dues4Food != suitPrice && foodrow.Dues4Food == 0)
                        {
                            foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                            {
                                if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                {
                                    subrow.Price = 0;
                                    subrow.Dues4Food = 0;
                                    subrow.Charge4Food = 0;
                                    subrow.SuitPriceDis = 0;
                                    subrow.ClubPriceDis = 0;
                                    subrow.PricePromotionDis = 0;
                                }
                            }
                        }
                        // A header without member difference clears that difference on its
                        // details.
                        if (foodrow.ClubPriceDis * foodrow.Quantity != priceClup && foodrow.ClubPriceDis * foodrow.Quantity == 0)
                        {
                            foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                            {
                                if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                {
                                    subrow.ClubPriceDis = 0;
                                }
                            }
                        }
                        // A header without promotion difference clears that difference on its
                        // details.
                        if (foodrow.PricePromotionDis * foodrow.Quantity != pricePromotion && foodrow.PricePromotionDis * foodrow.Quantity == 0)
                        {
                            foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                            {
                                if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                {
                                    subrow.PricePromotionDis = 0;
                                }
                            }
                        }

                        // Only a set with a nonzero amount is spread; dtTemp is cleared so each
                        // set starts from its own dishes.
                        if (!(foodrow.Dues4Food == 0))
                        {
                            dtTemp.Rows.Clear();
                            decimal suitFoodPlanC = 0;
                            foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                            {
                                if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                {
                                    //先赋值
                                    bool isMatch = false;
                                    // A dish repeated in the set merges its quantity into the
                                    // existing row, and the planned total adds it at the list
                                    // price already stored there.
                                    foreach (DataRow tmpRow in dtTemp.Rows)
                                    {
                                        if (tmpRow["foodid"].ToString() == subrow.FoodId.ToString())
                                        {
                                            tmpRow["qty"] = Convert.ToDecimal(tmpRow["qty"]) + subrow.Quantity;
                                            suitFoodPlanC += subrow.Quantity * Convert.ToDecimal(tmpRow["price"]);
                                            isMatch = true;
                                            break;
                                        }
                                    }
                                    if (isMatch == false)
                                    {
                                        DataRow newrow = dtTemp.NewRow();
                                        newrow["foodid"] = subrow.FoodId;
                                        newrow["qty"] = subrow.Quantity;
                                        // The list price comes from the dish cache, fetched and
                                        // added to the cache when missing; a dish still unknown
                                        // uses its current line price as both list and new price.
                                        NewMealBusinessDataSet.FoodsRow FoodRow = MealBusinessBaseInfo.FoodDT.FindById(subrow.FoodId);
                                        if (FoodRow == null)
                                        {
                                            NewMealBusinessDataSet.FoodsDataTable NewFoodsDataTable = foodTa.GetAfood(subrow.FoodId);
                                            if (NewFoodsDataTable.Rows.Count > 0)
                                            {
                                                MealBusinessBaseInfo.FoodDT.ImportRow(NewFoodsDataTable[0]);
                                                FoodRow = MealBusinessBaseInfo.FoodDT.FindById(subrow.FoodId);
                                            }
                                        }
                                        if (FoodRow != null)
                                        {
                                            newrow["price"] = FoodRow.Price1;
                                            newrow["newprice"] = subrow.Price;

                                            suitFoodPlanC += subrow.Quantity * FoodRow.Price1;
                                        }
                                        else
                                        {
                                            newrow["price"] = subrow.Price;
                                            newrow["newprice"] = subrow.Price;
                                            suitFoodPlanC += subrow.Quantity * subrow.Price;
                                        }
                                        dtTemp.Rows.Add(newrow);
                                    }

                                }
                            }
                            // When every dish lists at 0, each zero-priced dish gets price 1 so
                            // the set price is spread by quantity and the divisor used by
                            // ComputeSuitFoodPrice is not 0; e.g. two such dishes with quantities
                            // 1 and 3 give a base of 4.
                            if (suitFoodPlanC == 0)
                            {
                                foreach (DataRow row in dtTemp.Rows)
                                {
                                    if (Convert.ToDecimal(row["price"]) == 0)
                                    {
                                        row["price"] = 1;
                                        suitFoodPlanC += Convert.ToDecimal(row["qty"]) * Convert.ToDecimal(row["price"]);
                                    }
                                }
                            }

                            // Example: set amount 50 with dish A listing 30 × 1 and dish B 20 × 2
                            // (base 70) yields shares 22 and 14, so A gets Price 30 and
                            // SuitPriceDis 8, and B gets Price 20 and SuitPriceDis 6; the details
                            // then sum to 22 + 2 × 14 = 50.
                            if (foodrow.Dues4Food != suitPrice)
                            {
                                dtTemp = this.ComputeSuitFoodPrice(dtTemp, foodrow.Dues4Food, suitFoodPlanC);
                                foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                                {
                                    if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                    {
                                        foreach (DataRow tmpRow in dtTemp.Rows)
                                        {
                                            if (subrow.FoodId.ToString() == tmpRow["foodid"].ToString())
                                            {
                                                subrow.Price = Convert.ToDecimal(tmpRow["price"]);
                                                subrow.SuitPriceDis = Convert.ToDecimal(tmpRow["price"]) - Convert.ToDecimal(tmpRow["newprice"]);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // The header's member difference is spread with the same list-price
                            // base, and each dish's share becomes its ClubPriceDis.
                            if (foodrow.ClubPriceDis * foodrow.Quantity != priceClup)
                            {
                                dtTemp = this.ComputeSuitFoodPrice(dtTemp, foodrow.ClubPriceDis, suitFoodPlanC);
                                foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                                {
                                    if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                    {
                                        foreach (DataRow tmpRow in dtTemp.Rows)
                                        {
                                            if (subrow.FoodId.ToString() == tmpRow["foodid"].ToString())
                                            {
                                                subrow.ClubPriceDis = Convert.ToDecimal(tmpRow["newprice"]);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // The header's promotion difference is spread the same way, each
                            // dish's share becoming its PricePromotionDis; this step runs under
                            // the same condition as the set amount step.
                            if (foodrow.Dues4Food != suitPrice)
                            {
                                dtTemp = this.ComputeSuitFoodPrice(dtTemp, foodrow.PricePromotionDis, suitFoodPlanC);
                                foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                                {
                                    if (subrow.IsSuitDetail && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                    {
                                        foreach (DataRow tmpRow in dtTemp.Rows)
                                        {
                                            if (subrow.FoodId.ToString() == tmpRow["foodid"].ToString())
                                            {
                                                subrow.PricePromotionDis = Convert.ToDecimal(tmpRow["newprice"]);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            foreach (NewMealBusinessDataSet.OrderFoodsRow subrow in dispayOrderFoodsDT)
                            {
                                // Charge4Food = (Price − SuitPriceDis − ClubPriceDis −
                                // PricePromotionDis) × Quantity + ProductionAmount, scaled by
                                // Discount / 100 and rounded to 2 places; dish A above at discount
                                // 100 gives 22.
                                if (subrow.IsSuitDetail
                                    && subrow.CaptainsOrderId == foodrow.CaptainsOrderId)
                                {
                                    //add 重新修改了优惠价格后还需要重新计算优惠金额  by 20100702
                                    subrow.Charge4Food = Math.Round(((subrow.Price - subrow.SuitPriceDis - subrow.ClubPriceDis-subrow.PricePromotionDis) * subrow.Quantity
                                        + subrow.ProductionAmount) * subrow.Discount / 100, 2);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spreads suitPrice over the dish rows of mDT in proportion to their list price, writing
        /// each row's per-unit share into newprice and returning the same table. foodTotal is the
        /// list value of the whole set; a zero foodTotal with any nonzero quantity throws
        /// DivideByZeroException. Rows are visited from highest price, then highest quantity, and
        /// this view sort stays on mDT.
        /// </summary>
        private DataTable ComputeSuitFoodPrice(DataTable mDT, decimal suitPrice, decimal foodTotal)
        {
            decimal suitprice = suitPrice;
            //按价格降序进行排序，
            mDT.DefaultView.Sort = "price DESC,qty DESC";

            foreach (System.Data.DataRowView row in mDT.DefaultView)
            {
                if (Convert.ToDecimal(row["qty"]) != 0)
                {
                    //根据套餐优惠的比例(总价/套餐价格)计算套餐菜优惠的单价
                    row["newprice"] = decimal.Truncate(Convert.ToDecimal(row["price"]) * (suitPrice / foodTotal));
                    suitprice = suitprice - Convert.ToDecimal(row["newprice"]) * Convert.ToDecimal(row["qty"]);
                }
            }

            // The remainder is handed out one unit per row, in price order, to rows whose quantity
            // still fits into it, repeating until it is used up or no row can take a step; in the
            // example the first row rises to 22 and the remainder becomes 0.
            if (suitprice != 0)//add 20100728  需要多次优惠时，需要多次进行循环
            {
                bool mark = true;
                while (suitprice != 0 && mark != false)
                {
                    mark = false;
                    foreach (System.Data.DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) > 0 && Convert.ToDecimal(row["newprice"]) > 0 && suitprice / Convert.ToDecimal(row["qty"]) >= 1m)
                        {
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + 1m;
                            suitprice -= Convert.ToDecimal(row["qty"]);
                            mark = true;
                        }
                    }
                }
                // A remainder still left, such as a fraction, goes whole onto the first row with
                // quantity 1; e.g. 0.6 on a row at 22 makes it 22.6.
                if (suitprice != 0)//判断计算完是否还不等于零，还有收小费的情况
                {
                    foreach (System.Data.DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) == 1m)
                        {
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + suitprice;
                            suitprice = 0;
                            break;
                        }
                    }
                }

                // If some is still left, the first row whose per-unit share remainder / quantity
                // has at most two decimals takes it all, e.g. 0.5 over quantity 2 adds 0.25 to
                // each unit.
                if (suitprice > 0)//当suitprice<0时不需要再计算
                {
                    foreach (System.Data.DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) != 0)
                        {
                            decimal tempdec = suitprice / Convert.ToDecimal(row["qty"]);
                            if (isTwoDecimalPlaces(tempdec))
                            {
                                row["newprice"] = Convert.ToDecimal(row["newprice"]) + tempdec;
                                suitprice = 0;
                                break;
                            }
                        }
                    }
                }
                // As a last resort the first row with the smallest quantity takes remainder /
                // quantity rounded to two decimals; e.g. 0.1 over quantity 3 adds 0.03 per unit,
                // covering 0.09.
                if (suitprice > 0)//当suitprice<0时不需要再计算再加1也算去掉了
                {
                    string tempid = String.Empty;
                    decimal tempqty = 0;
                    foreach (System.Data.DataRowView row in mDT.DefaultView)
                    {
                        if (tempid == string.Empty)
                        {
                            tempid = row["foodid"].ToString();
                            tempqty = Convert.ToDecimal(row["qty"]);
                        }
                        else
                        {
                            if (tempqty > Convert.ToDecimal(row["qty"]))
                            {
                                tempid = row["foodid"].ToString();
                                tempqty = Convert.ToDecimal(row["qty"]);
                            }
                        }
                    }

                    foreach (System.Data.DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) != 0 && tempid == row["foodid"].ToString())
                        {
                            decimal newprice = Convert.ToDecimal((suitprice / Convert.ToDecimal(row["qty"])).ToString("0.00"));
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + newprice;
                            break;
                        }
                    }
                }
            }
            return mDT;
        }

        /// <summary>
        /// True when the value has no digits beyond the second decimal after formatting to five
        /// places: 0.25 gives "0.25000" and true, while 1/3 gives "0.33333" and false.
        /// </summary>
        private bool isTwoDecimalPlaces(decimal mDec)
        {
            string tempstr = mDec.ToString("0.00000");
            if (tempstr.Substring(tempstr.Length - 3) == "000")
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 用于把小类按照父类重新汇总
        /// </summary>
        public  Dictionary<string, decimal> dicFoodTypeParent = new Dictionary<string, decimal>();
        /// <summary>
        /// Sums line prices per parent food type for the summary. Production rows and set-meal
        /// headers are skipped, and types without a parent go under "其他". The result is reordered
        /// to the display order of the parent types, with "其他" last. Each line counts at its price
        /// net of its set-meal share, times its quantity.
        /// </summary>
        public void CreateParentFoodTypeList()
        {
            // Rebuilt from nothing on each call from the current display lines; when no parent
            // type rows exist nothing is summed and the dictionary stays empty.
            dicFoodTypeParent.Clear();
            FoodDataSet.OP_ParentFoodTypeDataTable dtDisplay = new ParentFoodType().GetParentFoodTypeDisPlay();
            FoodDataSet.OP_ParentFoodTypeRow parentRow = null;
            foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.dispayOrderFoodsDT)
            {
                // Set details are counted and headers are not, so a set enters the summary once,
                // through its contents at their share of the set price.
                if (!orderFoodsRow.IsProduction && !orderFoodsRow.IsSuit && dtDisplay.Rows.Count > 0)
                {
                    parentRow = dtDisplay.GetRowByFoodTypeId(orderFoodsRow.FoodTypeId);
                    if (parentRow != null)
                    {
                        if (dicFoodTypeParent.ContainsKey(parentRow.PraentName))
                        {
                            // Example: a set detail with Price 30, SuitPriceDis 8 and quantity 1
                            // adds 22 to its parent type, and an ordinary dish 18 × 2 adds 36.
                            dicFoodTypeParent[parentRow.PraentName] = (orderFoodsRow.Price - orderFoodsRow.SuitPriceDis) * orderFoodsRow.Quantity + dicFoodTypeParent[parentRow.PraentName];
                        }
                        else
                        {
                            dicFoodTypeParent.Add(parentRow.PraentName, (orderFoodsRow.Price - orderFoodsRow.SuitPriceDis) * orderFoodsRow.Quantity);
                        }
                    }
                    else
                    {
                        if (dicFoodTypeParent.ContainsKey("其他"))
                        {
                            dicFoodTypeParent["其他"] = (orderFoodsRow.Price - orderFoodsRow.SuitPriceDis) * orderFoodsRow.Quantity + dicFoodTypeParent["其他"];
                        }
                        else
                        {
                            dicFoodTypeParent.Add("其他", (orderFoodsRow.Price - orderFoodsRow.SuitPriceDis) * orderFoodsRow.Quantity);
                        }
                    }
                }
            }
            // A parent name that occurs in several display rows is added once, at its first row,
            // and names with no sum are left out of the new dictionary.
            if (dicFoodTypeParent.Count > 0)
            {
                Dictionary<string, decimal> dicNew = new Dictionary<string, decimal>();
                foreach (FoodDataSet.OP_ParentFoodTypeRow row in dtDisplay)
                {
                    if (!dicNew.ContainsKey(row.PraentName) && dicFoodTypeParent.ContainsKey(row.PraentName))
                    {
                        dicNew.Add(row.PraentName, dicFoodTypeParent[row.PraentName]);
                    }
                }
                if (dicFoodTypeParent.ContainsKey("其他"))
                {
                    if (!dicNew.ContainsKey("其他"))
                    {
                        dicNew.Add("其他", dicFoodTypeParent["其他"]);
                    }
                }
                dicFoodTypeParent = dicNew;
            }
        }

        
    }
}

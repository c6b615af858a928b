/*
 * Holds the working state of a restaurant checkout as one part of the NewCheckOut partial class:
 * the bill, table and order rows, the payment-method rows, running money totals and switches. Each
 * piece is exposed through a property that mostly just reads or writes its backing field. A few
 * members compute on every read instead of storing a value. The points-to-money credit sums the
 * points on usable loyalty cards and divides by the configured rate; the oddment works out the
 * fraction to round off the net amount under the configured rounding mode; and the continue-timing
 * check queries the timed-table state and charge items. Customer, company and club card are not
 * stored here but read from and written to MealPromotionClass, so setting them changes that
 * promotion state. The totals read by the oddment and the bill and primary arranged-table rows
 * read by PrintCount and IsCanContinueTime must be filled in before those members are read.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
    public partial class NewCheckOut
    {        
        #region 实例字段-----------------------------------------------------

        private FoodDataSet.OP_ParentFoodTypeRow rowParentFoodType;
        private MealBusinessBaseInfoDataSet.CaptainsOrdersRow mOrderCaptainRow;     //点菜操作员信息
        private MealBusinessBaseInfoDataSet.CaptainsOrdersRow mSuitCaptainRow;      //开台操作员信息
        /// <summary>
        /// Backing flag for IsCombineOrderFoods; the property reads and writes it unchanged, with
        /// no side effects.
        /// </summary>
        private bool isCombineOrderFoods;
        /// <summary>
        /// Taste and avoid-food tables are public fields with no property wrapper, so any caller
        /// can replace the table reference directly.
        /// </summary>
        public MealBusinessBaseInfoDataSet.TastesDataTable mTasteTable;
        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable mAvoidTable;
        private FoodDataSet.ProductionMethodsDataTable mProductionMethodsDT;        //工艺做法信息数据表
        private FoodDataSet.ProductionMethods4FoodDataTable mProduction4FoodDT;       
        public MealBusinessBaseInfoDataSet.SuitsDataTable suitDT;
        private MealBusinessBaseInfoDataSet.SuitDetailsDataTable suitdetailDT;
        private ChargeItemsDataSet.ChargeItemsRow SuitChargeItemRow;                //诚客座费
        private EmployeeDataSet.EmployeesDataTable employeeDT;
        private bool isDisplayReturnFood;                                           //是否显示退菜                          
        private CustomersRelationsDataSet.ClubCardTypesRow mWshTypeRow;


        //微生活使用到的各它支付方式
        public HotelBaseInfoDataSet.PaymentMethodsRow mAliPayMothodRow;
        /// <summary>
        /// Each payment-method row in this group is a public field with no initializer, so it stays
        /// null until some other code assigns it; check for null before reading columns from any of
        /// them.
        /// </summary>
        public HotelBaseInfoDataSet.PaymentMethodsRow mWxPayMothodRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mDepositMothodRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWXCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mAliCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mGBSuitPayRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mGBCouponPayRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyTickedRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyScoreRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyCard2Row;
        public HotelBaseInfoDataSet.PaymentMethodsRow mCashPayRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mSJCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mEissoftCard;
        public HotelBaseInfoDataSet.PaymentMethodsRow mEissoftCredit;
        public HotelBaseInfoDataSet.PaymentMethodsRow mEissoftSignBill;   
        private bool isDiaplayClubPriceDiscount;						           //是否显示会员价打折
        private bool mCheckoutWithCookRoomPrint;                                //是否带厨房小票打印
        /// <summary>
        /// Starts at -1 instead of the default 0, so 0 stays a distinct value that other code can
        /// set; mSuitFlag below uses the same -1 start ahead of its 0/1 values.
        /// </summary>
        private int mOrderFoodFlag = -1;
        private int mSuitFlag = -1;//0整桌1买位
        //账单相关
        public NewMealBusinessDataSet.Meal_ArrangedTablesRow mPrimaryArr = null;
        /// <summary>
        /// Public dining-table row, null until assigned by other code; no member here reads it.
        /// </summary>
        public AreasManageDataSet.DiningTablesRow tableRow = null;
        /// <summary>
        /// PrintCount reads mbillRow.Id on every access, so BillRow must be set before PrintCount
        /// is read.
        /// </summary>
        private NewMealBusinessDataSet.Meal_BillsRow mbillRow;
        private DiningLock diningLock = null; //桌位锁定     
        /// <summary>
        /// Starts at 0; exposed unchanged through BalacePeopleNum.
        /// </summary>
        private int mBalacePeopleNum = 0;
        private bool isDontShowMessage = false;//不提示操作
        private bool mPdaUseClubCard = false;  //PDA上是否使用了会员卡，如果使用了会员卡，那么这里始终为true.此时应该使用下他的mClubCardId来获取会员卡
        /// <summary>
        /// Defaults to true, so the service stays on unless a caller sets IsUsePayAmountService to
        /// false.
        /// </summary>
        private bool isUsePayAmountService = true;
        private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_MKPaymentListRow mMKpaymentMethodRow = null;//取得备用金信息
        private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow mMKPayedListrow = null;//取得备用金信息

        /// <summary>
        /// 折扣审批人
        /// </summary>
        private EmployeeDataSet.EmployeesRow mDiscountApprover = null;

        /// <summary>
        /// 抹零审批人
        /// </summary>
        private EmployeeDataSet.EmployeesRow mDerateApprover = null;

        /// <summary>
        /// 抹零数量，该值在点击确定按钮后进行了四舍五入
        /// </summary>
        private decimal mDerateValue = 0;

        /// <summary>
        /// 抹零原因，保存对应的抹零原因主键Id
        /// </summary>
        private MealBusinessBaseInfoDataSet.DerationsRow mDerateReason = null;
        //账单基本属性
        /// <summary>
        /// 消费总额
        /// </summary>
        private decimal mVolumeOfConsumption = 0;

        /// <summary>
        /// 合台折扣率
        /// </summary>
        private decimal mSuitDisAmount = 0;

        /// <summary>
        /// 打折后的金额
        /// </summary>
        private decimal mAfterDiscountedValue = 0;

        /// <summary>
        /// 实际付款金额
        /// </summary>
        private decimal mPayAmount = 0;

        /// <summary>
        /// 未抹零前的实收金额
        /// </summary>
        private decimal mUnDeratePayAmount = 0;

        /// <summary>
        /// 账单折扣类型,未使用
        /// </summary>
        private EnumDiscountCategory mDiscountCategory = EnumDiscountCategory.None;

        /// <summary>
        /// 折扣金额
        /// </summary>
        private decimal mDiscountValue = 0;
        
        /// <summary>
        /// 馈赠金额
        /// </summary>
        private decimal mGratisValue = 0;

        /// <summary>
        /// 账单消费项目金额
        /// </summary>
        private decimal mConsumeValue = 0;

        /// <summary>
        /// 项目折扣金额
        /// </summary>
        private decimal mConsumeDiscountValue = 0;


        /// <summary>
        /// 项目会员价
        /// </summary>
        private decimal mConsumeClubPriceDis = 0;

        /// <summary>
        /// 菜品会员价
        /// </summary>
        private decimal mFoodClubDis = 0;

        /// <summary>
        /// 已经支付的金额
        /// </summary>
        private decimal mPaiedAmount = 0;
        /// <summary>
        /// 账单级菜品折扣
        /// </summary>
        private decimal mBillPricePromotionDis = 0;//会员价折扣

        /// <summary>
        /// 款台可用余额
        /// </summary>
        private decimal mCanUseClubAmount = 0;

        //账单控制开关
        /// <summary>
        /// 是否部分支付
        /// </summary>
        private bool isPartPay = false;

        /// <summary>
        /// 是否换菜状态
        /// </summary>
        private bool isExchangeFood = false;

        /// <summary>
        /// 账单生产时间
        /// </summary>
        private decimal mProductionAmount = 0;

        /// <summary>
        /// 换菜付款
        /// </summary>
        private decimal mExchangeFoodAmount = 0;
        /// <summary>
        /// Public field that is also wrapped by IsInvoiced; writing either the field or the
        /// property changes the same flag.
        /// </summary>
        public bool isInvoiced = false;//账单是否已开具发票
        /// <summary>
        /// Invoice amount read and written through InVoiceAmount; starts at 0.
        /// </summary>
        private decimal mInVoiceAmount = 0;
        /// <summary>
        /// Public field also wrapped by IsOwnDrinks; both paths share this one flag.
        /// </summary>
        public bool isOwnDrinks = false;
        /// <summary>
        /// IsCanContinueTime returns false without any database query while this count is 0; only a
        /// value above zero leads to the table-state lookup.
        /// </summary>
        private int iTimeTableCount = 0; //计时计费台桌数量
        /// <summary>
        /// Stored and returned by NoStopTimeTableCount only; IsCanContinueTime does not look at it.
        /// </summary>
        private int iNoStopTimeTableCount = 0;
        /// <summary>
        /// Restaurant consumption total, read and written through FoodSum.
        /// </summary>
        private decimal mFoodSum = 0;
        /// <summary>
        /// Named like a field but is a computed property: each read sums the points on the selected
        /// club cards and converts them to money, so the value follows the current card list and is
        /// not cached. Oddment subtracts it from the net amount and ScoreCompensateAmount returns
        /// it.
        /// </summary>
        public decimal mScoreCompensateAmount
        {
            get
            {
                // Starts at 0, which is what the property returns when score compensation is
                // switched off or no card list is present.
                decimal _RoundprepaidAmount = 0;
                // Both the environment switch and a non-null card list are required; if either is
                // missing the loop is skipped and 0 is returned.
                if (MealEnvironment.UseScoreCompensate&&MealPromotionClass.UseClubCardsList!=null)
                {
                    decimal _ScoreUsed=0;
                    // Walks every entry of the card list; no cap is applied to the points added
                    // up.
                    foreach (PromotionDataSet.UseClubCardsRow _PromotionRow in MealPromotionClass.UseClubCardsList)
                    {
                        // Only rows flagged both as usable for payment and as score rows
                        // contribute their points; other cards in the list are ignored.
                        if (_PromotionRow.IsCanUsePay && _PromotionRow.IsScore)
                        {
                            _ScoreUsed += _PromotionRow.UseScore;
                        }
                    }
                    // Points are divided by the configured rate and floored to whole money units;
                    // for example 250 points at a rate of 100 give Math.Floor(2.5) = 2, so
                    // leftover points below one unit earn nothing.
                    _RoundprepaidAmount = Math.Floor(_ScoreUsed / Convert.ToDecimal(MealEnvironment.ScoreCompensateRate));
                }
                return _RoundprepaidAmount;
            }
        }
        /// <summary>
        /// Bar consumption total, read and written through WineSum.
        /// </summary>
        private decimal mWineSum = 0;
        private bool isCanntRun = false;
        private decimal mGBSuitPayAmount = 0;
        private decimal mGBCouponPayAmount = 0;
        private bool isReversed = false;
        private bool isUseWhyPay = false;
        private bool isMaoJiaModel = false;		
        /// <summary>
        /// Finished-product amount, read and written through BillProductionAmount.
        /// </summary>
        private decimal mBillProductionAmount = 0;

        /// <summary>
        /// Defaults to false, so a bill is treated as current unless IsHistoryBill is set.
        /// </summary>
        private bool isHistoryBill = false;//是否历史账单
        private decimal mDispalyClubPriceAmount=0; //输入消费项目实际优惠金额，用于统计报表上的会员用餐
        /// <summary>
        /// Stored independently of mDispalyClubPriceAmount; setting one through its property does
        /// not change the other.
        /// </summary>
        private bool isUseClubPrice =false;//是否输入消费项目优惠金额
        #endregion --------------------------------------------------------
        #region 实例属性-----------------------------------------------------

        /// <summary>
        /// 点菜操作员信息
        /// </summary>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow OrderCaptainRow 
        { 
            // Returns the order operator row as last assigned; it may be null when nothing has
            // been set.
            get
            {
                return mOrderCaptainRow;
            }
            set
            {
                mOrderCaptainRow=value;
            }
        }
        /// <summary>
        /// 开台操作员
        /// </summary>
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow SuitCaptainRow
        {
            get
            {
                return mSuitCaptainRow;
            }
            set
            {
                mSuitCaptainRow=value;
            }
        }

        /// <summary>
        /// 菜单明细
        /// </summary>
        public NewMealBusinessDataSet.FoodsDataTable FoodDT
        {
            // Reads the backing foodDT reference directly; the setter swaps in a new table
            // reference, so code holding the old table no longer sees what this property returns.
            get
            {
                return foodDT;
            }
            set
            {
                foodDT=value;
            }
        }
        /// <summary>
        /// 菜单类别
        /// </summary>
        public NewMealBusinessDataSet.FoodTypesDataTable FoodtypeDT
        {
            get
            {
                // Same pass-through as FoodDT; the food-type table reference is handed out as is.
                return foodtypeDT;

            }
            set
            {
                foodtypeDT=value;
            }
        }
        /// <summary>
        /// 桌位区域
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable DiningAreasDT
        {
            get
            {
                return diningAreasDT;
            }
            set
            {
                diningAreasDT=value;
            }
        }
        /// <summary>
        /// 桌位
        /// </summary>
        public AreasManageDataSet.DiningTablesDataTable DiningTablesDT
        {
            get
            {
                return diningTablesDT;
            }
            set
            {
                diningTablesDT=value;
            }
        }

        /// <summary>
        /// 已开台的主台，买位菜品信息
        /// </summary>
        public bool IsCombineOrderFoods
        {
            get
            {
                return isCombineOrderFoods;
            }
            set
            {
                isCombineOrderFoods=value;
            }
        }

        /// <summary>
        /// 菜品抹零信息DT
        /// </summary>
        public MealBusinessBaseInfoDataSet.DerationsDataTable DerationDT
        {
            get
            {
                // Deration table reference returned as stored in mDerationDT.
                return mDerationDT;
            }
            set
            {
                mDerationDT=value;
            }
        }

        /// <summary>
        /// Type-level discount list; the getter and setter pass the table reference to and from
        /// mFoodTypeDiscountList.
        /// </summary>
        public FoodDataSet.FoodTypesDataTable FoodTypeDiscountList
        {
            get
            {
                return mFoodTypeDiscountList;
            }
            set
            {
                mFoodTypeDiscountList = value;
            }
        }

        /// <summary>
        /// 团购优惠券信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable GBCouponsInfo
        {
            get
            {
                return mGBCouponsInfo;
            }
            set
            {
                mGBCouponsInfo=value;
            }
        }
        /// <summary>
        /// 员工信息
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable EmployeeDT
        {
            get
            {
                return employeeDT;
            }
            set
            {
                employeeDT = value;
            }
        }
        /// <summary>
        /// 是否允许退菜
        /// </summary>
        public bool IsDisplayReturnFood
        {
            get
            {
                return isDisplayReturnFood;
            }
            set
            {
                isDisplayReturnFood=value;
            }
        }
        /// <summary>
        /// 是否允许会员打折
        /// </summary>
        public bool IsDiaplayClubPriceDiscount
        {
            get
            {
                return isDiaplayClubPriceDiscount;
            }
            set
            {
                isDiaplayClubPriceDiscount=value;
            }
        }

        /// <summary>
        /// 是否带附加出品单打印
        /// </summary>
        public bool CheckoutWithCookRoomPrint
        {
            get
            {
                return mCheckoutWithCookRoomPrint;
            }
            set
            {
                mCheckoutWithCookRoomPrint=value;
            }
        }

        /// <summary>
        /// 账单开台信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsDataTable BillDT
        {
            get
            {
                return billDT;
            }
            set
            {
                billDT=value;
            }
        }

        /// <summary>
        /// 开台信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable ArrDT
        {
            get
            {
                return arrDT;
            }
            set
            {
                arrDT=value;
            }
        }

        /// <summary>
        /// 开台操作员信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable CapDT
        {
            get
            {
                return capDT;
            }
            set
            {
                capDT=value;
            }
        }

        /// <summary>
        /// 逻辑台桌操作员信息
        /// </summary>
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable Cap4suitDT
        {
            get
            {
                return cap4suitDT;
            }
            set
            {
                cap4suitDT=value;
            }
        }

        /// <summary>
        /// 菜品信息MealorderfoodDT
        /// </summary>
        public NewMealBusinessDataSet.Meal_OrderFoodsDataTable MealorderfoodDT
        {
            get
            {
                return mealorderfoodDT;
            }
            set
            {
                mealorderfoodDT=value;
            }
        }

        /// <summary>
        /// 菜品消费需要金额DT
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable OrderFoodsDT
        {
            get
            {
                // OrderFoodsDT and DispayOrderFoodsDT have the same table type but separate
                // backing fields, so they can hold different tables.
                return orderFoodsDT;
            }
            set
            {
                orderFoodsDT=value;
            }
        }

        public NewMealBusinessDataSet.OrderFoodsDataTable DispayOrderFoodsDT
        {
            get
            {
                // Returns dispayOrderFoodsDT, which is independent of orderFoodsDT even though
                // both properties have the same type.
                return dispayOrderFoodsDT;
            }
            set
            {
                dispayOrderFoodsDT=value;
            }
        }
        /// <summary>
        /// 忌口信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_AvoidCertainsDataTable AvoidDT
        {
            get
            {
                return avoidDT;
            }
            set
            {
                avoidDT=value;
            }
        }

        /// <summary>
        /// 口味信息DT
        /// </summary>
        public NewMealBusinessDataSet.Meal_TastesDataTable TastDT
        {
            get
            {
                return tastDT;
            }
            set
            {
                tastDT=value;
            }
        }

        /// <summary>
        /// 菜品做法信息
        /// </summary>
        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable OfProductionDT
        {
            get
            {
                return ofProductionDT;
            }
            set
            {
                ofProductionDT=value;
            }
        }

        /// <summary>
        /// 优惠折算积分信息
        /// </summary>
        public NewMealBusinessDataSet.Meal_ScoreCompensateDataTable ScoreCompensateDT
        {
            get
            {
                return scoreCompensateDT;
            }
            set
            {
                scoreCompensateDT=value;
            }
        }
        
        /// <summary>
        /// 团购优惠券支付菜单明细
        /// </summary>
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable UseGBCouponsDT
        {
            get
            {
                return mUseGBCouponsDT;
            }
            set
            {
                mUseGBCouponsDT=value;
            }
        }

        //团购优惠券支付套菜明细
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable UseGBSuitDT
        {
            get
            {
                return mUseGBSuitDT;
            }
            set
            {
                mUseGBSuitDT=value;
            }
        }

        //微信或支付宝支付交易明细
        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable MobilePayLogDT
        {
            get
            {
                return mMobilePayLogDT;
            }
            set
            {
                mMobilePayLogDT=value;
            }
        }

        /// <summary>
        /// 账单的基本信息
        /// </summary>
        public NewMealBusinessDataSet.Meal_BillsRow BillRow
        {
            get
            {
                // Returns the bill row that PrintCount relies on for its Id.
                return mbillRow;
            }
            set
            {
                mbillRow=value;
            }
        }

        /// <summary>
        /// 台台忌口|口味信息
        /// </summary>
        public string TableTastString
        {
            get
            {
                return mTableTastString;
            }
            set
            {
                mTableTastString=value;
            }
        }

        /// <summary>
        /// 套菜忌口|口味信息
        /// </summary>
        public string TableAvoidString
        {
            get
            {
                return mTableAvoidString;
            }
            set
            {
                mTableAvoidString=value;
            }
        }

        /// <summary>
        /// 账单优惠菜品
        /// </summary>
        public NewMealBusinessDataSet.PromotionFoodsDataTable PromotionFoodsDT
        {
            get
            {
                return mPromotionFoodsDT;
            }
            set
            {
                mPromotionFoodsDT = value;
            }
        }

        /// <summary>
        /// 折扣菜品信息
        /// </summary>
        public FoodDataSet.FoodDiscountSettingDataTable PromotionDiscountDT
        {
            get
            {
                return mPromotionDiscountDT;
            }
            set
            {
                mPromotionDiscountDT = value;
            }
        }

        /// <summary>
        /// 平衡就餐人数的数字
        /// </summary>
        public int BalacePeopleNum
        {
            get
            {
                // Plain read of mBalacePeopleNum; no check keeps the value within any range.
                return mBalacePeopleNum;
            }
            set
            {
                mBalacePeopleNum = value;
            }
        }

        /// <summary>
        /// 第三方平台单号，防止重复结账
        /// </summary>
        public string PlatOrderIdList
        {
            get
            {
                return mPlatOrderIdList;
            }
            set
            {
                mPlatOrderIdList = value;
            }
        }

        /// <summary>
        /// 账单备注，　用于打印账单
        /// </summary>
        public string BillRemark
        {
            get
            {
                return mBillRemark;
            }
            set
            {
                mBillRemark=value;
            }
        }

        /// <summary>
        /// 应收款项
        /// </summary>
        public NewMealBusinessDataSet.Meal_PaymentListDataTable PayListDT
        {
            get
            {
                // Receivable list reference; setting it replaces the table reference shared with
                // callers.
                return mPayListDT;
            }
            set
            {
                mPayListDT = value;
            }
        }

        /// <summary>
        /// 实收款项
        /// </summary>
        public NewMealBusinessDataSet.PayedListDataTable PayedListDT
        {
            get
            {
                // Received-payment list reference, kept apart from the receivable list in
                // PayListDT.
                return mPayedListDT;
            }
            set
            {
                mPayedListDT = value;
            }
        }

        /// <summary>
        /// 菜品折扣设置
        /// </summary>
        public NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable MealFoodDiscontDT
        {
            get
            {
                return mMealFoodDiscontDT;
            }
            set
            {
                mMealFoodDiscontDT = value;
            }
        }

        /// <summary>
        /// 是否显示购物车的提示
        /// </summary>
        public bool IsDontShowMessage
        {
            get
            {
                return isDontShowMessage;
            }
            set
            {
                isDontShowMessage = value;
            }
        }

        //PDA端操作员信息
        public Guid PdaCurrentOperatorId
        {
            get
            {
                // Plain read of the PDA operator id; it is Guid.Empty until assigned, since Guid
                // is a value type.
                return pdaCurrentOperatorId;
            }
            set
            {
                pdaCurrentOperatorId = value;
            }
        }

        //PDA端使用会员卡
        public bool PdaUseClubCard
        {
            get
            {
                // Returns mPdaUseClubCard, which starts false until a caller sets it.
                return mPdaUseClubCard;
            }
            set
            {
                mPdaUseClubCard = value;
            }
        }

        //是否使用备用金服务
        public bool IsUsePayAmountService
        {
            get
            {
                return isUsePayAmountService;
            }
            set
            {
                isUsePayAmountService = value;
            }
        }

        /// <summary>
        /// 输入折扣时的支付方式，在关闭账单时使用
        /// </summary>
        public HotelBaseInfoDataSet.PaymentMethodsDataTable PaymentMethodsDT
        {
            get
            {
                return mPaymentMethodsDT;
            }
            set
            {
                mPaymentMethodsDT = value;
            }
        }

        /// <summary>
        /// 折扣审批人
        /// </summary>
        public EmployeeDataSet.EmployeesRow DiscountApprover
        {
            get
            {
                return mDiscountApprover;
            }
            set
            {
                mDiscountApprover=value;
            }
        }

        /// <summary>
        /// 抹零审批人
        /// </summary>
        public EmployeeDataSet.EmployeesRow DerateApprover
        {
            get
            {
                return mDerateApprover;
            }
            set
            {
                mDerateApprover=value;
            }
        }

        /// <summary>
        /// 抹零数值
        /// </summary>
        public decimal DerateValue
        {
            get
            {
                // Returns the stored derate amount that Oddment subtracts from the net total
                // before computing the rounding fraction.
                return mDerateValue;
            }
            set
            {
                mDerateValue=value;
            }
        }

        /// <summary>
        /// 抹零原因，返回对应的抹零原因主键Id
        /// </summary>
        public MealBusinessBaseInfoDataSet.DerationsRow DerateReason
        {
            get
            {
                return mDerateReason;
            }
            set
            {
                mDerateReason=value;
            }
        }

        /// <summary>
        /// 会员信息
        /// </summary>
        private CustomersRelationsDataSet.CustomersRow mCustomer
        {
            // Reads from MealPromotionClass rather than from a field of this class, so the
            // customer stays in step with the promotion state.
            get { return MealPromotionClass.CustomerRow; }
            // Writing here assigns MealPromotionClass.CustomerRow, so any code reading the
            // customer from MealPromotionClass sees the change.
            set { MealPromotionClass.CustomerRow = value; }
        }
        /// <summary>
        /// Public read-only view of the same MealPromotionClass customer; only members of this
        /// class can set it, through mCustomer.
        /// </summary>
        public CustomersRelationsDataSet.CustomersRow Customer
        {
            get { return MealPromotionClass.CustomerRow; }
        }

        /// <summary>
        /// 公司信息
        /// </summary>
        private CustomersRelationsDataSet.CompaniesRow mCompany
        {
            // Company has no setter at either level; it is only ever read from MealPromotionClass.
            get { return MealPromotionClass.CompanyRow; }
        }
        public CustomersRelationsDataSet.CompaniesRow Company
        {
            get { return MealPromotionClass.CompanyRow; }
        }

        /// <summary>
        /// 会员卡信息
        /// </summary>
        private CRMBLLDataSet.V_ClubCardsRow clubcardrow
        {
            // Club card reads return MealPromotionClass.PrimiryCardRow, so there is no local copy
            // to keep in sync.
            get { return MealPromotionClass.PrimiryCardRow; }
            // Setting the card goes through SetPrimiryCard instead of a plain assignment, so
            // whatever that method does runs on every set.
            set { MealPromotionClass.SetPrimiryCard(value); }
        }
        public CRMBLLDataSet.V_ClubCardsRow ClubCardRow
        {
            // ClubCardRow delegates to clubcardrow, so public reads and writes reach
            // MealPromotionClass through the same path.
            get { return clubcardrow; }
            // Assigning ClubCardRow ends up calling MealPromotionClass.SetPrimiryCard with the
            // value.
            set { clubcardrow = value; }
        }

        /// <summary>
        /// 消费总额
        /// </summary>
        public decimal VolumeOfConsumption
        {
            get
            {
                return mVolumeOfConsumption;
            }
            set
            {
                mVolumeOfConsumption=value;
            }
        }

        /// <summary>
        /// 合台折扣率
        /// </summary>
        public decimal SuitDisAmount
        {
            get
            {
                return mSuitDisAmount;
            }
            set
            {
                mSuitDisAmount =value;
            }
        }

        /// <summary>
        /// 打折后的金额
        /// </summary>
        public decimal AfterDiscountedValue
        {
            get
            {
                return mAfterDiscountedValue;
            }
            set
            {
                mAfterDiscountedValue=value;
            }
        }

        /// <summary>
        /// 实际付款金额
        /// </summary>
        public decimal PayAmount
        {
            // No setter: mPayAmount can only be changed from inside this class.
            get { return mPayAmount; }
        }

        /// <summary>
        /// 未抹零前的实际付款金额，用于在付款明细中显示
        /// </summary>
        public decimal UnDeratePayAmount
        {
            get
            {
                return mUnDeratePayAmount;
            }
            set
            {
                mUnDeratePayAmount = value;
            }
        }

        /// <summary>
        /// 账单折扣类型
        /// </summary>
        public EnumDiscountCategory DiscountCategory
        {
            get
            {
                return mDiscountCategory;
            }
            set
            {
                mDiscountCategory=value;
            }
        }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal DiscountValue
        {
            get
            {
                return mDiscountValue;
            }
            set
            {
                mDiscountValue=value;
            }
        }

        /// <summary>
        /// 抹零的金额，十分钱以下　不进行抹零
        /// </summary>
        public decimal Oddment
        {
            get
            {
                // Net amount before rounding: the discounted value plus the consumption items,
                // minus the member-price and discount parts of those items, the derate amount and
                // the score credit. For example 100 + 20 - 2 - 3 - 0 - 1 = 114.
                decimal _OddValue = (mAfterDiscountedValue+mConsumeValue-mConsumeClubPriceDis-mConsumeDiscountValue-mDerateValue-mScoreCompensateAmount);
                // The rounding mode comes from MealEnvironment.OddmentSetting; a positive result
                // is the part above the rounded total, and a negative result is the amount
                // rounding adds.
                switch (MealEnvironment.OddmentSetting)
                {
                    case EnumOddmentSetting.Round01://四舍五入
                        // Math.Round on a decimal rounds half to even, so 114.4 gives 0.4 and
                        // 114.6 gives 114.6 - 115 = -0.4.
                        decimal _RoundDerateValue = _OddValue - Math.Round(_OddValue);
                        // Half-to-even sends 122.5 down to 122 and leaves +0.5. This branch turns
                        // that into -0.5, so every exact half, including 123.5 which already gives
                        // -0.5, rounds the total up by half a unit.
                        if (_RoundDerateValue.Equals(Convert.ToDecimal(0.5)))
                        {
                            _RoundDerateValue = -Convert.ToDecimal(0.5);
                        }
                        return _RoundDerateValue;
                    case EnumOddmentSetting.TruncateAll://全部去掉小数位
                        // Drops the whole fractional part; 114.45 gives 0.45, so the total falls
                        // to 114.
                        return _OddValue - Math.Truncate(_OddValue);
                    case EnumOddmentSetting.RoundUpAll://全部进一位
                        // Fractional part first: 114.45 - 114 = 0.45.
                        decimal _PopUpOddment = _OddValue - Math.Truncate(_OddValue);
                        // Only a positive fraction is moved down by one, so 0.45 becomes -0.55 and
                        // the total rises to 115. A whole number returns 0, and a negative net
                        // amount such as -3.2 returns -0.2 unchanged.
                        if (_PopUpOddment > 0m)
                            _PopUpOddment--;
                        return _PopUpOddment;
                    default:
                        // Any other setting applies no rounding and reports a zero oddment.
                        return 0m;
                }
            }
        }

        /// <summary>
        /// 馈赠金额
        /// </summary>
        public decimal GratisValue
        {
            // Read-only: the gratis amount can only be changed inside this class.
            get
            {
                return mGratisValue;
            }
        }

        /// <summary>
        /// 菜品会员优惠金额
        /// </summary>
        public decimal BillClubPriceDis
        {
            // Returns mFoodClubDis, the same field behind FoodClubDis, so BillClubPriceDis and
            // FoodClubDis always report the same value.
            get
            {
                return mFoodClubDis;
            }
        }

        /// <summary>
        /// 账单消费项目金额
        /// </summary>
        public decimal ConsumeValue
        {
            get
            {
                return mConsumeValue;
            }
            set
            {
                mConsumeValue = value;
            }
        }

        /// <summary>
        /// 账单折扣的消费项目金额
        /// </summary>
        public decimal ConsumeDiscountValue
        {
            get
            {
                return mConsumeDiscountValue;
            }
            set
            {
                mConsumeDiscountValue = value;
            }
        }

        /// <summary>
        /// 账单会员打折消费项目金额
        /// </summary>
        public decimal ConsumeClubPriceDis
        {
            get
            {
                return mConsumeClubPriceDis;
            }
            set
            {
                mConsumeClubPriceDis = value;
            }
        }

        /// <summary>
        /// 菜品信息的会员优惠金额
        /// </summary>
        public decimal FoodClubDis
        {
            get
            {
                // Shares mFoodClubDis with BillClubPriceDis; setting FoodClubDis changes both
                // readings.
                return mFoodClubDis;
            }
            set
            {
                mFoodClubDis = value;
            }
        }

        /// <summary>
        /// 实际收款金额
        /// </summary>
        public decimal PaiedAmount
        {
            get
            {
                return mPaiedAmount;
            }
            set
            {
                mPaiedAmount = value;
            }
        }

        /// <summary>
        /// 菜品打折 2015.06.15
        /// </summary>
        public decimal BillPricePromotionDis
        {
            get
            {
                return mBillPricePromotionDis;
            }
            set
            {
                mBillPricePromotionDis = value;
            }
        }

        /// <summary>
        /// 其他会员卡表
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsDataTable OtherClubcardDT
        {
            get
            {
                return mOtherClubcardDT;
            }
            set
            {
                mOtherClubcardDT = value;
            }
        }

        /// <summary>
        /// 款台可用金额
        /// </summary>
        public decimal CanUseClubAmount
        {
            get
            {
                return mCanUseClubAmount;
            }
            set
            {
                mCanUseClubAmount = value;
            }
        }

        /// <summary>
        /// 是否部分支付
        /// </summary>
        public bool IsPartPay
        {
            // Read-only flag; only members of this class can switch partial payment on.
            get
            {
                return isPartPay;
            }
        }

        /// <summary>
        /// 是否换菜状态
        /// </summary>
        public bool IsExchangeFood
        {
            // Read-only flag; exchange-food state can only be changed from inside this class.
            get
            {
                return isExchangeFood;
            }
        }


        /// <summary>
        /// 账单生产时间
        /// </summary>
        public decimal ProductionAmount
        {
            get
            {
                return mProductionAmount;
            }
            set
            {
                mProductionAmount = value;
            }
        }

        /// <summary>
        /// 换菜付款
        /// </summary>
        public decimal ExchangeFoodAmount
        {
            get
            {
                return mExchangeFoodAmount;
            }
            set
            {
                mExchangeFoodAmount = value;
            }
        }

        /// <summary>
        /// 积分抵扣金额
        /// </summary>
        public decimal ScoreCompensateAmount
        {
            get
            {
                // Returns the computed score credit, so each read walks the current card list
                // again.
                return mScoreCompensateAmount;
            }
        }

        /// <summary>
        ///当前打印账单次数
        /// </summary>
        public int PrintCount
        {
            get
            {
                // Calls the business layer on every read instead of caching, so the count reflects
                // prints made since the last read; mbillRow must not be null here.
                return mealbusiness.GetPayBillPrintCount(mbillRow.Id);
            }
        }
        /// <summary>
        /// 未行动串号
        /// </summary>
        public string SerialNo
        {
            get
            {
                return mSerialNo;
            }
            set
            {
                mSerialNo = value;
            }
        }
        //平衡就餐人数的串号
        public string BalanceSerialNo
        {
            get
            {
                return mBalanceSerialNo;
            }
            set
            {
                mBalanceSerialNo=value;
            }
        }
        /// <summary>
        /// Wraps the public isInvoiced field; both names refer to one stored flag.
        /// </summary>
        public bool IsInvoiced
        {
            get
            {
                return isInvoiced;
            }
            set
            {
                isInvoiced=value;
            }
        }
        public string InVoiceNo
        {
            get
            {
                return mInVoiceNo;
            }
            set
            {
                mInVoiceNo=value;
            }
        }
        public decimal InVoiceAmount
        {
            get
            {
                return mInVoiceAmount;
            }
            set
            {
                mInVoiceAmount=value;
            }
        }

        //是否使用自带酒水
        public bool IsOwnDrinks
        {
            // Wraps the public isOwnDrinks field, so the property and the field always agree.
            get
            {
                return isOwnDrinks;
            }
            set
            {
                isOwnDrinks=value;
            }
        }


        /// <summary>
        /// //该账单开台时进入的计时计费台台桌数量
        /// </summary>
        public int TimeTableCount
        {
            // Setter comes before the getter here, which has no effect on behavior; the value
            // gates the query in IsCanContinueTime.
            set
            {
                iTimeTableCount = value;
            }
            get
            {
                return iTimeTableCount;
            }
        }

        /// <summary>
        /// 进入计时计费台时不允许停止计费的次数　第一次进入为１
        /// </summary>
        public int NoStopTimeTableCount
        {
            set
            {
                // Stored as given; no code in this class checks it against TimeTableCount.
                iNoStopTimeTableCount=value;
            }
            get
            {
                return iNoStopTimeTableCount;
            }
        }

        /// <summary>
        /// 是否允许继续计时
        /// </summary>
        public bool IsCanContinueTime
        {
            // Works through a flag: 1 means false and 2 means true. A flag still 0 after the
            // lookup is turned into 2, so any case not settled by the buy-out check allows timing
            // to continue.
            get
            {
                // Stays 0 unless the buy-out check decides the case or the count check below sets
                // 1.
                int _Flag = 0;
                // With no timed tables on the bill the flag becomes 1 and the result is false,
                // with no database query.
                if (iTimeTableCount > 0)
                {
                    ChargeItemsDataSet.ArrangedTableStateDataTable _tableState = new ChargeItemsDataSet.ArrangedTableStateDataTable();
                    // Loads every state row for the primary arranged table; the empty table
                    // created just above is replaced by this result.
                    _tableState = new ChargeItems().QueryArrangedTableStateByArranged(mPrimaryArr.Id);
                    ChargeItemsDataSet.ArrangedTableStateRow _LastTableState = null;
                    // Stops at the first row marked as the last state; if none is marked,
                    // _LastTableState stays null and the flag stays 0, giving true.
                    foreach (ChargeItemsDataSet.ArrangedTableStateRow _State in _tableState)
                    {
                        if (_State.IsLastState)
                        {
                            _LastTableState = _State;
                            break;
                        }
                    }
                    if (_LastTableState != null)
                    {
                        TimeConsume _Consume = new TimeConsume();
                        // Only a table state that bought a deal goes into the charge-item check;
                        // otherwise the flag stays 0 and the result is true.
                        if (_LastTableState.IsBoughtDeal)
                        {
                            // Charge items are looked up by the dining table of the last state,
                            // not by the arranged table.
                            ChargeItemsDataSet.DiningTablesChargeItemsDataTable _ChargeItemsDT = new ChargeItems().QueryTablesChargeItemsByDiningTableId(_LastTableState.DiningTableId);
                            DateTime BuyOutDatetime;
                            foreach (ChargeItemsDataSet.DiningTablesChargeItemsRow _ChargeItemRow in _ChargeItemsDT)
                            {
                                // Only a charge item with this exact item number enters the time
                                // check; other items are skipped, and the breaks inside only leave
                                // this loop.
                                if (_ChargeItemRow.ChargeItemsNo == "fj")
                                {
                                    // Timing rules are fetched for the dining table at the time it
                                    // was arranged; only the first returned row is used.
                                    TimeConsumeDataSet.TimeConsumeByTimeDataTable _TimeDT = _Consume.GetTimeConsumeByTime(_LastTableState.DiningTableId, _LastTableState.ArrangeDatetime);
                                    // No timing rule found: the loop ends with the flag still 0,
                                    // which later becomes 2 and gives true.
                                    if (_TimeDT.Rows.Count <= 0)
                                    {
                                        break;
                                    }

                                    else
                                    {
                                        TimeConsumeDataSet.TimeConsumeByTimeRow _TimeConsumeRow = _TimeDT.Rows[0] as TimeConsumeDataSet.TimeConsumeByTimeRow;
                                        // A rule that does not allow buy-out also ends the loop
                                        // with flag 0, so the result is again true.
                                        if (!_TimeConsumeRow.IsCanBuyout)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // Buy-out time is the arrange time plus BuyOutTimes
                                            // minutes; arranged at 18:00 with 120 minutes gives
                                            // 20:00.
                                            BuyOutDatetime = _LastTableState.ArrangeDatetime.AddMinutes(_TimeConsumeRow.BuyOutTimes);
                                            // With a 20:00 buy-out, a stop time of 20:30 is later,
                                            // so flag 2 and timing may continue; a stop at 19:30
                                            // gives flag 1 and false. Equal times also give false.
                                            if (BuyOutDatetime < _LastTableState.StopDatetime)
                                            {                                                
                                                _Flag = 2;
                                                break;
                                            }
                                            else
                                            {
                                                _Flag = 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                    // Any path that left the flag at 0 falls into true here.
                    if (_Flag == 0)
                    {
                        _Flag = 2;
                    }
                }
                else
                {
                    // Reached only when TimeTableCount is 0 or negative.
                    _Flag = 1;
                }
                // Only flag 2 yields true; flag 1 yields false.
                if (_Flag == 2)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 餐厅消费金额
        /// </summary>
        public decimal FoodSum
        {
            get
            {
                // Plain read of the restaurant total; FoodSum and WineSum are kept in separate
                // fields.
                return mFoodSum;
            }
            set
            {
                mFoodSum = value;
            }
        }

        /// <summary>
        /// 酒吧消费金额
        /// </summary>
        public decimal WineSum
        {
            get
            {
                return mWineSum;
            }
            set
            {
                mWineSum = value;
            }
        }

        public bool IsCanntRun
        {
            get
            {
                return isCanntRun;
            }
            set
            {
                isCanntRun = value;
            }
        }


        /// <summary>
        /// 微生活接口
        /// </summary>
        public WeiShengHuoInterface WshInterface
        {
            get
            {
                // The two string properties below read through this interface, so replacing it
                // changes what they return.
                return mWshInterface;
            }
            set
            {
                mWshInterface = value;
            }
        }

        /// <summary>
        /// 微生活返回的优惠信息
        /// </summary>
        public string WhyTicketList
        {
            get
            {
                // With no interface assigned, an empty string is returned instead of null, so
                // callers can use the result without a null check.
                if (mWshInterface!=null)
                {
                    return mWshInterface.WhyTicketList;
                }
                else
                    return string.Empty;
                
            }
        }

        /// <summary>
        /// 微生活返回的会员卡信息
        /// </summary>
        public string WhyCardInfo
        {
            get
            {
                // Same null handling as WhyTicketList: no interface gives string.Empty.
                if (mWshInterface!=null)
                {
                    return mWshInterface.WhyCardInfo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 团购套菜支付金额
        /// </summary>
        public decimal GBSuitPayAmount
        {
            get
            {
                // Stored group-buy set-meal amount; no check ties it to GBCouponPayAmount.
                return mGBSuitPayAmount;
            }
            set
            {
                mGBSuitPayAmount=value;
            }

        }
        
        /// <summary>
        /// 团购优惠券支付金额
        /// </summary>
        public decimal GBCouponPayAmount
        {
            get
            {
                return mGBCouponPayAmount;
            }
            set
            {
                mGBCouponPayAmount=value;
            }

        }

        /// <summary>
        /// 团购支付时的支付方式
        /// </summary>
        public string GroupBuyInfo
        {
            get
            {
                return mGroupBuyInfo;
            }
            set
            {
                mGroupBuyInfo=value;
            }
        }

        /// <summary>
        /// 团购套菜支付优惠券名称
        /// </summary>
        public string GBSuitCouponName
        {
            get
            {
                return mGBSuitCouponName;
            }
            set
            {
                mGBSuitCouponName=value;
            }
        }

        /// <summary>
        /// 团购优惠券支付时的优惠券名称
        /// </summary>
        public string GBCouponName
        {
            get
            {
                return mGBCouponName;
            }
            set
            {
                mGBCouponName=value;
            }
        }

        public bool IsReversed
        {
            get
            {
                return isReversed;
            }
            set
            {
                isReversed=value;
            }
        }

        /// <summary>
        /// 使用微生活支付
        /// </summary>
        public bool IsUseWhyPay
        {
            // Plain flag; setting it does not touch WshInterface or any payment-method row.
            get { return isUseWhyPay; }
            set
            {
                isUseWhyPay = value;
            }
        }

        public bool IsMaoJiaModel
        {
            get
            {
                return isMaoJiaModel;
            }
            set
            {
                isMaoJiaModel = value;
            }
        }
        //成品项目，不包含临时菜品项目
        public decimal BillProductionAmount
        {
            get
            {
                return mBillProductionAmount;
            }
            set
            {
                mBillProductionAmount = value;
            }
        }

        /// <summary>
        /// 移动支付，返回二维码单据跳转
        /// </summary>
        public string MobileZiFuString
        {
            get
            {
                return mMobileZiFuString;
            }
            set
            {
                mMobileZiFuString = value;
            }
        }


        public bool IsHistoryBill
        {
            get
            {
                // Returns the history flag, which defaults to false.
                return isHistoryBill;
            }
            set
            {
                isHistoryBill=value;
            }
        }

        public decimal DispalyClubPriceAmount
        {
            get
            {
                // Stored as given; whether it is used is signalled separately through
                // IsUseClubPrice.
                return mDispalyClubPriceAmount;
            }
            set
            {
                mDispalyClubPriceAmount = value;
            }
        }

        public bool IsUseClubPrice
        {
            get
            {
                return isUseClubPrice;
            }
            set
            {
               isUseClubPrice = value;
            }
        }
        #endregion --------------------------------------------------------
    }
}

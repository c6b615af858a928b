/*
 * Declares the working state of the meal-business logic: database table adapters, helper business
 * objects, typed DataTables, and the flags and strings used while ordering food, returning dishes
 * and billing. The adapters in the first region are read from PublicAdapter when an instance is
 * built. The table-arrangement adapter further down is constructed by the instance itself. Every
 * DataTable and helper object is created new and empty for each instance, and nothing in this file
 * fills them. Several tables share one schema as separate copies, so one can be cleared or
 * refilled without touching the other. PublicAdapter must already be usable when a NewMealBusiness
 * is constructed, because these initializers read it at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Empowerment;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐饮业务逻辑
    /// </summary>
    public partial class NewMealBusiness
    {
        #region 表适配器
        /// <summary>
        /// Each adapter here is read from PublicAdapter once, when the instance's field
        /// initializers run, and the field keeps that object for the instance's lifetime. If
        /// PublicAdapter later exposes a different adapter, this instance does not see it. If
        /// PublicAdapter returns null at construction time, the field holds null.
        /// </summary>
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter billTa = PublicAdapter.billTa;
        /// <summary>
        /// arrTa points at PublicAdapter's adapter for arranged tables. It is a different object
        /// from arrangeTableTA declared later, which this instance constructs itself, so settings
        /// changed on one do not carry over to the other.
        /// </summary>
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter arrTa = PublicAdapter.arrTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter captainTa = PublicAdapter.captainTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter orderfoodsTa = PublicAdapter.orderfoodsTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter cap4suit = PublicAdapter.cap4suit;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter avoidTa = PublicAdapter.avoidTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter tastTa = PublicAdapter.tastTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter foodTa = PublicAdapter.foodTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter foodtypeTa = PublicAdapter.foodtypeTa;
        /// <summary>
        /// These two adapters come from AreasManageDataSet rather than NewMealBusinessDataSet.
        /// Their table types match diningAreasDT and diningTablesDT, which are declared below.
        /// </summary>
        HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter diningareaTa = PublicAdapter.diningareaTa;
        HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter diningtableTa = PublicAdapter.diningtableTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter seTa = PublicAdapter.seTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodsPrintInfoTableAdapter printInfoTa = PublicAdapter.printInfoTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter serianoTA = PublicAdapter.serianoTA;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter gbCouponsTa = PublicAdapter.gbCouponsTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter useCouponsTa = PublicAdapter.useCouponsTa;
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter ofProductionTa = PublicAdapter.ofProductionTa;
        /// <summary>
        /// This is the only adapter here taken from MealKitchenDataSet. All the others belong to
        /// NewMealBusinessDataSet or AreasManageDataSet.
        /// </summary>
        HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters.Meal_KitchenCompleteFoodsTableAdapter kitchenCompleteFoodTa = PublicAdapter.kitchenCompleteFoodTa;
        #endregion
        #region 类对象
        /// <summary>
        /// Helper business objects are created per instance with their parameterless constructors,
        /// so two NewMealBusiness instances never share them.
        /// </summary>
        OperateLog operLog = new OperateLog();
        CaptainsOrder capinfo = new CaptainsOrder();
        Obneza.CRM.ClubCard clubcard = new Obneza.CRM.ClubCard();
        /// <summary>
        /// capinfoDT is typed on the CaptainsOrders table of MealBusinessBaseInfoDataSet. It is
        /// distinct from capDT below, which is typed on NewMealBusinessDataSet. A row from one
        /// table cannot be added to the other without importing or copying it.
        /// </summary>
        Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable capinfoDT = new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable();
        NewMealBusinessDataSet.FoodsDataTable foodDT = new NewMealBusinessDataSet.FoodsDataTable();
        NewMealBusinessDataSet.FoodTypesDataTable foodtypeDT = new NewMealBusinessDataSet.FoodTypesDataTable();
        AreasManageDataSet.DiningAreasDataTable diningAreasDT = new AreasManageDataSet.DiningAreasDataTable();
        AreasManageDataSet.DiningTablesDataTable diningTablesDT = new AreasManageDataSet.DiningTablesDataTable();
        NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable suitCouponsDT = new NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable();
        /// <summary>
        /// Starts as true for every new instance, and no initializer in this file changes it.
        /// </summary>
        bool isCombineOrderFoods = true;
        EstimateFoods esmatefoods = new EstimateFoods();
        /// <summary>
        /// Starts at 1 for every new instance. Because the field is a byte, it can only hold values
        /// from 0 to 255.
        /// </summary>
        byte mCurrentUsePriceSpec = 1;
        /// <summary>
        /// Holds four panel sizes as text rather than numbers, so any code that reads them has to
        /// parse each entry before using it as a size.
        /// </summary>
        string[] splitterDistance = new string[] { "188", "124", "110", "57" };//存放cwTables的每个子面板的大小
        /// <summary>
        /// This table is built on a view and starts empty. None of the adapters declared above is
        /// typed for it.
        /// </summary>
        FoodsCostCartsDataSet.V_FoodsCostCartsDataTable FoodCostCartsDT = new FoodsCostCartsDataSet.V_FoodsCostCartsDataTable();
        /// <summary>
        /// 餐饮员工对象
        /// </summary>
        public Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable emDT = new Obneza.HsHotelDAL.EmployeeDataSet.EmployeesDataTable();
        /// <summary>
        /// employee is a business object and is separate from the public emDT table above, which
        /// holds employee rows.
        /// </summary>
        Employee employee = new Employee();
        /// <summary>
        /// 员工授权管理对象
        /// </summary>
        Empower empower = new Empower();
        DiningTable diningtable = new DiningTable();
        MealBusiness mealbusiness = new MealBusiness();
        /// <summary>
        /// 餐饮菜品对象
        /// </summary>
        Food mFood = new Food();
        #endregion
        #region 数据集对象

        /// <summary>
        /// These working tables for bills, arranged tables, captain orders and suit captain orders
        /// are typed on the same tables as billTa, arrTa, captainTa and cap4suit above. Each one
        /// starts empty in every instance.
        /// </summary>
        NewMealBusinessDataSet.Meal_BillsDataTable billDT = new NewMealBusinessDataSet.Meal_BillsDataTable();
        NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT = new NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
        NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable capDT = new NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable();
        NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable cap4suitDT = new NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable();
        /// <summary>
        /// mealorderfoodDT is typed on Meal_OrderFoods. The two tables after it are typed on
        /// OrderFoods, which is the table type orderfoodsTa works with.
        /// </summary>
        NewMealBusinessDataSet.Meal_OrderFoodsDataTable mealorderfoodDT = new NewMealBusinessDataSet.Meal_OrderFoodsDataTable();
        NewMealBusinessDataSet.OrderFoodsDataTable orderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
        /// <summary>
        /// This table has the same schema as orderFoodsDT but is a separate instance, so rows added
        /// to or removed from one leave the other unchanged.
        /// </summary>
        NewMealBusinessDataSet.OrderFoodsDataTable dispayOrderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
        NewMealBusinessDataSet.Meal_AvoidCertainsDataTable avoidDT = new NewMealBusinessDataSet.Meal_AvoidCertainsDataTable();
        NewMealBusinessDataSet.Meal_TastesDataTable tastDT = new NewMealBusinessDataSet.Meal_TastesDataTable();
        NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable ofProductionDT = new NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
        /// <summary>
        /// oneFoodProductionDT has the same schema as ofProductionDT but is a second, independent
        /// table. It can be cleared and refilled without affecting the rows held in ofProductionDT.
        /// </summary>
        NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable oneFoodProductionDT = new NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
        /// <summary>
        /// 积分兑换菜品数据集
        /// </summary>
        NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable scoreexchangeDT = new NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable();
        /// <summary>
        /// 操作日志表
        /// </summary>
        NewMealBusinessDataSet.OperateLogsDataTable operatelogDT = new NewMealBusinessDataSet.OperateLogsDataTable();
        /// <summary>
        /// 这是汇总后菜的数据集，该数据集用于提交菜品使用
        /// </summary>
        NewMealBusinessDataSet.OrderFoodsDataTable mSumOrderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();

        /// <summary>
        /// Its type matches the printInfoTa adapter above.
        /// </summary>
        NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable mFoodsPrintDT = new NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable();

        #region PDA需求
        /// <summary>
        /// PDA打印
        /// </summary>
        ProductionDataSet.PdaPrintConsumBillDataTable mDtblPPCB = new ProductionDataSet.PdaPrintConsumBillDataTable();
        #endregion
        /// <summary>
        /// Its type matches the serianoTA adapter above.
        /// </summary>
        NewMealBusinessDataSet.Meal_SerialNoDataTable serialnoDT = new NewMealBusinessDataSet.Meal_SerialNoDataTable();
        /// <summary>
        /// 支付宝单据数据集
        /// </summary>
        NewMealBusinessDataSet.Meal_AliPayLogsDataTable mAliPayLogsDT = new NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
        /// <summary>
        /// 使用套餐优惠券数据集
        /// </summary>
        NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable mUseSuitCouponsDT = new NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
        /// <summary>
        /// 收银端授权管理
        /// </summary>
        EmpowermentDataSet.GiftFoodType4EmployeesDataTable dtGiftFoodType = new EmpowermentDataSet.GiftFoodType4EmployeesDataTable();
        /// <summary>
        /// 再收银端授权确认后需要保存授权日志的权限类型
        /// </summary>
        TerminalEmployeeDataSet.Empowerment_ActionsDataTable dtEmpowermentActions = new TerminalEmployeeDataSet.Empowerment_ActionsDataTable();

        /// <summary>
        /// 开台时直接生成必点菜
        /// </summary>
        private HsHotelDAL.MealDAL.FoodDataSet.Meal_OpenTableRequiredFoodsDataTable dtOpenTableRequiredFood = new Obneza.HsHotelDAL.MealDAL.FoodDataSet.Meal_OpenTableRequiredFoodsDataTable();


        /// <summary>
        /// 支付方式
        /// </summary>
        HotelBaseInfoDataSet.PaymentMethodsDataTable mPaymentMethodsDT = new HotelBaseInfoDataSet.PaymentMethodsDataTable();

        /// <summary>
        /// 点菜单位标识
        /// </summary>
        private Guid mOrderCaptionId = Guid.Empty;
        /// <summary>
        /// 打印消费小票对象
        /// </summary>
        PrintConsumBills mPrintconsumBills = new PrintConsumBills();
        #endregion
        #region 公共变量
        /// <summary>
        /// 提交的菜品数据集
        /// </summary>
        List<NewMealBusinessDataSet.OrderFoodsRow> mSubmitFoodList = new List<NewMealBusinessDataSet.OrderFoodsRow>();
        /// <summary>
        /// 存储当前单头可退的点菜事项，用于分批退菜后界面丢失问题
        /// </summary>
        NewMealBusinessDataSet.OrderFoodsDataTable mCanReturnFoods = new NewMealBusinessDataSet.OrderFoodsDataTable();
        /// <summary>
        /// mCanReturnSuits and mCanReturnDishes use the same OrderFoods schema as mCanReturnFoods,
        /// but they are separate tables that start empty in each instance. Clearing any one of the
        /// three leaves the other two intact.
        /// </summary>
        NewMealBusinessDataSet.OrderFoodsDataTable mCanReturnSuits = new NewMealBusinessDataSet.OrderFoodsDataTable();
        NewMealBusinessDataSet.OrderFoodsDataTable mCanReturnDishes = new NewMealBusinessDataSet.OrderFoodsDataTable();
        /// <summary>
        /// 当前台位要求菜品口味
        /// </summary>
        string mTableTastString = string.Empty;
        /// <summary>
        /// 当前台位要求菜品忌口
        /// </summary>
        string mTableAvoidString = string.Empty;
        /// <summary>
        /// 当前点菜操作员
        /// </summary>
        EmployeeDataSet.EmployeesRow mOperRow = HsHotelEnvironment.CurrentOperator;
        /// <summary>
        /// 当前操作的订单帐单号
        /// </summary>
        string mSerialno = string.Empty;
        /// <summary>
        /// 台位附加信息
        /// </summary>
        string mTableComment = string.Empty;
        /// <summary>
        /// 判断在点菜操作是否需要菜厅显示器提醒
        /// </summary>
        bool isSendKitChen = true;
        /// <summary>
        /// 储存上个点套餐的菜品
        /// </summary>
        Guid mLastAddFoodSuitId = Guid.Empty;
        /// <summary>
        /// 是否显示套餐加菜提示
        /// </summary>
        bool isShowSuitAddFoodMsg = true;
        /// <summary>
        /// 储存操作的套餐食品
        /// </summary>
        public List<Guid> OrderList = new List<Guid>();
        /// <summary>
        /// 储存退菜操作的套餐食品
        /// </summary>
        public List<Guid> ReturnList = new List<Guid>();
        /// <summary>
        /// 台位安排表适配器
        /// </summary>
        HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter arrangeTableTA = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter();
        /// <summary>
        /// 开台服务员Id
        /// </summary>
        public Guid? OpenWaiterId = null;
        /// <summary>
        /// 外卖平台类型
        /// </summary>
        MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable mTakeAwayPlatTypesDT = new MKTakeAwayDataSet.Meal_TakeAwayPlatTypesDataTable();
        /// <summary>
        /// 外卖台位名称
        /// </summary>
        string mTakeAwayTableName = string.Empty;
        /// <summary>
        /// 默认账单中台位名称
        /// </summary>
        string mDefaultTableName = string.Empty;
        /// <summary>
        /// 外卖备注
        /// </summary>
        static string mTakeAwayRemark = string.Empty;
        #endregion
    }
}

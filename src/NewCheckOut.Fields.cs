/*
 * Holds the shared state of the checkout partial class and adds a printer-settings helper class.
 * Field initializers run when a NewCheckOut is built, and they create table adapters for bills,
 * tables, orders, payments, coupons and scores. They also create typed DataTables of the matching
 * row types and business objects from the meal, CRM and common layers. One mobile-payments object
 * is static, so every instance shares it. NewProductionClass makes a new table adapter on each
 * call to read or save printer, printer-group and print-form settings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Messaging;
using System.Media;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.Generic;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
	public partial class NewCheckOut
	{
		#region 类本地变量

		/// <summary>
		/// Each adapter here is created once per form instance and kept for its lifetime. Adapters
		/// are named after their tables, so billTa and arrTa match the row types of billDT and
		/// arrDT declared below.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter billTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter arrTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter();
		/// <summary>
		/// Captain orders have two separate adapters. captainTa reads and writes
		/// Meal_Meal_CaptainsOrders, and cap4suit works on the suit table whose rows match
		/// cap4suitDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter captainTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrdersTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter orderfoodsTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.OrderFoodsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter cap4suit
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_Meal_CaptainsOrders4SuitsTableAdapter();
		/// <summary>
		/// avoidTa and tastTa match the row types of avoidDT and tastDT, and the strings
		/// mTableAvoidString and mTableTastString are kept alongside them.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter avoidTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AvoidCertainsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter tastTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_TastesTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter foodTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodsTableAdapter();
		/// <summary>
		/// foodtypeTa belongs to NewMealBusinessDataSet. It does not return the FoodDataSet
		/// FoodTypes type used by mFoodTypeDiscountInfo and mFoodTypeDiscountList.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter foodtypeTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter();
		/// <summary>
		/// The dining area and dining table adapters come from AreasManageDataSet rather than the
		/// meal business DataSet. Their rows match diningAreasDT and diningTablesDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter diningareaTa
			= new Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningAreasTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter diningtableTa
			= new Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters.DiningTablesTableAdapter();
		/// <summary>
		/// seTa matches the row type of scoreexchangeDT, and scoreCompensateTa on the next line
		/// matches scoreCompensateDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter seTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreExchangeFoodTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreCompensateTableAdapter scoreCompensateTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ScoreCompensateTableAdapter();
		/// <summary>
		/// billDepositTa matches the public billDepositDT, which is grouped with the other tables
		/// that hold payment details at checkout.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillUseDepositTableAdapter billDepositTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillUseDepositTableAdapter();
		/// <summary>
		/// suitTA comes from MealBusinessBaseInfoDataSet, the same DataSet family as capinfoDT and
		/// mDerationDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters.SuitsTableAdapter suitTA
			= new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters.SuitsTableAdapter();
		/// <summary>
		/// One adapter type serves two DataTables of the same row type, mUseGBCouponsDT and
		/// mUseGBSuitDT. They are separate tables, so filling one leaves the other unchanged.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter useGBCouponsTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_UseGroupBuyCouponsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PromotionFoodsTableAdapter promotionFoodsTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PromotionFoodsTableAdapter();
		/// <summary>
		/// fdsTa uses the FoodDataSet discount-setting table, whose row type matches
		/// mPromotionDiscountDT. fooddisTA further down uses NewMealBusinessDataSet's own
		/// discount-setting table, so the two adapters return different types.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters.FoodDiscountSettingTableAdapter fdsTa
			= new Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters.FoodDiscountSettingTableAdapter();
		/// <summary>
		/// This field name differs from orderFoodProductionTA only in letter case. C# treats them
		/// as two distinct fields, each holding its own adapter instance of the same type.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter orderFoodProductionTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter();
		/// <summary>
		/// The row type of aliPayTa is shared by the public AliPayDT and the private
		/// mMobilePayLogDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AliPayLogsTableAdapter aliPayTa
			=new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_AliPayLogsTableAdapter();
		/// <summary>
		/// whyClubPriceTa matches the public WhyClubPriceDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_WhyClubPriceTableAdapter whyClubPriceTa
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_WhyClubPriceTableAdapter();

		/// <summary>
		/// A new business object is created for each form instance. None of these fields refers to
		/// another here.
		/// </summary>
		private Obneza.Meal.CaptainsOrder capinfo = new Obneza.Meal.CaptainsOrder();
		private Obneza.CRM.ClubCard clubcard = new Obneza.CRM.ClubCard();
		private Obneza.Common.Employee employee = new Obneza.Common.Employee();
		private Obneza.CRM.Customer customer = new Obneza.CRM.Customer();
		private Obneza.CRM.Company company = new Obneza.CRM.Company();
		private Obneza.CRM.ClubCardType clubcardtype = new Obneza.CRM.ClubCardType();
		private Obneza.Meal.FoodDiscount mFoodDiscount = new Obneza.Meal.FoodDiscount();
		/// <summary>
		/// This MealBusiness instance is separate from mealbusiness declared further down. State
		/// set on one is not visible through the other.
		/// </summary>
		private Obneza.Meal.MealBusiness mealbiseness = new Obneza.Meal.MealBusiness();
		private Obneza.Meal.Deration deration = new Obneza.Meal.Deration();
		private Obneza.Meal.DiningTable diningtable = new Obneza.Meal.DiningTable();

		/// <summary>
		/// parentFoodType sits next to dtParentFoodType, an OP_ParentFoodType table from
		/// FoodDataSet.
		/// </summary>
		private Obneza.Meal.ParentFoodType parentFoodType = new Obneza.Meal.ParentFoodType();
		private Obneza.HsHotelDAL.MealDAL.FoodDataSet.OP_ParentFoodTypeDataTable dtParentFoodType
			= new Obneza.HsHotelDAL.MealDAL.FoodDataSet.OP_ParentFoodTypeDataTable();

		/// <summary>
		/// This public map from string keys to decimal values starts empty. Dictionary.Add throws
		/// on a key already present, while the indexer overwrites the old value.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, decimal> dicFoodTypeParent = new System.Collections.Generic.Dictionary<string,decimal>();
		#endregion

		#region 类级全局变量
		/// <summary>
		/// capinfoDT uses the CaptainsOrders type from MealBusinessBaseInfoDataSet. That is a
		/// different type from capDT's Meal_Meal_CaptainsOrders, so rows cannot be moved between
		/// them directly.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable capinfoDT
			= new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable();
		/// <summary>
		/// The field is typed as IMealBusiness, so code reaching it through this field sees only
		/// the interface. DBMealBusiness is chosen as the implementation at this one line.
		/// </summary>
		private Obneza.Meal.IMealBusiness dbMealBusiness = new Obneza.Meal.DBMealBusiness();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodsDataTable foodDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodTypesDataTable foodtypeDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodTypesDataTable();
		private Obneza.HsHotelDAL.MealDAL.AreasManageDataSet.DiningAreasDataTable diningAreasDT
			= new Obneza.HsHotelDAL.MealDAL.AreasManageDataSet.DiningAreasDataTable();
		private Obneza.HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable diningTablesDT
			= new Obneza.HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable();
		private Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsDataTable mDerationDT
			= new Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.DerationsDataTable();
		/// <summary>
		/// mFoodTypeDiscountInfo and mFoodTypeDiscountList share one FoodDataSet type but are two
		/// separate tables.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable mFoodTypeDiscountInfo
			= new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
		private Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable mFoodTypeDiscountList
			= new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodTypesDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable mGBCouponsInfo
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable();
		/// <summary>
		/// FoodCostCartsDT holds rows of the V_FoodsCostCarts type from FoodsCostCartsDataSet.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_FoodsCostCartsDataTable FoodCostCartsDT = new Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSet.V_FoodsCostCartsDataTable();
		/// <summary>
		/// One OperateLog instance is created per form.
		/// </summary>
		private Obneza.Common.OperateLog log = new Obneza.Common.OperateLog();
		/// <summary>
		/// mClubCardTypesDT comes from the CRM DataSet rather than a meal one.
		/// </summary>
		private Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.ClubCardTypesDataTable mClubCardTypesDT
			= new Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.ClubCardTypesDataTable();

		#endregion

		#region 类级全局变量
		/// <summary>
		/// EissoftPaymentSN is public, so code outside the class can set or read it.
		/// </summary>
		public string EissoftPaymentSN = string.Empty;
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsDataTable billDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable capDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable cap4suitDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable();
		/// <summary>
		/// mealorderfoodDT uses the Meal_OrderFoods type, while orderFoodsDT and dispayOrderFoodsDT
		/// below share the OrderFoods type matched by orderfoodsTa.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodsDataTable mealorderfoodDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable orderFoodsDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable();
		/// <summary>
		/// dispayOrderFoodsDT has the same type as orderFoodsDT but is a separate table, so its
		/// rows can differ from those in orderFoodsDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable dispayOrderFoodsDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AvoidCertainsDataTable avoidDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AvoidCertainsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_TastesDataTable tastDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_TastesDataTable();
		/// <summary>
		/// ofProductionDT matches the row type of both orderFoodProductionTa and
		/// orderFoodProductionTA.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable ofProductionDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable scoreexchangeDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ScoreExchangeFoodDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable mFoodsPrintDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ScoreCompensateDataTable scoreCompensateDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ScoreCompensateDataTable();
		#region 存放结账时候的支付方式的信息
		/// <summary>
		/// AliPayDT is public so code outside the class can reach it. mMobilePayLogDT below is a
		/// private table of the same type.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable AliPayDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
		/// <summary>
		/// billDepositDT is public and matches billDepositTa.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillUseDepositDataTable billDepositDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillUseDepositDataTable();
		/// <summary>
		/// Both coupon tables share a type but hold separate rows.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable mUseGBCouponsDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable mUseGBSuitDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable mMobilePayLogDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
		/// <summary>
		/// WhyClubPriceDT is public and matches whyClubPriceTa.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_WhyClubPriceDataTable WhyClubPriceDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_WhyClubPriceDataTable();
		#endregion
		#region  标志账单、点单和订座是否被修改
		/// <summary>
		/// The field starts as Guid.Empty until code assigns an id.
		/// </summary>
		private System.Guid mOrderCaptionId = System.Guid.Empty;
		/// <summary>
		/// chargeitems is public, so code outside the class can read or replace it.
		/// </summary>
		public Obneza.Meal.ChargeItems chargeitems = new Obneza.Meal.ChargeItems();
		private string mTableTastString = string.Empty;
		private string mTableAvoidString = string.Empty;
		/// <summary>
		/// mPromotionFoodsDT matches promotionFoodsTa.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PromotionFoodsDataTable mPromotionFoodsDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PromotionFoodsDataTable();
		/// <summary>
		/// mPromotionDiscountDT matches fdsTa's FoodDataSet type, not fooddisTA's.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountSettingDataTable mPromotionDiscountDT
			= new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountSettingDataTable();
		/// <summary>
		/// This field has no access modifier, so C# makes it private by default.
		/// </summary>
		string mPlatOrderIdList = string.Empty;
		private string mBillRemark = string.Empty;
		#endregion
		#region 用于创建账单时，list传递的时候需要                
		//用于创建账单时，list传递的时候需要
		public List<Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow> OtherCombinedTableRows
			= new List<Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.V_DiningTablesRow>();
		/// <summary>
		/// The public lists start empty and hold references to DataRow objects. Changes made to a
		/// row through a list are changes to the row in its own DataTable.
		/// </summary>
		public List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills
			= new List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillsRow>();
		public List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesRow> OtherCombinedArrangedTablesRows
			= new List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesRow>();
		public List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow> OtherCombinedPayedListRows
			= new List<Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow>();
		/// <summary>
		/// dtCba is public and uses the CombinedTablesAmount type from MealBusinessDataSet.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesAmountDataTable dtCba
			= new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.CombinedTablesAmountDataTable();

		#endregion
		/// <summary>
		/// This is the second MealBusiness instance. It is independent of mealbiseness.
		/// </summary>
		private Obneza.Meal.MealBusiness mealbusiness = new Obneza.Meal.MealBusiness();
		/// <summary>
		/// payTA matches mPayListDT, and payedTA matches mPayedListDT. PayedList rows are also the
		/// element type of OtherCombinedPayedListRows.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_PaymentListTableAdapter payTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_PaymentListTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PayedListTableAdapter payedTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.PayedListTableAdapter();
		/// <summary>
		/// serianoTA and bserialnoTA match serialnoDT and balanceserialnoDT. The strings mSerialNo
		/// and mBalanceSerialNo are kept further down.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter serianoTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_SerialNoTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BalanceSerialNoTableAdapter bserialnoTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BalanceSerialNoTableAdapter();
		/// <summary>
		/// fooddisTA matches mMealFoodDiscontDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodDiscountSettingTableAdapter fooddisTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_FoodDiscountSettingTableAdapter();
		/// <summary>
		/// This is the upper-case counterpart of orderFoodProductionTa. It is a separate adapter
		/// object of the same type.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter orderFoodProductionTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_OrderFoodProductionMethodsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable mPayListDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable mPayedListDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_SerialNoDataTable serialnoDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_SerialNoDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable balanceserialnoDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BalanceSerialNoDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable mMealFoodDiscontDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable();


		/// <summary>
		/// 用于pda对线上菜的标记
		/// </summary>
		public string mDingYunText = string.Empty;  

		//增加 PDA当前操作员的操作标示ID
		private Guid pdaCurrentOperatorId = Guid.Empty;

		#region 多种支付方式


		/// <summary>
		/// The MK payment-list table and its adapter come as a pair, like the MK arranged-tables
		/// pair below.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_MKPaymentListDataTable mMKpaymentMethodDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_MKPaymentListDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_MKPaymentListTableAdapter mMKpaymentTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_MKPaymentListTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_MKArrangedTablesDataTable mMKArrangedTableDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_MKArrangedTablesDataTable();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_MKArrangedTablesTableAdapter mMKArrangeTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_MKArrangedTablesTableAdapter();

		#endregion
		/// <summary>
		/// chargePaymentsTA matches chargePaymentDT.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ufnGetHotelChargePaymentsTableAdapter chargePaymentsTA
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_ufnGetHotelChargePaymentsTableAdapter();
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable chargePaymentDT
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ufnGetHotelChargePaymentsDataTable();
		/// <summary>
		/// mPaymentMethodsDT comes from HotelBaseInfoDataSet, outside the MealDAL namespace used by
		/// most fields here.
		/// </summary>
		private Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable mPaymentMethodsDT
			= new Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable();
		//收银人账户信息
		private Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsDataTable mOtherClubcardDT
			= new Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsDataTable();

		/// <summary>
		/// Both serial-number strings start empty.
		/// </summary>
		private string mSerialNo = string.Empty;
		private string mBalanceSerialNo = string.Empty;
		#region 发票相关
		private string mInVoiceNo = string.Empty;
		#endregion
		/// <summary>
		/// One WeiShengHuoInterface is created per form.
		/// </summary>
		private WeiShengHuoInterface mWshInterface = new WeiShengHuoInterface();
		/// <summary>
		/// These text fields start empty.
		/// </summary>
		private string mWhyTicketList = string.Empty;
		private string mWhyCardInfo = string.Empty;
		private string mGroupBuyInfo = string.Empty;
		private string mGBSuitCouponName = string.Empty;
		private string mGBCouponName = string.Empty;
		private string mMobileZiFuString = string.Empty;

		/// <summary>
		/// mSingleDiscountFoodDt has the OrderFoods type, like orderFoodsDT, but is a separate
		/// table.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable mSingleDiscountFoodDt
			= new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable();

		#region used to remark
		/// <summary>
		/// remarkTa is the bill-remark adapter. mBillRemark is the string field kept with the order
		/// state.
		/// </summary>
		private Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillRemarksTableAdapter remarkTa = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_BillRemarksTableAdapter();

		#endregion
		#endregion

		#region 构造
		/// <summary>
		/// 构造
		/// </summary>
		public NewCheckOut()
		{}

		// 移动支付方式...
		private static Obneza.Common.MobilePayments mMobilePayments = new Obneza.Common.MobilePayments();
		#endregion
	}//end class

	/// <summary>
	/// NewProductionClass has no fields. Each method builds the adapter it needs, so instances
	/// carry no state between calls.
	/// </summary>
	public class NewProductionClass
	{
		/// <summary>
		/// 打印机设置
		/// </summary>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.PrintersDataTable GetPrinters()
		{
			// Every call builds a new adapter and queries again. Nothing is cached, so two calls
			// read the database twice.
			return new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.PrintersTableAdapter().GetData();
		}

		/// <summary>
		/// 打印机设置
		/// </summary>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.RealPrintersDataTable GetPrintersNoGroup()
		{
			// Returns the RealPrinters table, which is separate from the Printers table that
			// GetPrinters reads.
			return new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.RealPrintersTableAdapter().GetData();
		}

		/// <summary>
		/// 取得菜品打印机设置
		/// /// </summary>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.FoodPrinterSettingsDataTable GetFoodPrinterSettings()
		{
			// A new adapter is created on every call.
			return new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.FoodPrinterSettingsTableAdapter().GetData();
		}

		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetFoodPrintOrderFormSettings()
		{
			// Uses the same adapter type and query as GetProduction_FoodPrintOrderFormSettings, so
			// both return the same rows.
			return new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.Production_FoodPrintOrderFormSettingsTableAdapter().GetData();
		}

		/// <summary>
		/// Returns each printer group with its detail rows attached to the group row. Callers then
		/// get groups and details together.
		/// </summary>
		public Obneza.HsHotelDAL.MealDAL.ProductionDataSet.Production_PrinterGroupsDataTable QueryPrinterGroups()
		{
			// The table created here is replaced on the next assignment by the adapter's result.
			Obneza.HsHotelDAL.MealDAL.ProductionDataSet.Production_PrinterGroupsDataTable myProduction_PrinterGroupsDT
				= new Obneza.HsHotelDAL.MealDAL.ProductionDataSet.Production_PrinterGroupsDataTable();
			Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.Production_PrinterGroupDetailsTableAdapter mProduction_PrinterGroupDetailsTA
				= new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.Production_PrinterGroupDetailsTableAdapter();
			Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.Production_PrinterGroupsTableAdapter mProduction_PrinterGroupTA
				= new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.Production_PrinterGroupsTableAdapter();

			// GetNewData fills a new table with all printer groups.
			myProduction_PrinterGroupsDT = mProduction_PrinterGroupTA.GetNewData();

			// An empty result skips detail loading and is returned as is.
			if (myProduction_PrinterGroupsDT.Rows.Count > 0)
			{
				Obneza.HsHotelDAL.MealDAL.ProductionDataSet.Production_PrinterGroupDetailsDataTable tempPrinterGroupDetails;
				// Enumerating the typed table gives its rows, each of which is cast to the typed
				// group row.
				foreach (Obneza.HsHotelDAL.MealDAL.ProductionDataSet.Production_PrinterGroupsRow PrinterGroupRow in myProduction_PrinterGroupsDT)
				{
					// One detail query runs per group. For 3 groups the method makes 1 group query
					// plus 3 detail queries.
					tempPrinterGroupDetails = mProduction_PrinterGroupDetailsTA.GetNewDataByGroupId(PrinterGroupRow.Id);
					// The details are stored on the row's PrinterGroupDetailsDT property, so they
					// travel with the group row.
					PrinterGroupRow.PrinterGroupDetailsDT = tempPrinterGroupDetails;
				}

			}


			// Returns the group table with details set on every row, or an empty table.
			return myProduction_PrinterGroupsDT;
		}

		/// <summary>
		/// 保存出品单格式
		/// </summary>
		/// <param name=“mFoodPrintOrderFormSettingsRow”>出品单格式数据行</param>
		public void SaveFoodPrintOrderFormSettings(Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.Production_FoodPrintOrderFormSettingsRow mFoodPrintOrderFormSettingsRow)
		{
			// A new adapter is created for this single save.
			Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.Production_FoodPrintOrderFormSettingsTableAdapter myProduction_FoodPrintOrderFormSettingsTA
				= new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.Production_FoodPrintOrderFormSettingsTableAdapter();
			// Update on a generated TableAdapter writes the row according to its RowState: Added
			// inserts, Modified updates and Deleted deletes. An Unchanged row is not written.
			myProduction_FoodPrintOrderFormSettingsTA.Update(mFoodPrintOrderFormSettingsRow);
		}

		/// <summary>
		/// 查询出菜单格式
		/// </summary>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetProduction_FoodPrintOrderFormSettings()
		{
			Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.Production_FoodPrintOrderFormSettingsTableAdapter myFoodPrintOrderFormSettingsTA
				= new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.Production_FoodPrintOrderFormSettingsTableAdapter();
			// Reads the whole print-form settings table.
			return myFoodPrintOrderFormSettingsTA.GetData();
		}

		/// <summary>
		/// 查出可以打印出品单当前选择的打印机所在组Id
		/// </summary>
		/// <param name=“mPrinterId”></param>
		/// <returns></returns>
		public Obneza.HsHotelDAL.MealDAL.NewProductionDataSet.PrintersDataTable GetPrinterGroupsByAPrinter(Guid mPrinterId)
		{
			// Filters by the given printer id and returns rows typed as Printers.
			return new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.PrintersTableAdapter().GetPrinterGroupsByAPrinter(mPrinterId);
		}

		/// <summary>
		/// 删除未打印的任务
		/// </summary>
		/// <param name=“mPrinterName”></param>
		/// <returns></returns>
		public void ClearUnPrintTasks(string mPrinterName)
		{
			// The printer is named by string, not by id, and how many tasks were cleared is not
			// reported.
			new Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters.PrintTaskTableAdapter().ClearUnPrintTasks(mPrinterName);
		}

		/// <summary>
		/// 查询是否使用旧版本的账单打印机设置界面
		/// </summary>
		/// <returns></returns>
		public bool CheckConsumeBillUseOldStyle()
		{
			// The scalar result is converted to int. Any nonzero value gives true, so 2 gives true
			// and 0 gives false.
			int i = System.Convert.ToInt32(new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.PrintersTableAdapter().CheckConsumeBillUseOldStyle());

			// Returns true only for a nonzero count.
			return i == 0 ? false : true;
		}

		/// <summary>
		/// 查询是否使用旧版本的菜品打印机设置界面
		/// </summary>
		/// <returns></returns>
		public bool CheckFoodPrinterSettingsUseOldStyle()
		{
			// The query can return null, so the result is kept as int?.
			int? i = new Obneza.HsHotelDAL.MealDAL.NewProductionDataSetTableAdapters.PrintersTableAdapter().CheckFoodPrinterSettingsUseOldStyle();

			// Null and 0 both give false. The null test is needed because for a null i the
			// comparison i == 0 is false, so without that test the method would return true.
			return i == null || i == 0 ? false : true;
		}
	}
}

/*
 * Holds the state of one meal-ordering session. IniMealBusiness loads the base data tables: foods,
 * food types, dining areas and tables, suits, employees, payment methods, tastes, avoided foods
 * and return reasons. The fields picked out of those tables, such as the captain-order and
 * payment-method rows, stay null until it runs unless a setter assigns them. The CanReturnFoods,
 * CanReturnSuits and CanReturnDishes getters derive the items still open to return from
 * orderFoodsDT and dispayOrderFoodsDT. They rebuild their result on every read, so a table
 * assigned through one of their setters is replaced or refilled on the next read.
 */
namespace Obneza.Meal
{
    using Common;
    using Empowerment;
    using Generic;
    using Obneza.HsHotelDAL;
    using Obneza.HsHotelDAL.MealDAL;
    using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
    using System;
    using System.Data;

    public partial class NewMealBusiness
    {
        /// <summary>
        /// Filled by IniMealBusiness with the captains-order row whose code is "01"; left unchanged
        /// when no row carries that code.
        /// </summary>
        private MealBusinessBaseInfoDataSet.CaptainsOrdersRow mOrderCaptainRow;
        /// <summary>
        /// Filled by IniMealBusiness with the captains-order row whose code is "06"; left unchanged
        /// when no row carries that code.
        /// </summary>
        private MealBusinessBaseInfoDataSet.CaptainsOrdersRow mSuitCaptainRow;
        /// <summary>
        /// Loaded with every taste by IniMealBusiness; public, so callers read it directly.
        /// </summary>
        public MealBusinessBaseInfoDataSet.TastesDataTable mTasteTable;
        public MealBusinessBaseInfoDataSet.AvoidCertainFoodsDataTable mAvoidTable;
        private FoodDataSet.ProductionMethodsDataTable mProductionMethodsDT;
        private FoodDataSet.ProductionMethods4FoodDataTable mProduction4FoodDT;
        /// <summary>
        /// Holds only suits loaded as not inactive. IniMealBusiness gives each one a SuitDetails
        /// table limited to details whose food exists and is active.
        /// </summary>
        public MealBusinessBaseInfoDataSet.SuitsDataTable suitDT;
        /// <summary>
        /// Every suit detail row as loaded, before the per-suit filtering whose results are
        /// attached to the rows of suitDT.
        /// </summary>
        private MealBusinessBaseInfoDataSet.SuitDetailsDataTable suitdetailDT;
        /// <summary>
        /// Loaded together with the employee table in IniMealBusiness.
        /// </summary>
        private EmployeeDataSet.EmployeesExpandDataTable mEmployeeExDT;
        private MealKitchenDataSet.EstimateFoodsDataTable mEstimateFoodsDT;
        private MealBusinessBaseInfoDataSet.ReturnSalesDataTable mReturnSalesTable;
        private DiningLock diningLock;
        /// <summary>
        /// The payment-method row fields are set by IniMealBusiness by exact PaymentMethodName
        /// match, and each stays null when no method carries a name mapped to it.
        /// </summary>
        public HotelBaseInfoDataSet.PaymentMethodsRow mCashPayMethodRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mAliPayMothodRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWxPayMothodRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWXCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mAliCardRow;
        /// <summary>
        /// Two different method names map to this field, so when both exist the one later in the
        /// loaded table wins; mWhyCardRow has three such names and mWhyScoreRow two, under the same
        /// rule.
        /// </summary>
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyTickedRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mWhyScoreRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mSjzfCardRow;
        public HotelBaseInfoDataSet.PaymentMethodsRow mOtherPayMethodRow;
        public EmployeeDataSet.EmployeesRow mOrderEmRow;
        /// <summary>
        /// Created along with the instance, so unlike the tables loaded in IniMealBusiness it is
        /// never null before first use.
        /// </summary>
        public MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable mKitchenCompleteFoods = new MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable();
        private TerminalEmployeeDataSet.Empowerment_ActionsRow rowEmpowermentActions;
        private int mOrderFoodFlag;
        private int mSuitFlag;
        public NewMealBusinessDataSet.Meal_ArrangedTablesRow mPrimaryArr;
        public AreasManageDataSet.DiningTablesRow tableRow;
        public NewMealBusinessDataSet.Meal_BillsRow BillRow;
        private bool isMustSaveBill;
        public bool IsCheckCardAmountLimit;
        private bool isReturnSuit;
        public bool IsSubmitAllReturnSuit;
        private bool mIsReCalcSuit;
        private bool isDongLockDiningTable;
        private decimal mFoodGiftSum;
        private decimal mFoodDues;
        private decimal mOrderFoodCount;
        private HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow clubcardrow;
        private bool isPDAOrder;
        private bool isWXOrder;
        private bool isCloseSave;
        private bool isCloseSaveErr;
        private bool isIniBillHappenError;
        public bool isBSTPad;
        private bool isSaveBillThrowErr;
        private NewMealBusinessDataSet.Meal_ArrangedTablesDataTable arrangedTable;
        private AreasManageDataSet.DiningTablesRow mTakeAwayTableRow;
        private NewMealBusinessDataSet.FoodsRow mTakeAwayTmpFoodRow;
        private NewMealBusinessDataSet.FoodsRow mTakeAwayPackFoodRow;
        private NewMealBusinessDataSet.FoodsRow mTakeAwayDeliveryFoodRow;
        private HotelBaseInfoDataSet.PaymentMethodsRow mTakeAwayPayMethodRow;
        private MealBusinessBaseInfoDataSet.SuitsRow mTakeAwaySuitRow;
        private bool IsPermitCashPayClearTable;
        private EmployeeDataSet.EmployeesRow TempOperator;
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow OrderCaptainRow
        {
            get
            {
                return this.mOrderCaptainRow;
            }
            set
            {
                this.mOrderCaptainRow = value;
            }
        }
        public MealBusinessBaseInfoDataSet.CaptainsOrdersRow SuitCaptainRow
        {
            get
            {
                return this.mSuitCaptainRow;
            }
            set
            {
                this.mSuitCaptainRow = value;
            }
        }
        public NewMealBusinessDataSet.FoodsDataTable FoodDT
        {
            get
            {
                return this.foodDT;
            }
            set
            {
                this.foodDT = value;
            }
        }
        public NewMealBusinessDataSet.FoodTypesDataTable FoodtypeDT
        {
            get
            {
                return this.foodtypeDT;
            }
            set
            {
                this.foodtypeDT = value;
            }
        }
        public AreasManageDataSet.DiningAreasDataTable DiningAreasDT
        {
            get
            {
                return this.diningAreasDT;
            }
            set
            {
                this.diningAreasDT = value;
            }
        }
        public AreasManageDataSet.DiningTablesDataTable DiningTablesDT
        {
            get
            {
                return this.diningTablesDT;
            }
            set
            {
                this.diningTablesDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_GroupBuyCouponsDataTable SuitCouponsDT
        {
            get
            {
                return this.suitCouponsDT;
            }
            set
            {
                this.suitCouponsDT = value;
            }
        }
        public bool IsCombineOrderFoods
        {
            get
            {
                return this.isCombineOrderFoods;
            }
            set
            {
                this.isCombineOrderFoods = value;
            }
        }
        public byte CurrentUsePriceSpec
        {
            get
            {
                return this.mCurrentUsePriceSpec;
            }
            set
            {
                this.mCurrentUsePriceSpec = value;
            }
        }
        public string[] SplitterDistance
        {
            get
            {
                return this.splitterDistance;
            }
            set
            {
                this.splitterDistance = value;
            }
        }
        public NewMealBusinessDataSet.Meal_BillsDataTable BillDT
        {
            get
            {
                return this.billDT;
            }
            set
            {
                this.billDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable ArrDT
        {
            get
            {
                return this.arrDT;
            }
            set
            {
                this.arrDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable CapDT
        {
            get
            {
                return this.capDT;
            }
            set
            {
                this.capDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable Cap4suitDT
        {
            get
            {
                return this.cap4suitDT;
            }
            set
            {
                this.cap4suitDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_OrderFoodsDataTable MealorderfoodDT
        {
            get
            {
                return this.mealorderfoodDT;
            }
            set
            {
                this.mealorderfoodDT = value;
            }
        }
        public NewMealBusinessDataSet.OrderFoodsDataTable OrderFoodsDT
        {
            get
            {
                return this.orderFoodsDT;
            }
            set
            {
                this.orderFoodsDT = value;
            }
        }
        public NewMealBusinessDataSet.OrderFoodsDataTable DispayOrderFoodsDT
        {
            get
            {
                return this.dispayOrderFoodsDT;
            }
            set
            {
                this.dispayOrderFoodsDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_AvoidCertainsDataTable AvoidDT
        {
            get
            {
                return this.avoidDT;
            }
            set
            {
                this.avoidDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_TastesDataTable TastDT
        {
            get
            {
                return this.tastDT;
            }
            set
            {
                this.tastDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable OfProductionDT
        {
            get
            {
                return this.ofProductionDT;
            }
            set
            {
                this.ofProductionDT = value;
            }
        }
        public NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable OneFoodProductionDT
        {
            get
            {
                return this.oneFoodProductionDT;
            }
            set
            {
                this.oneFoodProductionDT = value;
            }
        }
        public NewMealBusinessDataSet.OrderFoodsDataTable SumOrderFoodsDT
        {
            get
            {
                return this.mSumOrderFoodsDT;
            }
            set
            {
                this.mSumOrderFoodsDT = value;
            }
        }
        public ProductionDataSet.PdaPrintConsumBillDataTable DtblPPCB
        {
            get
            {
                return this.mDtblPPCB;
            }
            set
            {
                this.mDtblPPCB = value;
            }
        }
        public NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable UseSuitCouponsDT
        {
            get
            {
                return this.mUseSuitCouponsDT;
            }
            set
            {
                this.mUseSuitCouponsDT = value;
            }
        }
        public bool IsMustSaveBill
        {
            get
            {
                return this.isMustSaveBill;
            }
            set
            {
                this.isMustSaveBill = value;
            }
        }
        public bool IsDongLockDiningTable
        {
            get
            {
                return this.isDongLockDiningTable;
            }
            set
            {
                this.isDongLockDiningTable = value;
            }
        }
        public decimal FoodGiftSum
        {
            get
            {
                return this.mFoodGiftSum;
            }
            set
            {
                this.mFoodGiftSum = value;
            }
        }
        public decimal FoodDues
        {
            get
            {
                return this.mFoodDues;
            }
            set
            {
                this.mFoodDues = value;
            }
        }
        public decimal OrderFoodCount
        {
            get
            {
                return this.mOrderFoodCount;
            }
            set
            {
                this.mOrderFoodCount = value;
            }
        }
        /// <summary>
        /// Rebuilds the returnable food lines from orderFoodsDT on every read, in three passes. The
        /// first copies each submitted, non-deleted row that is not itself a return. The second
        /// nets return rows against the lines they point at. The third copies IsSuitDetail from the
        /// display table. A new table is created each time.
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable CanReturnFoods
        {
            get
            {
                this.mCanReturnFoods = new NewMealBusinessDataSet.OrderFoodsDataTable();
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.orderFoodsDT)
                {
                    // RowState is tested first because reading the columns of a deleted row
                    // throws; the short-circuit && keeps deleted rows from being read.
                    bool flag = orderFoodsRow.RowState != DataRowState.Deleted && !orderFoodsRow.IsReturnSale && orderFoodsRow.IsSubmitted;
                    if (flag)
                    {
                        // When ImportRow fails, both row counts and the message are logged and
                        // that row is skipped, so one failing row does not stop the rest of the
                        // list.
                        try
                        {
                            this.mCanReturnFoods.ImportRow(orderFoodsRow);
                        }
                        catch (Exception ex)
                        {
                            RunTimeLogs.RunLog("TC", "TC", "orderFoodsDT:" + this.orderFoodsDT.Rows.Count.ToString() + "mCanReturnFoods:" + this.mCanReturnFoods.Rows.Count.ToString() + " " + ex.Message);
                        }
                    }
                }
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.orderFoodsDT)
                {
                    // Return rows point at their original line through ReactOnId and, given the
                    // comparison below, carry a negative quantity.
                    bool flag2 = orderFoodsRow.RowState != DataRowState.Deleted && orderFoodsRow.IsReturnSale;
                    if (flag2)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow2 in this.mCanReturnFoods)
                        {
                            bool flag3 = orderFoodsRow2.Id == orderFoodsRow.ReactOnId;
                            if (flag3)
                            {
                                // A full return removes the line: original 3 with return -3 gives
                                // 3 == -(-3), so the row goes. A partial return of -1 leaves 3 +
                                // -1 = 2, and Dues4Food becomes 2 × Price. Several returns against
                                // one line apply in turn: 3, then -1 leaves 2, then -2 removes it.
                                bool flag4 = orderFoodsRow2.Quantity == -orderFoodsRow.Quantity;
                                if (flag4)
                                {
                                    this.mCanReturnFoods.RemoveOrderFoodsRow(orderFoodsRow2);
                                    // The scan stops right after the removal, so the loop never
                                    // moves on over the changed collection. Only the first row
                                    // with the matching Id is adjusted.
                                    break;
                                }
                                orderFoodsRow2.Quantity += orderFoodsRow.Quantity;
                                orderFoodsRow2.Dues4Food = orderFoodsRow2.Quantity * orderFoodsRow2.Price;
                                break;
                            }
                        }
                    }
                }
                // IsSuitDetail is taken from the display table by Id. A row absent there keeps the
                // value copied from orderFoodsDT.
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow3 in this.mCanReturnFoods)
                {
                    NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow4 = this.dispayOrderFoodsDT.FindById(orderFoodsRow3.Id);
                    bool flag5 = orderFoodsRow4 != null;
                    if (flag5)
                    {
                        orderFoodsRow3.IsSuitDetail = orderFoodsRow4.IsSuitDetail;
                    }
                }
                return this.mCanReturnFoods;
            }
            set
            {
                this.mCanReturnFoods = value;
            }
        }
        /// <summary>
        /// Reuses the single mCanReturnSuits table, clearing and refilling it on every read, so a
        /// caller still holding the earlier reference sees the new contents. Clear needs the field
        /// to be non-null before the first read. Only submitted suit rows from the display table
        /// with a price above zero qualify, so zero-priced suit rows are left out. No return
        /// netting is applied.
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable CanReturnSuits
        {
            get
            {
                this.mCanReturnSuits.Clear();
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.dispayOrderFoodsDT)
                {
                    bool flag = orderFoodsRow.IsSuit && orderFoodsRow.Price > 0m && orderFoodsRow.IsSubmitted;
                    if (flag)
                    {
                        this.mCanReturnSuits.ImportRow(orderFoodsRow);
                    }
                }
                return this.mCanReturnSuits;
            }
            set
            {
                this.mCanReturnSuits = value;
            }
        }
        /// <summary>
        /// Works like CanReturnFoods but reads dispayOrderFoodsDT, and it also admits priced,
        /// submitted suit rows, so one list holds both dishes and suits. A new table is made on
        /// each read. IsSuitDetail is not recopied here because the rows already come from the
        /// display table.
        /// </summary>
        public NewMealBusinessDataSet.OrderFoodsDataTable CanReturnDishes
        {
            get
            {
                this.mCanReturnDishes = new NewMealBusinessDataSet.OrderFoodsDataTable();
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.dispayOrderFoodsDT)
                {
                    // A row that meets both conditions is still imported only once, because the
                    // two tests are joined in a single if.
                    bool flag = (orderFoodsRow.RowState != DataRowState.Deleted && !orderFoodsRow.IsReturnSale && orderFoodsRow.IsSubmitted) || (orderFoodsRow.IsSuit && orderFoodsRow.Price > 0m && orderFoodsRow.IsSubmitted);
                    if (flag)
                    {
                        this.mCanReturnDishes.ImportRow(orderFoodsRow);
                    }
                }
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in this.dispayOrderFoodsDT)
                {
                    // Netting follows the same rule as CanReturnFoods: a full return removes the
                    // line, while a partial one lowers Quantity and recomputes Dues4Food as
                    // Quantity × Price. Any imported row, suit lines included, is adjusted when
                    // its Id equals a return row's ReactOnId.
                    bool flag2 = orderFoodsRow.RowState != DataRowState.Deleted && orderFoodsRow.IsReturnSale;
                    if (flag2)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow2 in this.mCanReturnDishes)
                        {
                            bool flag3 = orderFoodsRow2.Id == orderFoodsRow.ReactOnId;
                            if (flag3)
                            {
                                bool flag4 = orderFoodsRow2.Quantity == -orderFoodsRow.Quantity;
                                if (flag4)
                                {
                                    this.mCanReturnDishes.RemoveOrderFoodsRow(orderFoodsRow2);
                                    break;
                                }
                                orderFoodsRow2.Quantity += orderFoodsRow.Quantity;
                                orderFoodsRow2.Dues4Food = orderFoodsRow2.Quantity * orderFoodsRow2.Price;
                                break;
                            }
                        }
                    }
                }
                return this.mCanReturnDishes;
            }
            set
            {
                this.mCanReturnDishes = value;
            }
        }
        public HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow ClubCardRow
        {
            get
            {
                return this.clubcardrow;
            }
            set
            {
                this.clubcardrow = value;
            }
        }
        public string TableTastString
        {
            get
            {
                return this.mTableTastString;
            }
            set
            {
                this.mTableTastString = value;
            }
        }
        public string TableAvoidString
        {
            get
            {
                return this.mTableAvoidString;
            }
            set
            {
                this.mTableAvoidString = value;
            }
        }
        public bool IsPDAOrder
        {
            get
            {
                return this.isPDAOrder;
            }
            set
            {
                this.isPDAOrder = value;
            }
        }
        public bool IsWXOrder
        {
            get
            {
                return this.isWXOrder;
            }
            set
            {
                this.isWXOrder = value;
            }
        }
        public EmployeeDataSet.EmployeesRow OperRow
        {
            get
            {
                return this.mOperRow;
            }
            set
            {
                this.mOperRow = value;
            }
        }
        public bool IsCloseSave
        {
            get
            {
                return this.isCloseSave;
            }
            set
            {
                this.isCloseSave = value;
            }
        }
        public bool IsCloseSaveErr
        {
            get
            {
                return this.isCloseSaveErr;
            }
            set
            {
                this.isCloseSaveErr = value;
            }
        }
        public string Serialno
        {
            get
            {
                return this.mSerialno;
            }
            set
            {
                this.mSerialno = value;
            }
        }
        public bool IsIniBillHappenError
        {
            get
            {
                return this.isIniBillHappenError;
            }
            set
            {
                this.isIniBillHappenError = value;
            }
        }
        public string TableComment
        {
            get
            {
                return this.mTableComment;
            }
            set
            {
                this.mTableComment = value;
            }
        }
        public bool IsSendKitChen
        {
            get
            {
                return this.isSendKitChen;
            }
            set
            {
                this.isSendKitChen = value;
            }
        }
        public Guid LastAddFoodSuitId
        {
            get
            {
                return this.mLastAddFoodSuitId;
            }
            set
            {
                this.mLastAddFoodSuitId = value;
            }
        }
        public bool IsShowSuitAddFoodMsg
        {
            get
            {
                return this.isShowSuitAddFoodMsg;
            }
            set
            {
                this.isShowSuitAddFoodMsg = value;
            }
        }
        public bool IsSaveBillThrowErr
        {
            get
            {
                return this.isSaveBillThrowErr;
            }
            set
            {
                this.isSaveBillThrowErr = value;
            }
        }
        /// <summary>
        /// Loads the base data for a session in a fixed order: foods and food types (filtered by
        /// cashier counter when configured), dining areas and tables, and captain-order categories.
        /// Then come tastes, avoided foods, return reasons, suits with their details, employees
        /// with their limits, payment methods, suit coupons and required open-table foods. The rows
        /// it picks out of these tables are null until it runs.
        /// </summary>
        public void IniMealBusiness()
        {
            // The food cost table is loaded only when suit profit-rate control is on; otherwise
            // FoodCostCartsDT keeps whatever value it already had.
            if (MealEnvironment.IsControlSuitProfitRate)
            {
                this.FoodCostCartsDT = new Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters.V_FoodsCostCartsTableAdapter().QueryFoodsCostCarts("2");
            }
            // The full, unfiltered food lists are used for PDA orders, on the takeaway platform,
            // when food types are not tied to cashier counters, or when no counter is set. Because
            // the null test on atCashierCounter sits in this condition, the else branch can read
            // its Id without a null check.
            if (this.isPDAOrder || EnvironmentClass.IsTakeAwayPlat || !MealEnvironment.IsCashierCounter4FoodTypes || MealEnvironment.atCashierCounter == null)
            {
                this.foodtypeDT = this.GetFoodTypes();
                this.foodDT = this.GetFoods();
            }
            else
            {
                this.foodtypeDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodTypesTableAdapter().GetDataByCashierCounterId(MealEnvironment.atCashierCounter.Id);
                // When the counter has linked food types, only foods whose FoodTypeId appears
                // among them are kept; a food of any other type is skipped.
                if (foodtypeDT.Rows.Count > 0)
                {
                    this.foodDT = new NewMealBusinessDataSet.FoodsDataTable();
                    NewMealBusinessDataSet.FoodsDataTable foods = this.GetFoods();
                    foreach (NewMealBusinessDataSet.FoodsRow model in foods)
                    {
                        // The filter quotes the id, as in Id = '<type id>'; any matching type row
                        // keeps the food.
                        if (foodtypeDT.Select("Id = '" + model.FoodTypeId + "'").Length > 0)
                        {
                            // ImportRow returns nothing, so the new copy is found again by Id and
                            // MultiSpeci and ProductionMethods are assigned to it explicitly
                            // instead of relying on the import to carry them.
                            this.foodDT.ImportRow(model);
                            if (model.MultiSpeci != null)
                            {
                                var newRow = this.foodDT.FindById(model.Id);
                                newRow.MultiSpeci = model.MultiSpeci;
                            }
                            if (model.ProductionMethods != null)
                            {
                                var newRow = this.foodDT.FindById(model.Id);
                                newRow.ProductionMethods = model.ProductionMethods;
                            }
                        }
                    }
                }
                else
                {
                    // A counter with no linked food types falls back to the full lists, so the
                    // menu is not left empty.
                    this.foodtypeDT = this.GetFoodTypes();
                    this.foodDT = this.GetFoods();
                }
            }
            this.diningAreasDT = this.GetDiningAreas();
            this.diningTablesDT = this.GetDiningTables();
            this.capinfoDT = this.capinfo.GetCaptainsOrders();
            // Every captains-order row is scanned. If several share a code, the last one read is
            // kept.
            foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow captainsRow in capinfoDT)
            {
                //找到下单类别
                if (captainsRow.CaptainsOrderNo == "01")
                {
                    this.mOrderCaptainRow = captainsRow;
                }
                //找到套餐下单类别
                if (captainsRow.CaptainsOrderNo == "06")
                {
                    this.mSuitCaptainRow = captainsRow;
                }
            }
            // Sorting the default view by SortFlag makes anything bound to that view list order
            // lines in SortFlag order.
            this.dispayOrderFoodsDT.DefaultView.Sort = "SortFlag";
            this.mTasteTable = new Taste().GetTastes();
            this.mAvoidTable = new AvoidCertainFood().GetAvoidCertainFoods();
            this.mReturnSalesTable = new ReturnSale().GetReturnSales(true);
            SuitsTableAdapter suitTa = new SuitsTableAdapter();
            SuitDetailsTableAdapter suitdetailsTa = new SuitDetailsTableAdapter();
            this.suitDT = suitTa.GetSuitsByIsInActive(false);
            this.suitdetailDT = suitdetailsTa.GetData();
            // When there are no suit detail rows at all, the suits keep whatever SuitDetails they
            // were loaded with.
            if (this.suitdetailDT.Rows.Count > 0)
            {
                // Components are checked against every food from foodTa.GetAllData, not against
                // the counter-filtered foodDT. A suit therefore keeps a component whose type is
                // not linked to this counter, and drops it only when the food is missing or marked
                // inactive.
                NewMealBusinessDataSet.FoodsDataTable allFoods = this.foodTa.GetAllData();
                foreach (MealBusinessBaseInfoDataSet.SuitsRow suit in this.suitDT)
                {
                    MealBusinessBaseInfoDataSet.SuitDetailsDataTable suitDetailsDT = new MealBusinessBaseInfoDataSet.SuitDetailsDataTable();

                    foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow suitDetailsRow in this.suitdetailDT)
                    {
                        // Example: a suit with details for foods X (active), Y (inactive) and Z
                        // (not found) ends up with SuitDetails holding only X.
                        if (suit.Id == suitDetailsRow.SuitId)
                        {
                            NewMealBusinessDataSet.FoodsRow findFoodRow = allFoods.FindById(suitDetailsRow.FoodId);
                            if (findFoodRow != null && !findFoodRow.IsInActive)
                            {
                                suitDetailsDT.ImportRow(suitDetailsRow);
                            }
                        }
                    }
                    // Every active suit gets its own new table, an empty one when none of its
                    // foods qualify.
                    suit.SuitDetails = suitDetailsDT;
                }
            }
            this.emDT = this.employee.GetEmployees();
            this.mEmployeeExDT = this.employee.GetEmployeesExpands();
            // Three authorization tables are loaded by control name. One is named after the enum
            // member whose value is 38, one is the gratis food price limit and one is the gratis
            // food type limit. The first two feed the per-employee loop below.
            TerminalEmployeeDataSet.Empowerment_ActionsDataTable dtPerportOver = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Empowerment_ActionsTableAdapter().GetDataByControlName(((EnumEmpowerment)38).ToString());
            TerminalEmployeeDataSet.Empowerment_ActionsDataTable dtPrice = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Empowerment_ActionsTableAdapter().GetDataByControlName("GratisFoodPriceLimit");
            dtEmpowermentActions = new Obneza.HsHotelDAL.MealDAL.TerminalEmployeeDataSetTableAdapters.Empowerment_ActionsTableAdapter().GetDataByControlName("GratisFoodTypeLimit");
            this.dtGiftFoodType = empower.GetAllGiftFoodType();
            decimal foodPerportOver = 0m;
            // Each employee's limits are parsed from the Comment of their authorization rows and
            // written back onto the employee row. The first limit goes into Comment and the price
            // limit into IdentityCard; a missing, empty or unparsable value becomes an empty
            // string.
            foreach (EmployeeDataSet.EmployeesRow employeeRow in emDT)
            {
                // The employee numbered "001" is skipped, so its Comment and IdentityCard keep
                // their loaded values.
                if (employeeRow.EmployeeNo == "001")
                { continue; }
                TerminalEmployeeDataSet.Empowerment_ActionsRow rowOver = null;

                // Only the first authorization row for an employee is used; later rows with the
                // same EmployeeNo are ignored.
                foreach (TerminalEmployeeDataSet.Empowerment_ActionsRow row in dtPerportOver)
                {
                    if (row.EmployeeNo == employeeRow.EmployeeNo)
                    {
                        rowOver = row;
                        break;
                    }
                }
                // A found row whose Comment is null or empty counts the same as no row.
                if (rowOver != null && !rowOver.IsCommentNull() && rowOver.Comment.Length > 0)
                {
                    try
                    {
                        // decimal.Parse follows the current culture and accepts surrounding
                        // spaces. Under a culture with '.' as decimal point, " 12.5 " is stored as
                        // "12.5", while "abc" throws and the catch clears the field.
                        // foodPerportOver is only a scratch value shared by both parses.
                        foodPerportOver = decimal.Parse(rowOver.Comment);
                        employeeRow.Comment = foodPerportOver.ToString();
                    }
                    catch
                    {
                        employeeRow.Comment = string.Empty;
                    }
                }
                else
                {
                    employeeRow.Comment = string.Empty;
                }

                TerminalEmployeeDataSet.Empowerment_ActionsRow rowPrice = null;

                foreach (TerminalEmployeeDataSet.Empowerment_ActionsRow row in dtPrice)
                {
                    if (row.EmployeeNo == employeeRow.EmployeeNo)
                    {
                        rowPrice = row;
                        break;
                    }
                }
                if (rowPrice != null && !rowPrice.IsCommentNull() && rowPrice.Comment.Length > 0)
                {
                    try
                    {
                        // Parsed by the same rule, but the price limit is written into
                        // IdentityCard.
                        foodPerportOver = decimal.Parse(rowPrice.Comment);
                        employeeRow.IdentityCard = foodPerportOver.ToString();
                    }
                    catch
                    {
                        employeeRow.IdentityCard = string.Empty;
                    }
                }
                else
                {
                    employeeRow.IdentityCard = string.Empty;
                }
            }
            this.mPaymentMethodsDT = new PaymentMethod().GetPaymentMethods();
            // Each payment method is matched by its exact name, and a row whose name matches none
            // of these is ignored. Where several names map to one field, the last matching row in
            // table order wins.
            foreach (HotelBaseInfoDataSet.PaymentMethodsRow paymentMethodsRow in this.mPaymentMethodsDT)
            {
                if (paymentMethodsRow.PaymentMethodName == "现金")
                {
                    this.mCashPayMethodRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "支付宝")
                {
                    this.mAliPayMothodRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微信支付")
                {
                    this.mWxPayMothodRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微信刷卡")
                {
                    this.mWXCardRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "支付宝刷卡")
                {
                    this.mAliCardRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微会员卡券")
                {
                    this.mWhyTickedRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "会员卡券")
                {
                    this.mWhyTickedRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微会员储值")
                {
                    this.mWhyCardRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微储值卡")
                {
                    this.mWhyCardRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "会员储值")
                {
                    this.mWhyCardRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "微会员积分")
                {
                    this.mWhyScoreRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "会员积分")
                {
                    this.mWhyScoreRow = paymentMethodsRow;
                }
                if (paymentMethodsRow.PaymentMethodName == "手机支付")
                {
                    this.mSjzfCardRow = paymentMethodsRow;
                }
            }
            // Group-buy suit coupons and the foods required when a table is opened are loaded
            // last.
            this.suitCouponsDT = this.gbCouponsTa.GetSuitCoupons();
            this.dtOpenTableRequiredFood = this.mFood.GetOpenTableRequiredFood();
        }

    }
}

/*
 * Wraps one dining table's meal session: it loads the table, its arranged-table row, its captain's
 * orders and its bill, and opens tables, including tables reserved in advance. Each constructor
 * funnels into a SetDiningValue overload. That overload fills the table row, the menu lists for
 * the table's dining area, the suit captain's order and, when the table is open, the orders and
 * bill. It then locks the table number, so two stations cannot work on one table. OrderFoods
 * flattens the loaded orders into one sorted list. The OpenTable and ResevedOpenTable methods
 * write the open state through dbDining and then reload the bill and orders that the properties
 * expose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obneza.Generic;
using Obneza.Common;
using Obneza.CRM;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using System.Windows.Forms;

namespace Obneza.Meal
{
    public partial class Dining
    {
        

        /// <summary>
        /// Data-access helpers are created per instance and hold no session state; the session
        /// state lives in the row and table fields below.
        /// </summary>
        private DiningTable diningTable = new DiningTable();
        private CaptainsOrder captainsOrder = new CaptainsOrder();
        private IDining dbDining = new DBDining();
        private MealBusiness mealBusiness = new MealBusiness();
        private ReservedOrder mReservedOrder = new ReservedOrder();
        private Suit mSuit = new Suit();
        private EstimateFoods mEstimateFoods = new EstimateFoods();
        private Food mFood = new Food();
        private Obneza.CRM.Customer customer = new Obneza.CRM.Customer();
        #region "属性设置"

        /// <summary>
        /// Head count given to a new arranged-table row when no guest count is known yet; children
        /// start at 0.
        /// </summary>
        const int NUMOFADULTS = 2; //默认就餐人数   


        #region "台位相关项"

        /// <summary>
        /// Set by SetDiningValue and refreshed by OpenTable; it stays null only when the instance
        /// was built with a null table id.
        /// </summary>
        MealBusinessDataSet.V_DiningTablesRow diningTablesRow;
        /// <summary>
        /// The row of diningtablee
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesRow V_DiningTable {
            get { 
                return this.diningTablesRow;
            }
        }

        /// <summary>
        /// Either loaded from the database for an open or reserved table, or a new unsaved row
        /// whose Id is a fresh Guid for a table that is not open yet.
        /// </summary>
        MealBusinessDataSet.Meal_ArrangedTablesRow meal_ArrangedTablesRow;
        /// <summary>
        /// 主台位信息
        /// </summary>
        public MealBusinessDataSet.Meal_ArrangedTablesRow ArrangedTable
        {
            get
            {
                return this.meal_ArrangedTablesRow;
            }
        }
        #endregion

        #region "点单相关项"

        #region "套菜相关项"
        /// <summary>
        /// The captain's order whose id is the INCLUSION enum value padded to two digits;
        /// OrderFoods uses it to tell suit orders apart from ordinary ones.
        /// </summary>
        MealBusinessBaseInfoDataSet.CaptainsOrdersRow mSuitCaptainsRow;


        #endregion
        //点菜单
        MealBusinessDataSet.Meal_CaptainsOrdersDataTable meal_CaptainsOrdersDataTable;
        /// <summary>
        /// Null until the table is open; OpenTable replaces it with an empty table, and the
        /// combined-checkout constructor appends rows from the other tables to it.
        /// </summary>
        public  MealBusinessDataSet.Meal_CaptainsOrdersDataTable CaptainsOrders {
            get { 
                return this.meal_CaptainsOrdersDataTable;
            }
            set {
                this.meal_CaptainsOrdersDataTable = value;
            }
        }
        #endregion 

        #region "账单相关项"
        /// <summary>
        /// Null while the table is not open; Meal_BillNo and Meal_BillId turn that into null and
        /// Guid.Empty instead of throwing.
        /// </summary>
        MealBusinessDataSet.Meal_BillsRow meal_BillsRow;
        public  MealBusinessDataSet.Meal_BillsRow Meal_BillsRow {
            get {  return this.meal_BillsRow; }
        }
        public string Meal_BillNo {
            get {

                return this.meal_BillsRow == null ? null : meal_BillsRow.No;
            }
        }

        public Guid Meal_BillId {
            get {
                return this.meal_BillsRow == null ? Guid.Empty : meal_BillsRow.Id;
            }
        }
        /// <summary>
        /// Builds a fresh list on every read, so edits to the returned rows do not reach the loaded
        /// orders.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable OrderFoods
        {
            get {
             
               // Collects the food rows of every captain's order into one table; its view sorts by
               // order time, then by sequence number within the same time.
               MealBusinessDataSet.Meal_OrderFoodsDataTable result = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
                result.DefaultView.Sort = "OrderDatetime,SequenceNo ASC";
                if (this.CaptainsOrders != null)
                {
                    foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow row in this.CaptainsOrders)
                    {
                        // Rows belonging to the suit captain's order are expanded through
                        // VirtualSuitOrderFoods instead of taking their stored OrderFoods.
                        if (mSuitCaptainsRow != null && row.CaptainsOrderId == mSuitCaptainsRow.Id)
                        {
                            MealBusinessDataSet.Meal_OrderFoodsDataTable t = VirtualSuitOrderFoods(row);
                            if (t != null) {
                                result.Merge(VirtualSuitOrderFoods(row));
                            }
                        }
                        else
                        {
                            // The true argument makes Merge keep pending changes already in result
                            // when the same key arrives again.
                            result.Merge(row.OrderFoods,true);
                        }
                    }
                }
                
                // Importing rows in DefaultView order makes the returned table's physical row
                // order follow the sort, because a view's sort does not reorder the underlying
                // rows.
                MealBusinessDataSet.Meal_OrderFoodsDataTable tempT = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
                foreach (DataRowView drv in result.DefaultView)
                {
                    tempT.ImportRow(drv.Row);
                }
                // The food type catalogue is read once per call and used to fill each row's
                // FoodTypeNo; rows whose type id is not found keep whatever FoodTypeNo they had.
                FoodDataSet.FoodTypesDataTable dt = new FoodType().GetFoodTypes();
                FoodDataSet.FoodTypesRow foodTypeRow;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in tempT)
                {
                    foodTypeRow = dt.FindById(row.FoodTypeId);
                    if (foodTypeRow != null)
                        row.FoodTypeNo = dt.FindById(row.FoodTypeId).FoodTypeNo;
                    if (row.IsPromotion)
                    {
                        // A promotional row's charge is recomputed from the discounted unit price,
                        // e.g. price 30, promotion discount 5 and quantity 2 give (30 - 5) * 2 =
                        // 50.
                        row.Charge4Food = (row.Price - row.PricePromotionDis) * row.Quantity;

                    }
                   
                }
                return tempT;  
            }
          
        }
        private DiningLock diningLock;
        /// <summary>
        /// The area's menu as loaded with the extra true argument, filled alongside the other two
        /// menu lists in SetDiningValue and RefreshFoods4Order.
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable Foods4OrderForSuit
        {
            get;
            set;
        }
        /// <summary>
        /// Static, so one menu list is shared by every Dining instance in the process; whichever
        /// table last loaded its area decides what all instances see.
        /// </summary>
        static MealBusinessDataSet.V_Foods4OrderDataTable v_Foods4OrderDataTable = null;
        /// <summary>
        ///  用于点菜窗体查询的菜品
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable Foods4Order {
            // Loads the menu with no area filter only when nothing has filled the shared list yet;
            // after any table is loaded, the area-specific list is returned.
            get
            {
                if (v_Foods4OrderDataTable == null)
                    v_Foods4OrderDataTable = mFood.GetFoods4Order();
                return v_Foods4OrderDataTable;
            }
        }

        static MealBusinessDataSet.V_Foods4OrderDataTable v_AllFoods4OrderDataTable = null;

        /// <summary>
        /// Reloads the three menu lists for this table's dining area and returns the
        /// cashier-filtered one; it needs diningTablesRow, so it fails on an instance built with a
        /// null table id.
        /// </summary>
        public MealBusinessDataSet.V_Foods4OrderDataTable RefreshFoods4Order()
        {
            v_Foods4OrderDataTable = mFood.GetFoods4Order(
                    diningTablesRow.DiningAreaId,
                    MealEnvironment.atCashierCounter);

            v_AllFoods4OrderDataTable = mFood.GetFoods4Order(
                   diningTablesRow.DiningAreaId);
            Foods4OrderForSuit = mFood.GetFoods4Order(
                    diningTablesRow.DiningAreaId,
                    MealEnvironment.atCashierCounter, true);
            return v_Foods4OrderDataTable;
        }




        /// <summary>
        /// The reservation view row behind this table, set only when the arranged table carries an
        /// associated order id or when the instance was built from a reservation; it supplies the
        /// CRM customer.
        /// </summary>
        MealReservedDataSet.V_ReservedOrdersRow mVReservedOrderRow = null;

        #endregion

        #endregion

        #region "ver2.2.2 and later"

        #region "public"

        #region "attribute"
        ChargeItems chargeitems = new ChargeItems();
        /// <summary>
        /// 被合并台位
        /// </summary>
        public IList<MealBusinessDataSet.V_DiningTablesRow> OtherCombinedTableRows = new List<MealBusinessDataSet.V_DiningTablesRow>();
        /// <summary>
        /// These lists are filled only by the combined-checkout constructor, one entry per other
        /// table, and are handed to the bill row so checkout can see them.
        /// </summary>
        public IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills = new List<MealBusinessDataSet.Meal_BillsRow>();
        public IList<MealBusinessDataSet.Meal_ArrangedTablesRow> OtherCombinedArrangedTablesRows = new List<MealBusinessDataSet.Meal_ArrangedTablesRow>();
        public IList<MealBusinessDataSet.Meal_PaymentListRow> OtherCombinedPayedListRows = new List<MealBusinessDataSet.Meal_PaymentListRow>();
        MealBusinessDataSet.Meal_OrderFoodsDataTable OrderFoodsDT = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
        public MealBusinessDataSet.V_DiningTablesRow PrimaryTableRow;
        private CRMBLLDataSet.V_ClubCardsRow m_v_ClubCardsRow;
        private decimal m_Score;
        private int mClubPriceType;
        #endregion

        #endregion

        #region "constructor"
        /// <summary>
        /// 合并结账：主台位及被合并台位
        /// </summary>
        /// <param name="primaryTableRow"></param>
        /// <param name="otherTableRows"></param>
        public Dining(MealBusinessDataSet.V_DiningTablesRow primaryTableRow, IList<MealBusinessDataSet.V_DiningTablesRow> otherTableRows)
            : this(primaryTableRow.Id)
        {
            // At this point this(primaryTableRow.Id) has already loaded and locked the primary
            // table, and meal_BillsRow must be non-null; the primary table therefore has to be
            // open.
            OtherCombinedTableRows = otherTableRows;
            // Marks the primary bill as a combined checkout and attaches the primary and other
            // tables to it, so billing code working from the bill row alone can reach every table.
            meal_BillsRow.IsCombinedCheckOut = true;
            meal_BillsRow.PrimaryTableRow = primaryTableRow;
            meal_BillsRow.OtherCombinedTableRows = otherTableRows;
            meal_BillsRow.PrimaryArrangedTablesRows = ArrangedTable;
            MealBusinessDataSet.Meal_BillsRow otherBillRow = null;
            MealBusinessDataSet.Meal_ArrangedTablesRow otherArrangedTableRow = null;
            // Each other table is locked in turn and its arranged row and bill are loaded; a lock
            // refusal on any table throws out of the constructor and leaves the earlier locks in
            // place.
            foreach (MealBusinessDataSet.V_DiningTablesRow otherTableRow in otherTableRows)
            {
                LockDining(otherTableRow.DiningTableNo);
                otherArrangedTableRow = mealBusiness.GetAMeal_ArrangedTable(otherTableRow.Id);
                otherBillRow = dbDining.GetABill(otherArrangedTableRow.BillId);
                OtherCombinedArrangedTablesRows.Add(otherArrangedTableRow);
                OtherCombinedBills.Add(otherBillRow);
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrderRow in captainsOrder.GetMeal_CaptainsOrders(otherArrangedTableRow.PrimaryArrangedTableId))
                {
                    // ImportRow copies the column values into this table. The row just added, at
                    // Count - 1, is then given the source row's OrderFoods and
                    // CaptainsOrders4Suit, so the imported order still carries its foods and suit
                    // orders.
                    meal_CaptainsOrdersDataTable.ImportRow(captainsOrderRow);
                    meal_CaptainsOrdersDataTable[meal_CaptainsOrdersDataTable.Count - 1].OrderFoods = captainsOrderRow.OrderFoods;
                    meal_CaptainsOrdersDataTable[meal_CaptainsOrdersDataTable.Count - 1].CaptainsOrders4Suit = captainsOrderRow.CaptainsOrders4Suit;
                }
                // Payments already recorded on the other bills are gathered so the combined
                // checkout can subtract them.
                foreach (MealBusinessDataSet.Meal_PaymentListRow payedRow in otherBillRow.PayedList)
                {
                    OtherCombinedPayedListRows.Add(payedRow);
                }
            }
            meal_BillsRow.OtherCombinedPayedList = OtherCombinedPayedListRows;
            meal_BillsRow.OtherCombinedArrangedTablesRows = OtherCombinedArrangedTablesRows;
        }

        /// <summary>
        /// set the diningtable state to open and arrange table
        /// </summary>
        /// <param name="associatedOrderId"></param>
        /// <param name="ReservedDiningTable"></param>
        public Dining(Guid associatedOrderId, Guid? ReservedDiningTable)
        {
            // Opens the session from a reservation and always locks the table.
            SetDiningValue(associatedOrderId, ReservedDiningTable, true);
        }
            /// <summary>
        /// set the diningtable state to open and arrange table
        /// </summary>
        /// <param name="associatedOrderId"></param>
        /// <param name="ReservedDiningTable"></param>
        public Dining(Guid associatedOrderId, Guid? ReservedDiningTable,bool isLock)
        {
            // Same as the two-argument form, but the caller decides whether the table is locked.
            SetDiningValue(associatedOrderId, ReservedDiningTable, isLock);
        }

        /// <summary>
        /// Creates a very simple dining table object
        /// </summary>
        /// <param name="diningTableId"></param>
        public Dining(Guid? diningTableId)
        {
            // Loads the session for a table id and locks it; a null id gives an empty session with
            // no table and no lock.
            SetDiningValue(diningTableId, true);
        }

        public Dining(Guid? diningTableId,bool isLock)
        {
            SetDiningValue(diningTableId, isLock);
        }

        /// <summary>
        /// Remembers the id this instance was created with, including null.
        /// </summary>
        private Guid? mdiningTableId = null;

        /// <summary>
        /// Fills the session for a table id. A null id yields a blank arranged row and no table. An
        /// open table loads its arranged row, orders and bill. Any other status gets a new unsaved
        /// arranged row. The table is locked last, so a lock failure throws only after all data is
        /// loaded.
        /// </summary>
        private void SetDiningValue(Guid? diningTableId,bool isLockDining)
        {
            mdiningTableId = diningTableId;
            // With no table, the arranged row only carries the default head count so callers can
            // edit guest numbers before choosing a table; the method returns before any locking.
            if (diningTableId == null)
            {
                meal_ArrangedTablesRow = new MealBusinessDataSet.Meal_ArrangedTablesDataTable().NewMeal_ArrangedTablesRow();
                meal_ArrangedTablesRow.Id = Guid.NewGuid();
                meal_ArrangedTablesRow.NumberOfAdults = NUMOFADULTS;
                meal_ArrangedTablesRow.NumberOfChildren = 0;
                diningTablesRow = null;
                meal_CaptainsOrdersDataTable = null;
                meal_BillsRow = null;
                return;
            }
            // A null result means the table is missing or disabled; the else branch below throws
            // with the id in the message.
            diningTablesRow = diningTable.GetAV_DiningTable(diningTableId.Value);
          
            if (diningTablesRow != null)
            {
              
                // All three menu lists are reloaded for this table's area, which overwrites the
                // shared static lists for every other instance too.
                v_Foods4OrderDataTable = mFood.GetFoods4Order(
                       diningTablesRow.DiningAreaId,
                       MealEnvironment.atCashierCounter);

                v_AllFoods4OrderDataTable = mFood.GetFoods4Order(
                       diningTablesRow.DiningAreaId);
                Foods4OrderForSuit = mFood.GetFoods4Order(
                    diningTablesRow.DiningAreaId,
                    MealEnvironment.atCashierCounter,true);
               

                // TableStatus is treated as flags, so the bitwise test counts a table as open even
                // when other status bits are set together with OPEN.
                EnumDiningTableStatus diningTableStatus = (EnumDiningTableStatus)diningTablesRow.TableStatus;
                // The id is the enum's integer padded to two characters with '0', e.g. a value of
                // 7 would become "07", while 12 stays "12".
                mSuitCaptainsRow = captainsOrder.GetACaptainsOrder(
                    ((int)CaptainsOrder.EnumCaptainsOrderId.INCLUSION).ToString().PadLeft(2, Convert.ToChar("0")));
               
                if ((diningTableStatus & EnumDiningTableStatus.OPEN) > 0)
                {
                    meal_ArrangedTablesRow = mealBusiness.GetAMeal_ArrangedTable(diningTableId.Value);
                    meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
                    meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);
                    // An open bill with no payment rows gets one in-memory payment row with method
                    // 1 and amount PayAmount, so payment screens always have a row to edit; it is
                    // added to PaymentList, not saved here.
                    if (meal_BillsRow.PaymentList.Count == 0)
                    {
                        MealBusinessDataSet.Meal_PaymentListRow row = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();
                        row.Id = Guid.NewGuid();
                        row.BillId = meal_BillsRow.Id;
                        row.PaymentMethodId = 1;
                        row.PayAmount = PayAmount;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(row);
                    }
                    // for CRM
                    if (!meal_ArrangedTablesRow.IsAssociatedOrderIdNull())
                    {
                        // The CRM customer is loaded only when the reservation row has a customer
                        // name.
                        mVReservedOrderRow = mReservedOrder.GetAV_ReservedOrderById(meal_ArrangedTablesRow.AssociatedOrderId);
                        if (!mVReservedOrderRow.IsCustomerNameNull())
                        {
                            Customer = customer.GetACustomer(mVReservedOrderRow.CustomerId, true);
                        }
                    }
                }
                else
                {
                    // A table that is not open gets an arranged row that exists only in memory;
                    // OpenTable later writes it through dbDining.OpenTable using its head count
                    // and waiter.
                    meal_ArrangedTablesRow = new MealBusinessDataSet.Meal_ArrangedTablesDataTable().NewMeal_ArrangedTablesRow();
                    meal_ArrangedTablesRow.DiningTableId = diningTablesRow.Id;
                    meal_ArrangedTablesRow.Id = Guid.NewGuid();
                    meal_ArrangedTablesRow.NumberOfAdults = NUMOFADULTS;
                    meal_ArrangedTablesRow.NumberOfChildren = 0;
                    meal_CaptainsOrdersDataTable = null;
                    meal_BillsRow = null;
                  
                }
            }
            else throw new Exception(diningTableId + "台位不存在或已经停用！");
            // A discount setting stored on the bill is reapplied to the order foods every time the
            // session is loaded.
            if (meal_BillsRow != null && meal_BillsRow.FoodDiscountSetting != null)
            {
                orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);
            }

            // Locking comes after loading, so the table number in diningTablesRow is available for
            // the lock.
            if (isLockDining)
                LockDining(diningTablesRow.DiningTableNo);
           
        }




        /// <summary>
        /// set the diningtable state to open and arrange table
        /// </summary>
        /// <param name="associatedOrderId"></param>
        /// <param name="ReservedDiningTable">预订的台位</param>
        private void SetDiningValue(Guid associatedOrderId, Guid? ReservedDiningTable,bool isLockDining)
        {
            // With a known reserved table, the arranged row is looked up by table and reservation
            // together; without one, it is found from the reservation and the table is then found
            // from that arranged row. Every lookup that returns null throws.
            if (ReservedDiningTable != null)
            {
                diningTablesRow = diningTable.GetAV_DiningTable(ReservedDiningTable.Value);
                if (diningTablesRow==null) {
                    throw new Exception("检索预订台位失败");
                }
                meal_ArrangedTablesRow = mealBusiness.GetAMeal_ArrangedTable(ReservedDiningTable.Value, associatedOrderId);
                if (meal_ArrangedTablesRow == null) {
                    throw new Exception("检索台位预订信息失败");
                }
            }else {
                  // This path depends on the reservation already having an arranged table.
                  meal_ArrangedTablesRow = mealBusiness.GetAMeal_ArrangeTableByReserved(associatedOrderId);
                  if (meal_ArrangedTablesRow == null)
                  {
                      throw new Exception("检索台位预订信息失败");
                  }
                diningTablesRow = diningTable.GetAV_DiningTableByArrangeTableId(meal_ArrangedTablesRow.Id);
                if (diningTablesRow == null) {
                    throw new Exception("检索预订台位失败");
                }
                  
            }
            // Reloads the shared menu lists for the reserved table's area, the same as the
            // table-id overload.
            v_Foods4OrderDataTable = mFood.GetFoods4Order(
                    diningTablesRow.DiningAreaId,
                    MealEnvironment.atCashierCounter);
            v_AllFoods4OrderDataTable = mFood.GetFoods4Order(
                  diningTablesRow.DiningAreaId);
            Foods4OrderForSuit = mFood.GetFoods4Order(
                diningTablesRow.DiningAreaId,
                MealEnvironment.atCashierCounter,true);
         
            // Unlike the table-id overload, orders and bill are loaded whatever the table's
            // status, because a reservation already has an arranged row and bill id.
            mSuitCaptainsRow = captainsOrder.GetACaptainsOrder(
                ((int)CaptainsOrder.EnumCaptainsOrderId.INCLUSION).ToString().PadLeft(2, Convert.ToChar("0")));

            EnumDiningTableStatus diningTableStatus = (EnumDiningTableStatus)diningTablesRow.TableStatus;
            meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
            meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);

            // for CRM
            mVReservedOrderRow = mReservedOrder.GetAV_ReservedOrderById(associatedOrderId);
            // GetAV_ReservedOrderById must return a row here; the customer is loaded only when
            // that row carries a customer name.
            if (!mVReservedOrderRow.IsCustomerNameNull())
            {
                Customer = customer.GetACustomer(mVReservedOrderRow.CustomerId, true);               
            }
          
            // On this path SuitDiscount runs after orderFoodsDiscount, so suit items are also
            // discounted when the bill has a discount setting.
            if (meal_BillsRow != null && meal_BillsRow.FoodDiscountSetting != null)
            {
                orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);
                SuitDiscount();
            }
            // Locking is optional here so callers can read a reservation without holding the
            // table.
            if (isLockDining)
                LockDining(diningTablesRow.DiningTableNo);
        }
        /// <summary>
        /// 锁定台位
        /// </summary>
        private void LockDining(string tableNo) { 
            // PDA sessions skip locking entirely, so a PDA never blocks or gets blocked by a
            // cashier station.
            if(MealEnvironment.IsPDA)
                return ;
            // UnLock is called for the table number before IsEnable, and IsEnable then returns the
            // conflicting lock, if any, through aDiningLock.
            diningLock = new DiningLock(tableNo);
            diningLock.UnLock(tableNo);
            DiningLock aDiningLock;
            // When the table is free it is locked and the method returns; the other branches
            // either clear the holder's lock and then lock, or throw.
            if (diningLock.IsEnable(true, out aDiningLock))
            {
                diningLock.Lock();
            }
            else
            {
                // Only operators whose permit keys include "UnLock" are offered to break another
                // station's lock; everyone else gets a LockException describing the holder.
                if (HsHotelEnvironment.Permit.Keys.Contains("UnLock"))
                {
                    // The prompt shows the holder's lock description; answering No throws a
                    // LockException.
                    if (HshotelMessage.ShowYesNo(aDiningLock.ToString() + "\r\n是否解锁？") == DialogResult.Yes)
                    {
                        // With SpecialCustomer set to "MJFD", the holder's lock is cleared at once
                        // without checking the holder's computer.
                        if (MealEnvironment.SpecialCustomer == "MJFD")
                        {
                            aDiningLock.UnLock(aDiningLock.TableNo,true);
                        }
                        else if (ImportApis.isOnLan(aDiningLock.Computer))
                        {
                            // If the holder's computer still answers on the LAN, the lock is not
                            // broken; the operator is told to unlock on that computer with the
                            // holder's operator number.
                            throw new Exception("计算机：“" + aDiningLock.Computer + "”没有关闭\r\n请使用操作员：" + aDiningLock.OperatorNo + "在计算机" + aDiningLock.Computer + "上解锁。");
                        }
                        else
                            aDiningLock.UnLock(aDiningLock.TableNo, true);
                        // Reached only after the holder's lock was cleared, so this station now
                        // takes the lock.
                        diningLock.Lock();
                    }
                    else {
                        // Declining the prompt leaves the other lock in place and aborts the
                        // caller.
                        throw new LockException(aDiningLock.ToString());
                    }
                }
                else
                {
                    throw new LockException(aDiningLock.ToString());
                }
            }
        }
        /// <summary>
        /// 锁定台位
        /// </summary>
        private void LockDining(string tableNo,bool isLockDining)
        {
            // Variant without the PDA check or the unlock prompt: when isLockDining is true it
            // either locks or throws a LockException at once, and when false it does nothing.
            if (isLockDining)
            {
                diningLock = new DiningLock(tableNo);
                diningLock.UnLock(tableNo);
                DiningLock aDiningLock;
                if (diningLock.IsEnable(true, out aDiningLock))
                {
                    diningLock.Lock();
                }
                else
                {
                    throw new LockException(aDiningLock.ToString());
                }
            }
        }

        #endregion

        #region "methods"

        /// <summary>
        /// Opens the loaded table when it is idle; the results are left in the fields, and the
        /// method always returns null.
        /// </summary>
        public MealBusinessDataSet OpenTable()
        {
            // Opening needs the table status to equal IDLE exactly. In that case a new arranged
            // row is created with the edited adult count, 0 children, the current business hour
            // and date, and the current operator.
            if (diningTablesRow != null && diningTablesRow.TableStatus == (int)EnumDiningTableStatus.IDLE && meal_ArrangedTablesRow != null)
            {
                // The waiter id is passed only when the in-memory arranged row has one.
                if (meal_ArrangedTablesRow.IsWaiterIdNull())
                    meal_ArrangedTablesRow = dbDining.OpenTable(diningTablesRow
                        , meal_ArrangedTablesRow.NumberOfAdults, 0
                        , MealEnvironment.BusinessHour
                        , MealEnvironment.BusinessDate
                        , null
                        , HsHotelEnvironment.CurrentOperator.Id, null);
                else
                    meal_ArrangedTablesRow = dbDining.OpenTable(diningTablesRow
                        , meal_ArrangedTablesRow.NumberOfAdults, 0
                        , MealEnvironment.BusinessHour
                        , MealEnvironment.BusinessDate, meal_ArrangedTablesRow.WaiterId
                        , HsHotelEnvironment.CurrentOperator.Id, null);
                if (meal_ArrangedTablesRow == null)
                {
                    throw new Exception("开台失败！");
                }
                // The table row is re-read because opening changed its status in the database.
                diningTablesRow = diningTable.GetAV_DiningTable(diningTablesRow.Id);
                if (diningTablesRow == null) {
                   throw new Exception("台位检索失败！");
                }
                // A freshly opened table starts with an empty order list and the bill created by
                // the open.
                meal_CaptainsOrdersDataTable = new MealBusinessDataSet.Meal_CaptainsOrdersDataTable();
                meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);
                if (meal_BillsRow == null) {
                   throw new Exception("账单检索失败！");
                }
            }
            else if(diningTablesRow !=null)
            {
                // For a table that is already open or otherwise not idle, the edited arranged row,
                // for example changed guest counts or waiter, is saved instead.
                dbDining.UpdateMeal_ArrangedTable(meal_ArrangedTablesRow, false);
            }
            else
            {
                  throw new Exception("未指定台位号！");
            }
           
            // Callers read the session through the properties; the returned value is always null.
            return null;
        }

        public MealBusinessDataSet OpenTable(string TableNo
            , int numberOfAdults, int numberOfChildren, string WaiterNo)
        {
            // Opens a table by its table number for the current operator, with no idle check here,
            // and always returns null. An unknown or disabled number throws.
            AreasManageDataSet.DiningTablesRow row = diningTable.GetADiningTable(TableNo);
            if (row == null)
            {
                throw new Exception("不存在此台位或已停用。");
            }
            diningTablesRow = diningTable.GetAV_DiningTable(row.Id);

            // A null waiter number opens the table with no waiter; a number that matches no
            // employee throws.
            Guid? WaiterId = null;
            if (WaiterNo != null)
            {
                if (WaiterNo != string.Empty || WaiterNo.Trim().Length > 0)
                {

                    EmployeeDataSet.EmployeesRow employeerow = new Common.Employee().GetAnEmployee(WaiterNo);
                    if (employeerow != null)
                    {
                        WaiterId = employeerow.Id;
                    }
                    else
                    {
                        throw new Exception("服务员输入错误。");
                    }
                }
            }

            // The arranged row returned by the open becomes this session's row; a null result
            // means the open failed.
            meal_ArrangedTablesRow = dbDining.OpenTable(diningTablesRow, numberOfAdults, numberOfChildren
                , MealEnvironment.BusinessHour, MealEnvironment.BusinessDate, WaiterId, HsHotelEnvironment.CurrentOperator.Id, null);
            if (meal_ArrangedTablesRow == null)
            {
                throw new Exception("开台失败！");
            }
            meal_CaptainsOrdersDataTable = new MealBusinessDataSet.Meal_CaptainsOrdersDataTable();
            meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);
            if (meal_BillsRow == null) {
               throw new Exception("账单检索失败！");
            }
            // As with the other OpenTable overloads, the state is read from the fields.
            return null;
        }
        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="TableNo"></param>
        /// <param name="numberOfAdults"></param>
        /// <param name="numberOfChildren"></param>
        /// <param name="WaiterNo"></param>
        /// <param name="OperatorId"></param>
        /// <returns></returns>
        public MealBusinessDataSet OpenTable(string TableNo
           , int numberOfAdults, int numberOfChildren, string WaiterNo,Guid OperatorId)
        {
            // Same as the previous overload except that the operator recorded on the open is the
            // OperatorId argument instead of the current operator.
            AreasManageDataSet.DiningTablesRow row = diningTable.GetADiningTable(TableNo);
            if (row == null)
            {
                throw new Exception("不存在此台位或已停用。");
            }
            diningTablesRow = diningTable.GetAV_DiningTable(row.Id);

            Guid? WaiterId = null;
            if (WaiterNo != null)
            {
                if (WaiterNo != string.Empty || WaiterNo.Trim().Length > 0)
                {

                    EmployeeDataSet.EmployeesRow employeerow = new Common.Employee().GetAnEmployee(WaiterNo);
                    if (employeerow != null)
                    {
                        WaiterId = employeerow.Id;
                    }
                    else
                    {
                        throw new Exception("服务员输入错误。");
                    }
                }
            }

            // Opens with the given operator id; the bill is then loaded from the new arranged row.
            meal_ArrangedTablesRow = dbDining.OpenTable(diningTablesRow, numberOfAdults, numberOfChildren
                , MealEnvironment.BusinessHour, MealEnvironment.BusinessDate, WaiterId, OperatorId, null);
            if (meal_ArrangedTablesRow == null)
            {
                throw new Exception("开台失败！");
            }
            meal_CaptainsOrdersDataTable = new MealBusinessDataSet.Meal_CaptainsOrdersDataTable();
            meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);
            if (meal_BillsRow == null)
            {
                throw new Exception("账单检索失败！");
            }
            return null;
        }
        /// <summary>
        /// 预订开台
        /// </summary>
        /// <param name="orderId">预订Id</param>
        /// <param name="diningTableId">预订台位号</param>
        /// <param name="numberOfAdults"></param>
        /// <param name="WaiterId"></param>
        public string ResevedOpenTable(Guid orderId, Guid diningTableId
             , int numberOfAdults,Guid? WaiterId,bool isAllOpen)
        {
            // Convenience overload that records the current operator.
            return ResevedOpenTable(orderId, diningTableId, numberOfAdults, WaiterId, HsHotelEnvironment.CurrentOperator.Id, isAllOpen);
        }
        public string ResevedOpenTable(Guid orderId, Guid diningTableId
            , int numberOfAdults, Guid? WaiterId,Guid OpetatorId, bool isAllOpen)
        {
            // strMsg collects the tables that could not be opened and is returned; iOpenSum counts
            // tables actually opened and decides whether the reservation is marked open.
            string strMsg = string.Empty;
            int iOpenSum = 0;

            // Every arranged table of the reservation is loaded; a null result throws "no reserved
            // table found" at the end.
            MealBusinessDataSet.Meal_ArrangedTablesDataTable arrangedTablesDataTable = new MealBusiness().GetMeal_ArrangeTables(orderId);
            MealBusinessDataSet.V_DiningTablesRow vDiningTableRow
                ;
            IList<MealBusinessDataSet.V_DiningTablesRow> openedDataTableRows = new List<MealBusinessDataSet.V_DiningTablesRow>();
            Guid? primaryDiningTableId = null;
            if (arrangedTablesDataTable != null)
            {
                DataRow[] rows;
                MealBusinessDataSet.Meal_ArrangedTablesRow primaryArrangedTablesRow;
                // Opening a single table requires that the reservation includes that table and
                // that the table is in RESERVATION status; either failure throws.
                if (!isAllOpen)
                {
                    // The filter compares the DiningTableId column against the Guid's string form;
                    // the first match is used as the row to open.
                    rows = arrangedTablesDataTable.Select("DiningTableId='" + diningTableId + "'");
                    if (rows != null && rows.Length > 0)
                    {
                       
                            diningTablesRow = diningTable.GetAV_DiningTable(diningTableId);
                            // Only a reserved table may be opened this way; an idle or occupied
                            // table throws.
                            if (diningTablesRow.TableStatus == (int)EnumDiningTableStatus.RESERVATION)
                            {
                                primaryArrangedTablesRow = rows[0] as MealBusinessDataSet.Meal_ArrangedTablesRow;
                                primaryArrangedTablesRow.NumberOfAdults = numberOfAdults;
                                if (WaiterId != null)
                                {
                                    primaryArrangedTablesRow.WaiterId = WaiterId.Value;
                                }
                                else
                                {
                                    primaryArrangedTablesRow.SetWaiterIdNull();
                                }
                                primaryArrangedTablesRow.Status = (byte)EnumDiningTableStatus.OPEN;
                                primaryArrangedTablesRow.ArrangeDatetime = HsHotelEnvironment.GetServerDatetime();
                                primaryArrangedTablesRow.BusinessDate = HsHotelEnvironment.BusinessDate;
                                primaryArrangedTablesRow.BusinessHourId = MealEnvironment.BusinessHour.Id;
                                primaryArrangedTablesRow.OperatorId = OpetatorId;
                                // The arranged row is saved as open with the new head count,
                                // waiter, server time and current business date and hour.
                                dbDining.UpdateMeal_ArrangedTable(primaryArrangedTablesRow, true);
                                iOpenSum = 1;
                                // The foods ordered with the reservation are copied onto the
                                // opened arranged row, and prestored reservation data is moved to
                                // its bill and table; this prestore step runs only on the
                                // single-table path.
                                mealBusiness.CopyReservedArrangeFoods(orderId, primaryArrangedTablesRow.Id);
                                new ProcessReservation().HandlePrestoreData(orderId, primaryArrangedTablesRow.BillId, diningTablesRow.Id);
                            }
                            else
                            {
                                throw new Exception("此台位不是预订状态，不能预订开台");
                            }
                        

                    }
                    else
                    {
                        throw new Exception("预订单没有预订此台位");
                    }
                }
                else
                {
                    // Opening all tables opens each one still in RESERVATION. Tables that are
                    // neither reserved nor idle are listed in strMsg as occupied, and idle ones
                    // are skipped silently.
                    foreach (MealBusinessDataSet.Meal_ArrangedTablesRow row in arrangedTablesDataTable)
                    {

                        vDiningTableRow = diningTable.GetAV_DiningTable(row.DiningTableId);
                        // Each table's live status is read from the table view, not from the
                        // arranged row.
                        if (vDiningTableRow.TableStatus == (int)EnumDiningTableStatus.RESERVATION)
                        {
                            row.NumberOfAdults = numberOfAdults;
                            if (WaiterId != null)
                            {
                                row.WaiterId = WaiterId.Value;
                            }
                            else
                            {
                                row.SetWaiterIdNull();
                            }
                            row.Status = (byte)EnumDiningTableStatus.OPEN;
                            row.ArrangeDatetime = HsHotelEnvironment.GetServerDatetime();
                            row.BusinessDate = HsHotelEnvironment.BusinessDate;
                            row.BusinessHourId = MealEnvironment.BusinessHour.Id;
                            row.OperatorId = HsHotelEnvironment.CurrentOperator.Id;

                            dbDining.UpdateMeal_ArrangedTable(row, true);

                            iOpenSum++;
                            mealBusiness.CopyReservedArrangeFoods(orderId, row.Id);
                        }
                        else if (vDiningTableRow.TableStatus != (int)EnumDiningTableStatus.IDLE)
                        {
                            // One line per occupied table, separated by Environment.NewLine.
                            strMsg = strMsg + vDiningTableRow.DiningTableNo + "正在占用" + Environment.NewLine;
                        }
                    }
                }


                if (isAllOpen)
                {
                    // The order's open tables are combined under its first open arranged table.
                    if (arrangedTablesDataTable.Count > 1)
                    {
                        // Example: with open tables A, B and C in row order, A becomes primary and
                        // the calls are CombineTables(A, B) and CombineTables(A, C); another row
                        // on A itself is skipped.
                        foreach (MealBusinessDataSet.Meal_ArrangedTablesRow row in arrangedTablesDataTable)
                        {
                            if (row.Status != (byte)EnumDiningTableStatus.OPEN)
                                continue;
                            // Rows that are not open, such as occupied tables that were skipped,
                            // take no part in combining.
                            if (primaryDiningTableId == null)
                                primaryDiningTableId = row.DiningTableId;
                            else if (!primaryDiningTableId.Equals(row.DiningTableId))
                            {
                                mealBusiness.CombineTables(primaryDiningTableId.Value, row.DiningTableId);
                            }

                        }
                    }
                }
                else
                {

                    // Gathers every table of the reservation that is now open, including ones
                    // opened earlier, so a newly opened table can join them.
                    foreach (MealBusinessDataSet.Meal_ArrangedTablesRow row in arrangedTablesDataTable)
                    {
                        if (row.Status == (byte)EnumDiningTableStatus.OPEN)
                        {
                            vDiningTableRow = diningTable.GetAV_DiningTable(row.DiningTableId);
                            openedDataTableRows.Add(vDiningTableRow);
                        }
                    }


                    // Combining happens only when at least two of the reservation's tables are
                    // open.
                    if (openedDataTableRows.Count > 1)
                    {
                        Guid otherDiningTableId = Guid.Empty;
                        foreach (MealBusinessDataSet.V_DiningTablesRow row in openedDataTableRows)
                        {
                            // Each pass overwrites primaryDiningTableId, so the last open table's
                            // primary id is used. otherDiningTableId ends as the last open table
                            // that is not the one being opened.
                            primaryDiningTableId = diningTable.GetPrimaryDiningTableId(row.Id);
                            if (!row.Id.Equals(diningTableId))
                            {
                                otherDiningTableId = row.Id;
                            }
                        }
                        // When the last table has no primary, the other open table becomes the
                        // primary.
                        if (primaryDiningTableId == null)
                        {
                            primaryDiningTableId = otherDiningTableId;
                        }
                        // Any exception from combining is swallowed, so the table stays open even
                        // if it could not be joined to the others.
                        try
                        {
                            mealBusiness.CombineTables(primaryDiningTableId.Value, diningTableId);
                        }
                        catch { }
                    }
                }
                // The reservation is marked open only when at least one table was opened by this
                // call.
                if (iOpenSum > 0)
                {
                    mReservedOrder.UpdateReservedOrderStatus(EnumReservedStatus.OPEN, orderId);
                }
            }
            else
            {
                throw new Exception("没有找到预订台位");
            }

            // Reloads the arranged row for diningTableId so the session reflects the saved open
            // state and any combining.
            meal_ArrangedTablesRow = mealBusiness.GetAMeal_ArrangedTable(diningTableId);

            // Empty unless the all-open path found occupied tables.
            return strMsg; 
        }
        #endregion

        #endregion
    }


}

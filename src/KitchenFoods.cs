/*
 * Wraps the kitchen data-access layer for the dining side: it reads the dishes a kitchen is
 * cooking, marks dishes complete or clears that mark, moves dishes between tables, and flags
 * dishes as hurried or started. Most reads pass the call through to the shared iKitchenFoods
 * object and add HsHotelEnvironment.BusinessDate where the data layer asks for a date. The hurry
 * and start methods share one pattern. They load the affected rows, change each through
 * SetHurryAFood or SetServingAFood (which saves the row and writes a log entry), and collect the
 * OrderFoodIds into a FoodPrintNotice sent once per arrangement. Then they print an advice-note
 * slip through PrintConsumBills with the distinct FoodIds involved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using System.Messaging;
using System.Collections;

namespace Obneza.Meal
{
    public class KitchenFoods
    {
        /// <summary>
        /// Permission key that must be present in m_iPermit before a dish can be marked complete or
        /// have its completion cleared.
        /// </summary>
        private const string PermitCheckKichenFood = "CheckKichenFood";
        /// <summary>
        /// Every read and write in this class goes through this one data-access object, created
        /// together with each KitchenFoods instance.
        /// </summary>
        private IKitchenFoods iKitchenFoods = new DBKitchenFoods();

        /// <summary>
        /// Records a hurry or start event per dish, with the quantity still due (ordered minus
        /// returned).
        /// </summary>
        private KitchenFoodsLogs mKitchenFoodsLogs = new KitchenFoodsLogs();

        /// <summary>
        /// Taken from HsHotelEnvironment.Permit when the object is built; only its keys are
        /// checked, against PermitCheckKichenFood.
        /// </summary>
        private IDictionary<string, string> m_iPermit = HsHotelEnvironment.Permit;

        /// <summary>
        /// 取得某厨区的制作中餐台表
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByKitchenSite(Guid KitchenSite)
        {
            // The business date comes from HsHotelEnvironment, so callers cannot ask for another
            // day through this method.
            return iKitchenFoods.GetKitchenDiningTablesByKitchenSite(KitchenSite, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 按餐区取得厨房制作中餐台表
        /// </summary>
        /// <param name="DiningArea"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenDiningTablesDataTable GetKitchenDiningTablesByDiningArea(Guid DiningArea)
        {
            // Same lookup as by kitchen site, keyed by dining area instead, and also fixed to the
            // current hotel business date.
            return iKitchenFoods.GetKitchenDiningTablesByDiningArea(DiningArea, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 取得某厨区制作中的菜例数量
        /// </summary>
        /// <param name="mt"></param>
        /// <param name="TotalQuantity"></param>
        /// <param name="NotCompleteQuantity"></param>
        /// <returns>制作中的餐台数量</returns>
        public int GetTotalQuantityByKitchenTable(MealKitchenDataSet.V_KitchenDiningTablesDataTable mt, out int TotalQuantity, out int NotCompleteQuantity)
        {
            // Adds up the per-table counts already carried on each view row. For example, two rows
            // with KitchenFoodsCount 3 and 5 and NotCompleteFoodsCount 1 and 2 give TotalQuantity
            // 8, NotCompleteQuantity 3, and return 2. An empty table returns 0 with both outputs
            // left at 0.
            int DiningTableNum = 0;
            // Out parameters must be assigned on every path, including the empty-table path, so
            // they are zeroed before the count check.
            TotalQuantity = 0;
            NotCompleteQuantity = 0;
            DiningTableNum = mt.Count;
            if (mt.Count > 0)
            {
                foreach (MealKitchenDataSet.V_KitchenDiningTablesRow row in mt)
                {

                    TotalQuantity = TotalQuantity + row.KitchenFoodsCount;
                    NotCompleteQuantity = NotCompleteQuantity + row.NotCompleteFoodsCount;
                }
            }

            return DiningTableNum;
        }

        /// <summary>
        /// 取得某餐台的厨房制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <param name="FoodNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid KitchenSite, string DiningTableNo, string FoodNo)
        {
            // Passes a fixed false flag and the current hotel business date to the data layer;
            // CompleteKitchenFood(site, table, food) relies on this lookup.
            return iKitchenFoods.GetV_KitchenFoods(KitchenSite, DiningTableNo, FoodNo, false, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 取得整桌的厨房制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="FoodNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoods(Guid KitchenSite, string FoodNo)
        {
            // Whole-table variant without a table number, using the same fixed false flag and
            // business date.
            return iKitchenFoods.GetV_KitchenFoods(KitchenSite, FoodNo, false, HsHotelEnvironment.BusinessDate);
        }


        /// <summary>
        /// 按点菜安排取得
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="ArrangeTable"></param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid KitchenSite, Guid ArrangeTable, bool isComplete)
        {
            // Unlike the table-number overload below, no business date is passed; the arrangement
            // id alone selects the rows.
            return iKitchenFoods.GetV_KitchenFoodsByComplete(KitchenSite, ArrangeTable, isComplete);
        }

        /// <summary>
        /// 按餐台，取得本营业餐期的厨房制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByComplete(Guid KitchenSite, string DiningTableNo, bool isComplete)
        {
            // The table-number overload needs the business date, because a table number can recur
            // across days, while the arrangement-id overload above does not.
            return iKitchenFoods.GetV_KitchenFoodsByComplete(KitchenSite, DiningTableNo, isComplete, HsHotelEnvironment.BusinessDate);
        }


        /// <summary>
        /// 按点菜安排取得本营业餐期的返菜制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="ArrangeTable"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid KitchenSite, Guid ArrangeTable)
        {
            // Keyed by arrangement id, so no business date is added.
            return iKitchenFoods.GetV_ReturnKitchenFoods(KitchenSite, ArrangeTable);
        }

        /// <summary>
        /// 按餐台，取得本营业餐期的返菜制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_ReturnKitchenFoods(Guid KitchenSite, string DiningTableNo)
        {
            // Keyed by table number, so the current hotel business date is added to the lookup.
            return iKitchenFoods.GetV_ReturnKitchenFoods(KitchenSite, DiningTableNo, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 按点菜安排取得本营业餐期的超时制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="ArrangeTable"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid KitchenSite, Guid ArrangeTable)
        {
            // Arrangement-id lookup; no date is passed.
            return iKitchenFoods.GetV_KitchenFoodsByOverTime(KitchenSite, ArrangeTable);
        }

        /// <summary>
        /// 按餐台，取得本营业餐期的超时制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByOverTime(Guid KitchenSite, string DiningTableNo)
        {
            // Table-number lookup, restricted to the current hotel business date.
            return iKitchenFoods.GetV_KitchenFoodsByOverTime(KitchenSite, DiningTableNo, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 按点菜安排取得
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="ArrangeTable"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByArrangeTable(Guid KitchenSite, Guid ArrangeTable)
        {
            // Returns the view rows of one arrangement at one kitchen site, with no date filter.
            return iKitchenFoods.GetV_KitchenFoodsByArrangeTable(KitchenSite, ArrangeTable);
        }


        /// <summary>
        /// 按餐台，取得本营业餐期的厨房制作菜例
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <returns></returns>
        public MealKitchenDataSet.V_KitchenFoodsDataTable GetV_KitchenFoodsByDiningTable(Guid KitchenSite, string DiningTableNo)
        {
            // Table-number lookup restricted to the current hotel business date.
            return iKitchenFoods.GetV_KitchenFoodsByDiningTable(KitchenSite, DiningTableNo, HsHotelEnvironment.BusinessDate);
        }

        /// <summary>
        /// 菜已经上完
        /// </summary>
        /// <param name="KitchenSite"></param>
        /// <param name="DiningTableNo"></param>
        /// <param name="FoodNo"></param>
        public void CompleteKitchenFood(Guid KitchenSite, string DiningTableNo, string FoodNo, Guid? Chef, Guid? kitchenWaiter)
        {
            // Resolves the table number and dish number to a view row and completes only the first
            // match. Any further matching rows are left as they are.
            MealKitchenDataSet.V_KitchenFoodsDataTable mt = GetV_KitchenFoods(KitchenSite, DiningTableNo, FoodNo);
            if (mt.Count > 0)
            {
                // Hands the row's Id to the Id overload, which repeats the existence check and
                // applies the permission check.
                CompleteKitchenFood(mt[0].Id, Chef, kitchenWaiter);
            }
            else
            {
                // An empty lookup throws, so callers never complete a dish silently by mistake.
                throw new Exception("没有找到菜例");
            }
        }

        /// <summary>
        /// Marks one kitchen dish complete. The steps are: load the row, reject a missing or
        /// already-complete row, set the completion flag and server time, record or clear the chef
        /// and kitchen waiter, check the permission, save, and optionally print.
        /// </summary>
        public void CompleteKitchenFood(Guid Id, Guid? Chef, Guid? kitchenWaiter)
        {
            // Loads the editable KitchenFoods row, not the view row, because this row is what
            // UpdateKitchenFood saves.
            MealKitchenDataSet.KitchenFoodsRow row = iKitchenFoods.GetAKitchenFood(Id);
            if (row == null)
            {
                throw new Exception("没有找到此菜例");
            }
            // Completing twice is refused, so CompleteDateTime keeps the time of the first
            // completion.
            if (row.IsComplete)
            {
                throw new Exception("此菜例已经完成");
            }
            row.IsComplete = true;
            // The time comes from the server, not the local clock, so completion times from
            // different terminals are comparable.
            row.CompleteDateTime = HsHotelEnvironment.GetServerDatetime();
            // A null Chef clears the column instead of keeping an earlier value on the row;
            // kitchenWaiter is handled the same way below.
            if (!Chef.HasValue)
            {
                row.SetChefNull();
            }
            else
            {
                row.Chef = Chef.Value;
            }
            if (!kitchenWaiter.HasValue)
            {
                row.SetKitchenWaiterNull();
            }
            else
            {
                row.KitchenWaiter = kitchenWaiter.Value;
            }

            // The permission check runs after the row is edited in memory but before
            // UpdateKitchenFood, so a missing key throws before anything is saved.
            if (!m_iPermit.Keys.Contains(PermitCheckKichenFood))
            {
                throw new Exception("没有划菜权限，不能划菜");
            }
            iKitchenFoods.UpdateKitchenFood(row);

            // Prints the kitchen slip for the completed row only when
            // MealEnvironment.IsPrint4TransBill is set; the row is already saved at this point.
            if (MealEnvironment.IsPrint4TransBill)
            {

                new PrintFoodSet().KitchenPrint(row);
            }
           

        }

        /// <summary>
        /// 取消已经上完的菜
        /// </summary>
        /// <param name="Id"></param>
        public void CancelCompleteKitchenFood(Guid Id)
        {
            // Reverses CompleteKitchenFood on the same editable row type. It accepts only rows
            // that are currently complete.
            MealKitchenDataSet.KitchenFoodsRow row = iKitchenFoods.GetAKitchenFood(Id);
            if (row == null)
            {
                throw new Exception("没有找到此菜例");
            }
            // Clearing the mark on an incomplete dish is refused, so the reset below only ever
            // runs on a completed row.
            if (!row.IsComplete)
            {
                throw new Exception("此菜例未完成，不能取消划菜");
            }
            row.IsComplete = false;
            // Besides clearing the completion flag, time, chef and waiter, KitQuantity is set back
            // to 0.
            row.KitQuantity = 0;
            row.SetCompleteDateTimeNull();
            row.SetChefNull();
            row.SetKitchenWaiterNull();
            // As in CompleteKitchenFood, the permission is checked after the in-memory edits and
            // before the save, so a refusal saves nothing.
            if (!m_iPermit.Keys.Contains(PermitCheckKichenFood))
            {
                throw new Exception("没有划菜权限，不能取消划菜");
            }
            iKitchenFoods.UpdateKitchenFood(row);
        }

        public void KitchenSumbitAFood(Guid OrderFoodId)
        {
            // Pure pass-through to the data layer, keyed by order-line id.
            iKitchenFoods.KitchenSumbitAFood(OrderFoodId);
        }

        public void KitchenReturnAFood(Guid OrderFoodId)
        {
            // Pure pass-through to the data layer, keyed by order-line id.
            iKitchenFoods.KitchenReturnAFood(OrderFoodId);
        }


        /// <summary>
        /// 餐台换台
        /// </summary>
        /// <param name="newArrangeTableId"></param>
        /// <param name="oldArrangeTableId"></param>
        /// <param name="NewTableId"></param>
        /// <param name="NewTableNo"></param>
        /// <param name="NewTableName"></param>
        public void KitchenChangeTable(Guid newArrangeTableId, Guid oldArrangeTableId, Guid NewTableId, string NewTableNo, string NewTableName, DateTime arrangeDateTime)
        {
            // The data layer moves the dishes from the old arrangement to the new arrangement and
            // table in one call.
            iKitchenFoods.UpdateKitchenFoodsDiningTable(newArrangeTableId, oldArrangeTableId, NewTableId, NewTableNo, NewTableName, arrangeDateTime);
        }

        /// <summary>
        /// Table change within the same arrangement. It loads every kitchen row of the old
        /// arrangement, rewrites the table id, number, name and arrangement time on each, and saves
        /// them all in one call. An arrangement with no rows saves an empty table.
        /// </summary>
        public void KitchenChangeTable(Guid oldArrangeTableId, Guid NewTableId, string NewTableNo, string NewTableName, DateTime arrangeDateTime)
        {
            MealKitchenDataSet.KitchenFoodsDataTable mt = iKitchenFoods.GetKitchenFoodsByArrangeTableId(oldArrangeTableId);
            foreach (MealKitchenDataSet.KitchenFoodsRow row in mt)
            {
                row.DiningTableId = NewTableId;
                row.DiningTableNo = NewTableNo;
                row.DiningTableName = NewTableName;
                row.ArrangeDatetime = arrangeDateTime;
            }
            // The whole table is saved in one call, after every row has been edited in memory.
            iKitchenFoods.UpdateKitchenFood(mt);
        }


        /// <summary>
        /// Returns the editable kitchen rows of an arrangement, the same rows KitchenChangeTable
        /// edits.
        /// </summary>
        public MealKitchenDataSet.KitchenFoodsDataTable GetKitchenFoodsByArrangeTableId(Guid ArrangeTableId)
        {
            return iKitchenFoods.GetKitchenFoodsByArrangeTableId(ArrangeTableId);
        }

        /// <summary>
        /// 厨房拆台
        /// </summary>
        /// <param name="newArrangeTable">新划分出来的点菜平台</param>
        /// <param name="OldArrangeTable">原点菜平台</param>
        /// <param name="NewDiningTableId">换上的餐台Id</param>
        /// <param name="NewDiningTableNo">换上的餐台编码</param>
        /// <param name="NewDiningTableName">换上的餐台名称</param>
        /// <param name="ArrangeDt">点菜日期</param>
        public void KitchenSplitTable(Guid newArrangeTable, Guid OldArrangeTable, Guid NewDiningTableId, string NewDiningTableNo, string NewDiningTableName, DateTime ArrangeDt)
        {
            // The data layer moves the split-off part of the old arrangement onto the new
            // arrangement and table.
            iKitchenFoods.UpdateKitchenFoodsDiningTableBySplitTable(newArrangeTable, OldArrangeTable, NewDiningTableId, NewDiningTableNo, NewDiningTableName, ArrangeDt);
        }

        /// <summary>
        /// 修改厨房菜例为催菜状态
        /// </summary>
        /// <param name="OrderFoodId"></param>
        /// <param name="FoodId"></param>
        private MealKitchenDataSet.KitchenFoodsRow SetHurryAFood(Guid OrderFoodId, Guid FoodId)
        {
            // Shared by every hurry method. It looks the dish up by order-line id, throws if it is
            // missing, sets IsHurried, saves, and logs. Hurrying an already-hurried dish is
            // allowed and logs again.
            MealKitchenDataSet.KitchenFoodsRow row = iKitchenFoods.GetAKitchenFoodByOrderFood(OrderFoodId);
            if (row == null)
            {
                throw new Exception("没有找到此菜");
            }
            row.IsHurried = true;
            iKitchenFoods.UpdateKitchenFood(row);
            // The logged quantity is what is still due. For example, OrderQuantity 3 with
            // ReturnQuantity 1 logs 2. The FoodId argument is logged as given and is not checked
            // against the row.
            mKitchenFoodsLogs.Log(row.DiningTableNo, row.OrderFoodId, FoodId, (row.OrderQuantity - row.ReturnQuantity), row.BusinessHourId, row.BusinessDate, string.Empty, EnumFoodLogsCategory.Hurry);
            // Returns the saved row so callers can build the notice and slip from its arrangement
            // and table fields.
            return row;
        }

        /// <summary>
        /// 催一道菜
        /// </summary>
        /// <param name="OrderFoodId"></param>
        public void HurryAFood(Guid OrderFoodId, Guid FoodId)
        {
            // Single-dish hurry: state change and log first, then one notice with one OrderFoodId,
            // then one slip naming one FoodId.
            MealKitchenDataSet.KitchenFoodsRow row = SetHurryAFood(OrderFoodId, FoodId);
            // The dish has not moved, so the old table number is empty and IsTransferred is false;
            // the current table is the row's own.
            FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.HurryFood, 
                OldDiningTableNo = string.Empty, 
                ArrangeTableId = row.ArrangeTableId, 
                CurDiningTableId = row.DiningTableId, 
                IsTransferred=false };    
           
            notice.Ids.Add(OrderFoodId);
            notice.sendMsg();
           
            PrintConsumBills printbill = new PrintConsumBills();
            MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(row.ArrangeTableId);
            // Uses the arranged table's BillId when the arrangement row exists, and falls back to
            // the arrangement id itself otherwise.
            Guid BillId = Arr == null ? row.ArrangeTableId : Arr.BillId;
            string NoticeContents = string.Empty;

            IList<Guid> foodid = new List<Guid>();
            foodid.Add(FoodId);
            NoticeContents = row.DiningTableNo + "(" + row.DiningTableName + ")催菜";
            // On a PDA the operator comes from MealEnvironment, otherwise from HsHotelEnvironment;
            // the slip is the same in both cases.
            if (MealEnvironment.IsPDA)
            {
                printbill.CreateAAdviceNoteBill(row.DiningTableId, NoticeContents, "催菜", MealEnvironment.CurrentOperator.Id, MealEnvironment.CurrentOperator.EmployeeName, BillId, foodid);
            }
            else
            {
                printbill.CreateAAdviceNoteBill(row.DiningTableId, NoticeContents, "催菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodid);
            }
        }

        /// <summary>
        /// The distinct FoodIds of one table's dishes in the batch, in first-seen order.
        /// </summary>
        private IList<Guid> GetTableFoodIds(MealKitchenDataSet.V_KitchenFoodsDataTable dt, Guid DiningTableId)
        {
            // Linear de-duplication preserves first-seen order. For example, rows with FoodIds A,
            // B, A for the table give [A, B]; rows of other tables are skipped.
            IList<Guid> ids = new List<Guid>();
            foreach (MealKitchenDataSet.V_KitchenFoodsRow r in dt)
            {
                if (r.DiningTableId == DiningTableId && !ids.Contains(r.FoodId))
                {
                    ids.Add(r.FoodId);
                }
            }
            return ids;
        }

        /// <summary>
        /// 批量催菜
        /// </summary>
        /// <param name="orderfoodlist"></param>
        public void HurryFoods(List<Guid> orderfoodlist)
        {
            // Batch hurry. Pass one collects the view rows, prints one slip per run of rows with
            // the same table in the DiningTableNo-sorted view, and groups rows by arrangement.
            // Pass two then hurries each grouped row and sends one notice per arrangement.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
            MealKitchenDataSet.V_KitchenFoodsRow row;

            if (orderfoodlist.Count > 0)
            {
                foreach (Guid OrderfoodId in orderfoodlist)
                {
                    // Order lines with no view row are dropped without an error, so they get no
                    // slip and no hurry.
                    row = iKitchenFoods.GetAV_KitchenFoodByOrderFood(OrderfoodId);
                    if (row != null)
                    {
                        // ImportRow copies the row into this local table, which then holds the
                        // whole batch.
                        dt.ImportRow(row);
                    }
                }

            }

            // Sorting by table number places one table's rows next to each other in the view,
            // which the run detection below depends on.
            dt.DefaultView.Sort = "DiningTableNo ASC";
            Dictionary<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable> mapDatatable = new Dictionary<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable>();
            MealKitchenDataSet.V_KitchenFoodsDataTable mt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
            Guid old = Guid.Empty;


            // IsOk is true while the current row continues the table whose slip has just been
            // printed; it is reset when the table id changes.
            bool IsOk = false;
            foreach (DataRowView x in dt.DefaultView)
            {
                row = x.Row as MealKitchenDataSet.V_KitchenFoodsRow;    
                // Rows are grouped by arrangement id, so each arrangement later gets exactly one
                // notice whatever its table.
                if (!mapDatatable.TryGetValue(row.ArrangeTableId, out mt))
                {
                    mt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
                    mt.ImportRow(row);
                    mapDatatable.Add(row.ArrangeTableId, mt);
                }
                else
                {
                    mt.ImportRow(row);
                }
                
                
                // A change of DiningTableId ends the current run. For example, with sorted rows
                // T1, T1, T2, slips print at the first T1 row and at the T2 row only.
                if (old != Guid.Empty && old != row.DiningTableId)
                {
                    IsOk = false;
                }

                if (!IsOk)
                {
                    PrintConsumBills printbill = new PrintConsumBills();
                    MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(row.ArrangeTableId);
                    // Same BillId fallback as HurryAFood: the arrangement id stands in when no
                    // arranged-table row exists.
                    Guid BillId = Arr == null ? row.ArrangeTableId : Arr.BillId;
                    string NoticeContents = string.Empty;
                    
                    NoticeContents = row.DiningTableNo + "(" + row.DiningTableName + ")催菜";
                    // Each slip in this batch carries the distinct FoodIds of this table's
                    // requested dishes only.
                    printbill.CreateAAdviceNoteBill(row.DiningTableId, NoticeContents, "催菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, GetTableFoodIds(dt, row.DiningTableId));

                }
                // Set after every row, so later rows of the same table skip printing until the
                // table id changes.
                IsOk = true;

                old = row.DiningTableId;
            }
            // Pass two runs after all slips are printed. Each dish is flagged and logged here, and
            // each notice lists that arrangement's OrderFoodIds.
            if (mapDatatable.Count > 0)
            {
                foreach (KeyValuePair<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable> kitfoods in mapDatatable)
                {
                    mt = kitfoods.Value;
                    if (mt.Count > 0)
                    {
                        // The notice's current table is the first grouped row's table; the
                        // arrangement id is the dictionary key.
                        FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.HurryFood, OldDiningTableNo = string.Empty, ArrangeTableId = kitfoods.Key, CurDiningTableId = mt[0].DiningTableId, IsTransferred = false };
                        foreach (MealKitchenDataSet.V_KitchenFoodsRow orderfood in mt)
                        {
                            // SetHurryAFood reloads the editable row by order-line id and throws
                            // if it has gone, which stops the remaining groups.
                            SetHurryAFood(orderfood.OrderFoodId, orderfood.FoodId);
                            notice.Ids.Add(orderfood.OrderFoodId);
                        }
                        notice.sendMsg();
                    }
                }
            }
        }
        /// <summary>
        /// 按餐台号催菜
        /// </summary>
        /// <param name="ArrangeTableId"></param>
        /// <param name="DiningTableId"></param>
        public void HurryFoodsByDiningTable(Guid ArrangeTableId, Guid DiningTableId)
        {
            // Loads the arrangement's dishes for the current meal-period business hour and date
            // from MealEnvironment, with a fixed false flag. An empty result does nothing: no
            // hurry, no notice, no slip.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = iKitchenFoods.GetV_KitchenFoodsByArrangeTableId(ArrangeTableId, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, false);
            IList<Guid> foodtypeids = new List<Guid>();
            bool isadd = true;
            if (dt.Count > 0)
            {
                FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.HurryFood, OldDiningTableNo = string.Empty, ArrangeTableId = dt[0].ArrangeTableId };
                // When the caller's table differs from the table stored on the rows, the notice
                // carries the caller's table as current and the stored table number as the old
                // one.
                if (DiningTableId != dt[0].DiningTableId)
                {
                    notice.CurDiningTableId = DiningTableId;
                    notice.OldDiningTableNo = dt[0].DiningTableNo;
                }
                else
                {
                    notice.CurDiningTableId = dt[0].DiningTableId;
                }
                notice.IsTransferred = false;
                // Every loaded dish is hurried and listed in the notice; foodtypeids gathers
                // distinct FoodIds (not food types) in first-seen order for the slip.
                foreach (MealKitchenDataSet.V_KitchenFoodsRow orderfood in dt)
                {
                    SetHurryAFood(orderfood.OrderFoodId, orderfood.FoodId);
                    notice.Ids.Add(orderfood.OrderFoodId);

                    isadd = true;
                    // Linear scan for a repeat. For example, FoodIds A, A, B end as [A, B].
                    foreach (Guid foodtypeid in foodtypeids)
                    {
                        if (foodtypeid == orderfood.FoodId)
                        {
                            isadd = false;
                            break;
                        }
                    }
                    if (isadd)
                    {
                        foodtypeids.Add(orderfood.FoodId);
                    }
                }
                notice.sendMsg();

                PrintConsumBills printbill = new PrintConsumBills();
                MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(ArrangeTableId);
                Guid BillId = Arr == null ? ArrangeTableId : Arr.BillId;
                string NoticeContents = string.Empty;

                // The slip text and table come from the first stored row, not from the
                // DiningTableId argument.
                NoticeContents = dt[0].DiningTableNo + "(" + dt[0].DiningTableName + ")催菜";
                // Operator source follows the PDA flag, as in HurryAFood.
                if (MealEnvironment.IsPDA)
                {
                    printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "催菜", MealEnvironment.CurrentOperator.Id, MealEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
                }
                else
                {
                    printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "催菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
                }
            }
        }

        /// <summary>
        /// 按餐台号和菜品分类催菜
        /// </summary>
        /// <param name="ArrangeTableId"></param>
        /// <param name="FoodTypes"></param>
        public void HurryFoodsByFoodTypes(Guid ArrangeTableId, IList<Guid> FoodTypes)
        {
            // Same load as HurryFoodsByDiningTable. Only rows whose FoodTypeId matches one of
            // FoodTypes are hurried, one type at a time in list order.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = iKitchenFoods.GetV_KitchenFoodsByArrangeTableId(ArrangeTableId, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, false);
            IList<Guid> foodtypeids = new List<Guid>();
            bool isadd = true;
            if (dt.Count > 0)
            {
                // The notice is built from the first loaded row before any filtering, so its table
                // is set even if no type matches.
                FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.HurryFood, OldDiningTableNo = string.Empty, ArrangeTableId = dt[0].ArrangeTableId, CurDiningTableId = dt[0].DiningTableId, IsTransferred = false };
                foreach (Guid id in FoodTypes)
                {
                    // DataTable.Select with a string filter on the GUID text. A type id listed
                    // twice selects the same rows again, and they are hurried, logged and added to
                    // the notice a second time.
                    DataRow[] rows = dt.Select("FoodTypeId='" + id.ToString() + "'");
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            MealKitchenDataSet.V_KitchenFoodsRow orderfood = (MealKitchenDataSet.V_KitchenFoodsRow)row;
                            SetHurryAFood(orderfood.OrderFoodId, orderfood.FoodId);
                            notice.Ids.Add(orderfood.OrderFoodId);
                            isadd = true;
                            foreach (Guid foodtypeid in foodtypeids)
                            {
                                if (foodtypeid == orderfood.FoodId)
                                {
                                    isadd = false;
                                    break;
                                }
                            }
                            if (isadd)
                            {
                                foodtypeids.Add(orderfood.FoodId);
                            }
                        }
                    }
                }
                // Sent even when no rows matched, in which case Ids is empty and the slip below
                // has an empty FoodId list.
                notice.sendMsg();

                PrintConsumBills printbill = new PrintConsumBills();
                MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(ArrangeTableId);
                Guid BillId = Arr == null ? ArrangeTableId : Arr.BillId;
                string NoticeContents = string.Empty;

                // Slip text uses the first loaded row's table, regardless of which types matched.
                NoticeContents = dt[0].DiningTableNo + "(" + dt[0].DiningTableName + ")催菜";
                if (MealEnvironment.IsPDA)
                {
                    printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "催菜", MealEnvironment.CurrentOperator.Id, MealEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
                }
                else
                {
                    printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "催菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
                }
            }
        }

        /// <summary>
        /// 修改厨房菜例为已经启菜状态
        /// </summary>
        /// <param name="OrderFoodId"></param>
        /// <param name="FoodId"></param>
        private MealKitchenDataSet.KitchenFoodsRow SetServingAFood(Guid OrderFoodId, Guid FoodId)
        {
            // Shared by every start method. Unlike SetHurryAFood, it throws when the dish is
            // already serving, so batch callers must filter such rows first or the exception stops
            // them midway.
            MealKitchenDataSet.KitchenFoodsRow row = iKitchenFoods.GetAKitchenFoodByOrderFood(OrderFoodId);
            if (row == null)
            {
                throw new Exception("没有找到此菜");
            }
            if (row.IsServing)
            {
                throw new Exception("已经启菜，不能重复启菜");
            }
            row.IsServing = true;
            iKitchenFoods.UpdateKitchenFood(row);
            // Logs the quantity still due, OrderQuantity minus ReturnQuantity, under the Serving
            // category.
            mKitchenFoodsLogs.Log(row.DiningTableNo, row.OrderFoodId, FoodId, (row.OrderQuantity - row.ReturnQuantity), row.BusinessHourId, row.BusinessDate, string.Empty, EnumFoodLogsCategory.Serving);
            return row;
        }

        /// <summary>
        /// 启一道菜
        /// </summary>
        /// <param name="OrderFoodId"></param>
        public void ServingAFood(Guid OrderFoodId, Guid FoodId)
        {
            // Throws for an already-started dish before any notice or slip is produced.
            MealKitchenDataSet.KitchenFoodsRow row = SetServingAFood(OrderFoodId, FoodId);
            FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.ServingFood,
                OldDiningTableNo = string.Empty, 
                ArrangeTableId = row.ArrangeTableId, 
                CurDiningTableId = row.DiningTableId, 
                IsTransferred = false };
            
                notice.Ids.Add(OrderFoodId);
            notice.sendMsg();

            PrintConsumBills printbill = new PrintConsumBills();
            MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(row.ArrangeTableId);
            Guid BillId = Arr == null ? row.ArrangeTableId : Arr.BillId;
            string NoticeContents = string.Empty;

            // The slip names only this dish's FoodId.
            IList<Guid> foodid = new List<Guid>();
            foodid.Add(FoodId);
            NoticeContents = row.DiningTableNo + "(" + row.DiningTableName + ")启菜";
            // No PDA branch here: the operator always comes from HsHotelEnvironment.
            printbill.CreateAAdviceNoteBill(row.DiningTableId, NoticeContents, "启菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodid);
        }

        /// <summary>
        /// 批量启菜
        /// </summary>
        /// <param name="orderfoodlist"></param>
        public void ServingFoods(List<Guid> orderfoodlist)
        {
            // Batch start, with the same two-pass structure as HurryFoods. Here dishes already
            // serving are filtered out up front, so SetServingAFood does not throw on them in pass
            // two.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
            MealKitchenDataSet.V_KitchenFoodsRow row;

            if (orderfoodlist.Count > 0)
            {
                foreach (Guid OrderfoodId in orderfoodlist)
                {
                    row = iKitchenFoods.GetAV_KitchenFoodByOrderFood(OrderfoodId);
                    if (row != null)
                    {
                        // Dishes already serving are left out of the batch; each slip names only
                        // the dishes of its table started in this batch.
                        if (!row.IsServing)
                        {
                            dt.ImportRow(row);
                        }
                    }
                }                                  
            }
            // Sorted by table number so each table's rows are adjacent for the one-slip-per-run
            // logic below.
            dt.DefaultView.Sort = "DiningTableNo ASC";
            Dictionary<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable> mapDatatable = new Dictionary<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable>();
            MealKitchenDataSet.V_KitchenFoodsDataTable mt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
            Guid old = Guid.Empty;
            

            bool IsOk = false;
            foreach (DataRowView x in dt.DefaultView)
            {
                row = x.Row as MealKitchenDataSet.V_KitchenFoodsRow;
                if (!mapDatatable.TryGetValue(row.ArrangeTableId, out mt))
                {
                    mt = new MealKitchenDataSet.V_KitchenFoodsDataTable();
                    mt.ImportRow(row);
                    mapDatatable.Add(row.ArrangeTableId, mt);
                }
                else
                {
                    mt.ImportRow(row);
                }


                // A change of DiningTableId starts a new slip, as in HurryFoods.
                if (old != Guid.Empty && old != row.DiningTableId)
                {
                    IsOk = false;
                }

                if (!IsOk)
                {
                    PrintConsumBills printbill = new PrintConsumBills();
                    MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(row.ArrangeTableId);
                    Guid BillId = Arr == null ? row.ArrangeTableId : Arr.BillId;
                    string NoticeContents = string.Empty;

                    NoticeContents = row.DiningTableNo + "(" + row.DiningTableName + ")启菜";
                    // GetTableFoodIds reads the filtered local table, so the slip lists only
                    // FoodIds of this table that are being started in this batch.
                    printbill.CreateAAdviceNoteBill(row.DiningTableId, NoticeContents, "启菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, GetTableFoodIds(dt, row.DiningTableId));

                }
                IsOk = true;

                old = row.DiningTableId;
            }
            // Pass two starts each grouped dish and sends one notice per arrangement, after all
            // slips have been printed.
            if (mapDatatable.Count > 0)
            {
                foreach (KeyValuePair<Guid, MealKitchenDataSet.V_KitchenFoodsDataTable> kitfoods in mapDatatable)
                {
                    mt = kitfoods.Value;
                    if (mt.Count > 0)
                    {
                        FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.ServingFood, OldDiningTableNo = string.Empty, ArrangeTableId = kitfoods.Key, CurDiningTableId = mt[0].DiningTableId, IsTransferred = false };
                        foreach (MealKitchenDataSet.V_KitchenFoodsRow orderfood in mt)
                        {
                            // The batch filter applied at load time keeps this call from hitting
                            // the already-serving exception, unless the row changed since it was
                            // read.
                            SetServingAFood(orderfood.OrderFoodId, orderfood.FoodId);
                            notice.Ids.Add(orderfood.OrderFoodId);
                        }
                        notice.sendMsg();
                    }

                }

            }
        }
                
        /// <summary>
        /// 按餐台号启菜
        /// </summary>
        /// <param name="ArrangeTableId"></param>
        /// <param name="DiningTableId"></param>
        public void ServingFoodsByDiningTable(Guid ArrangeTableId, Guid DiningTableId)
        {
            // Starts every not-yet-serving dish of the arrangement in the current MealEnvironment
            // business hour and date. An empty result does nothing.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = iKitchenFoods.GetV_KitchenFoodsByArrangeTableId(ArrangeTableId, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, false);
            IList<Guid> foodtypeids = new List<Guid>();
            if (dt.Count > 0)
            {
                FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.ServingFood, OldDiningTableNo = string.Empty, ArrangeTableId = dt[0].ArrangeTableId };
                // A caller table different from the stored one marks the notice with the caller's
                // table as current and the stored table number as old.
                if (DiningTableId != dt[0].DiningTableId)
                {
                    notice.CurDiningTableId = DiningTableId;
                    notice.OldDiningTableNo = dt[0].DiningTableNo;
                }
                else
                {
                    notice.CurDiningTableId = dt[0].DiningTableId;
                }
                 notice.IsTransferred = false;
                bool isadd=true;
                foreach (MealKitchenDataSet.V_KitchenFoodsRow orderfood in dt)
                {
                    // Already-started dishes are skipped for the state change and the notice,
                    // which avoids SetServingAFood's repeat exception.
                    if (!orderfood.IsServing)
                    {
                        SetServingAFood(orderfood.OrderFoodId, orderfood.FoodId);
                        notice.Ids.Add(orderfood.OrderFoodId);
                    }
                    // The de-duplication runs for every row, including skipped ones, so the slip's
                    // FoodId list can name dishes that were already serving.
                    isadd = true;
                    foreach (Guid foodtypeid in foodtypeids)
                    {
                        if (foodtypeid == orderfood.FoodId)
                        {
                            isadd = false;
                            break;
                        }
                    }
                    if (isadd)
                    {
                        foodtypeids.Add(orderfood.FoodId);
                    }

                }
                // Sent even if every dish was already serving, in which case Ids is empty.
                notice.sendMsg();

                PrintConsumBills printbill = new PrintConsumBills();
                MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(ArrangeTableId);
                Guid BillId = Arr == null ? ArrangeTableId : Arr.BillId;
                string NoticeContents = string.Empty;

                NoticeContents = dt[0].DiningTableNo + "(" + dt[0].DiningTableName + ")启菜";
                // Operator always comes from HsHotelEnvironment, and the slip table from the first
                // stored row.
                printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "启菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
            }
        }

        /// <summary>
        /// 按餐台号和菜品分类启菜
        /// </summary>
        /// <param name="ArrangeTableId"></param>
        /// <param name="FoodTypes"></param>
        public void ServingFoodsByFoodTypes(Guid ArrangeTableId, IList<Guid> FoodTypes)
        {
            // Type-filtered start: same load, then each FoodTypes entry selects its matching rows.
            // A type listed twice reaches already-started rows on the second pass, which the
            // IsServing check skips.
            MealKitchenDataSet.V_KitchenFoodsDataTable dt = iKitchenFoods.GetV_KitchenFoodsByArrangeTableId(ArrangeTableId, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, false);
            IList<Guid> foodtypeids = new List<Guid>();
            if (dt.Count > 0)
            {
                // Notice table fields come from the first loaded row before filtering.
                FoodPrintNotice notice = new FoodPrintNotice() { PrintCause = EnumPrintCause.ServingFood, OldDiningTableNo = string.Empty, ArrangeTableId = dt[0].ArrangeTableId, CurDiningTableId = dt[0].DiningTableId, IsTransferred = false };
                foreach (Guid id in FoodTypes)
                {
                    DataRow[] rows = dt.Select("FoodTypeId='" + id.ToString() + "'");
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            MealKitchenDataSet.V_KitchenFoodsRow orderfood = (MealKitchenDataSet.V_KitchenFoodsRow)row;
                            // Already-serving rows are skipped for the state change and notice,
                            // but their FoodIds still go onto the slip list below.
                            if (!orderfood.IsServing)
                            {
                                SetServingAFood(orderfood.OrderFoodId, orderfood.FoodId);
                                notice.Ids.Add(orderfood.OrderFoodId);
                            }
                            bool isadd = true;
                            foreach (Guid foodtypeid in foodtypeids)
                            {
                                if (foodtypeid == orderfood.FoodId)
                                {
                                    isadd = false;
                                    break;
                                }
                            }
                            if (isadd)
                            {
                                foodtypeids.Add(orderfood.FoodId);
                            }
                        }
                    }
                }
                // Sent even when nothing matched or everything was already serving, leaving Ids
                // empty.
                notice.sendMsg();

                PrintConsumBills printbill = new PrintConsumBills();
                MealBusinessDataSet.Meal_ArrangedTablesRow Arr = new MealBusiness().GetAMealArrangedTable(ArrangeTableId);
                Guid BillId = Arr == null ? ArrangeTableId : Arr.BillId;
                string NoticeContents = string.Empty;

                NoticeContents = dt[0].DiningTableNo + "(" + dt[0].DiningTableName + ")启菜";
                printbill.CreateAAdviceNoteBill(dt[0].DiningTableId, NoticeContents, "启菜", HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, BillId, foodtypeids);
            }
        }

        /// <summary>
        /// 取出厨房菜例清单
        /// </summary>
        /// <param name="KitchenSiteId"></param>
        /// <param name="mealbusinessdate"></param>
        /// <param name="FoodId">If =Guid.empty don't query FoodId</param>
        /// <returns></returns>
       public MealKitchenDataSet.KitchenFoodsListDataTable GetKitchenFoodsList(Guid KitchenSiteId, DateTime mealbusinessdate, Guid FoodId)
        {
            // Unlike most reads here, the business date is supplied by the caller.
            return iKitchenFoods.GetKitchenFoodsList(KitchenSiteId, mealbusinessdate, FoodId);
        }

       public MealKitchenDataSet.KitchenFoodsSumDataTable GetKitchenFoodsSum(Guid KitchenSiteId, DateTime mealbusinessdate)
       {
           // Caller-supplied site and date are passed straight through.
           return iKitchenFoods.GetKitchenFoodsSum(KitchenSiteId, mealbusinessdate);
       }

        /// <summary>
        /// 批量划菜
        /// </summary>
        /// <param name="FoodListDT"></param>
        /// <param name="ChefId"></param>
        /// <param name="KitchenWaiterId"></param>
       public void CompleteKitchenFoods(MealKitchenDataSet.KitchenFoodsListDataTable FoodListDT, Guid? ChefId, Guid? KitchenWaiterId)
       {
           // The kitchen site comes from MealEnvironment.atKitchenSite, not from a parameter, so
           // the rows in FoodListDT are completed against the current terminal's site.
           iKitchenFoods.CompleteKitchenFoods(FoodListDT, MealEnvironment.atKitchenSite, ChefId, KitchenWaiterId);
       }


        /// <summary>
        /// 取得点菜安排厨部完成菜
        /// </summary>
        /// <param name="ArrId"></param>
        /// <returns></returns>
       public MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable GetKitchenCompleteFoodsByArrId(Guid ArrId)
       {
           // Pass-through keyed by arrangement id.
           return iKitchenFoods.GetKitchenCompleteFoodsByArrId(ArrId);
       }

        /// <summary>
        /// 保存厨部完成菜清单
        /// </summary>
        /// <param name="DTKitchenCompleteFoods"></param>
       public void SaveKitchenCompleteFood(MealKitchenDataSet.Meal_KitchenCompleteFoodsDataTable DTKitchenCompleteFoods)
       {
           // Pass-through; the caller's table is handed to the data layer as given.
           iKitchenFoods.SaveKitchenCompleteFood( DTKitchenCompleteFoods);
       }

       
    }
}

/*
 * Checks dishes against their sold-out limits for the current business hour and date, and loads
 * bill, table, order and food data through table adapters. It opens a new table arrangement or
 * reloads an existing one, takes a table lock, queues operation log rows, and rebuilds a loaded
 * bill's summed order lines. Several members share instance state: limit rows are cached in
 * mEstimateFoodsDT, the limit checks set or clear isMustSaveBill, and the bill methods fill
 * billDT, BillRow, dispayOrderFoodsDT and mSumOrderFoodsDT. iniNewMealBusiness resets that bill
 * state, and IniTableInfo reloads it for one dining table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal
{
    /// <summary>
    /// 新开台
    /// </summary>
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 检查一个菜式是否必须估清
        /// </summary>
        /// <param name="foodid"></param>
        /// <returns>True 账单必须保存</returns>
        public bool CheckFoodMustEstimate(Guid foodid)
        {
            // The cached limit rows are searched first. A hit sets isMustSaveBill and returns true
            // without querying. This method only ever sets the flag to true; CheckEstimateSuit is
            // where it is cleared.
            foreach (MealKitchenDataSet.EstimateFoodsRow r in mEstimateFoodsDT)
            {
                if (r.FoodId == foodid)
                {
                    isMustSaveBill = true;
                    return true;
                }
            }
            // On a cache miss the limit row is looked up for the current business hour and date. A
            // found row is imported into the cache so later calls for the same food skip the
            // query. A food with no limit is not cached, so each call for it queries again.
            MealKitchenDataSet.EstimateFoodsRow aEF = esmatefoods.GetAEstimateFood(foodid, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate);
            if (aEF != null)
            {
                mEstimateFoodsDT.ImportRow(aEF);
                isMustSaveBill = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查沽清数量是否充足
        /// </summary>
        /// <param name="foodid"></param>
        /// <param name="oldqty">原数量</param>
        /// <param name="newqty">新数量</param>
        /// <param name="errMessage"></param>
        /// <returns></returns>
        public bool CheckEstimateFoods(Guid foodid, decimal oldqty, decimal newqty, out string errMessage)
        {
            // atqty is the change in quantity, not the new total. For example, oldqty 2 and newqty
            // 5 give atqty 3. With 4 remaining, 4 - 3 = 1 passes; with 2 remaining, 2 - 3 = -1
            // fails. A reduction gives a negative atqty, which raises the left side of the test.
            decimal atqty = newqty - oldqty;
            errMessage = string.Empty;
            bool isestimatefood = false;
            MealKitchenDataSet.V_EstimateFoodsRow AV = esmatefoods.GetAV_EstimateFood(foodid, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate.Date);
            // No view row means the food has no limit for this hour and date, so any quantity
            // passes.
            if (AV==null)
            {
                isestimatefood = true;
            }
            else if (AV.RemainQuantity - atqty >= 0)
            {
                isestimatefood = true;
            }
            else
            {
                // A negative remaining quantity is shown as zero only in the message. For example,
                // -1.5 is reported as "0.00"; the comparison above still used the raw value.
                decimal cnt = AV.RemainQuantity;
                if (cnt < 0)
                {
                    cnt = 0;
                }
                errMessage = AV.FoodName + "沽清数量不足，剩余数量" + cnt.ToString("0.00");
                isestimatefood = false;
            }
            return isestimatefood;
        }

        /// <summary>
        /// 检查套餐中的菜式是否已估清,并统计菜式数量
        /// </summary>
        /// <param name="sDetailsDT">套餐明细</param>
        /// <param name="quantity">数量</param>
        /// <param name="OldSuitRow">原套餐的CaptainOrder4Suit</param>
        /// <returns></returns>
        public bool CheckEstimateSuit(MealBusinessBaseInfoDataSet.SuitDetailsDataTable sDetailsDT, int quantity,NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow OldSuitRow)
        {
            // SumFoods is a scratch table holding one row per limited food, keyed by the food id,
            // with the total quantity the new suit needs.
            DataTable SumFoods = new DataTable();
            SumFoods.Columns.Add("foodid", System.Type.GetType("System.Guid"));
            SumFoods.Columns.Add("newqty", System.Type.GetType("System.Decimal"));

            if (sDetailsDT != null)//统计新套餐内的菜式估清
            {
                foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow r in sDetailsDT)
                {
                    // Only foods that have a limit row are tallied. This call also sets
                    // isMustSaveBill as a side effect, even if the check later fails.
                    if (CheckFoodMustEstimate(r.FoodId))
                    {
                        bool isExist = false;
                        // A repeated food adds to its existing row. For example, a detail quantity
                        // of 2 with a suit count of 3 adds 6. A second detail of the same food
                        // with quantity 1 raises the total to 9.
                        foreach (DataRow r1 in SumFoods.Rows)
                        {
                            if (r1["foodid"].ToString() == r.FoodId.ToString())
                            {
                                r1["newqty"] = Convert.ToDecimal(r1["newqty"]) + r.Quantity * quantity;
                                isExist = true;
                            }
                        }
                        if (!isExist)
                        {
                            DataRow newrow = SumFoods.NewRow();
                            newrow["foodid"] = r.FoodId;
                            newrow["newqty"] = r.Quantity * quantity;
                            SumFoods.Rows.Add(newrow);
                        }
                    }
                }
            }
            // When an existing suit is being replaced, its detail rows already on the order are
            // subtracted, so only the net increase is checked against the limit. For example, if
            // the new suit needs 6 of a food and the old one had 4, then 2 is checked. If the old
            // one had 6 or more, the row is dropped and that food is not checked.
            if (OldSuitRow != null)//删除原套餐的cap4suit对应明细
            {
                // Only rows flagged IsSuitDetail that belong to the old suit's captain order are
                // matched. IniTableInfo removes IsSuitDetail rows from this display table once its
                // totals are computed.
                foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
                {
                    if (r.IsSuitDetail && r.CaptainsOrderId == OldSuitRow.Meal_CaptainsOrderId)
                    {
                        if (CheckFoodMustEstimate(r.FoodId) && SumFoods.Rows.Count > 0)
                        {
                            // The loop runs backwards because a row can be removed from SumFoods
                            // inside it.
                            for (int i = SumFoods.Rows.Count - 1; i >= 0; i--)
                            {
                                DataRow r1 = SumFoods.Rows[i];
                                if (r1["foodid"].ToString() == r.FoodId.ToString())
                                {
                                    if (Convert.ToDecimal(r1["newqty"]) <= r.Quantity)
                                    {
                                        SumFoods.Rows.Remove(r1);
                                    }
                                    else
                                    {
                                        r1["newqty"] = Convert.ToDecimal(r1["newqty"]) - r.Quantity;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            string ErrMsg = string.Empty;
            bool isError = false;
            string errMessage = string.Empty;
            foreach (DataRow r in SumFoods.Rows)
            {
                bool checkResult;
                // Each remaining total is checked as an increase from zero, so it is compared
                // directly with the food's remaining quantity.
                checkResult = CheckEstimateFoods(new Guid(r["foodid"].ToString()), 0, Convert.ToDecimal(r["newqty"]), out errMessage);
                if (!checkResult)
                {
                    ErrMsg = ErrMsg + errMessage + "\r\n";
                    isError = true;
                }
            }
            // Every failing food's message is collected, one per line, into a single message box.
            // Failure also clears isMustSaveBill, undoing the flag the tally set.
            if (isError)
            {
                ErrMsg += "不能点菜";
                isMustSaveBill = false;
                HshotelMessage.CheckInformationMessage(ErrMsg);
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// 取得账单信息
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.Meal_BillsDataTable GetBill(Guid billid)
        {
            return billTa.GetDataByBillId(billid);
        }

        /// <summary>
        /// 取得台位分割信息
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable GetArrangedTable(Guid billid)
        {
            return arrTa.GetDataByBillId(billid);
        }

        /// <summary>
        /// 取得点菜细节
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable GetCaptainsOrders(Guid billid)
        {
            return captainTa.GetDataByBillId(billid);
        }

        /// <summary>
        /// 取得点菜细节中的套餐项
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable GetCaptainsOrders4Suits(Guid billid)
        {
            return cap4suit.GetDataByBillId(billid);
        }

        /// <summary>
        /// 取得点菜细节(套餐展开)
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.OrderFoodsDataTable GetOrderFoods(Guid billid)
        {
            return orderfoodsTa.GetData(billid);
        }

        /// <summary>
        /// 取得菜式列表。指明生产方式
        /// </summary>
        /// <returns></returns>
        public NewMealBusinessDataSet.FoodsDataTable GetFoods()
        {
            // PDA and take-away platform clients load foods through GetAllData; other clients use
            // GetData. Which rows each query returns is defined by the adapter.
            NewMealBusinessDataSet.FoodsDataTable sdt = new NewMealBusinessDataSet.FoodsDataTable();
            if (MealEnvironment.IsPDA || EnvironmentClass.IsTakeAwayPlat)
            {
                sdt = foodTa.GetAllData();
            }
            else
            {
                sdt = foodTa.GetData();
            }

            // All multi-specification rows are loaded once. Each food then gets its own new table
            // holding only its matching rows. When at least one specification row exists, foods
            // without any receive an empty table. When none exist, MultiSpeci is not assigned on
            // any food.
            FoodMultiSpecificationTableAdapter mSpeciTa = new FoodMultiSpecificationTableAdapter();
            NewMealBusinessDataSet.FoodMultiSpecificationDataTable foodMuSpecificationDT = mSpeciTa.GetData();
            if (foodMuSpecificationDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.FoodsRow r in sdt)
                {
                    NewMealBusinessDataSet.FoodMultiSpecificationDataTable foodmspeciDT = new NewMealBusinessDataSet.FoodMultiSpecificationDataTable();
                    foreach (NewMealBusinessDataSet.FoodMultiSpecificationRow r1 in foodMuSpecificationDT)
                    {
                        if (r1.FoodId == r.Id)
                        {
                            foodmspeciDT.ImportRow(r1);
                        }
                    }
                    r.MultiSpeci = foodmspeciDT;
                }
            }

            // The production method and link tables are stored in instance fields, so they stay
            // available after this call.
            HsHotelDAL.MealDAL.FoodDataSetTableAdapters.ProductionMethodsTableAdapter pmta = new HsHotelDAL.MealDAL.FoodDataSetTableAdapters.ProductionMethodsTableAdapter();
            HsHotelDAL.MealDAL.FoodDataSetTableAdapters.ProductionMethods4FoodTableAdapter pm4fta = new HsHotelDAL.MealDAL.FoodDataSetTableAdapters.ProductionMethods4FoodTableAdapter();
            mProductionMethodsDT = pmta.GetData();
            mProduction4FoodDT = pm4fta.GetData();
            if (mProductionMethodsDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.FoodsRow r in sdt)
                {
                    if (mProduction4FoodDT.Rows.Count >= 1)
                    {
                        // Links for each food are selected with a filter expression on FoodId. A
                        // food gets a ProductionMethods table only when it has at least one link.
                        DataRow[] rows = mProduction4FoodDT.Select("FoodId = '" + r.Id.ToString() + "'");
                        if (rows.Length >= 1)
                        {
                            r.ProductionMethods = new FoodDataSet.ProductionMethodsDataTable();
                            for (int i = 0; i < rows.Length; i++)
                            {
                                FoodDataSet.ProductionMethods4FoodRow online = rows[i] as FoodDataSet.ProductionMethods4FoodRow;

                                // The FindById check keeps a method that is linked twice to the
                                // same food from being imported twice.
                                FoodDataSet.ProductionMethodsRow rExist = r.ProductionMethods.FindById(online.ProductionMethodId);
                                if (rExist == null)
                                {
                                    FoodDataSet.ProductionMethodsRow r1 = mProductionMethodsDT.FindById(online.ProductionMethodId);
                                    r.ProductionMethods.ImportRow(r1);
                                }
                            }
                        }
                    }
                }
            }
            return sdt;
        }

        /// <summary>
        /// 取得菜式类别
        /// </summary>
        /// <returns></returns>
        public NewMealBusinessDataSet.FoodTypesDataTable GetFoodTypes()
        {
            return foodtypeTa.GetData();
        }

        /// <summary>
        /// 取得区域列表
        /// </summary>
        /// <returns></returns>
        public AreasManageDataSet.DiningAreasDataTable GetDiningAreas()
        {
            return diningareaTa.GetData();
        }

        /// <summary>
        /// 取得台位列表
        /// </summary>
        /// <returns></returns>
        public AreasManageDataSet.DiningTablesDataTable GetDiningTables()
        {
            return diningtableTa.GetData();
        }

        /// <summary>
        /// 取一个菜式
        /// </summary>
        /// <param name="foodid"></param>
        /// <returns></returns>
        public NewMealBusinessDataSet.FoodsRow GetAFood(Guid foodid)
        {
            NewMealBusinessDataSet.FoodsDataTable dt = foodTa.GetAfood(foodid);
            if(dt.Rows.Count>0 )
                return dt[0];
            else
                return null;
        }

        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="TableNo"></param>
        /// <param name="numberOfAdults"></param>
        /// <param name="numberOfChildren"></param>
        /// <param name="TakeAwayPlatTypeId"></param>
        /// <param name="OperatorId"></param>
        /// <param name="tableStatus">台位状态(开台0，显示已开台位4)</param>
        /// <returns></returns>
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable OpenTable(string TableNo, int numberOfAdults, int numberOfChildren, int TakeAwayPlatTypeId, Guid OperatorId, int tableStatus)
        {
            // The table number must resolve to a dining table, or an exception is thrown. A
            // tableStatus of 4 reloads the already-opened arrangement for that table; any other
            // value creates a new one. Either result is also stored in arrangedTable.
            DiningTable dt = new DiningTable();
            AreasManageDataSet.DiningTablesRow tablerow = dt.GetADiningTable(TableNo);
            if (tablerow == null)
            {
                throw new Exception("不存在此台位或已停用。");
            }
            if (tableStatus != 4)
            {
                arrangedTable = arrangeTableTA.NewOpenTable(tablerow.Id, numberOfAdults, numberOfChildren, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, OpenWaiterId, OperatorId, null, TakeAwayPlatTypeId, "", false);
                // The preset waiter is cleared after a new opening, so the next opening does not
                // reuse it. The reload path leaves it as it is.
                OpenWaiterId = null;
            }
            else
            {
                arrangedTable = arrangeTableTA.GetAArrangedTablesByTable(tablerow.Id,(byte)tableStatus);
            }
            return arrangedTable;
        }

        /// <summary>
        /// 开台。
        /// </summary>
        /// <param name="TableNo"></param>
        /// <param name="numberOfAdults"></param>
        /// <param name="TakeAwayPlatTypeId"></param>
        /// <param name="waiterNo"></param>
        /// <param name="OperatorId"></param>
        /// <param name="tableStatus">台位状态(开台0，显示已开台位4)</param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable OpenTable(string TableNo, int numberOfAdults, int TakeAwayPlatTypeId, string waiterNo, Guid OperatorId, int tableStatus)
        {
            // This overload resolves the waiter from an employee number instead of using the
            // preset field, and always passes zero children.
            Guid? waiterid = null;
            DiningTable dt = new DiningTable();
            AreasManageDataSet.DiningTablesRow tablerow = dt.GetADiningTable(TableNo);
            if (tablerow == null)
            {
                throw new Exception("不存在此台位或已停用。");
            }
            if (tableStatus != 4)
            {
                if (!string.IsNullOrEmpty(waiterNo))
                {
                    // The first employee whose number matches is used. An empty or unmatched
                    // number opens the table with no waiter.
                    foreach (EmployeeDataSet.EmployeesRow r in emDT)
                    {
                        if (r.EmployeeNo == waiterNo)
                        {
                            waiterid = r.Id;
                            break;
                        }
                    }
                }
                arrangedTable = arrangeTableTA.NewOpenTable(tablerow.Id, numberOfAdults, 0, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate, waiterid, OperatorId, null, TakeAwayPlatTypeId, "", false);
            }
            else
            {
                arrangedTable = arrangeTableTA.GetAArrangedTablesByTable(tablerow.Id,(byte)tableStatus);
            }
            return arrangedTable;
        }

        /// <summary>
        /// 锁台
        /// </summary>
        private void LockDining(string tableNo)
        {
            // PDA clients, and instances with isDongLockDiningTable set, return at once without
            // taking any lock.
            if (MealEnvironment.IsPDA)
            {
                return;
            }

            if (isDongLockDiningTable)
            {
                return;
            }

            // A new lock object is created for the table, and UnLock is called on it before
            // IsEnable reports whether the table can be locked. When it cannot, DLock receives the
            // lock that currently holds the table.
            diningLock = new DiningLock(tableNo);
            diningLock.UnLock(tableNo);
            DiningLock DLock;
            if (diningLock.IsEnable(true, out DLock))
            {
                diningLock.Lock();
            }
            else
            {
                // A forced unlock needs the "UnLock" permission and a Yes answer. Otherwise a
                // LockException carries the holder's description.
                if (HsHotelEnvironment.Permit.Keys.Contains("UnLock"))
                {
                    if (HshotelMessage.ShowYesNo(DLock.ToString() + "\r\n是否解锁？") == System.Windows.Forms.DialogResult.Yes)
                    {
                        // For this special customer the forced unlock skips the network check. In
                        // other cases the holder's computer is probed first, and if it is on the
                        // LAN the user is told to unlock from that machine.
                        if (MealEnvironment.SpecialCustomer == "MJFD")
                        {
                            string log = "强制解锁 操作员：" + DLock.OperatorNo + "计算机" + DLock.Computer + "台位 " + DLock.TableNo;
                            DLock.UnLock(DLock.TableNo, true);
                            OperateLog ol = new OperateLog();
                            ol.Log("餐饮前台", "强制解锁", log);
                        }
                        else
                        {
                        if (ImportApis.isOnLan(DLock.Computer))
                        {
                            throw new Exception("计算机：“" + DLock.Computer + "”没有关闭\r\n请使用操作员：" + DLock.OperatorNo + "在计算机" + DLock.Computer + "上解锁。");
                        }
                        else
                        {
                            string log = "强制解锁 操作员：" + DLock.OperatorNo + "计算机" + DLock.Computer + "台位 " + DLock.TableNo;
                            DLock.UnLock(DLock.TableNo, true);
                            OperateLog ol = new OperateLog();
                            ol.Log("餐饮前台", "强制解锁", log);
                        }
                        }
                        // After any forced unlock, this instance's lock is taken on the table.
                        diningLock.Lock();
                    }
                    else
                    {
                        throw new LockException(DLock.ToString());
                    }
                }
                else
                {
                    throw new LockException(DLock.ToString());
                }
            }
        }

        /// <summary>
        /// 记录菜式，判断日志用
        /// </summary>
        /// <param name="Tag"></param>
        /// <param name="Description"></param>
        public void OperateLog(string Tag, string Description)
        {
            // The row is only added to operatelogDT in memory; nothing is saved here. The
            // timestamp comes from the server clock, not the client.
            NewMealBusinessDataSet.OperateLogsRow nr = operatelogDT.NewOperateLogsRow();

            nr.OperateDatetime = HsHotelEnvironment.GetServerDatetime();
            // PDA orders log under the wireless module with mOperRow's employee number. Other
            // orders use the current front-desk operator.
            if (isPDAOrder)
            {
                nr.OperateModule = "无线侦听";
                nr.Operator = mOperRow.EmployeeNo;
            }
            else
            {
                nr.OperateModule = "前台收银";
                nr.Operator = HsHotelEnvironment.CurrentOperator.EmployeeNo;
            }
            nr.ClientComputer = HsHotelEnvironment.ClientMachine.HostName;
            nr.ClientIP = HsHotelEnvironment.ClientIp;
            nr.Tag = Tag;
            nr.Thread = string.Empty;
            nr.OperateLevel = "0";
            nr.Description = Description;
            operatelogDT.AddOperateLogsRow(nr);
        }

        /// <summary>
        /// 刷新账单
        /// </summary>
        public void ReFrushBill()
        {
            // BillRow must already be set, and the bill must still be returned by GetBill, because
            // row 0 of the reloaded table is read directly.
            billDT = GetBill(BillRow.Id);
            BillRow = billDT[0];
            orderFoodsDT = orderfoodsTa.GetData(BillRow.Id);
            IsCheckCardAmountLimit = false;
            // The card amount check is switched on only when the environment option is enabled and
            // the bill has a club card number.
            if (MealEnvironment.IsFoodDuesLimitCardMoney == true && !BillRow.IsClubCardNoNull())
            {
                IsCheckCardAmountLimit = true;
            }
            // Promotion state is rebuilt only when no bill or a different bill is loaded there.
            // Refreshing the same bill keeps the promotion information already computed.
            if (MealPromotionClass.BillRow == null || MealPromotionClass.BillRow.Id != BillRow.Id)
            {
                MealPromotionClass.ClearThisClassInfo();
                MealPromotionClass.BillRow = BillRow;
                MealPromotionClass.ArrTableRow = mPrimaryArr;
                MealPromotionClass.OrderFoodsDT = dispayOrderFoodsDT;
                MealPromotionClass.IniCustomerInfo();
                MealPromotionClass.IniPromotionInfo();
            }
        }

        /// <summary>
        /// 初始化台位信息
        /// </summary>
        /// <param name="onetableid"></param>
        public void IniTableInfo(Guid onetableid)
        {
            // When the table has no bill, the method returns and all earlier instance state is
            // left unchanged. Otherwise the first bill found is loaded and its details are filled
            // by GetBillInfo.
            billDT = billTa.GetDataByDiningTableId(onetableid);
            if (billDT.Rows.Count < 1)
            {
                return;
            }
            BillRow = billDT[0];
            GetBillInfo(BillRow.Id);
            #region  统计台位的菜式
            // Production rows are not copied. Their Dues4Food is added to the ProductionAmount of
            // the row in tempdt whose Id equals the production row's FoodTypeId. That row must
            // appear earlier in dispayOrderFoodsDT, or the amount is not added.
            NewMealBusinessDataSet.OrderFoodsDataTable tempdt = new NewMealBusinessDataSet.OrderFoodsDataTable();
            foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
            {
                if (r.IsProduction)
                {
                    NewMealBusinessDataSet.OrderFoodsRow prorow = tempdt.FindById(r.FoodTypeId);
                    if (prorow != null)
                    {
                        prorow.ProductionAmount = prorow.ProductionAmount + r.Dues4Food;
                    }
                    continue;
                }
                tempdt.ImportRow(r);
            }
            // Suits are always imported as separate lines. Other rows are merged when food,
            // specification, price, category and promotion flag all match.
            foreach (NewMealBusinessDataSet.OrderFoodsRow r in tempdt)
            {
                if (r.IsSuit)
                {
                    mSumOrderFoodsDT.ImportRow(r);
                }
                else
                {
                    bool IsExist = false;
                    foreach (NewMealBusinessDataSet.OrderFoodsRow rsum in mSumOrderFoodsDT)
                    {
                        if (rsum.FoodId == r.FoodId && rsum.Specification == r.Specification && rsum.Price == r.Price && rsum.OrderFoodCategory == r.OrderFoodCategory && rsum.IsPromotion == r.IsPromotion)
                        {
                            // Example of a merge: two rows at price 10 with quantities 1 and 2 and
                            // production amounts 3 and 0 merge into quantity 3, production 3 and
                            // dues 10 × 3 + 3 = 33. A buy-one-get-one row leaves production out of
                            // its dues and has a charge of 0.
                            rsum.Quantity = rsum.Quantity + r.Quantity;
                            rsum.ProductionAmount = rsum.ProductionAmount + r.ProductionAmount;
                            if (r.OrderFoodCategory != (int)FoodSaleClass.sBuyOne)//买一送一计算项不包含做法金额
                            {
                                rsum.Dues4Food = rsum.Price * rsum.Quantity + rsum.ProductionAmount;
                                rsum.Charge4Food = rsum.Dues4Food;
                            }
                            else
                            {
                                rsum.Dues4Food = rsum.Price * rsum.Quantity;
                                rsum.Charge4Food = 0;
                            }
                            IsExist = true;
                        }
                    }
                    if (!IsExist)
                    {
                        // A row that starts a new line has its production amount added to its dues
                        // before import; this updates the tempdt row itself.
                        r.Dues4Food = r.Dues4Food + r.ProductionAmount;
                        r.Charge4Food = r.Dues4Food;
                        mSumOrderFoodsDT.ImportRow(r);
                    }
                }
                //删除0数量的项目
                for (int i = mSumOrderFoodsDT.Rows.Count - 1; i >= 0; i--)
                {
                    // This cleanup runs after each source row rather than once at the end. It
                    // removes returned-sale and zero-quantity lines, walking backwards so removals
                    // do not skip rows.
                    NewMealBusinessDataSet.OrderFoodsRow r1 = mSumOrderFoodsDT[i];
                    if (r1.IsReturnSale || r1.Quantity == 0)
                    {
                        mSumOrderFoodsDT.RemoveOrderFoodsRow(r1);
                    }
                }
            }
            // Bill totals are computed first. Suit detail rows are then removed from the display
            // table, so suits show as single lines.
            ComputeBillSum();
            for (int i = dispayOrderFoodsDT.Rows.Count; i > 0; i--)
            {
                NewMealBusinessDataSet.OrderFoodsRow r = dispayOrderFoodsDT[i - 1];
                if (r.IsSuitDetail)
                {
                    dispayOrderFoodsDT.RemoveOrderFoodsRow(r);
                }
            }
            #endregion
        }

        /// <summary>
        /// Resets the per-bill state to empty tables and default values before another table is
        /// loaded. The limit cache and isMustSaveBill are not touched here. mDtblPPCB is replaced
        /// only when it holds rows, and it must already be non-null.
        /// </summary>
        public void iniNewMealBusiness()
        {
            billDT = new NewMealBusinessDataSet.Meal_BillsDataTable();
            BillRow = null;
            arrDT = new NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
            mPrimaryArr = null;
            tableRow = null;
            capDT = new NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable();
            cap4suitDT = new NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable();
            orderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
            dispayOrderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
            mSumOrderFoodsDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
            mFoodsPrintDT = new NewMealBusinessDataSet.Meal_FoodsPrintInfoDataTable();
            mAliPayLogsDT = new NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
            mFoodGiftSum = 0.00M;
            mFoodDues = 0.00M;
            mTableAvoidString = string.Empty;
            mTableTastString = string.Empty;
            mTableComment = string.Empty;
            mLastAddFoodSuitId = Guid.Empty;
            isShowSuitAddFoodMsg = true;
            mTakeAwayRemark = string.Empty;
            if (mDtblPPCB.Rows.Count > 0)
            {
                mDtblPPCB = new ProductionDataSet.PdaPrintConsumBillDataTable();
            }
        }
    }
}

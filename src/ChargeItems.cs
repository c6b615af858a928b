/*
 * Works out and saves the charges on a bill's arranged tables that are not the food itself: fixed
 * prices, percentages of a food total, time-based amounts, and top-ups to a minimum spend. Most
 * public methods pass straight to a data-access object. ComputeConsume and NewComputeConsume load
 * a bill's arranged-table state rows and delete that bill's stored charge rows. They price each
 * dining table's charge items into per-table rows, group those rows by charge item into per-bill
 * rows, and save everything through SaveArrangedTableState. The multi-bill overloads run this for
 * a root bill and each combined bill and add up the totals. Instance state links the calls:
 * PayAmount and PriArrId must be set before a pass, and CheckTableServiceCharge followed by
 * AddMealServiceCharges sets the service charge row that NewComputeConsume reads.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Obneza.Generic;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
    public class ChargeItems
    {

        #region 成员变量

        /// <summary>
        /// All queries and writes go through this data-access object, except the service charge
        /// rows, which AddMealServiceCharges and ModifyMealServiceCharges write through their own
        /// table adapter.
        /// </summary>
        private IChargeItems mChargeItems = new DBChargeItems();
        /// <summary>
        /// Base amount for the fw item of one table when IsConsumByPayAmountPercent is on. A
        /// compute pass sets it back to 0 once the table matching mPriArrId has used it. It is
        /// therefore applied once per setting, not once per bill or per table.
        /// </summary>
        private decimal mPayAmount = 0;
        /// <summary>
        /// Prices ChargeFashion 3 items. GetTimeConsumeByTime gives a dining table's buyout terms
        /// at its arrange time. ComputeTimeConsume prices a time span under a program: price type 0
        /// gives the plain amount, and a club price type gives the member amount.
        /// </summary>
        private TimeConsume timeconsume = new TimeConsume(); 
        //预订支付台位I
        private Guid mPriArrId = Guid.Empty;
        /// <summary>
        /// Bill-level service charge settings. CheckTableServiceCharge clears this field,
        /// AddMealServiceCharges fills it, and NewComputeConsume reads it for the fw item of the
        /// paying table. While it is null, that table falls back to the charge item's own
        /// InclusivePercent.
        /// </summary>
        private ChargeItemsDataSet.Meal_ServiceChargesRow mServiceChargesRow = null;

        #endregion

        /// <summary>
        /// Set before a compute pass, together with PriArrId. After a pass reaches the table
        /// matching PriArrId, this reads 0.
        /// </summary>
        public decimal PayAmount
        {
            get{return mPayAmount;}
            set{mPayAmount = value;}
        }
        /// <summary>
        /// 预订支付台位I
        /// </summary>
        public Guid PriArrId
        {
            // Marks the one arranged table whose fw item takes PayAmount as its base. The compute
            // pass sets it back to Guid.Empty once used, so it must be set again before every pass
            // that should apply the paid amount.
            get { return mPriArrId; }
            set { mPriArrId = value; }
        }

        /// <summary>
        /// 获取收费项目
        /// </summary>
        /// <returns></returns>
        public ChargeItemsDataSet.ChargeItemsDataTable GetChargeItems()
        {
            return mChargeItems.GetChargeItems();
        }

        /// <summary>
        /// 根据账单查找台位状态记录
        /// </summary>
        /// <param name="BillId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByBillId(Guid BillId)
        {
            // Returns only this bill's own state rows. The single-bill SetStopTime and
            // SetStopTimeNoMessage count these rows to choose the prompt and to decide whether to
            // update.
            return mChargeItems.QueryArrangedTableStateByBillId(BillId);
        }

        /// <summary>
        /// 根据台位预订状态记录查找对应台位
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableState(Guid billid)
        {
            // Both compute passes start from this table. Its rows drive the per-table pricing
            // loop, and the same table object is saved at the end with the new charge tables
            // attached.
            return mChargeItems.QueryArrangedTableState(billid);
        }

        /// <summary>
        /// 根据根账单和其他联合账单查找台位状态记录
        /// </summary>
        /// <param name="BillId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByBillId(Guid BillId, IList<NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
        {
            // The root bill's table is the object returned. Each combined bill's rows are merged
            // into it, so its row count covers the whole group. With an empty list, only the root
            // bill's rows come back.
            ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState = mChargeItems.QueryArrangedTableStateByBillId(BillId);

            foreach (NewMealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
            {
                dtArrangedTableState.Merge(mChargeItems.QueryArrangedTableStateByBillId(row.Id));
            }

            return dtArrangedTableState;
        }

        /// <summary>
        /// 更新台位状态记录
        /// </summary>
        /// <param name="dtArrangedTableState"></param>
        public void UpdateArrangedTableState( ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState)
        {
            mChargeItems.UpdateArrangedTableState(dtArrangedTableState);
        }

        /// <summary>
        /// 根据账单删除账单时间消费
        /// </summary>
        /// <param name="BillId"></param>
        public void DeleteArrangedTableChargesByBillId(Guid BillId)
        {
            // The compute passes call this before pricing, so rerunning a pass replaces the
            // per-table charge rows instead of adding a second set.
            mChargeItems.DeleteArrangedTableChargesByBillId(BillId);
        }

        /// <summary>
        /// 根据台位预定状态记录获得收费项目信息
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByArrangedId(Guid ArrangedTableId)
        {
            return mChargeItems.QueryTablesChargeItemsByArrangedId(ArrangedTableId);
        }

        /// <summary>
        /// 根据餐台编号查找收费项目
        /// </summary>
        /// <param name="DiningTableId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.DiningTablesChargeItemsDataTable QueryTablesChargeItemsByDiningTableId(Guid DiningTableId)
        {
            // Supplies the charge items priced for each table in the compute passes, and the list
            // searched for fw in CheckTableServiceCharge.
            return mChargeItems.QueryTablesChargeItemsByDiningTableId(DiningTableId);
        }

        /// <summary>
        /// 计算餐费金额总和
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public decimal SelectSumDues4Food(Guid ArrangedTableId)
        {
            // Base for ChargeFashion 2 items whose IsContainGratis is set. The NoGratis variant
            // below serves items with that flag off. Neither is used for the fw item when the
            // paid-amount base applies.
            return mChargeItems.SelectSumDues4Food(ArrangedTableId);
        }

        /// <summary>
        /// 计算台位 除了赠送菜费用金额总和
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public decimal SelectSumDues4FoodNoGratis(Guid ArrangedTableId)
        {
            return mChargeItems.SelectSumDues4FoodNoGratis(ArrangedTableId);
        }

        /// <summary>
        /// 计算餐费金额总和
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public decimal SelectSumBaseDues4Food(Guid ArrangedTableId)
        {
            // Base for ChargeFashion 4 minimum-spend items when IsLowerPayByDiscount is off. With
            // it on, the compute passes use the discounted sum from the ComputeDiscountedDues pair
            // instead.
            return mChargeItems.SelectSumBaseDues4Food(ArrangedTableId);
        }

        /// <summary>
        /// 计算台位 除了赠送菜费用金额总和
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public decimal SelectSumBaseDues4FoodNoGratis(Guid ArrangedTableId)
        {
            return mChargeItems.SelectSumBaseDues4FoodNoGratis(ArrangedTableId);
        }



        /// <summary>
        /// 台位人数总和
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <returns></returns>
        public int SelectNumberOfAdults(Guid ArrangedTableId)
        {
            // ChargeFashion 5 multiplies the per-person minimum by this count. The compute passes
            // treat a result of 0 as 1.
            return mChargeItems.SelectNumberOfAdults(ArrangedTableId);
        }

        /// <summary>
        /// 保存台位预定状态记录集
        /// </summary>
        /// <param name="dtArrangedTableState"></param>
        public void SaveArrangedTableState(ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState)
        {
            // At the end of each compute pass this receives the state table, with
            // DtArrangedTableCharges and DtBillTimeCharges filled and any new stop-time stamps on
            // its rows.
            mChargeItems.SaveArrangedTableState(dtArrangedTableState);
        }

        /// <summary>
        /// 一个台位消费金额明细
        /// </summary>
        /// <param name="arrangedTableId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.ArrangedTableStateDataTable QueryArrangedTableStateByArranged(Guid arrangedTableId)
        {
            return mChargeItems.QueryArrangedTableStateByArranged(arrangedTableId);
        }

        /// <summary>
        /// In this class, only the older ComputeConsume reads these rows. It uses them as the
        /// discount source when the passed FoodDiscountSetting table has no rows.
        /// </summary>
        public ChargeItemsDataSet.ChargeDiscountSettingDataTable QueryChargeDiscount(Guid BillId)
        {
            return mChargeItems.QueryChargeDiscount(BillId);
        }

        /// <summary>
        /// 根据账单删除账单时间消费
        /// </summary>
        /// <param name="BillId"></param>
        public void DeleteBillTimeChargesByBillId(Guid BillId)
        {
            // Clears the per-bill rows, which the compute passes rebuild from the per-table rows.
            mChargeItems.DeleteBillTimeChargesByBillId(BillId);
        }

        /// <summary>
        /// 根据账单ID查找账单消费
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillTimeChargesByBillId(Guid billid)
        {
            return mChargeItems.QueryBillTimeChargesByBillId(billid);
        }

        /// <summary>
        /// Same merge as the arranged-state overload, applied to bill-level charge rows of the root
        /// bill and its combined bills, with the combined bills given as MealBusinessDataSet rows.
        /// </summary>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillTimeChargesByBillId(Guid billid, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
        {
            ChargeItemsDataSet.V_BillTimeChargesDataTable BillTimeCharges = mChargeItems.QueryBillTimeChargesByBillId(billid);

            foreach (MealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
            {
                BillTimeCharges.Merge(mChargeItems.QueryBillTimeChargesByBillId(row.Id));
            }

            return BillTimeCharges;
        }

        /// <summary>
        /// Same as the overload above, except that the combined bills come as
        /// NewMealBusinessDataSet rows.
        /// </summary>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable NewQueryBillTimeChargesByBillId(Guid billid, IList<NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills)
        {
            ChargeItemsDataSet.V_BillTimeChargesDataTable BillTimeCharges = mChargeItems.QueryBillTimeChargesByBillId(billid);

            foreach (NewMealBusinessDataSet.Meal_BillsRow row in OtherCombinedBills)
            {
                BillTimeCharges.Merge(mChargeItems.QueryBillTimeChargesByBillId(row.Id));
            }

            return BillTimeCharges;
        }

        /// <summary>
        /// 根据账单找消费，无消费的也取出来
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable QueryBillChargesContainReversedByBillId(Guid billid)
        {
            return mChargeItems.QueryBillChargesContainReversedByBillId(billid);
        }

        /// <summary>
        /// 查询台位计时明细
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.V_ArrangedTableChargesDataTable QueryArrangedTableCharges(Guid billid, Guid tableid)
        {
            // Per-table timing detail for one bill and one table, as opposed to the per-bill
            // totals from QueryBillTimeChargesByBillId.
            return mChargeItems.QueryArrangedTableCharges(billid, tableid);
        }

        /// <summary>
        /// 更新账号折扣比例
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="chargeitemid"></param>
        /// <param name="discount"></param>
        public bool UpdateBillTimeChargesDiscount(Guid billid, Guid chargeitemid, int discount)
        {
            // Passes on the data-access object's result. The boolean is whatever that call
            // reports.
            return  mChargeItems.UpdateBillTimeChargesDiscount(billid, chargeitemid, discount);
        }

        /// <summary>
        /// 更新台位折扣比例
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="chargeitemid"></param>
        /// <param name="discount"></param>
        public bool UpdateArrangedTableChargesDiscont(Guid billid, Guid chargeitemid, int discount)
        {
            return mChargeItems.UpdateArrangedTableChargesDiscont(billid, chargeitemid, discount);
        }

        /// <summary>
        /// 获取账单的折扣
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public decimal GetBillConsumeDiscount(Guid billid)
        {
            return mChargeItems.GetBillConsumeDiscount(billid);
        }

        /// <summary>
        ///  更新台位状态中的isstoptime 属性
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="isstoptime"></param>
        public void UpdateArrangedTableStateByBillId(Guid billid, bool isstoptime)
        {
            // SetStopTime, SetStopTimeNoMessage and the multi-bill overload below route their
            // updates through this call.
            mChargeItems.UpdateArrangedTableStateByBillId(billid, isstoptime);
        }

        /// <summary>
        /// 台位买断操作
        /// </summary>
        /// <param name="arrangedTableId"></param>
        /// <param name="isbuyout"></param>
		/// <param name="BuyOutRoomCharge"></param>
        /// <param name="IsBoughtDeal"></param>
        public void UpdateArrangedTableStateBuyOut(Guid arrangedTableId, bool isbuyout, int BuyOutRoomCharge, bool IsBoughtDeal)
        {
            // The compute passes read these flags. IsBuyOut makes the fj item cost the fixed
            // BuyOutRoomCharge. IsBoughtDeal makes fj follow the table's buyout terms: a buyout
            // price plus time beyond the included minutes.
            mChargeItems.UpdateArrangedTableStateBuyOut(arrangedTableId, isbuyout, BuyOutRoomCharge, IsBoughtDeal);
        }

        /// <summary>
        /// 查询台位下的点菜记录
        /// </summary>
        /// <param name="arrangedTableId"></param>
        /// <returns></returns>
        public ChargeItemsDataSet.MealOrderFoodsDataTable GetOrderFoodsByArrangedTableId(Guid arrangedTableId)
        {
            // The dish lines read by ComputeDiscountedDues and OldComputeDiscountedDues. An empty
            // result makes both return 0.
            return mChargeItems.GetOrderFoodsByArrangedTableId(arrangedTableId);
        }

        /// <summary>
        /// 更新本账单及联合账单所有台位正在使用的状态
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="OtherCombinedBills"></param>
        /// <param name="isstoptime"></param>
        public void UpdateArrangedTableStateByBillId(Guid billid, IList<NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills, bool isstoptime)
        {
            // The root bill is updated first, then each combined bill in list order. Nothing is
            // confirmed here; SetStopTime asks the user before calling this.
            mChargeItems.UpdateArrangedTableStateByBillId(billid, isstoptime);
            foreach (NewMealBusinessDataSet.Meal_BillsRow OtherBill in OtherCombinedBills)
            {
                mChargeItems.UpdateArrangedTableStateByBillId(OtherBill.Id, isstoptime);
            }
        }

        /// <summary>
        /// 获取营业时段
        /// </summary>
        /// <returns></returns>
        public ChargeItemsDataSet.MealBusinessHoursDataTable GetBusinessHours()
        {
            // ComputeBusinessHoursCount walks these periods in the order this table returns them,
            // wrapping around.
            return mChargeItems.GetBusinessHours();
        }

        /// <summary>
        /// Exposes the row that NewComputeConsume reads. Assigning it directly affects the next
        /// pass just as AddMealServiceCharges does, but writes nothing to the database.
        /// </summary>
        public ChargeItemsDataSet.Meal_ServiceChargesRow ServiceChargesRow
        {
            get { return mServiceChargesRow; }
            set { mServiceChargesRow = value; }
        }

        /// <summary>
        /// 检查当前餐台是否设置了服务费
        /// </summary>
        /// <param name="DiningTableId">当前餐台ID</param>
        /// <param name="mInclusivePercent">返回当前餐台服务费对应的比率，若没有设置则返回0</param>
        /// <returns>true:有设置服务费 false：没有</returns>
        public bool CheckTableServiceCharge(Guid DiningTableId,out int mInclusivePercent)
        {
            // Both outputs start cleared. The percent is 0, and the shared service charge row is
            // dropped, so later passes use table percentages until AddMealServiceCharges runs
            // again.
            mInclusivePercent = 0;
            mServiceChargesRow = null;
            
            ChargeItemsDataSet.DiningTablesChargeItemsDataTable dtchargeItems = QueryTablesChargeItemsByDiningTableId(DiningTableId);
            // A table with no charge items reports no service fee.
            if (dtchargeItems == null || dtchargeItems.Rows.Count < 1)
            {
                return false;
            }
            // Only the first item coded fw with ChargeFashion 2 counts. Its InclusivePercent is
            // returned, for example 10 for a ten percent fee, and any later fw items are not
            // looked at.
            foreach (ChargeItemsDataSet.DiningTablesChargeItemsRow row in dtchargeItems)
            {
                //服务费 返点 比率
                if (row.ChargeItemsNo == "fw" && row.ChargeFashion==2)
                {
                    mInclusivePercent = row.InclusivePercent;
                    return true;
                }
            }
            return false;
        }

        public ChargeItemsDataSet.Meal_ServiceChargesRow AddMealServiceCharges(Guid mBillId, int mInclusivePercent)
        {
            // Uses the table adapter directly, not mChargeItems, both to read and to write.
            Meal_ServiceChargesTableAdapter adapter = new Meal_ServiceChargesTableAdapter();
           
            // At most one row per bill is reused. If any rows exist, the first one is taken and
            // the percent argument is ignored, so a changed table percent does not reach an
            // existing row.
            ChargeItemsDataSet.Meal_ServiceChargesDataTable table = adapter.GetDataByBillId(mBillId);
            //若该账单已经添加过服务费信息 那么就取出来
            if (table != null && table.Rows.Count > 0)
            {
                mServiceChargesRow = table[0];
                return mServiceChargesRow;
            }

            // A new row defaults to the percentage type with the given percent, a zero fixed
            // amount and an empty approver id.
            table = new ChargeItemsDataSet.Meal_ServiceChargesDataTable();
            mServiceChargesRow = table.NewMeal_ServiceChargesRow();
            mServiceChargesRow.Id = Guid.NewGuid();
            mServiceChargesRow.BillId = mBillId;
            mServiceChargesRow.SericeChargeType = (int)CommonEnumerator.MealServiceChargeBillType.Percent;
            mServiceChargesRow.ServicePercent = mInclusivePercent;
            mServiceChargesRow.ServiceAmount = 0;
            mServiceChargesRow.AppoverId = Guid.Empty;
            // The timestamp comes from the server clock, matching the time used in the compute
            // passes.
            mServiceChargesRow.OperatorDatetime = HsHotelEnvironment.GetServerDatetime();

            table.AddMeal_ServiceChargesRow(mServiceChargesRow);
            // Saved at once, so the next call for the same bill finds this row in the branch above
            // and returns it.
            adapter.Update(table);

            return mServiceChargesRow; 
        }

        public void ModifyMealServiceCharges(ChargeItemsDataSet.Meal_ServiceChargesRow sRow,int mSericeChargeType, int mInclusivePercent, decimal mServiceAmount, Guid mAppoverId)
        {
            // Writes only the row passed in. If it is the same object held in mServiceChargesRow,
            // for example the row AddMealServiceCharges returned, the next NewComputeConsume sees
            // these values because both refer to one row.
            Meal_ServiceChargesTableAdapter adapter = new Meal_ServiceChargesTableAdapter();

            // SericeChargeType decides the fw amount in NewComputeConsume. Actual charges
            // ServiceAmount as it is. The value 1 takes ServicePercent of the paid amount. Any
            // other value adds no fw row for the paying table.
            sRow.SericeChargeType = mSericeChargeType;
            sRow.ServicePercent = mInclusivePercent;
            sRow.ServiceAmount = mServiceAmount;
            sRow.AppoverId = mAppoverId;
            sRow.OperatorDatetime = HsHotelEnvironment.GetServerDatetime();
            adapter.Update(sRow);
        }

        /// <summary>
        /// 设置停止计时
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public bool SetStopTime(Guid billid, IList<NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills, bool isStoptime, bool isShowMes)
        {
            // Counts the tables across the root bill and all combined bills, so the prompt can
            // state how many tables the change will touch.
            ChargeItemsDataSet.ArrangedTableStateDataTable arrangedTableState = QueryArrangedTableStateByBillId(billid, OtherCombinedBills);
            string strMessage = "";
            // More than one table gets the group wording. One table or none gets the single
            // wording, so the prompt also appears when the bill has no tables.
            if (arrangedTableState.Rows.Count > 1)
            {
                if (isStoptime)
                {
                    strMessage = "共" + arrangedTableState.Rows.Count.ToString() + "个台位联台，将执行所有台位停止计时操作，是否继续";
                }
                else
                {
                    strMessage = "共" + arrangedTableState.Rows.Count.ToString() + "个台位联台，将执行所有台位继续计时操作，费用从开台时间开始计算，是否继续";
                }

                // Declining returns false with nothing changed.
                if (HshotelMessage.DeleteQueryMessage(strMessage, MessageBoxDefaultButton.Button1) == false)
                {
                    return false;
                }
            }
            else
            {
                if (isStoptime)
                {
                    strMessage = "将执行停止计时操作，是否继续";
                }
                else
                {
                    strMessage = "将执行继续计时，费用从开台时间开始计算，是否继续";
                }

                if (HshotelMessage.DeleteQueryMessage(strMessage, MessageBoxDefaultButton.Button1) == false)
                {
                    return false;
                }
            }

            // With no rows there is nothing to update, but true is still returned because the user
            // agreed.
            if (arrangedTableState.Rows.Count > 0)
            {
                // Applies the flag to every bill of the group, not only to the tables counted
                // above.
                UpdateArrangedTableStateByBillId(billid, OtherCombinedBills, isStoptime);
            }
            return true;
        }

        public bool SetStopTime(Guid billid, bool isStoptime)
        {
            // Single-bill form: only this bill's own tables are counted and updated. Its restart
            // wording differs from the group form's.
            ChargeItemsDataSet.ArrangedTableStateDataTable arrangedTableState = QueryArrangedTableStateByBillId(billid);
            string strMessage = "";
            if (arrangedTableState.Rows.Count > 1)
            {
                if (isStoptime)
                {
                    strMessage = "共" + arrangedTableState.Rows.Count.ToString() + "个台位联台，将执行所有台位停止计时操作，是否继续";
                }
                else
                {
                    strMessage = "共" + arrangedTableState.Rows.Count.ToString() + "个台位联台，将执行所有台位重新计时操作，费用从开台时间开始计算，是否继续";
                }

                if (HshotelMessage.DeleteQueryMessage(strMessage, MessageBoxDefaultButton.Button1) == false)
                {
                    return false;
                }
            }
            else
            {
                if (isStoptime)
                {
                    strMessage = "将执行停止计时操作，是否继续";
                }
                else
                {
                    strMessage = "将执行重新计时，费用从开台时间开始计算，是否继续";
                }

                if (HshotelMessage.DeleteQueryMessage(strMessage, MessageBoxDefaultButton.Button1) == false)
                {
                    return false;
                }
            }

            if (arrangedTableState.Rows.Count > 0)
            {
                // Updates only this bill. Combined bills keep their flag.
                UpdateArrangedTableStateByBillId(billid, isStoptime);
            }
            return true;
 
        }

        /// <summary>
        /// Same update as the single-bill SetStopTime, without any prompt. It returns true in every
        /// case.
        /// </summary>
        public bool SetStopTimeNoMessage(Guid billid, bool isStoptime)
        {
            ChargeItemsDataSet.ArrangedTableStateDataTable arrangedTableState = QueryArrangedTableStateByBillId(billid);
            
            if (arrangedTableState.Rows.Count > 0)
            {
                UpdateArrangedTableStateByBillId(billid, isStoptime);
            }
            return true;

        }

        #region 计算消费金额
        /// <summary>
        /// 计算消费金额
        /// </summary>
        /// <param name="BillId"></param>
        public void ComputeConsume(Guid BillId, bool isstoptime, out decimal allConsumeamount, out decimal allConsumediscountamount, out decimal allConsumePriceDis, IList<MealBusinessDataSet.Meal_BillsRow> OtherCombinedBills, MealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting
            , CRMBLLDataSet.V_ClubCardsRow V_ClubCardsRow)
        {
            allConsumeamount = 0;
            allConsumediscountamount = 0;
            allConsumePriceDis = 0;
            decimal consumerow = 0;
            decimal consumerowdis = 0;
            decimal consumepricedis = 0;
            int iPriceType = 0;
            // The club price tier is looked up only when club pricing is on and a card row is
            // given; otherwise it stays 0. In the buyout price switch, 0 falls to the default and
            // adds no adjustment.
            if (MealEnvironment.IsUseClubPrice && V_ClubCardsRow != null)
            {
                iPriceType = new Obneza.CRM.ClubCardType().GetMealClubPriceType(V_ClubCardsRow.ClubCardTypeId);
            }
            // The root bill is priced first. Each call deletes and rebuilds that bill's own charge
            // rows, so every bill keeps separate stored rows while these outputs hold their sums.
            ComputeConsume(BillId, isstoptime, out consumerow, out consumerowdis, out consumepricedis, FoodDiscountSetting, iPriceType);

            allConsumeamount = allConsumeamount + consumerow;
            allConsumediscountamount = allConsumediscountamount + consumerowdis;
            allConsumePriceDis = allConsumePriceDis + consumepricedis;
            // Example: a root bill giving 120 and 108 and one combined bill giving 80 and 80 yield
            // allConsumeamount 200 and allConsumediscountamount 188.
            foreach (MealBusinessDataSet.Meal_BillsRow OtherBill in OtherCombinedBills)
            {
                ComputeConsume(OtherBill.Id, isstoptime, out consumerow, out consumerowdis, out consumepricedis, FoodDiscountSetting, iPriceType);

                allConsumeamount = allConsumeamount + consumerow;
                allConsumediscountamount = allConsumediscountamount + consumerowdis;
                allConsumePriceDis = allConsumePriceDis + consumepricedis;
            }
        }
        /// <summary>
        /// Mirrors the wrapper above for the newer row types. It calls NewComputeConsume, which
        /// also honours the shared service charge row.
        /// </summary>
        public void NewComputeConsume(Guid BillId, bool isstoptime, out decimal allConsumeamount, out decimal allConsumediscountamount, out decimal allConsumePriceDis, IList<NewMealBusinessDataSet.Meal_BillsRow> OtherCombinedBills, NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting
            , CRMBLLDataSet.V_ClubCardsRow V_ClubCardsRow)
        {
            allConsumeamount = 0;
            allConsumediscountamount = 0;
            allConsumePriceDis = 0;
            decimal consumerow = 0;
            decimal consumerowdis = 0;
            decimal consumepricedis = 0;
            int iPriceType = 0;
            if (MealEnvironment.IsUseClubPrice && V_ClubCardsRow != null)
            {
                iPriceType = new Obneza.CRM.ClubCardType().GetMealClubPriceType(V_ClubCardsRow.ClubCardTypeId);
            }
            NewComputeConsume(BillId, isstoptime, out consumerow, out consumerowdis, out consumepricedis, FoodDiscountSetting, iPriceType);

            allConsumeamount = allConsumeamount + consumerow;
            allConsumediscountamount = allConsumediscountamount + consumerowdis;
            allConsumePriceDis = allConsumePriceDis + consumepricedis;
            foreach (NewMealBusinessDataSet.Meal_BillsRow OtherBill in OtherCombinedBills)
            {
                // PayAmount and PriArrId are cleared once used, so the paid amount lands on
                // whichever bill's pass first reaches the matching table. Other bills see 0 for
                // that item.
                NewComputeConsume(OtherBill.Id, isstoptime, out consumerow, out consumerowdis, out consumepricedis, FoodDiscountSetting, iPriceType);

                allConsumeamount = allConsumeamount + consumerow;
                allConsumediscountamount = allConsumediscountamount + consumerowdis;
                allConsumePriceDis = allConsumePriceDis + consumepricedis;
            }
        }

        /// <summary>
        /// Rebuilds one bill's charges and returns its totals. The three outputs are the amount
        /// before discount, the amount after discount and the club price adjustment, each summed
        /// over every per-table row written in this pass. With no rows written, all three stay 0.
        /// </summary>
        public void ComputeConsume(Guid BillId, bool isstoptime, out decimal consumeamount, out decimal consumediscountamount, out decimal consumepricedis, MealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting, int iPriceType)
        {
            decimal itemmoney = 0;      //收费项目的当台位餐费以外的金额（含会员价调整部分)
            decimal itemPriceDis = 0; //收费项目的会员价调整部分的金额
            decimal itemdiscountmoney;  //折扣后的收费项目的当台位餐费以外的金额
            int discount;               //折扣记录
            decimal baseConsume4Food=0;
            string strFilter;
            int numberOfAdults;
            bool isallprice = false;
            Guid tempchargeid;
            tempchargeid = new Guid();
            decimal pricetotal=0;//总价
            decimal discounttotal=0;//折后价16-11-3
            decimal allpricedistotal = 0;//价格差
            // The discount stored on a per-bill row is taken from the first per-table row of its
            // group, not blended across tables.
            int totalcurrentdiscount=100;
            // One server time serves the whole pass. Running tables are priced up to it, and when
            // isstoptime is set they are stamped with it as their stop time.
            DateTime mServerDatetime = HsHotelEnvironment.GetServerDatetime();//没有走计时时，套餐按结算时间取营业时段
            consumeamount = 0;
            consumediscountamount = 0;
            consumepricedis = 0;
            try
            {
                ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState = QueryArrangedTableState(BillId);
                // Read before the deletes below. It is consulted only when FoodDiscountSetting has
                // no rows.
                ChargeItemsDataSet.ChargeDiscountSettingDataTable dtChargeDiscount = QueryChargeDiscount(BillId);
                //先把之前安排的消费信息给清除
                DeleteArrangedTableChargesByBillId(BillId);
                // Both stored charge sets for the bill are removed before pricing, so the rows
                // saved at the end replace them completely.
                DeleteBillTimeChargesByBillId(BillId);
                // Fresh tables collect the new rows. They travel on dtArrangedTableState and are
                // saved with it.
                dtArrangedTableState.DtArrangedTableCharges = new ChargeItemsDataSet.ArrangedTableChargesDataTable();
                dtArrangedTableState.DtBillTimeCharges = new ChargeItemsDataSet.BillTimeChargesDataTable();
                foreach (ChargeItemsDataSet.ArrangedTableStateRow row in dtArrangedTableState)
                {
                    //获得餐台的收费项目
                    ChargeItemsDataSet.DiningTablesChargeItemsDataTable dtDiningTableChargeItems = QueryTablesChargeItemsByDiningTableId(row.DiningTableId);
                    // A null item table skips this arranged table entirely, including the
                    // stop-time stamping at the end of the block.
                    if (dtDiningTableChargeItems != null)
                    {
                        foreach (ChargeItemsDataSet.DiningTablesChargeItemsRow row1 in dtDiningTableChargeItems)
                        {
                            // Reset for every item, because continue and non-qualifying cases
                            // leave these values unchanged from the previous item.
                            isallprice = false;
                            itemmoney = 0;
                            itemPriceDis = 0;
                            // Items coded zd are charged only on a state row marked IsLastState.
                            // On all other rows they are skipped.
                            if (!row.IsLastState)
                            {
                                if (row1.ChargeItemsNo == "zd" )
                                {
                                    continue;
                                }
                            }
                            // A bought-out table charges its fj item the fixed BuyOutRoomCharge,
                            // bypassing ChargeFashion and the time pricing.
                            if (row1.ChargeItemsNo == "fj" && row.IsBuyOut == true)
                            {
                                isallprice = true;
                                itemmoney = Convert.ToDecimal(row.BuyOutRoomCharge);
                            }
                            else
                            {
                                // ChargeFashion picks the pricing: 0 no charge, 1 the fixed
                                // Chargeprice, 2 a percent of a food total, 3 elapsed time, 4 a
                                // per-table minimum spend, 5 a per-adult minimum spend. Values
                                // outside these add nothing.
                                switch (row1.ChargeFashion)
                                {
                                    case 0:
                                        continue;
                                    case 1:
                                        itemmoney = row1.Chargeprice;
                                        isallprice = true;
                                        break;
                                    case 2:
                                        // The paid-amount base applies only to the fw item and
                                        // only on the table matching mPriArrId. Other tables get
                                        // base 0 and are skipped by the zero check below.
                                        if (row1.ChargeItemsNo == "fw" && MealEnvironment.IsConsumByPayAmountPercent)
                                        {
                                            if (row.ArrangedTableId == mPriArrId)
                                            {
                                                baseConsume4Food = mPayAmount;
                                                // 一台多账单只需计算第一次
                                                mPayAmount = 0;
                                                mPriArrId = Guid.Empty;
                                            }
                                            else
                                            {
                                                baseConsume4Food = 0;
                                            }
                                        }
                                        else
                                        {
                                            // IsContainGratis decides whether gratis dishes count
                                            // in the base.
                                            if (row1.IsContainGratis)
                                            {
                                                baseConsume4Food = SelectSumDues4Food(row.ArrangedTableId);
                                            }
                                            else
                                            {
                                                baseConsume4Food = SelectSumDues4FoodNoGratis(row.ArrangedTableId);
                                            }
                                        }

                                        // A zero base adds no row for this item.
                                        if (baseConsume4Food == 0)
                                        {
                                            continue;
                                        }
                                        // Example: base 200 with InclusivePercent 10 gives 20.
                                        itemmoney = baseConsume4Food * row1.InclusivePercent / 100;
                                        isallprice = true;
                                        break;
                                    case 3:
                                        // A stopped table is priced up to its stored StopDatetime.
                                        // A running table, in the branch below, is priced up to
                                        // this pass's server time.
                                        if (row.IsStopTime == true)
                                        {
                                            bool iscalbuyout = false;//最后一台，且已买断，且为房费项目时计算买断费用16-11-3
                                           
                                            // For an fj item with IsBoughtDeal, the first
                                            // buyout-terms row found for the dining table at
                                            // ArrangeDatetime is used, and only if IsCanBuyout
                                            // allows it.
                                            if (row.IsBoughtDeal && row1.ChargeItemsNo == "fj")
                                            {
                                                Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeDataTable dtz = timeconsume.GetTimeConsumeByTime(row.DiningTableId, row.ArrangeDatetime);
                                                if (dtz.Rows.Count > 0)
                                                {
                                                    Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow zd = dtz.Rows[0] as Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow;
                                                    if (zd.IsCanBuyout)
                                                    {
                                                        iscalbuyout = true;
                                                        itemmoney = zd.BuyOutPrice;
                                                        // The buyout price is the base amount. Price types 1
                                                        // to 4 set the adjustment to the gap between it and
                                                        // BuyOutPrice2 to BuyOutPrice5 respectively.
                                                        // Example: 300 against a tier of 240 gives 60.
                                                        switch (iPriceType)
                                                        {
                                                            case 1:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice2;
                                                                break;
                                                            case 2:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice3;
                                                                break;
                                                            case 3:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice4;
                                                                break;
                                                            case 4:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice5;
                                                                break;
                                                            default:
                                                                itemPriceDis = 0;
                                                                break;

                                                        }
                                                        // Time past the included minutes is charged on top.
                                                        // Example: arranged at 18:00 with BuyOutTimes 120
                                                        // and stopped at 21:30, the span from 20:00 to 21:30
                                                        // is priced and added to BuyOutPrice.
                                                        DateTime ftime1 = row.ArrangeDatetime.AddMinutes(zd.BuyOutTimes);
                                                        if (ftime1 < row.StopDatetime)
                                                        {
                                                            decimal allmoney = 0;
                                                            allmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, row.StopDatetime, 0);
                                                            itemmoney = itemmoney + allmoney;
                                                            // For a club price type, the adjustment also grows
                                                            // by the plain time price minus the member time
                                                            // price for the same span.
                                                            if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                            {
                                                                //消费调整=当台时间金额-会员当台时间金额
                                                                decimal itemmoneycurErpCode = 0;
                                                                itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, row.StopDatetime, iPriceType);
                                                                itemPriceDis = itemPriceDis + (allmoney - itemmoneycurErpCode);
                                                                
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Without an applicable buyout, the whole span from
                                            // ArrangeDatetime to the stop time is priced, and any
                                            // adjustment is just the plain minus member
                                            // difference.
                                            if (!iscalbuyout)
                                            {
                                                itemmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, row.StopDatetime, 0);
                                                if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                {
                                                    //消费调整=当台时间金额-会员当台时间金额
                                                    decimal itemmoneycurErpCode = 0;
                                                    itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, row.StopDatetime, iPriceType);

                                                    itemPriceDis = itemPriceDis + (itemmoney - itemmoneycurErpCode);
                                                   
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Same buyout logic for a table that is still running,
                                            // with this pass's server time as the end of the span.
                                            bool iscalbuyout = false;//最后一台，且已买断，且为房费项目时计算买断费用16-11-3
                                            if (row1.ChargeItemsNo == "fj" && row.IsBoughtDeal )
                                            {
                                                Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeDataTable dtz = timeconsume.GetTimeConsumeByTime(row.DiningTableId, row.ArrangeDatetime);
                                                if (dtz.Rows.Count > 0)
                                                {
                                                    Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow zd = dtz.Rows[0] as Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow;
                                                    if (zd.IsCanBuyout)
                                                    {
                                                        iscalbuyout = true;
                                                        itemmoney = zd.BuyOutPrice;
                                                        switch (iPriceType)
                                                        {
                                                            case 1:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice2;
                                                                break;
                                                            case 2:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice3;
                                                                break;
                                                            case 3:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice4;
                                                                break;
                                                            case 4:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice5;
                                                                break;
                                                            default:
                                                                itemPriceDis = 0;
                                                                break;

                                                        }
                                                        DateTime ftime1 = row.ArrangeDatetime.AddMinutes(zd.BuyOutTimes);
                                                        if (ftime1 < mServerDatetime)
                                                        {
                                                            decimal allmoney = 0;
                                                            allmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, mServerDatetime, 0);
                                                            itemmoney = itemmoney + allmoney;
                                                            if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                            {
                                                                //消费调整=当台时间金额-会员当台时间金额
                                                                decimal itemmoneycurErpCode = 0;
                                                                itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, mServerDatetime, iPriceType);
                                                                itemPriceDis = itemPriceDis + (allmoney - itemmoneycurErpCode);

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (!iscalbuyout)
                                            {



                                                // The whole span from ArrangeDatetime to the pass's
                                                // server time is priced, so each rerun raises the
                                                // amount as time passes.
                                                itemmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, mServerDatetime, 0);
                                                if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                {
                                                    //消费调整=当台时间金额-会员当台时间金额
                                                    decimal itemmoneycurErpCode = 0;
                                                    itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, mServerDatetime, iPriceType);

                                                    itemPriceDis = itemPriceDis + (itemmoney - itemmoneycurErpCode);

                                                }
                                            }
                                        }
                                        // Time items always produce a row, even when the priced
                                        // amount is 0.
                                        isallprice = true;
                                        break;
                                    case 4:
                                        if (MealEnvironment.IsLowerPayByDiscount)
                                        {
                                            // With IsLowerPayByDiscount on, the food total counts
                                            // discounts and club prices through
                                            // OldComputeDiscountedDues; otherwise the stored base
                                            // sums are used.
                                            baseConsume4Food = OldComputeDiscountedDues(row.ArrangedTableId, FoodDiscountSetting, row1.IsContainGratis, iPriceType);
                                        }
                                        else
                                        {
                                            if (row1.IsContainGratis)
                                            {
                                                baseConsume4Food = SelectSumBaseDues4Food(row.ArrangedTableId);
                                            }
                                            else
                                            {
                                                baseConsume4Food = SelectSumBaseDues4FoodNoGratis(row.ArrangedTableId);
                                            }
                                        }
                                        decimal dMinConsume = 0;
                                        int iMinConsumeCount = 0;
                                        // With IsLowerPayByOffer on, the minimum is multiplied by
                                        // the number of business periods the table has spanned so
                                        // far.
                                        if (MealEnvironment.IsLowerPayByOffer)
                                        {
                                            iMinConsumeCount = 0;
                                            if (row.IsStopTime == true)
                                            {
                                               iMinConsumeCount = ComputeBusinessHoursCount(row.OpenTableTime, row.StopDatetime);
                                            }
                                            else
                                            {
                                              iMinConsumeCount = ComputeBusinessHoursCount(row.OpenTableTime, mServerDatetime);
                                            }

                                            // Example: two periods at a Chargeprice of 300 give a
                                            // minimum of 600.
                                            dMinConsume = iMinConsumeCount * row1.Chargeprice;
                                        }
                                        else
                                        {
                                            dMinConsume = row1.Chargeprice;
                                        }

                                        // Only a shortfall is charged: food of 450 against 600
                                        // adds 150. Food at or above the minimum adds no row.
                                        if (baseConsume4Food < dMinConsume)
                                        {
                                            itemmoney = dMinConsume - baseConsume4Food;
                                            isallprice = true;
                                        }
                                        break;
                                    case 5:
                                        // The per-adult minimum always uses the discounted food
                                        // sum, whatever IsLowerPayByDiscount is set to.
                                        baseConsume4Food = OldComputeDiscountedDues(row.ArrangedTableId, FoodDiscountSetting, row1.IsContainGratis, iPriceType);
                                        numberOfAdults = SelectNumberOfAdults(row.ArrangedTableId);
                                        // Zero adults counts as one, so the minimum does not drop
                                        // to zero.
                                        if (numberOfAdults == 0)
                                        {
                                            numberOfAdults = 1;
                                        }
                                        decimal dMinConsumeByPersons = 0;
                                        int iMinConsumeCountByPersons = 0;
                                        if (MealEnvironment.IsLowerPayByOffer)
                                        {
                                            iMinConsumeCountByPersons = 0;
                                            if (row.IsStopTime == true)
                                            {
                                                iMinConsumeCountByPersons = ComputeBusinessHoursCount(row.OpenTableTime, row.StopDatetime);
                                            }
                                            else
                                            {
                                                iMinConsumeCountByPersons = ComputeBusinessHoursCount(row.OpenTableTime, mServerDatetime);
                                            }

                                            dMinConsumeByPersons = iMinConsumeCountByPersons * row1.Chargeprice;
                                        }
                                        else
                                        {
                                            dMinConsumeByPersons = row1.Chargeprice;
                                        }
                                        // Example: 4 adults at 100 each against food of 300
                                        // charges 100.
                                        if (baseConsume4Food < dMinConsumeByPersons * numberOfAdults)
                                        {
                                            itemmoney = dMinConsumeByPersons * numberOfAdults - baseConsume4Food;
                                            isallprice = true;
                                        }
                                        break;
                                }

                            }
                            if (isallprice)
                            {
                                DataRow[] r = null;
                                // When food discount settings are passed, the setting whose
                                // FoodTypeId equals this charge item's id gives the discount.
                                // Otherwise the bill's charge discount rows are searched by
                                // ChargeItemsId. No match means 100, which is full price.
                                if (FoodDiscountSetting.Rows.Count > 0)
                                {
                                    strFilter = "FoodTypeId = '" + row1.ChargeItemsId.ToString() + "'";
                                    r = FoodDiscountSetting.Select(strFilter);
                                    if (r.Length < 1)
                                    {
                                        discount = 100;
                                    }
                                    else
                                    {
                                        MealBusinessDataSet.Meal_FoodDiscountSettingRow FoodDiscountSettingRow = r[0] as MealBusinessDataSet.Meal_FoodDiscountSettingRow;
                                        discount = FoodDiscountSettingRow.Discount;
                                    }
                                }
                                else
                                {
                                    strFilter = "ChargeItemsId = '" + row1.ChargeItemsId.ToString() + "'";
                                    r = dtChargeDiscount.Select(strFilter);
                                    if (r.Length < 1)
                                    {
                                        discount = 100;
                                    }
                                    else
                                    {
                                        ChargeItemsDataSet.ChargeDiscountSettingRow ChargeDiscountSettingRow = r[0] as ChargeItemsDataSet.ChargeDiscountSettingRow;
                                        discount = ChargeDiscountSettingRow.Discount;
                                    }

                                }

                                // The amount is rounded to 2 places before the discount is
                                // applied.
                                itemmoney = Math.Round(itemmoney, 2);
                                // This output is overwritten when the grouping loop opens its
                                // first group, so the returned adjustment comes from the stored
                                // rows.
                                consumepricedis = Math.Round(itemPriceDis, 2);
                                // The discount applies after the club adjustment is taken out.
                                // Example: 100 with an adjustment of 20 at a discount of 90 gives
                                // (100 - 20) * 90 / 100 = 72.
                                itemdiscountmoney = (itemmoney - itemPriceDis) * discount / 100;
                                itemdiscountmoney = Math.Round(itemdiscountmoney, 2);
                                ChargeItemsDataSet.ArrangedTableChargesRow TableChargesRow = dtArrangedTableState.DtArrangedTableCharges.NewArrangedTableChargesRow();
                                TableChargesRow.Id = Guid.NewGuid();
                                TableChargesRow.ArragedTablesId = row.ArrangedTableId;
                                TableChargesRow.ChargeItemsId = row1.ChargeItemsId;
                                // Dues4Cosume keeps the rounded amount before discount, including
                                // the adjustment. Charge4Consume holds the amount due, and
                                // ConsumeDis the adjustment as computed, unrounded.
                                TableChargesRow.Dues4Cosume = itemmoney;
                                TableChargesRow.Discount = discount;
                                TableChargesRow.Charge4Consume = itemdiscountmoney;
                                TableChargesRow.ConsumeDis=itemPriceDis;
                                dtArrangedTableState.DtArrangedTableCharges.AddArrangedTableChargesRow(TableChargesRow);
                            }
                        }
                        //设置停止计时 20111111
                        if (isstoptime && !row.IsStopTime)
                        {
                            // Stamped after this table's items are priced with the same server
                            // time, so a later pass over the now stopped table prices the same
                            // span.
                            row.IsStopTime = true;
                            row.StopDatetime = mServerDatetime;
                        }

                    }
                }
                 /*合并一个账单下台位合计*/
                dtArrangedTableState.DtArrangedTableCharges.DefaultView.Sort = "ChargeItemsId ASC";
                // Sorting by ChargeItemsId puts equal items next to each other. Each run of one
                // item becomes a single per-bill row, written when the next item id appears or
                // after the loop.
                foreach (DataRowView drv in dtArrangedTableState.DtArrangedTableCharges.DefaultView)
                {
                    ChargeItemsDataSet.ArrangedTableChargesRow rw = drv.Row as ChargeItemsDataSet.ArrangedTableChargesRow;
                    // A tempchargeid still at its starting value means no run is open yet, so the
                    // first row opens one and sets the bill totals.
                    if (tempchargeid == new Guid())
                    {
                        tempchargeid = rw.ChargeItemsId;
                        consumeamount = rw.Dues4Cosume;
                        consumediscountamount = rw.Charge4Consume;
                        consumepricedis = rw.ConsumeDis;
                        totalcurrentdiscount = rw.Discount;
                        discounttotal = rw.Charge4Consume;
                        pricetotal = rw.Dues4Cosume;
                        allpricedistotal = rw.ConsumeDis;
                    }
                    else if (tempchargeid == rw.ChargeItemsId)
                    {
                        // Same item as the open run: add to the run and to the bill totals.
                        consumeamount = consumeamount + rw.Dues4Cosume;
                        consumediscountamount = consumediscountamount + rw.Charge4Consume;
                        consumepricedis = consumepricedis + rw.ConsumeDis;
                        discounttotal = discounttotal + rw.Charge4Consume;
                        pricetotal = pricetotal + rw.Dues4Cosume;
                        allpricedistotal = allpricedistotal + rw.ConsumeDis;
                    } 
                    else
                    {
                        // New item: write the finished run, then open a new one. Example: rows A
                        // 10/9, A 20/18 and B 5/5 write A 30/27 here and B 5/5 after the loop,
                        // with totals of 35 and 32.
                        ChargeItemsDataSet.BillTimeChargesRow BillTimeChargesRow = dtArrangedTableState.DtBillTimeCharges.NewBillTimeChargesRow();
                        BillTimeChargesRow.Id = Guid.NewGuid();
                        BillTimeChargesRow.BillId = BillId;
                        BillTimeChargesRow.ChargeItemsId = tempchargeid;
                        BillTimeChargesRow.Dues4Cosume = pricetotal;
                        BillTimeChargesRow.Charge4Consume = discounttotal;
                        BillTimeChargesRow.Discount = totalcurrentdiscount;
                        BillTimeChargesRow.ConsumeDis = allpricedistotal;
                        dtArrangedTableState.DtBillTimeCharges.AddBillTimeChargesRow(BillTimeChargesRow);
                        
                        tempchargeid = rw.ChargeItemsId;
                        consumeamount = consumeamount + rw.Dues4Cosume;
                        consumediscountamount = consumediscountamount + rw.Charge4Consume;
                        consumepricedis = consumepricedis + rw.ConsumeDis;
                        totalcurrentdiscount = rw.Discount;
                        discounttotal = rw.Charge4Consume;
                        pricetotal = rw.Dues4Cosume;
                        allpricedistotal = rw.ConsumeDis;
                    }
                }
                // Writes the last open run. With no per-table rows, nothing is written and the
                // outputs stay 0.
                if (tempchargeid != new Guid())
                {
                    ChargeItemsDataSet.BillTimeChargesRow BillTimeChargesRow = dtArrangedTableState.DtBillTimeCharges.NewBillTimeChargesRow();
                    BillTimeChargesRow.Id = Guid.NewGuid();
                    BillTimeChargesRow.BillId = BillId;
                    BillTimeChargesRow.ChargeItemsId = tempchargeid;
                    BillTimeChargesRow.Dues4Cosume = pricetotal;
                    BillTimeChargesRow.Charge4Consume = discounttotal;
                    BillTimeChargesRow.Discount = totalcurrentdiscount;
                    BillTimeChargesRow.ConsumeDis = allpricedistotal;
                    dtArrangedTableState.DtBillTimeCharges.AddBillTimeChargesRow(BillTimeChargesRow);
                }
                // The state rows, with any new stop stamps, and both charge tables are handed over
                // for saving in one call.
                SaveArrangedTableState(dtArrangedTableState);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Same pass as ComputeConsume, for the newer discount row type, with two differences. The
        /// fw item on the paying table follows mServiceChargesRow when one is set. The discount
        /// comes only from FoodDiscountSetting and defaults to 100.
        /// </summary>
        public void NewComputeConsume(Guid BillId, bool isstoptime, out decimal consumeamount, out decimal consumediscountamount, out decimal consumepricedis, NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting, int iPriceType)
        {
            decimal itemmoney = 0;      //收费项目的当台位餐费以外的金额（含会员价调整部分)
            decimal itemPriceDis = 0; //收费项目的会员价调整部分的金额
            decimal itemdiscountmoney;  //折扣后的收费项目的当台位餐费以外的金额
            int discount;               //折扣记录
            decimal baseConsume4Food=0;
            string strFilter;
            int numberOfAdults;
            bool isallprice = false;
            Guid tempchargeid;
            tempchargeid = new Guid();
            decimal pricetotal=0;//总价
            decimal discounttotal=0;//折后价16-11-3
            decimal allpricedistotal = 0;//价格差
            int totalcurrentdiscount=100;
            DateTime mServerDatetime = HsHotelEnvironment.GetServerDatetime();//没有走计时时，套餐按结算时间取营业时段
            consumeamount = 0;
            consumediscountamount = 0;
            consumepricedis = 0;
            try
            {
                ChargeItemsDataSet.ArrangedTableStateDataTable dtArrangedTableState = QueryArrangedTableState(BillId);
                //先把之前安排的消费信息给清除
                DeleteArrangedTableChargesByBillId(BillId);
                DeleteBillTimeChargesByBillId(BillId);
                dtArrangedTableState.DtArrangedTableCharges = new ChargeItemsDataSet.ArrangedTableChargesDataTable();
                dtArrangedTableState.DtBillTimeCharges = new ChargeItemsDataSet.BillTimeChargesDataTable();
                foreach (ChargeItemsDataSet.ArrangedTableStateRow row in dtArrangedTableState)
                {
                    //获得餐台的收费项目
                    ChargeItemsDataSet.DiningTablesChargeItemsDataTable dtDiningTableChargeItems = QueryTablesChargeItemsByDiningTableId(row.DiningTableId);
                    if (dtDiningTableChargeItems != null)
                    {
                        foreach (ChargeItemsDataSet.DiningTablesChargeItemsRow row1 in dtDiningTableChargeItems)
                        {
                            isallprice = false;
                            itemmoney = 0;
                            itemPriceDis = 0;
                            if (!row.IsLastState)
                            {
                                if (row1.ChargeItemsNo == "zd")
                                {
                                    continue;
                                }
                            }
                            if (row1.ChargeItemsNo == "fj" && row.IsBuyOut == true)
                            {
                                isallprice = true;
                                itemmoney = Convert.ToDecimal(row.BuyOutRoomCharge);
                            }
                            else
                            {
                                switch (row1.ChargeFashion)
                                {
                                    case 0:
                                        continue;
                                    case 1:
                                        itemmoney = row1.Chargeprice;
                                        isallprice = true;
                                        break;
                                    case 2:
                                        // As in the older overload, the paid-amount base applies
                                        // only to the "fw" item.
                                        if (row1.ChargeItemsNo == "fw" && MealEnvironment.IsConsumByPayAmountPercent)
                                        {
                                            if (row.ArrangedTableId == mPriArrId)
                                            {
                                                baseConsume4Food = mPayAmount;
                                                // 一台多账单只需计算第一次
                                                mPayAmount = 0;
                                                mPriArrId = Guid.Empty;
                                                // With a service charge row present, its type
                                                // replaces the table percentage. These breaks leave
                                                // the switch directly, skipping the zero-base check
                                                // and the InclusivePercent line below.
                                                if (mServiceChargesRow != null)
                                                {
                                                    //1、百分比 2、实际金额
                                                    if (mServiceChargesRow.SericeChargeType == (int)CommonEnumerator.MealServiceChargeBillType.Actual)
                                                    {
                                                        // Actual type: the fixed ServiceAmount is charged,
                                                        // for example 50, whatever the paid amount is.
                                                        itemmoney = mServiceChargesRow.ServiceAmount;
                                                        isallprice = true;
                                                        break;
                                                    }
                                                    else if (mServiceChargesRow.SericeChargeType == 1)
                                                    {
                                                        // Type 1: a paid amount of 400 at ServicePercent 10
                                                        // gives 40.
                                                        itemmoney = baseConsume4Food * mServiceChargesRow.ServicePercent / 100;
                                                        isallprice = true;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Any other type leaves isallprice false, so no fw
                                                        // row is written for this table.
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                baseConsume4Food = 0;
                                            }
                                        }
                                        else
                                        {
                                            if (row1.IsContainGratis)
                                            {
                                                baseConsume4Food = SelectSumDues4Food(row.ArrangedTableId);
                                            }
                                            else
                                            {
                                                baseConsume4Food = SelectSumDues4FoodNoGratis(row.ArrangedTableId);
                                            }
                                        }

                                        // Here a negative base is skipped as well as a zero one.
                                        if (baseConsume4Food <= 0)
                                        {
                                            continue;
                                        }
                                        itemmoney = baseConsume4Food * row1.InclusivePercent / 100;
                                        isallprice = true;
                                        break;
                                    case 3:
                                        if (row.IsStopTime == true)
                                        {
                                            bool iscalbuyout = false;//最后一台，且已买断，且为房费项目时计算买断费用16-11-3
                                           
                                            if (row.IsBoughtDeal && row1.ChargeItemsNo == "fj")
                                            {
                                                Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeDataTable dtz = timeconsume.GetTimeConsumeByTime(row.DiningTableId, row.ArrangeDatetime);
                                                if (dtz.Rows.Count > 0)
                                                {
                                                    Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow zd = dtz.Rows[0] as Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow;
                                                    if (zd.IsCanBuyout)
                                                    {
                                                        iscalbuyout = true;
                                                        itemmoney = zd.BuyOutPrice;
                                                        switch (iPriceType)
                                                        {
                                                            case 1:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice2;
                                                                break;
                                                            case 2:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice3;
                                                                break;
                                                            case 3:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice4;
                                                                break;
                                                            case 4:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice5;
                                                                break;
                                                            default:
                                                                itemPriceDis = 0;
                                                                break;

                                                        }
                                                        DateTime ftime1 = row.ArrangeDatetime.AddMinutes(zd.BuyOutTimes);
                                                        if (ftime1 < row.StopDatetime)
                                                        {
                                                            decimal allmoney = 0;
                                                            allmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, row.StopDatetime, 0);
                                                            itemmoney = itemmoney + allmoney;
                                                            if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                            {
                                                                //消费调整=当台时间金额-会员当台时间金额
                                                                decimal itemmoneycurErpCode = 0;
                                                                itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, row.StopDatetime, iPriceType);
                                                                itemPriceDis = itemPriceDis + (allmoney - itemmoneycurErpCode);
                                                                
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (!iscalbuyout)
                                            {
                                                itemmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, row.StopDatetime, 0);
                                                if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                {
                                                    //消费调整=当台时间金额-会员当台时间金额
                                                    decimal itemmoneycurErpCode = 0;
                                                    itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, row.StopDatetime, iPriceType);
                                                    itemPriceDis = itemPriceDis + (itemmoney - itemmoneycurErpCode);
                                                   
                                                }
                                            }
                                            
                                        }
                                        else
                                        {
                                            bool iscalbuyout = false;//最后一台，且已买断，且为房费项目时计算买断费用16-11-3
                                            
                                            if (row1.ChargeItemsNo == "fj" && row.IsBoughtDeal)
                                            {
                                                Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeDataTable dtz = timeconsume.GetTimeConsumeByTime(row.DiningTableId, row.ArrangeDatetime);
                                                if (dtz.Rows.Count > 0)
                                                {
                                                    Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow zd = dtz.Rows[0] as Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow;
                                                    if (zd.IsCanBuyout)
                                                    {
                                                        iscalbuyout = true;
                                                        itemmoney = zd.BuyOutPrice;
                                                        switch (iPriceType)
                                                        {
                                                            case 1:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice2;
                                                                break;
                                                            case 2:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice3;
                                                                break;
                                                            case 3:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice4;
                                                                break;
                                                            case 4:
                                                                itemPriceDis = zd.BuyOutPrice - zd.BuyOutPrice5;
                                                                break;
                                                            default:
                                                                itemPriceDis = 0;
                                                                break;

                                                        }
                                                        DateTime ftime1 = row.ArrangeDatetime.AddMinutes(zd.BuyOutTimes);
                                                        if (ftime1 < mServerDatetime)
                                                        {
                                                            decimal allmoney = 0;
                                                            allmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, mServerDatetime, 0);
                                                            itemmoney = itemmoney + allmoney;
                                                            if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                            {
                                                                //消费调整=当台时间金额-会员当台时间金额
                                                                decimal itemmoneycurErpCode = 0;
                                                                itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, ftime1, mServerDatetime, iPriceType);
                                                                itemPriceDis = itemPriceDis + (allmoney - itemmoneycurErpCode);
                                                                
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (!iscalbuyout)
                                            {
                                                itemmoney = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, mServerDatetime, 0);
                                                if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                                                {
                                                    //消费调整=当台时间金额-会员当台时间金额
                                                    decimal itemmoneycurErpCode = 0;
                                                    itemmoneycurErpCode = timeconsume.ComputeTimeConsume(row1.TimeConsumProgramId, row.ArrangeDatetime, mServerDatetime, iPriceType);
                                                    itemPriceDis = itemPriceDis + (itemmoney - itemmoneycurErpCode);
                                                   
                                                }
                                            }
                                        }
                                        isallprice = true;
                                        break;
                                    case 4:
                                        if (MealEnvironment.IsLowerPayByDiscount)
                                        {
                                            // Uses ComputeDiscountedDues, which reads the newer
                                            // discount row type passed to this pass.
                                            baseConsume4Food = ComputeDiscountedDues(row.ArrangedTableId, FoodDiscountSetting, row1.IsContainGratis, iPriceType);
                                        }
                                        else
                                        {
                                            if (row1.IsContainGratis)
                                            {
                                                baseConsume4Food = SelectSumBaseDues4Food(row.ArrangedTableId);
                                            }
                                            else
                                            {
                                                baseConsume4Food = SelectSumBaseDues4FoodNoGratis(row.ArrangedTableId);
                                            }
                                        }
                                        decimal dMinConsume = 0;
                                        int iMinConsumeCount = 0;
                                        if (MealEnvironment.IsLowerPayByOffer)
                                        {
                                            iMinConsumeCount = 0;
                                            if (row.IsStopTime == true)
                                            {
                                                iMinConsumeCount = ComputeBusinessHoursCount(row.OpenTableTime, row.StopDatetime);
                                            }
                                            else
                                            {
                                                iMinConsumeCount = ComputeBusinessHoursCount(row.OpenTableTime, mServerDatetime);
                                            }

                                            dMinConsume = iMinConsumeCount * row1.Chargeprice;
                                        }
                                        else
                                        {
                                            dMinConsume = row1.Chargeprice;
                                        }

                                        if (baseConsume4Food < dMinConsume)
                                        {
                                            itemmoney = dMinConsume - baseConsume4Food;
                                            isallprice = true;
                                        }
                                        break;
                                    case 5:
                                        // The per-adult minimum again uses the discounted food
                                        // sum, whatever IsLowerPayByDiscount is set to.
                                        baseConsume4Food = ComputeDiscountedDues(row.ArrangedTableId, FoodDiscountSetting, row1.IsContainGratis, iPriceType);
                                        numberOfAdults = SelectNumberOfAdults(row.ArrangedTableId);
                                        if (numberOfAdults == 0)
                                        {
                                            numberOfAdults = 1;
                                        }
                                        decimal dMinConsumeByPersons = 0;
                                        int iMinConsumeCountByPersons = 0;
                                        if (MealEnvironment.IsLowerPayByOffer)
                                        {
                                            iMinConsumeCountByPersons = 0;
                                            if (row.IsStopTime == true)
                                            {
                                                iMinConsumeCountByPersons = ComputeBusinessHoursCount(row.OpenTableTime, row.StopDatetime);
                                            }
                                            else
                                            {
                                                iMinConsumeCountByPersons = ComputeBusinessHoursCount(row.OpenTableTime, mServerDatetime);
                                            }

                                            dMinConsumeByPersons = iMinConsumeCountByPersons * row1.Chargeprice;
                                        }
                                        else
                                        {
                                            dMinConsumeByPersons = row1.Chargeprice;
                                        }
                                        if (baseConsume4Food < dMinConsumeByPersons * numberOfAdults)
                                        {
                                            itemmoney = dMinConsumeByPersons * numberOfAdults - baseConsume4Food;
                                            isallprice = true;
                                        }
                                        break;
                                }

                            }
                            if (isallprice)
                            {
                                DataRow[] r = null;
                                // Only the food discount settings are searched. The bill's charge
                                // discount rows are not read in this pass.
                                if (FoodDiscountSetting.Rows.Count > 0)
                                {
                                    strFilter = "FoodTypeId = '" + row1.ChargeItemsId.ToString() + "'";
                                    r = FoodDiscountSetting.Select(strFilter);
                                    if (r.Length < 1)
                                    {
                                        discount = 100;
                                    }
                                    else
                                    {
                                        NewMealBusinessDataSet.Meal_FoodDiscountSettingRow FoodDiscountSettingRow = r[0] as NewMealBusinessDataSet.Meal_FoodDiscountSettingRow;
                                        discount = FoodDiscountSettingRow.Discount;
                                    }
                                }
                                else
                                {
                                    // Without food discount settings, the discount is 100 for
                                    // every charge item.
                                    discount = 100;
                                }

                                itemmoney = Math.Round(itemmoney, 2);
                                consumepricedis = Math.Round(itemPriceDis, 2);
                                itemdiscountmoney = (itemmoney - itemPriceDis) * discount / 100;
                                itemdiscountmoney = Math.Round(itemdiscountmoney, 2);
                                ChargeItemsDataSet.ArrangedTableChargesRow TableChargesRow = dtArrangedTableState.DtArrangedTableCharges.NewArrangedTableChargesRow();
                                TableChargesRow.Id = Guid.NewGuid();
                                TableChargesRow.ArragedTablesId = row.ArrangedTableId;
                                TableChargesRow.ChargeItemsId = row1.ChargeItemsId;
                                TableChargesRow.Dues4Cosume = itemmoney;
                                TableChargesRow.Discount = discount;
                                TableChargesRow.Charge4Consume = itemdiscountmoney;
                                TableChargesRow.ConsumeDis = itemPriceDis;
                                dtArrangedTableState.DtArrangedTableCharges.AddArrangedTableChargesRow(TableChargesRow);
                            }
                        }
                        //设置停止计时 20111111
                        if (isstoptime && !row.IsStopTime)
                        {
                            // Stamped with the same server time that priced this table's running
                            // items in this pass.
                            row.IsStopTime = true;
                            row.StopDatetime = mServerDatetime;
                        }

                    }
                }
                /*合并一个账单下台位合计*/
                dtArrangedTableState.DtArrangedTableCharges.DefaultView.Sort = "ChargeItemsId ASC";
                // Same grouping by charge item as in ComputeConsume: per-bill rows use the first
                // row's discount and summed amounts.
                foreach (DataRowView drv in dtArrangedTableState.DtArrangedTableCharges.DefaultView)
                {
                    ChargeItemsDataSet.ArrangedTableChargesRow rw = drv.Row as ChargeItemsDataSet.ArrangedTableChargesRow;
                    if (tempchargeid == new Guid())
                    {
                        tempchargeid = rw.ChargeItemsId;
                        consumeamount = rw.Dues4Cosume;
                        consumediscountamount = rw.Charge4Consume;
                        consumepricedis = rw.ConsumeDis;
                        totalcurrentdiscount = rw.Discount;
                        discounttotal = rw.Charge4Consume;
                        pricetotal = rw.Dues4Cosume;
                        allpricedistotal = rw.ConsumeDis;
                    }
                    else if (tempchargeid == rw.ChargeItemsId)
                    {
                        consumeamount = consumeamount + rw.Dues4Cosume;
                        consumediscountamount = consumediscountamount + rw.Charge4Consume;
                        consumepricedis = consumepricedis + rw.ConsumeDis;
                        discounttotal = discounttotal + rw.Charge4Consume;
                        pricetotal = pricetotal + rw.Dues4Cosume;
                        allpricedistotal = allpricedistotal + rw.ConsumeDis;
                    } 
                    else
                    {
                        ChargeItemsDataSet.BillTimeChargesRow BillTimeChargesRow = dtArrangedTableState.DtBillTimeCharges.NewBillTimeChargesRow();
                        BillTimeChargesRow.Id = Guid.NewGuid();
                        BillTimeChargesRow.BillId = BillId;
                        BillTimeChargesRow.ChargeItemsId = tempchargeid;
                        BillTimeChargesRow.Dues4Cosume = pricetotal;
                        BillTimeChargesRow.Charge4Consume = discounttotal;
                        BillTimeChargesRow.Discount = totalcurrentdiscount;
                        BillTimeChargesRow.ConsumeDis = allpricedistotal;
                        dtArrangedTableState.DtBillTimeCharges.AddBillTimeChargesRow(BillTimeChargesRow);
                        
                        tempchargeid = rw.ChargeItemsId;
                        consumeamount = consumeamount + rw.Dues4Cosume;
                        consumediscountamount = consumediscountamount + rw.Charge4Consume;
                        consumepricedis = consumepricedis + rw.ConsumeDis;
                        totalcurrentdiscount = rw.Discount;
                        discounttotal = rw.Charge4Consume;
                        pricetotal = rw.Dues4Cosume;
                        allpricedistotal = rw.ConsumeDis;
                    }
                }
                if (tempchargeid != new Guid())
                {
                    ChargeItemsDataSet.BillTimeChargesRow BillTimeChargesRow = dtArrangedTableState.DtBillTimeCharges.NewBillTimeChargesRow();
                    BillTimeChargesRow.Id = Guid.NewGuid();
                    BillTimeChargesRow.BillId = BillId;
                    BillTimeChargesRow.ChargeItemsId = tempchargeid;
                    BillTimeChargesRow.Dues4Cosume = pricetotal;
                    BillTimeChargesRow.Charge4Consume = discounttotal;
                    BillTimeChargesRow.Discount = totalcurrentdiscount;
                    BillTimeChargesRow.ConsumeDis = allpricedistotal;
                    dtArrangedTableState.DtBillTimeCharges.AddBillTimeChargesRow(BillTimeChargesRow);
                }
                // Saves the state rows, the per-table rows and the per-bill rows together.
                SaveArrangedTableState(dtArrangedTableState);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 计算折后餐费
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <param name="IsContainGratis"></param>
        private decimal ComputeDiscountedDues(Guid ArrangedTableId, NewMealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting,bool IsContainGratis,int iPriceType)
        {
            // Sums the food base used by minimum-spend items from the table's dish lines, applying
            // per-type discounts and the club price tier.
            decimal consumeDiscount = 0;
            //点菜记录
            ChargeItemsDataSet.MealOrderFoodsDataTable dtMealOrderFoods = GetOrderFoodsByArrangedTableId(ArrangedTableId);
            FoodDataSet.FoodsRow drFood = null;
            Food FoodBll = new Food();
            // No dish lines gives 0, so the whole minimum becomes the shortfall.
            if (dtMealOrderFoods.Rows.Count <= 0)
            {
                return consumeDiscount;
            }
            foreach (ChargeItemsDataSet.MealOrderFoodsRow row in dtMealOrderFoods)
            {
                // Only IsBasis lines count, and gratis lines count only when IsContainGratis is
                // set.
                if (row.IsBasis)
                {
                    if (IsContainGratis || row.OrderFoodCategory != (int)CommonEnumerator.OrderFoodCategory.Gratis)
                    {
                        // Without discount settings, each line's stored Dues4Food is added as it
                        // is, and no club price lookup is done.
                        if (FoodDiscountSetting == null || FoodDiscountSetting.Rows.Count == 0)
                        {
                            consumeDiscount = consumeDiscount + row.Dues4Food;
                        }
                        else
                        {
                            int discount = 100;
                            // The first setting matching the dish's FoodTypeId gives the percent.
                            // A line with IsDisableDiscount keeps 100.
                            foreach (NewMealBusinessDataSet.Meal_FoodDiscountSettingRow r in FoodDiscountSetting)
                            {
                                if (r.FoodTypeId == row.FoodTypeId && !row.IsDisableDiscount)
                                {
                                    discount = r.Discount;
                                    break;
                                }
                            }
                            // 16-11-3
                            decimal foodPrice = row.Price;
                            // For a club price type, the price is read from the food record's
                            // matching tier. If the record is not found, the line's own Price is
                            // kept.
                            if (iPriceType !=(int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                            {
                                drFood = FoodBll.GetAFood(row.FoodId);
                                if (drFood != null)
                                {
                                    switch (iPriceType)
                                {
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice1:
                                        foodPrice = drFood.Price2;
                                        break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice2:
                                        foodPrice = drFood.Price3;
                                        break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice3:
                                        foodPrice = drFood.Price4;
                                        break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice4:
                                        foodPrice = drFood.Price5;
                                        break;
                                    default:
                                        foodPrice = drFood.Price;
                                        break;
                                }
                                }
                            }
                            // Example: a tier price of 50, quantity 2 and discount 80 give 50 * 2
                            // * 80 / 100 = 80.
                            consumeDiscount = consumeDiscount + foodPrice * row.Quantity * discount / 100;
                        }
                    }
                }
            }
            return consumeDiscount;
        }
        //得到已过营业时段的时段个数
        public int ComputeBusinessHoursCount(DateTime OpenTableTime, DateTime StopDatetime)
        {
            // Counts the business periods that the span from OpenTableTime to StopDatetime
            // touches. ChargeFashion 4 and 5 minimums multiply the per-period price by this count.
            int businesscount=0;
            ChargeItemsDataSet.MealBusinessHoursDataTable dtMealBusinessHours = GetBusinessHours();
            // With no periods configured the count is 1, so the minimum still applies once.
            if (dtMealBusinessHours.Rows.Count < 1)
            {
                businesscount = 1;
                return businesscount;
            }
            int primaryRows=dtMealBusinessHours.Rows.Count;
            bool condtion=false;
            DateTime compareTime = OpenTableTime;
            int time_row=0;
            bool ispre = true;
            // missCount counts consecutive rows that do not contain compareTime, and nextStart
            // keeps the earliest upcoming start among them.
            int missCount = 0;
            DateTime nextStart = DateTime.MaxValue;
            // Walks the periods in table order and wraps around. compareTime moves to the end of
            // each matched period, so the next matching period is counted next. It stops once a
            // matched period ends at or after StopDatetime, or the next period starts at or after it.
            while (!condtion)
            {
                ChargeItemsDataSet.MealBusinessHoursRow busrow=dtMealBusinessHours.Rows[time_row] as ChargeItemsDataSet.MealBusinessHoursRow;
                // Period bounds are the BeginTime and EndTime strings placed on compareTime's
                // date.
                DateTime starttime = Convert.ToDateTime(compareTime.ToString("yyyy-MM-dd") + " " + busrow.BeginTime);
                DateTime endtime = Convert.ToDateTime(compareTime.ToString("yyyy-MM-dd") + " " + busrow.EndTime);
                bool isShifted = false;
                // A period whose start is not before its end crosses midnight. The first such row
                // met in the call is moved to start the day before, covering an opening just after
                // midnight. Later crossing rows end on the next day instead. ispre is never set
                // back, so this shift happens once per call.
                if (starttime >= endtime)
                {
                    if (ispre)
                    {
                        starttime = starttime.AddDays(-1);
                        ispre = false;
                        isShifted = true;
                    }
                    else
                    {
                        endtime = endtime.AddDays(1);
                    }
                }
                // If compareTime falls inside the period (end excluded), the period is counted.
                // Counting stops when the period ends at or after StopDatetime; otherwise it
                // continues from the period's end.
                if (compareTime >= starttime && compareTime < endtime)
                {
                    businesscount++;
                    // Example: with periods 11:00-14:00 and 17:00-21:00, opened at 12:00 and
                    // stopped at 18:00, the first period counts 1 and compareTime moves to 14:00.
                    // A full pass with no match jumps it to 17:00, the second period counts 2,
                    // 18:00 falls inside it, and 2 is returned.
                    if (StopDatetime <= endtime)
                    {
                        condtion = true;
                    }
                    else
                    {
                        compareTime = endtime;
                    }
                    missCount = 0;
                    nextStart = DateTime.MaxValue;
                }
                // A midnight period taken from the day before is no miss: it is looked at again from
                // compareTime's date on a later pass.
                else if (!isShifted)
                {
                    // compareTime lies between periods: after a full pass, move it to the next period start.
                    DateTime candidate = starttime;
                    // Finds this period's next start after compareTime, moving forward whole days
                    // if today's start has already passed.
                    while (candidate <= compareTime)
                    {
                        candidate = candidate.AddDays(1);
                    }
                    if (candidate < nextStart)
                    {
                        nextStart = candidate;
                    }
                    missCount++;
                    // After as many misses in a row as there are periods, no period contains
                    // compareTime, so it jumps to the earliest upcoming start.
                    if (missCount == primaryRows)
                    {
                        // If no period starts before StopDatetime, counting ends with the periods
                        // found so far. Example: opened at 15:00 and stopped at 16:00 between the
                        // two periods above, the result is 0, so an offer-based minimum is 0.
                        if (nextStart >= StopDatetime)
                        {
                            condtion = true;
                        }
                        else
                        {
                            compareTime = nextStart;
                        }
                        missCount = 0;
                        nextStart = DateTime.MaxValue;
                    }
                }
                time_row++;
                // Wraps to the first row, so the walk cycles through the periods until one of the
                // stop conditions above is met.
                if (time_row == primaryRows)
                {
                    time_row = 0;
                }
            }
            return businesscount;
           
        }
        /// <summary>
        /// 计算折后餐费 原来是记录菜是否折扣
        /// </summary>
        /// <param name="ArrangedTableId"></param>
        /// <param name="IsContainGratis"></param>
        private decimal OldComputeDiscountedDues(Guid ArrangedTableId, MealBusinessDataSet.Meal_FoodDiscountSettingDataTable FoodDiscountSetting, bool IsContainGratis, int iPriceType)
        {
            // Same sum as ComputeDiscountedDues, for the older discount row type. In this class,
            // only ComputeConsume uses it.
            decimal consumeDiscount = 0;
            //点菜记录
            ChargeItemsDataSet.MealOrderFoodsDataTable dtMealOrderFoods = GetOrderFoodsByArrangedTableId(ArrangedTableId);
            FoodDataSet.FoodsRow drFood = null;
            Food FoodBll = new Food();
            if (dtMealOrderFoods.Rows.Count <= 0)
            {
                return consumeDiscount;
            }
            foreach (ChargeItemsDataSet.MealOrderFoodsRow row in dtMealOrderFoods)
            {
                if (row.IsBasis)
                {
                    if (IsContainGratis || row.OrderFoodCategory != (int)CommonEnumerator.OrderFoodCategory.Gratis)
                    {
                        if (FoodDiscountSetting == null || FoodDiscountSetting.Rows.Count == 0)
                        {
                            // Without settings, the stored Dues4Food is used and no club price is
                            // looked up, as in the newer variant.
                            consumeDiscount = consumeDiscount + row.Dues4Food;
                        }
                        else
                        {
                            int discount = 100;
                            foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow r in FoodDiscountSetting)
                            {
                                if (r.FoodTypeId == row.FoodTypeId && !row.IsDisableDiscount)
                                {
                                    discount = r.Discount;
                                    break;
                                }
                            }
                            // 16-11-3
                            decimal foodPrice = row.Price;
                            if (iPriceType != (int)Meal.CommonEnumerator.PriceType.OriginalPrice)
                            {
                                drFood = FoodBll.GetAFood(row.FoodId);
                                if (drFood != null)
                                {
                                    switch (iPriceType)
                                    {
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice1:
                                            foodPrice = drFood.Price2;
                                            break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice2:
                                            foodPrice = drFood.Price3;
                                            break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice3:
                                            foodPrice = drFood.Price4;
                                            break;
                                        case (int)Meal.CommonEnumerator.PriceType.VipPrice4:
                                            foodPrice = drFood.Price5;
                                            break;
                                        default:
                                            foodPrice = drFood.Price;
                                            break;
                                    }
                                }
                            }
                            // Each qualifying line adds its tier or own price times quantity times
                            // the discount percent over 100.
                            consumeDiscount = consumeDiscount + foodPrice * row.Quantity * discount / 100;
                        }
                    }
                }
            }
            return consumeDiscount;
        }
        #endregion
    }
}

/*
 * Edits the in-memory order of the current bill: it adds a food, raises or lowers a food's
 * quantity by one, deletes a food or a whole suit, toggles a gift, and changes price, quantity and
 * comment on an ordered food. Each food line is held twice under the same Id, once in
 * orderFoodsDT, the table that is saved, and once in dispayOrderFoodsDT, the table that is shown,
 * so each change is written to both rows. Production-method lines sit in the display table with
 * IsProduction set and FoodTypeId holding the Id of the food they belong to, and their details sit
 * in ofProductionDT keyed by OrderFoodId. Most methods call SaveBill when isMustSaveBill or
 * IsCheckCardAmountLimit is set and then clear isMustSaveBill, while the gift methods use their
 * own save condition.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Messaging;

using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealIDAL;
using Obneza.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;




namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 点菜
        /// </summary>
        public Guid OrderAFood(NewMealBusinessDataSet.FoodsRow dr, NewMealBusinessDataSet.OrderFoodsRow suitcaprow, decimal mQty, bool isFormAdd)
        {

            // Holds the captain order the new line is filed under. It is also the method's result
            // until the final row Id replaces it, and Guid.Empty is returned whenever a dialog is
            // cancelled or a check refuses the food.
            Guid rtn = Guid.Empty;

            // 点的是套菜中的菜
            if (suitcaprow == null)
            {
                // A plain food goes under the current captain order, and the remembered suit is
                // cleared so that later foods are not treated as part of it.
                rtn = mOrderCaptionId;// 当前的 
                mLastAddFoodSuitId = Guid.Empty;// 当前的
            }
            else
            {
                // A food ordered inside a suit shares the suit's captain order, so the sequence
                // and sort-flag searches below only look at that suit's rows.
                rtn = suitcaprow.CaptainsOrderId;// 当前点的套菜
            }

            // 上菜方式
            byte mapsc = mCurrentUsePriceSpec;
            // 是否上菜
            bool misserving = true;
            // 规格号 
            string mspecno = dr.SpecificationNo;
            // 备注
            string strCommentNew = string.Empty;
            //价格
            decimal PriceNew = dr.Price;

            // The quantity dialog opens only for foods without a default quantity. Its values for
            // price spec, price, quantity, serving flag and comment replace the defaults taken
            // from the food row.
            FrmNewFoodSetting4Quantity frm = null;
            if (true == isFormAdd && false == dr.HasDefaultQuantity)
            {
                frm = new FrmNewFoodSetting4Quantity();
                frm.SplitterDistance = splitterDistance;
                frm.TasteTable = mTasteTable;
                frm.AvoidTable = mAvoidTable;
                if (dr.ProductionMethods != null)
                    frm.ProductionTable = dr.ProductionMethods;
                frm.FoodRow = dr;
                frm.ApplicablePriceSpec = mapsc;
                frm.Quantity = mQty;
                frm.IsServing = misserving;
                frm.IsSubmitted = false;
                frm.SpecificationNo = mspecno;
                frm.IsScoreExchange = false;

                frm.Newmealbusiness = this;
                // Cancelling returns Guid.Empty before either table is touched, so nothing is
                // added and nothing is logged.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    mapsc = frm.ApplicablePriceSpec;

                    PriceNew = frm.FoodPrice;
                    mQty = frm.Quantity;
                    misserving = frm.IsServing;
                    strCommentNew = frm.Comment;

                }
                else
                {
                    return Guid.Empty;
                }
            }

            // Emptied before each order, so production methods left from the previous food cannot
            // be attached to this one by the SetFoodProduction call near the end.
            oneFoodProductionDT.Clear();
            // The demand dialog opens only when the food has production methods. It takes the spec
            // and quantity as they stand after the first dialog, and only its comment is read
            // back.
            FrmNewFoodSetting4Demand frm4d = null;
            if (true == isFormAdd
                && dr.ProductionMethods != null
                && dr.ProductionMethods.Rows.Count > 0)
            {
                frm4d = new FrmNewFoodSetting4Demand();
                frm4d.SplitterDistance = splitterDistance;
                frm4d.TasteTable = mTasteTable;
                frm4d.AvoidTable = mAvoidTable;
                if (dr.ProductionMethods != null)
                    frm4d.ProductionTable = dr.ProductionMethods;
                frm4d.FoodRow = dr;
                frm4d.ApplicablePriceSpec = mapsc;
                frm4d.Quantity = mQty;
                frm4d.IsServing = misserving;
                frm4d.IsSubmitted = false;
                frm4d.SpecificationNo = mspecno;
                frm4d.IsScoreExchange = false;

                frm4d.Newmealbusiness = this;

                if (frm4d.ShowDialog() == DialogResult.OK)
                {
                    strCommentNew = frm4d.Comment;
                }
                else
                {
                    // As with the first dialog, cancelling here leaves the order unchanged.
                    return Guid.Empty;
                }
            }

            // Validate
            if (true == isFormAdd)
            {
                // The checks below run only for orders entered on this form, and each refusal
                // clears isMustSaveBill so that no save is forced afterwards.
                string strlog = string.Empty;
                bool isRefused = false;
                string straskvalue = string.Empty;// 问询值

                // 点菜时检验菜类是否超限
                if (true == IsCheckCardAmountLimit)
                {
                    // 验证是是否超限
                    if (false == CheckCardAmountLimit(PriceNew * mQty))
                    {
                        // The limit is checked against the line total, for example price 28 and
                        // quantity 3 give 84.
                        isMustSaveBill = false;
                        return Guid.Empty;
                    }
                }

                // 菜类校验
                if (CheckFoodMustEstimate(dr.Id))
                {
                    // Passes the requested quantity to the estimate check. A refusal adds the
                    // returned prompt text to the message shown below.
                    if (false == CheckEstimateFoods(dr.Id, 0, mQty, out straskvalue))
                    {
                        strlog += straskvalue + "\r\n";
                        isRefused = true;
                    }
                }

                if (true == isRefused)
                {
                    strlog += "不能点菜";
                    isMustSaveBill = false;
                    // The refusal text is shown in a message box and the food is not added.
                    HshotelMessage.CheckInformationMessage(strlog);                    
                    return Guid.Empty;
                }
            }

            // Merging into an existing line is done only for form orders of foods with a default
            // quantity, and only when no production method was picked for this order.
            if (true == isFormAdd
                && true == isCombineOrderFoods
                && dr.HasDefaultQuantity == true)
            {
                if (oneFoodProductionDT == null
                || oneFoodProductionDT.Rows.Count < 1)
                {
                    foreach (NewMealBusinessDataSet.OrderFoodsRow textrow in dispayOrderFoodsDT)
                    {
                        // A line is merged into only if it is in the same captain order, has the
                        // same food, spec number and price spec, is category 1, and is not
                        // returned, submitted or a score exchange.
                        if (textrow.CaptainsOrderId == rtn
                            && textrow.FoodId == dr.Id
                            && textrow.SpecificationNo == dr.SpecificationNo
                            && textrow.OrderFoodCategory == 1
                            && textrow.IsReturnSale == false
                            && textrow.IsSubmitted == false
                            && textrow.IsScoreExchange == false
                            && textrow.ApplicablePriceSpec == mapsc)
                        {
                            bool has = false;
                            foreach (NewMealBusinessDataSet.OrderFoodsRow text1row in dispayOrderFoodsDT)
                            {
                                // A line that already has production-method lines under it is
                                // never merged into, because its extras are tied to that line.
                                if (text1row.IsProduction && text1row.FoodTypeId == textrow.Id)
                                {
                                    has = true;
                                    break;
                                }
                            }
                            if (false == has)
                            {
                                textrow.Quantity = textrow.Quantity + mQty;
                                // Price times the new quantity, rounded to two places. For example
                                // 2 × 12.50 plus 1 more gives quantity 3 and 37.50 for both dues
                                // and charge.
                                textrow.Dues4Food = Math.Round(textrow.Price * textrow.Quantity, 2);
                                textrow.Charge4Food = Math.Round(textrow.Price * textrow.Quantity, 2);
                                // The saved row has the same Id as the display row, so this lookup
                                // finds its twin. Its amounts are worked out from the display
                                // row's values.
                                NewMealBusinessDataSet.OrderFoodsRow dr1 = orderFoodsDT.FindById(textrow.Id);
                                dr1.Quantity = dr1.Quantity + mQty;
                                dr1.Dues4Food = Math.Round(textrow.Price * textrow.Quantity, 2);
                                dr1.Charge4Food = Math.Round(textrow.Price * textrow.Quantity, 2);
                                ComputeBillSum();
                                if (isFormAdd == true)
                                {
                                    if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
                                    {
                                        // Saves at once when a save is pending or the card limit
                                        // is enforced, so the running total the limit check relies
                                        // on stays current.
                                        SaveBill(null, false);
                                        isMustSaveBill = false;
                                    }
                                }
                                this.OperateLog("点菜", "加一成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr1.FoodNo + dr1.FoodName + "数量：" + dr1.Quantity.ToString());
                                // Returns the Id of the merged line; no new row is created.
                                return textrow.Id;
                            }
                        }
                    }

                }
            }

            // Builds a new line in the saved table. Most fields are copied from the food row, and
            // the price and spec come from the dialogs.
            NewMealBusinessDataSet.OrderFoodsRow drnew = OrderFoodsDT.NewOrderFoodsRow();
            drnew.Id = Guid.NewGuid();
            drnew.CaptainsOrderId = rtn;
            drnew.SequenceNo = 0;
            drnew.FoodTypeId = dr.FoodTypeId;
            drnew.FoodTypeName = dr.FoodTypeName;
            drnew.FoodId = dr.Id;
            drnew.FoodNo = dr.No;
            drnew.FoodName = dr.FoodName;
            drnew.Spell = dr.FoodSpell;
            drnew.Specification = dr.Specification;
            drnew.ApplicablePriceSpec = mapsc;
            drnew.Price = PriceNew;
            drnew.IsBasis = dr.IsBasis;
            drnew.IsDisableDiscount = dr.IsDisableDiscount;
            drnew.Commission = dr.Commission;

            // A negative quantity is stored as 1. Zero is kept as it is.
            if (mQty >= 0)
            {
                drnew.Quantity = mQty;
            }
            else
            {
                drnew.Quantity = 1;
            }

            drnew.CountUnitQuantity = 0;
            drnew.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;
            drnew.IsDeleted = false;
            drnew.IsReturnSale = false;
            // A new line points at itself.
            drnew.ReactOnId = drnew.Id;

            // On the takeaway platform the takeaway remark replaces any comment entered in the
            // dialogs.
            if (EnvironmentClass.IsTakeAwayPlat)
            {
                drnew.Comment = mTakeAwayRemark;
            }
            else
            {
                drnew.Comment = strCommentNew;
            }

            // Not rounded here, unlike the merge path. At 100 percent discount the charge equals
            // the dues.
            drnew.Dues4Food = PriceNew * drnew.Quantity;
            drnew.Discount = 100;
            drnew.Charge4Food = drnew.Dues4Food;
            drnew.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            drnew.IsServing = misserving;
            drnew.IsSubmitted = false;
            drnew.IsPrinted = false;
            drnew.IsHurried = false;
            drnew.IsServed = false;
            // The selected orderer is recorded when there is one; otherwise the logged-in operator
            // counts as the orderer.
            if (mOrderEmRow != null)
                drnew.OrdererId = mOrderEmRow.Id;
            else
                drnew.OrdererId = mOperRow.Id;

            drnew.OperatorId = mOperRow.Id;
            drnew.SpecificationNo = mspecno;
            drnew.ConsumptionRatio = 1;
            drnew.IsConsignment = dr.IsConsignment;
            drnew.ClubPriceDis = 0;
            drnew.IsScoreExchange = false;
            drnew.IsPromotion = false;
            drnew.PricePromotionDis = 0;

            if (suitcaprow != null)
            {
                drnew.IsSuitDetail = true;
            }
            else
            {
                drnew.IsSuitDetail = false;
            }

            // 忽略已删除的菜例
            int mOrderIndex = 0;
            // Finds the highest sequence number in this captain order, skipping rows marked
            // deleted. With live sequences 1 and 3 the new line gets 4, and an empty order gives
            // 1.
            foreach (NewMealBusinessDataSet.OrderFoodsRow drord in orderFoodsDT)
            {
                if (drord.RowState == DataRowState.Deleted)
                    continue;
                else if (drord.CaptainsOrderId != rtn)
                    continue;

                if (drord.SequenceNo > mOrderIndex)
                {
                    mOrderIndex = drord.SequenceNo;
                }
            }

            if (suitcaprow != null)
            {
                drnew.IsGroupBuyFood = suitcaprow.IsGroupBuyFood;
            }

            drnew.SequenceNo = mOrderIndex + 1;
            orderFoodsDT.AddOrderFoodsRow(drnew);

            // Copies the new row into the display table. The display flags below are set on that
            // copy, not on the saved row.
            dispayOrderFoodsDT.ImportRow(drnew);

            NewMealBusinessDataSet.OrderFoodsRow dr0 = dispayOrderFoodsDT.FindById(drnew.Id);
            dr0.IsSuit = false;
            dr0.IsSuitDetail = false;
            dr0.IsDisplay = true;
            // SortFlag decides the position in the display view, which is sorted by it near the
            // end of this method.
            dr0.SortFlag = 0;

            int mexcurindex = 0;

            // 普通菜
            if (suitcaprow == null)
            {
                // For a plain food the running index walks the display rows. A plain row whose
                // flag is at least the index sets the index to its flag, and a suit or suit-detail
                // row adds 500 instead. Trace: plain 50 gives 50, then a suit detail at 700 gives
                // 550, and adding 50 gives 600.
                foreach (NewMealBusinessDataSet.OrderFoodsRow display in DispayOrderFoodsDT)
                {
                    if (display.SortFlag >= mexcurindex)
                    {
                        if (display.IsSuit == true || display.IsSuitDetail == true)
                        {
                            mexcurindex = mexcurindex + 500;
                        }
                        else
                        {
                            mexcurindex = display.SortFlag;
                        }
                    }
                }
                mexcurindex = mexcurindex + 50;
                dr0.SortFlag = mexcurindex;

            }
            else
            {
                bool lastDetailIsDisplay = false;
                bool flagdeleted = true;

                // 找当前套菜中最后的排序做为本次菜置顶显示并指定是否需要显示
                foreach (NewMealBusinessDataSet.OrderFoodsRow display in DispayOrderFoodsDT)
                {
                    // For a suit food only rows of the same captain order count. The new line goes
                    // 50 after the highest flag among them.
                    if (display.CaptainsOrderId == rtn)
                    {
                        if (mexcurindex < display.SortFlag)
                        {
                            mexcurindex = display.SortFlag;

                            // The new detail copies IsDisplay from the suit detail that last
                            // raised the highest flag. If no detail raised it, the line is shown.
                            if (display.IsSuitDetail == true)
                            {
                                flagdeleted = false;
                                if (lastDetailIsDisplay != display.IsDisplay)
                                {
                                    lastDetailIsDisplay = display.IsDisplay;
                                }
                            }
                        }
                    }
                }

                mexcurindex = mexcurindex + 50;
                dr0.SortFlag = mexcurindex;
                // Marked as a suit detail on the display copy. The saved row got its flag from
                // suitcaprow above.
                dr0.IsSuitDetail = true;
                dr0.IsDisplay = lastDetailIsDisplay;
                if (flagdeleted == true)
                {
                    dr0.IsDisplay = true;
                }
            }

            if (oneFoodProductionDT.Rows.Count > 0)
            {
                // Attaches the production methods chosen for this food, with the order comment, to
                // the new display line.
                SetFoodProduction(dr0, strCommentNew);
            }

            this.OperateLog("点菜", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr0.FoodNo + dr0.FoodName + "数量：" + dr0.Quantity.ToString());
            if (isFormAdd == true)
            {
                if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
                {
                    SaveBill(null, false);
                    isMustSaveBill = false;
                }
            }

            // Re-sorting the default view puts the new line in its SortFlag position.
            dispayOrderFoodsDT.DefaultView.Sort = "SortFlag ASC";
            ComputeBillSum();
            // The display copy and the saved row share this Id.
            return dr0.Id;
        }

        /// <summary>
        /// 1个点菜
        /// </summary>
        /// <param name="mRow"></param>
        public void AddOneQuantity(NewMealBusinessDataSet.OrderFoodsRow mRow)
        {
            // Adds one unit to an existing line, checking the card limit and estimate for that
            // single unit.
            string strlog = string.Empty;
            bool isRefused = false;
            string straskvalue = string.Empty;// 问询值

            // 点菜时检验菜类是否超限
            if (true == IsCheckCardAmountLimit)
            {
                // 验证是是否超限
                if (false == CheckCardAmountLimit(mRow.Price))
                {
                    isMustSaveBill = false;
                    return;
                }
            }

            // 菜类校验
            if (CheckFoodMustEstimate(mRow.FoodId))
            {
                // Asks the estimate check for exactly one more unit.
                if (false == CheckEstimateFoods(mRow.FoodId, 0, 1, out straskvalue))
                {
                    strlog = strlog + straskvalue + "\r\n";
                    isRefused = true;
                }
            }

            if (true == isRefused)
            {
                strlog += "不能点菜";
                isMustSaveBill = false;
                HshotelMessage.CheckInformationMessage(strlog);
                return;
            }

            // The display row is updated first, and the saved row's amounts are copied from it.
            // For example quantity 2 at 15 becomes 3 and 45.
            mRow.Quantity = mRow.Quantity + 1;
            mRow.Dues4Food = mRow.Quantity * mRow.Price;
            mRow.Charge4Food = mRow.Dues4Food;
            NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(mRow.Id);
            dr.Quantity = dr.Quantity + 1;
            dr.Dues4Food = mRow.Quantity * mRow.Price;
            dr.Charge4Food = mRow.Dues4Food;


            // The log records the quantity after the increase.
            this.OperateLog("点菜", "加一成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
            if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
            {
                SaveBill(null, false);
                isMustSaveBill = false;
            }

        }

        /// <summary>
        /// 1个减菜
        /// </summary>
        /// <param name="mRow"></param>
        public void DecOneQuantity(NewMealBusinessDataSet.OrderFoodsRow mRow)
        {
            // Removes one unit from a line, or the whole line when one or fewer are left.
            string strlog = string.Empty;
            string straskvalue = string.Empty;// 问询值

            // 菜类校验
            CheckFoodMustEstimate(mRow.FoodId);

            NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(mRow.Id);
            // The log is written before removal, so it shows the quantity as it was.
            if (mRow.Quantity <= 1)
            {
                this.OperateLog("删除菜例", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
                // The index advances only when nothing was removed, because removing a row shifts
                // the next one into the same position.
                for (int j = 0; j < ofProductionDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow dr0row = ofProductionDT[j];
                    if (dr0row.OrderFoodId == mRow.Id)
                    {
                        ofProductionDT.RemoveMeal_OrderFoodProductionMethodsRow(dr0row);
                    }
                    else
                    {
                        j++;
                    }
                }

                // Removes the production-method lines shown under this food, which point to it
                // through FoodTypeId.
                for (int j = 0; j < dispayOrderFoodsDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.OrderFoodsRow dr0row = dispayOrderFoodsDT[j];
                    if (dr0row.IsProduction == true
                             && dr0row.FoodTypeId == mRow.Id)
                    {
                        dispayOrderFoodsDT.RemoveOrderFoodsRow(dr0row);
                    }
                    else
                    {
                        j++;
                    }
                }

                // The saved row is marked deleted, so it takes part in the next save, while the
                // display row is removed outright.
                dr.Delete();
                dispayOrderFoodsDT.RemoveOrderFoodsRow(mRow);
            }
            else
            {
                // The log is written before the decrease and so shows the old quantity.
                this.OperateLog("删除菜例", "减一成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
                mRow.Quantity = mRow.Quantity - 1;
                mRow.Dues4Food = mRow.Quantity * mRow.Price;
                mRow.Charge4Food = mRow.Dues4Food;

                // The saved row's amounts are taken from the display row after its quantity has
                // dropped, keeping both rows equal.
                dr.Quantity = dr.Quantity - 1;
                dr.Dues4Food = mRow.Quantity * mRow.Price;
                dr.Charge4Food = mRow.Dues4Food;
            }

            if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
            {
                SaveBill(null, false);
                isMustSaveBill = false;
            }
        }

        /// <summary>
        /// 删除0,加菜删除
        /// </summary>
        /// <param name="mRow"></param>
        public void DeleteOne(NewMealBusinessDataSet.OrderFoodsRow mRow)
        {
            // Deletes one line, or a whole suit together with its detail lines, suit record,
            // coupons and captain order.
            string strlog = string.Empty;
            string straskvalue = string.Empty;// 问询值

            // A suit row is removed by walking the display table backwards, so removing a row does
            // not shift the rows still to be visited.
            if (mRow.IsSuit)
            {
                for (int i = dispayOrderFoodsDT.Rows.Count - 1; i >= 0; i--)
                {
                    NewMealBusinessDataSet.OrderFoodsRow drtext = dispayOrderFoodsDT[i];
                    // Every non-production detail of the same captain order is deleted with its
                    // production methods and production lines, the same way a single food is
                    // deleted.
                    if (drtext.IsProduction == false
                        && drtext.IsSuitDetail == true
                        && drtext.CaptainsOrderId == mRow.CaptainsOrderId)
                    {
                        // 菜类校验
                        CheckFoodMustEstimate(drtext.FoodId);

                        NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(drtext.Id);
                        this.OperateLog("删除菜例", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
                        for (int j = 0; j < ofProductionDT.Rows.Count; )
                        {
                            NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow drrow = ofProductionDT[j];
                            if (drrow.OrderFoodId == drtext.Id)
                            {
                                ofProductionDT.RemoveMeal_OrderFoodProductionMethodsRow(drrow);
                            }
                            else
                            {
                                j++;
                            }
                        }

                        for (int j = 0; j < dispayOrderFoodsDT.Rows.Count; )
                        {
                            NewMealBusinessDataSet.OrderFoodsRow dr0row = dispayOrderFoodsDT[j];
                            if (dr0row.IsProduction == true
                                     && dr0row.FoodTypeId == drtext.Id)
                            {
                                dispayOrderFoodsDT.RemoveOrderFoodsRow(dr0row);
                            }
                            else
                            {
                                j++;
                            }
                        }

                        dr.Delete();
                        dispayOrderFoodsDT.RemoveOrderFoodsRow(drtext);
                    }

                }

                // The suit's display row Id is also the Id of its suit record, so this finds that
                // record.
                NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow suitrow = cap4suitDT.FindById(mRow.Id);

                // Coupons that point at this suit through CaptainsOrders4SuitId are marked
                // deleted. Rows already deleted or with no suit link are skipped.
                for (int i = mUseSuitCouponsDT.Rows.Count - 1; i >= 0; i--)
                {
                    NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow sui0row = mUseSuitCouponsDT[i];
                    if (sui0row.RowState != DataRowState.Deleted
                        && false == sui0row.IsCaptainsOrders4SuitIdNull()
                        && sui0row.CaptainsOrders4SuitId == suitrow.Id)
                    {
                        sui0row.Delete();
                    }
                }
                suitrow.Delete();
                // The suit's captain order is deleted too, so no empty order is left behind.
                NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow dr1 = capDT.FindById(mRow.CaptainsOrderId);
                dr1.Delete();
                dispayOrderFoodsDT.RemoveOrderFoodsRow(mRow);
            }
            else
            {
                // 菜类校验
                CheckFoodMustEstimate(mRow.FoodId);

                NewMealBusinessDataSet.OrderFoodsRow dr0 = orderFoodsDT.FindById(mRow.Id);
                this.OperateLog("删除菜例", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr0.FoodNo + dr0.FoodName + "数量：" + dr0.Quantity.ToString());

                // The saved row is marked deleted before its production methods and display lines
                // are removed.
                dr0.Delete();
                for (int j = 0; j < ofProductionDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow dr0row = ofProductionDT[j];
                    if (dr0row.OrderFoodId == mRow.Id)
                    {
                        ofProductionDT.RemoveMeal_OrderFoodProductionMethodsRow(dr0row);
                    }
                    else
                    {
                        j++;
                    }
                }

                // Production lines under this food are removed before the food's own display row.
                for (int j = 0; j < dispayOrderFoodsDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.OrderFoodsRow dr0row = dispayOrderFoodsDT[j];
                    if (dr0row.IsProduction == true
                             && dr0row.FoodTypeId == mRow.Id)
                    {
                        dispayOrderFoodsDT.RemoveOrderFoodsRow(dr0row);
                    }
                    else
                    {
                        j++;
                    }
                }

                dispayOrderFoodsDT.RemoveOrderFoodsRow(mRow);
            }

            if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
            {
                SaveBill(null, false);
                isMustSaveBill = false;
            }
        }

        /// <summary>
        /// 赠菜(各种菜)
        /// </summary>
        public void GiftAFood(NewMealBusinessDataSet.OrderFoodsRow mRow, Guid approveId)
        {
            // Toggles the gift state. A normal food becomes a gratis food after the approver's
            // limits and rights are checked, and a gratis food is set back to normal with no
            // checks.
            NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(mRow.Id);
            EmployeeDataSet.EmployeesRow emRow = emDT.FindById(approveId);
            if (mRow.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food)
            {
                // Approver number "001" skips all three checks below.
                if (emRow.EmployeeNo != "001")
                {

                    // The approver's Comment is parsed as a monthly gift amount. If it is empty,
                    // cannot be parsed or is not above zero, the monthly check is skipped.
                    if (emRow.Comment != string.Empty)
                    {
                        decimal mRestAmount = 0;
                        try
                        {
                            mRestAmount = decimal.Parse(emRow.Comment);
                        }
                        catch { }

                        decimal mUsedAmount = 0;
                        if (mRestAmount > 0)
                        {
                            HsHotelDAL.MealDAL.DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter tagratAdapter = new Obneza.HsHotelDAL.MealDAL.DS4LocalReportTableAdapters.V_GratisOrderFoodsTableAdapter();
                            // Adds up the dues of all gratis lines approved by this employee
                            // between MealEnvironment.StartMonth and EndMonth, with "%" passed for
                            // the other filters.
                            foreach (DS4LocalReport.V_GratisOrderFoodsRow temrow in tagratAdapter.GetData(MealEnvironment.StartMonth, MealEnvironment.EndMonth, "%", "%", "%", emRow.EmployeeNo, "%"))
                            {
                                mUsedAmount += temrow.Dues4Food;
                            }

                            // For example a limit of 500 with 420 used refuses a line whose dues
                            // are 100, since 520 is more than 500.
                            if (mRow.Dues4Food + mUsedAmount > mRestAmount)
                            {
                                string err = string.Format("超过月累计赠送限额不能赠送\r\n批准人“{0}”的月累计赠送限额为：{1}\r\n已赠送：{2}",
                                    emRow.EmployeeName, mRestAmount.ToString("0.00"), mUsedAmount.ToString("0.00"), mRow.Dues4Food.ToString("0.00"));

                                // For PDA orders the refusal is thrown as an exception instead of
                                // being shown in a message box.
                                if (isPDAOrder)
                                {
                                    throw new Exception(err);
                                }

                                HshotelMessage.CheckInformationMessage(err);
                                return;
                            }
                        }
                    }
                    // IdentityCard is parsed as a price cap. A line whose unit price is above the
                    // cap cannot be gifted, whatever its quantity.
                    if (emRow.IdentityCard != string.Empty)
                    {
                        decimal mRestPrice = 0;
                        try
                        {
                            mRestPrice = decimal.Parse(emRow.IdentityCard);
                        }
                        catch { }

                        if (mRestPrice > 0)
                        {
                            if (mRow.Price > mRestPrice)
                            {
                                string err = string.Format("超过菜例赠送限价，不能赠送\r\n批准人“{0}”的菜例赠送限价为：{1}", emRow.EmployeeName, mRestPrice.ToString("0.00"));

                                if (isPDAOrder)
                                {
                                    throw new Exception(err);
                                }

                                HshotelMessage.CheckInformationMessage(err);
                                return;
                            }
                        }
                    }
                    rowEmpowermentActions = null;
                    // Single quotes in the employee number are doubled so that the DataTable
                    // filter string stays valid.
                    DataRow[] rEmpowementActions = dtEmpowermentActions.Select("EmployeeNo='" + emRow.EmployeeNo.Replace("'", "''") + "'");

                    if (rEmpowementActions.Length > 0)
                    {
                        rowEmpowermentActions = rEmpowementActions[0] as TerminalEmployeeDataSet.Empowerment_ActionsRow;
                    }

                    // When the approver's action row has Comment equal to "False", the approver
                    // needs an entry for this food's type in the gift-type table.
                    if (rowEmpowermentActions != null && rowEmpowermentActions.Comment == bool.FalseString)
                    {
                        DataRow[] dr1 = dtGiftFoodType.Select("EmployeeId ='" + emRow.Id + "' AND FoodTypeId ='" + mRow.FoodTypeId + "'");
                        if (dr1.Length <= 0)
                        {
                            string err = string.Format("批准人“{0}”没有赠送“{1}”菜例的权限", emRow.EmployeeName, mRow.FoodName);

                            if (isPDAOrder)
                            {
                                throw new Exception(err);
                            }

                            HshotelMessage.CheckInformationMessage(err);
                            return;
                        }
                    }
                }

                mRow.OrderFoodCategory = (byte)EnumOrderFoodCategory.GratisFood;
                mRow.ApproverId = approveId;
                // The charge drops to zero while the dues keep the full price times quantity, so
                // the gift's value is still recorded.
                mRow.Charge4Food = 0;

                dr.OrderFoodCategory = (byte)EnumOrderFoodCategory.GratisFood;
                dr.Dues4Food = dr.Price * dr.Quantity;
                dr.Charge4Food = 0;
                dr.ApproverId = approveId;

                // Production lines under this food are given the same category as the food.
                foreach (NewMealBusinessDataSet.OrderFoodsRow drtext in dispayOrderFoodsDT)
                {
                    if (drtext.IsProduction == true && drtext.FoodTypeId == mRow.Id)
                    {
                        drtext.OrderFoodCategory = (byte)EnumOrderFoodCategory.GratisFood;
                    }
                }

                this.OperateLog("赠菜", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
            }
            else
            {
                // Reverting clears the approver and sets the charge back to the dues.
                mRow.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;
                mRow.Charge4Food = mRow.Dues4Food;
                mRow.SetApproverIdNull();

                dr.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;
                dr.Dues4Food = dr.Quantity * dr.Price;
                dr.Charge4Food = dr.Dues4Food;
                dr.SetApproverIdNull();

                foreach (NewMealBusinessDataSet.OrderFoodsRow drtext in dispayOrderFoodsDT)
                {
                    if (drtext.IsProduction == true && drtext.FoodTypeId == mRow.Id)
                    {
                        drtext.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;

                    }
                }

                this.OperateLog("取消赠菜", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
            }

            // The && is evaluated before the ||, so the bill is saved when the approver is not
            // "001" and has a monthly amount, or when the card limit is enforced.
            if (emRow.EmployeeNo != "001" && emRow.Comment != string.Empty || IsCheckCardAmountLimit == true)
            {
                SaveBill(null, false);
            }
        }

        /// <summary>
        /// 赠菜(礼包赠送菜例)
        /// </summary>
        public void GiftAFood(NewMealBusinessDataSet.OrderFoodsRow mRow, Guid approveId, Guid GiftId)
        {

            // Gifts a food from a gift pack. It only turns normal foods into gratis ones and does
            // no limit or permission checks.
            NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(mRow.Id);
            EmployeeDataSet.EmployeesRow emRow = emDT.FindById(approveId);
            if (mRow.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food)
            {
                mRow.OrderFoodCategory = (byte)EnumOrderFoodCategory.GratisFood;
                mRow.ApproverId = approveId;
                // IsGifts and GiftsId link the line to the gift pack on both rows.
                mRow.IsGifts = true;
                mRow.GiftsId = GiftId;
                mRow.Charge4Food = 0;

                dr.OrderFoodCategory = (byte)EnumOrderFoodCategory.GratisFood;
                dr.Dues4Food = dr.Price * dr.Quantity;
                dr.Charge4Food = 0;
                dr.ApproverId = approveId;
                dr.IsGifts = true;
                dr.GiftsId = GiftId;

                this.OperateLog("礼包赠菜", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No + "菜例：" + dr.FoodNo + dr.FoodName + "数量：" + dr.Quantity.ToString());
            }

            // Here the approver row is only used to decide whether the bill is saved.
            if (emRow.EmployeeNo != "001" && emRow.Comment != string.Empty)
            {
                SaveBill(null, false);
            }

        }
        /// <summary>
        /// 设置备注(新菜)
        /// </summary>
        public void SetFoodComment(NewMealBusinessDataSet.OrderFoodsRow mRow, byte mApplicablePriceSpec, decimal mPrice,
                                decimal mQty, bool mIsSering, string mComment)
        {
            // Overwrites spec, price, quantity, comment and serving flag on the display row. The
            // saved row then copies them and sets its charge equal to its dues.
            mRow.Quantity = mQty;
            mRow.Price = mPrice;
            mRow.Dues4Food = mQty * mPrice;
            mRow.Comment = mComment;
            mRow.ApplicablePriceSpec = mApplicablePriceSpec;
            mRow.IsServing = mIsSering;

            NewMealBusinessDataSet.OrderFoodsRow dr = orderFoodsDT.FindById(mRow.Id);
            dr.Quantity = mRow.Quantity;
            dr.Price = mRow.Price;
            dr.Dues4Food = mRow.Price * mRow.Quantity;
            dr.Charge4Food = dr.Dues4Food;
            dr.ApplicablePriceSpec = mRow.ApplicablePriceSpec;
            dr.IsServing = mRow.IsServing;

            if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow prorow in ofProductionDT)
                {
                    // Production methods of this food with an IncreaseTypes value above 1 are
                    // priced as a percentage of the food's price. Values that are null, 0 or 1 are
                    // left as they are.
                    if (prorow.OrderFoodId == mRow.Id
                        && false == prorow.IsIncreaseTypesNull()
                        && prorow.IncreaseTypes > 0
                        && prorow.IncreaseTypes != 1)
                    {
                        // Quantity times price times percentage, rounded. For example quantity 2,
                        // price 38 and 10 percent give 7.60.
                        prorow.ProductionAmount = Math.Round(prorow.ProductionQuantity * mRow.Price * prorow.Percentage / 100, 2);

                        foreach (NewMealBusinessDataSet.OrderFoodsRow productionLine in dispayOrderFoodsDT)
                        {
                            // The shown production line is found by its parent Id and by its food
                            // number matching the production number. With the figures above its
                            // price becomes 3.80.
                            if (productionLine.FoodTypeId == mRow.Id
                                && productionLine.FoodNo == prorow.ProductionNo)
                            {
                                productionLine.Price = Math.Round(mRow.Price * prorow.Percentage / 100, 2);
                                productionLine.Dues4Food = productionLine.Price * productionLine.Quantity;

                            }
                        }
                    }
                }
            }

            if (isMustSaveBill == true || IsCheckCardAmountLimit == true)
            {
                // PDA orders are not saved here, and isMustSaveBill then stays set for a later
                // save.
                if (false == isPDAOrder)
                {
                    SaveBill(null, false);
                    isMustSaveBill = false;
                }
            }
        }


    }
}

/*
 * Handles returns and edits of dishes on a dining bill that is held in in-memory typed DataTables:
 * orderFoodsDT holds the lines to be saved, and dispayOrderFoodsDT holds the lines shown,
 * including extra production-method rows, sort flags and display flags. A return never edits the
 * original line. It adds a negative-quantity line that points back to the original through
 * ReactOnId, and it reverses the production methods in ofProductionDT when the whole quantity is
 * returned. ReturnASuit nets off earlier returns and then drives ReturnAFood with saving turned
 * off, so each return line is queued in mSubmitFoodList and written by one SaveBill call. Score
 * exchange records or cancels club-card points for a dish before saving. The spec, quantity and
 * price edits recompute the amounts on both the display row and the order row that share the same
 * Id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Obneza.Generic;
using Obneza.Common;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;


using FoodRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow;
using OrderFoodsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow;
using OrderFoodsDataTable = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable;
using Meal_OrderFoodProductionMethodsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow;
using Meal_Meal_CaptainsOrders4SuitsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow;
using Meal_UseGroupBuyCouponsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow;
using Meal_ScoreExchangeFoodRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ScoreExchangeFoodRow;
using FoodsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodsRow;
using FoodMultiSpecificationRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodMultiSpecificationRow;
using SuitsRow = Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.SuitsRow;
using SuitDetailsRow = Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.SuitDetailsRow;
using UseClubCardsRow = Obneza.HsHotelDAL.MealDAL.PromotionDataSet.UseClubCardsRow;
using V_ClubCardsRow = Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow;

namespace Obneza.Meal
{
    /// <summary>
    /// 【点菜业务】业务实现类
    /// </summary>
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 执行退菜
        /// </summary>
        public void ReturnAFood(FoodRow returnRow, FoodRow suitcaprow,
            decimal returnQuantity, int returnReasonId, Guid approverId, String approverPass, Boolean isSave)
        {
            FoodRow sourceRow = returnRow;

            // Switches to the display-table row with the same Id. The code has no null check, so
            // the row must exist in dispayOrderFoodsDT.
            returnRow = this.dispayOrderFoodsDT.FindById(returnRow.Id);
            // A suit detail passed without its suit row gets the display row whose Id equals the
            // detail's CaptainsOrderId.
            if (returnRow.IsSuitDetail && suitcaprow == null)
            {
                suitcaprow = this.dispayOrderFoodsDT.FindById(returnRow.CaptainsOrderId);
            }


            // The return line is a new order row that copies the dish identity and price fields
            // from the line being returned.
            FoodRow backRow = (FoodRow)this.orderFoodsDT.NewOrderFoodsRow();

            backRow.Id = Guid.NewGuid();
            backRow.CaptainsOrderId = returnRow.CaptainsOrderId;

            backRow.SequenceNo = 0;

            backRow.FoodTypeId = returnRow.FoodTypeId;
            backRow.FoodTypeName = returnRow.FoodTypeName;
            backRow.FoodId = returnRow.FoodId;
            backRow.FoodNo = returnRow.FoodNo;
            backRow.FoodName = returnRow.FoodName;
            backRow.Spell = returnRow.Spell;
            backRow.Specification = returnRow.Specification;
            backRow.ApplicablePriceSpec = (byte)1;
            backRow.Price = returnRow.Price;
            backRow.IsBasis = returnRow.IsBasis;
            backRow.IsDisableDiscount = returnRow.IsDisableDiscount;
            backRow.Commission = returnRow.Commission;
            // A return is a negative quantity, so the amounts below come out negative. For
            // example, a price of 30 and a return of 2 give Dues4Food -60. Charge4Food copies that
            // value, and the copied Discount is not applied to it.
            backRow.Quantity = -returnQuantity;
            backRow.CountUnitQuantity = 0;
            backRow.OrderFoodCategory = returnRow.OrderFoodCategory;

            backRow.IsDeleted = false;
            // IsReturnSale together with ReactOnId links this line to the original. ReturnASuit
            // relies on this link to net earlier returns off each dish.
            backRow.IsReturnSale = true;
            backRow.ReturnReasonId = returnReasonId;
            backRow.ApproverId = approverId;
            backRow.ReactOnId = returnRow.Id;

            backRow.Comment = string.Empty;
            backRow.Dues4Food = backRow.Price * backRow.Quantity;
            backRow.Discount = returnRow.Discount;
            backRow.IsSingleDiscount = returnRow.IsSingleDiscount;
            backRow.Charge4Food = backRow.Dues4Food;

            backRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            backRow.IsServing = returnRow.IsServing;

            // The new line starts unsubmitted and unprinted, so it is picked up by the save that
            // follows (SaveBill now, or the queued batch).
            backRow.IsSubmitted = false;
            backRow.IsPrinted = false;
            backRow.IsHurried = false;
            backRow.IsServed = false;

            backRow.OrdererId = this.mOperRow.Id;
            backRow.OperatorId = this.mOperRow.Id;

            backRow.SpecificationNo = returnRow.SpecificationNo;
            backRow.ConsumptionRatio = returnRow.ConsumptionRatio;//套餐中的退菜的消费比例暂时时按原菜例的消费比例计算
            backRow.IsConsignment = returnRow.IsConsignment;
            backRow.IsGroupBuyFood = returnRow.IsGroupBuyFood;
            // Club price discount, score exchange and price promotion are not carried over to the
            // return line.
            backRow.ClubPriceDis = 0;
            backRow.IsScoreExchange = false;

            backRow.IsPromotion = false;
            backRow.PricePromotionDis = 0M;

            if (suitcaprow != null)//如果是套餐明细
            {
                backRow.IsSuitDetail = true;
            }
            else
            {
                backRow.IsSuitDetail = false;
            }




            // SequenceNo becomes one past the highest SequenceNo among non-deleted rows of the
            // same captain order. For example, existing 1, 2 and 4 give 5. Deleted rows are
            // skipped because reading their fields throws.
            Int32 mtemp = 0;
            foreach (OrderFoodsRow tempRow in this.orderFoodsDT)
            {
                if (tempRow.RowState != DataRowState.Deleted && tempRow.CaptainsOrderId == backRow.CaptainsOrderId)
                {
                    if (tempRow.SequenceNo > mtemp)
                    {
                        mtemp = tempRow.SequenceNo;
                    }
                }
            }
            backRow.SequenceNo = mtemp + 1;

            // The row is added to the order table first. ImportRow then puts a copy into the
            // display table, and that copy is fetched again by Id so that display-only edits stay
            // off orderFoodsDT.
            this.orderFoodsDT.AddOrderFoodsRow(backRow);
            this.dispayOrderFoodsDT.ImportRow(backRow);

            #region 拆分作法
            OrderFoodsRow dispayRow = this.dispayOrderFoodsDT.FindById(backRow.Id);

            // Display flags are reset here. The suit branch below sets IsSuitDetail and IsDisplay
            // again.
            dispayRow.IsSuit = false;
            dispayRow.IsSuitDetail = false;
            dispayRow.IsGroupBuyFood = false;
            dispayRow.IsDisplay = true;
            dispayRow.SortFlag = 0;

            Int32 tSortFlag = 0;//SortFlag排序序号
            // A standalone return goes after the highest SortFlag among rows that are neither
            // suits nor suit details. For example, a maximum of 7 gives 8.
            if (suitcaprow == null)//非套餐
            {
                foreach (OrderFoodsRow mRow in this.DispayOrderFoodsDT)
                {
                    if (!mRow.IsSuit && !mRow.IsSuitDetail && mRow.SortFlag > tSortFlag)
                    {
                        tSortFlag = mRow.SortFlag;
                    }
                }
                dispayRow.SortFlag = tSortFlag + 1;
            }
            else//套餐
            {
                // Scans the rows of this captain order. tSortFlag climbs to their highest
                // SortFlag, and each time a suit detail raises it, tIsShowDispay takes that row's
                // IsDisplay and tIsLastShow becomes false. The new row still has SortFlag 0, so it
                // never counts.
                Boolean tIsShowDispay = false;//套餐下第一个显示菜例的显示状态
                Boolean tIsLastShow = true;//是否是最后一个
                foreach (OrderFoodsRow mRow in this.DispayOrderFoodsDT)
                {
                    if (mRow.CaptainsOrderId == returnRow.CaptainsOrderId && tSortFlag < mRow.SortFlag)
                    {
                        tSortFlag = mRow.SortFlag;
                        if (mRow.IsSuitDetail)//如果是套餐明细
                        {
                            tIsLastShow = false;//不是最后一个

                            if (tIsShowDispay != mRow.IsDisplay)//第一个显示菜例是【非显示】状态
                            {
                                tIsShowDispay = mRow.IsDisplay;//修改为显示状态
                            }
                        }
                    }
                }
                // The return line goes right after the suit's last row and takes the display state
                // of the last detail that raised the maximum.
                dispayRow.SortFlag = tSortFlag + 1;
                backRow.IsGroupBuyFood = returnRow.IsGroupBuyFood;
                dispayRow.IsSuitDetail = true;
                dispayRow.IsDisplay = tIsShowDispay;//会导致最后一个为显示被覆盖为不显示
                // tIsLastShow stays true when no suit detail raised the maximum, and in that case
                // the row is always shown.
                if (tIsLastShow)//如果是最后一个
                {
                    dispayRow.IsDisplay = true;
                }
            }

            #region 拆分作法
            // Production methods are reversed only when the whole quantity is returned. A partial
            // return leaves them on the original line.
            if (sourceRow.Quantity == returnQuantity)//执行全退菜例操作时退作法
            {
                if (this.ofProductionDT != null && this.ofProductionDT.Rows.Count > 0)
                {
                    String tProductionText = string.Empty;
                    for (Int32 k = 0; k < this.ofProductionDT.Rows.Count; k++)
                    {
                        Meal_OrderFoodProductionMethodsRow mRow = this.ofProductionDT[k];

                        // Only methods of the returned line with a nonzero quantity are reversed.
                        if (mRow.OrderFoodId == returnRow.Id && mRow.ProductionQuantity != 0)
                        {
                            // Marks the original method as returned. The mirrored row created next
                            // carries the negative quantity and amount.
                            mRow.IsBack = true;

                            Meal_OrderFoodProductionMethodsRow prdRow =
                                this.ofProductionDT.NewMeal_OrderFoodProductionMethodsRow();
                            prdRow.OrderFoodId = dispayRow.Id;
                            prdRow.ProductionMethodId = mRow.ProductionMethodId;

                            prdRow.ProductionNo = mRow.ProductionNo;
                            prdRow.ProductionMethodName = mRow.ProductionMethodName;
                            prdRow.Spell = mRow.Spell;
                            prdRow.ProcessCharge = mRow.ProcessCharge;
                            prdRow.IncreaseTypes = mRow.IncreaseTypes;
                            prdRow.QuantityIncrease = mRow.QuantityIncrease;
                            prdRow.Percentage = mRow.Percentage;
                            prdRow.ProductionQuantity = -mRow.ProductionQuantity;
                            prdRow.ProductionAmount = -mRow.ProductionAmount;

                            prdRow.DisplayNo = mRow.DisplayNo;

                            prdRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
                            prdRow.OrderId = this.mOperRow.Id;
                            prdRow.IsReturnSale = true;
                            prdRow.IsBack = false;
                            prdRow.ItemType = mRow.ItemType;

                            this.ofProductionDT.AddMeal_OrderFoodProductionMethodsRow(prdRow);

                            // A method with a surcharge (IncreaseTypes above 0) gets its own
                            // display row. Any other method is folded into the comment text.
                            if (!mRow.IsIncreaseTypesNull() && mRow.IncreaseTypes > 0)
                            {
                                OrderFoodsRow proRow = this.dispayOrderFoodsDT.NewOrderFoodsRow();

                                proRow.Id = Guid.NewGuid();
                                proRow.CaptainsOrderId = dispayRow.CaptainsOrderId;

                                proRow.SequenceNo = 0;

                                // FoodTypeId holds the parent line's Id. ModifyFoodSpeci and
                                // ModifyFoodPrice find these rows through FoodTypeId together with
                                // the production number and name.
                                proRow.FoodTypeId = dispayRow.Id;
                                proRow.FoodTypeName = "做法";
                                proRow.FoodId = proRow.Id;
                                proRow.FoodNo = mRow.ProductionNo;
                                proRow.FoodName = mRow.ProductionMethodName;
                                proRow.Spell = mRow.Spell;
                                proRow.Specification = "";
                                proRow.ApplicablePriceSpec = (byte)1;
                                // Type 1 uses the flat ProcessCharge. Any other type takes a
                                // percentage of the dish price, so a price of 48 at Percentage 15
                                // gives 7.20.
                                if (mRow.IncreaseTypes == 1)
                                {
                                    proRow.Price = mRow.ProcessCharge;
                                }
                                else
                                {
                                    proRow.Price = Math.Round(dispayRow.Price * mRow.Percentage / 100, 2);
                                }
                                proRow.IsBasis = true;
                                proRow.IsDisableDiscount = false;
                                proRow.Commission = 0;
                                // Negative like the return line, so a price of 7.20 at quantity -1
                                // gives Dues4Food -7.20, with no discount (Discount 100).
                                proRow.Quantity = -mRow.ProductionQuantity;
                                proRow.CountUnitQuantity = 0;
                                proRow.OrderFoodCategory = dispayRow.OrderFoodCategory;

                                proRow.IsDeleted = false;
                                proRow.IsReturnSale = dispayRow.IsReturnSale;
                                // This row points to itself, not to an original line.
                                proRow.ReactOnId = proRow.Id;

                                proRow.Comment = string.Empty;
                                proRow.Dues4Food = proRow.Price * proRow.Quantity;
                                proRow.Discount = 100;
                                proRow.Charge4Food = proRow.Dues4Food;

                                proRow.OrderDatetime = mRow.OrderDatetime;
                                proRow.IsServing = true;

                                proRow.IsSubmitted = true;
                                proRow.IsPrinted = false;
                                proRow.IsHurried = false;
                                proRow.IsServed = false;

                                proRow.OrdererId = mRow.OrderId;
                                proRow.OperatorId = mRow.OrderId;

                                proRow.SpecificationNo = "0";
                                proRow.ConsumptionRatio = 0;
                                proRow.IsConsignment = false;
                                proRow.ClubPriceDis = 0;
                                proRow.IsScoreExchange = false;
                                proRow.IsPromotion = false;

                                proRow.IsSuit = false;
                                proRow.IsSuitDetail = dispayRow.IsSuitDetail; ;
                                proRow.PricePromotionDis = 0m;
                                proRow.IsProduction = true;
                                // Each surcharge row takes the next SortFlag, so it sorts directly
                                // after the return line.
                                tSortFlag = tSortFlag + 1;
                                proRow.SortFlag = tSortFlag;
                                proRow.IsDisplay = dispayRow.IsDisplay;
                                proRow.IsGroupBuyFood = dispayRow.IsGroupBuyFood;

                                // Added only to the display table. orderFoodsDT never holds these
                                // rows.
                                this.dispayOrderFoodsDT.AddOrderFoodsRow(proRow);
                            }
                            else if (mRow.ProductionQuantity > 1)
                            {
                                // A quantity above 1 appends the name, then X, then the quantity
                                // as formatted by GetDecString. A single quantity appends only the
                                // name. Each part is preceded by a comma.
                                tProductionText += "," + mRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(mRow.ProductionQuantity);
                            }
                            else
                            {
                                tProductionText = tProductionText + "," + mRow.ProductionMethodName;
                            }
                        }
                    }
                    if (tProductionText != string.Empty)
                    {
                        // Drops the leading comma. For example, ",A,B" becomes "A,B".
                        tProductionText = tProductionText.Substring(1);
                        // Any existing comment is kept after the production text.
                        if (dispayRow.Comment != string.Empty)
                        {
                            dispayRow.Comment = tProductionText + "," + dispayRow.Comment;
                        }
                        else
                        {
                            dispayRow.Comment = tProductionText;
                        }
                    }
                }
            }
            #endregion
            #endregion

            // The logged quantity is the display row's quantity, which is negative.
            this.OperateLog("退菜", "成功，台位号：" + this.tableRow.DiningTableNo + "账单号：" +
                this.BillRow.No + "菜例：" + dispayRow.FoodNo + dispayRow.FoodName + "数量：" + dispayRow.Quantity.ToString());

            // With isSave the line is saved at once. Otherwise it is queued in mSubmitFoodList,
            // which ReturnASuit saves in one batch.
            if (isSave)
            {
                this.SaveBill(dispayRow, false);
            }
            else
            {
                this.mSubmitFoodList.Add(dispayRow);
            }

            // Re-sorts the view so that the new return and surcharge rows appear in SortFlag
            // order.
            this.dispayOrderFoodsDT.DefaultView.Sort = "SortFlag Asc";
        }

        /// <summary>
        /// 执行套餐退菜操作（可执行部分套餐退菜和全套餐退菜）
        /// </summary>
        /// <param name="suitcaprow">需退的套餐</param>
        /// <param name="returnQuantity">退菜数量</param>
        /// <param name="returnReasonId">退菜原因</param>
        /// <param name="approverId">退菜审核人账号ID</param>
        /// <param name="approverPass">退菜审核人密码</param>
        public void ReturnASuit(FoodRow suitcaprow, Decimal returnQuantity, Int32 returnReasonId, Guid approverId, String approverPass)
        {
            //首先找出此套餐下的所有菜例
            OrderFoodsDataTable suitFoodDT = new OrderFoodsDataTable();
            // Collects the submitted, not-yet-returned lines of the suit's captain order into a
            // separate table. ImportRow copies them, so the netting below does not change
            // orderFoodsDT.
            foreach (OrderFoodsRow ofRow in this.orderFoodsDT)
            {
                if (ofRow.RowState != DataRowState.Deleted && ofRow.IsReturnSale == false &&
                    ofRow.IsSubmitted && ofRow.CaptainsOrderId == suitcaprow.CaptainsOrderId)
                {
                    suitFoodDT.ImportRow(ofRow);
                }
            }
            //计算退菜菜例时退掉退套餐的数量
            foreach (OrderFoodsRow ofRow in this.orderFoodsDT)
            {
                // Nets each earlier return off its original through ReactOnId. For example,
                // ordered 3 and returned -1 leaves 2, while returned -3 removes the line. The
                // break right after the match ends the inner loop before the changed table is
                // enumerated again.
                if (ofRow.RowState != DataRowState.Deleted && ofRow.IsReturnSale == true)
                {
                    foreach (OrderFoodsRow orderRow in suitFoodDT)
                    {
                        if (orderRow.Id == ofRow.ReactOnId)
                        {
                            if (orderRow.Quantity == -ofRow.Quantity)
                            {
                                suitFoodDT.RemoveOrderFoodsRow(orderRow);
                            }
                            else
                            {
                                orderRow.Quantity = orderRow.Quantity + ofRow.Quantity;
                                orderRow.Dues4Food = orderRow.Quantity * orderRow.Price;
                            }
                            break;
                        }
                    }
                }
            }


            // The log records the suit's current quantity, not returnQuantity.
            String bllLogContent = "退套餐";
            String bllLogDetail = "成功，台位号：" + this.tableRow.DiningTableNo + "账单号：" +
                this.BillRow.No + "套餐：" + suitcaprow.FoodNo + suitcaprow.FoodName + "数量：" + suitcaprow.Quantity;
            this.OperateLog(bllLogContent, bllLogDetail);

            // Distinct FoodIds of the detail lines that are returned here, passed to the advice
            // note at the end.
            IList<Guid> tPrintFoodIds = new List<Guid>();

            // In the usual mode the queue starts empty. With IsSubmitAllReturnSuit set, the queue
            // is kept and no detail returns or save happen in this method.
            if (!this.IsSubmitAllReturnSuit)
            {
                this.mSubmitFoodList = new List<OrderFoodsRow>();
            }
            //退菜数量等于套餐数量
            if (returnQuantity == suitcaprow.Quantity)
            {
                if (!this.IsSubmitAllReturnSuit)
                {
                    // 是否退套餐
                    foreach (OrderFoodsRow ofsdRow in suitFoodDT)
                    {
                        // isReturnSuit is set only for the length of each ReturnAFood call.
                        this.isReturnSuit = true;
                        // The quantity passed is the netted remainder, so ReturnAFood treats it as
                        // a full return and also reverses the detail's production methods.
                        ReturnAFood(ofsdRow, suitcaprow, ofsdRow.Quantity, returnReasonId, approverId, approverPass, false);
                        this.isReturnSuit = false;
                        if (!tPrintFoodIds.Contains(ofsdRow.FoodId))
                        {
                            tPrintFoodIds.Add(ofsdRow.FoodId);
                        }
                    }
                }
                // The suit's cap4suit row is found by the suit row's Id, then its Price4Suit is
                // zeroed and its Quantity is set to 1.
                Meal_Meal_CaptainsOrders4SuitsRow cap4suitRow = this.cap4suitDT.FindById(suitcaprow.Id);
                cap4suitRow.Price4Suit = 0;
                cap4suitRow.Quantity = 1;

                // The suit's display row is kept with zero price and amounts at quantity 1, rather
                // than removed.
                OrderFoodsRow captainRow = this.dispayOrderFoodsDT.FindById(suitcaprow.Id);//我们点的套餐
                
                captainRow.Price = 0;
                captainRow.Charge4Food = 0;
                captainRow.Dues4Food = 0;
                //点单数量设置为1
                captainRow.Quantity = 1;

                //退套餐消费券
                foreach (Meal_UseGroupBuyCouponsRow couponRow in this.mUseSuitCouponsDT)
                {
                    // Only the first coupon row of this suit is marked returned, with a quantity
                    // of 1.
                    if (couponRow.CaptainsOrders4SuitId == cap4suitRow.Id)
                    {
                        couponRow.CouponQuantity = 1;
                        couponRow.IsReturnSale = true;
                        break;
                    }
                }
            }
            //退菜数量不等于套餐数量
            else
            {
                if (!this.IsSubmitAllReturnSuit)
                {
                    // Partial return: the suit definition decides how many of each detail go back.
                    SuitsRow suitRow = this.suitDT.FindById(suitcaprow.FoodId);
                    if (suitRow != null)
                    {
                        foreach (OrderFoodsRow suitCapDetailRow in suitFoodDT)
                        {
                            foreach (SuitDetailsRow detailRow in suitRow.SuitDetails)
                            {
                                // A detail is returned only if its quantity scales with the suit
                                // count (by the global setting or by its own flag) and its
                                // remainder equals exactly the per-suit quantity times the suit
                                // quantity. For example, with 2 per suit, 3 suits and 6 remaining,
                                // returning 1 suit returns 2. Other details are left alone.
                                if (MealEnvironment.IsAddFoodQtyBySuitQty ||
                                                  detailRow.IsChangeBySuitQuantity)
                                {
                                    if (detailRow.FoodId == suitCapDetailRow.FoodId &&
                                          detailRow.Quantity * suitcaprow.Quantity == suitCapDetailRow.Quantity)
                                    {
                                        // The quantity passed is smaller than the remainder, so
                                        // ReturnAFood does not reverse the detail's production
                                        // methods.
                                        ReturnAFood(suitCapDetailRow, suitcaprow, detailRow.Quantity *
                                            returnQuantity, returnReasonId, approverId, approverPass, false);
                                        if (!tPrintFoodIds.Contains(suitCapDetailRow.FoodId))
                                        {
                                            tPrintFoodIds.Add(suitCapDetailRow.FoodId);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                Meal_Meal_CaptainsOrders4SuitsRow cap4suitRow = this.cap4suitDT.FindById(suitcaprow.Id);
                // Convert.ToInt32 rounds the decimal difference to the nearest whole number. For
                // example, 3 - 1 gives 2.
                cap4suitRow.Quantity = Convert.ToInt32((Decimal)cap4suitRow.Quantity - returnQuantity);

                //退套餐消费券
                foreach (Meal_UseGroupBuyCouponsRow couponRow in this.mUseSuitCouponsDT)
                {
                    if (couponRow.CaptainsOrders4SuitId == cap4suitRow.Id)
                    {
                        // The coupon quantity follows the remaining suit count, and only the first
                        // matching coupon row is changed.
                        couponRow.CouponQuantity = cap4suitRow.Quantity;
                        couponRow.IsReturnSale = true;
                        break;
                    }
                }

                OrderFoodsRow captainRow = this.dispayOrderFoodsDT.FindById(suitcaprow.Id);//我们点的套餐
                // Works from the suit quantity passed in and keeps the unit price. For example, 3
                // suits at 88 with 1 returned give 2 × 88 = 176.
                captainRow.Quantity = suitcaprow.Quantity - returnQuantity;
                captainRow.Charge4Food = captainRow.Quantity * captainRow.Price;
                captainRow.Dues4Food = captainRow.Charge4Food;
            }

            // All queued return lines are written by one SaveBill call while isReturnSuit is true.
            // The finally block resets the flag even when the save throws, but the queue is
            // cleared only after a successful save.
            if (mSubmitFoodList.Count > 0 && !this.IsSubmitAllReturnSuit)
            {
                try
                {
                    this.isReturnSuit = true;
                    SaveBill(null, false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    this.isReturnSuit = false;
                }
                mSubmitFoodList.Clear();
            }

            //打印退单
            String mitemName = tableRow.DiningTableNo + "(" + tableRow.DiningTableName + ")退套餐 " +
              suitcaprow.FoodName + " 数量：" + returnQuantity.ToString();
            // The advice note is printed in every case. In IsSubmitAllReturnSuit mode its food id
            // list is empty.
            mPrintconsumBills.CreateAAdviceNoteBill(tableRow.Id, mitemName, "退套餐",
                 HsHotelEnvironment.CurrentOperator.Id, HsHotelEnvironment.CurrentOperator.EmployeeName, this.BillRow.Id, tPrintFoodIds);
        }


        /// <summary>
        /// 获取菜例的兑换积分
        /// </summary>
        /// <param name="mRow">点菜信息</param>
        /// <returns>兑换积分，小于0为非法兑换</returns>
        public Int32 GetFoodExchangeScore(OrderFoodsRow mRow)
        {
            //没有基础资料的菜例
            if (mRow.FoodId == Guid.Empty)
            {
                // A line with no base food record cannot be exchanged, and the method returns -1.
                HshotelMessage.CheckInformationMessage("自定义套餐不能使用积分兑换");
                return -1;
            }
            //套餐明细不能兑换
            if (mRow.IsSuitDetail)
            {
                // Suit detail lines are rejected with -1.
                HshotelMessage.CheckInformationMessage("套餐中的菜例不能使用积分兑换");
                return -1;
            }
            Int32 mScore = 0;
            // A line that is already exchanged skips the lookup and returns 0, not a negative
            // value.
            if (!mRow.IsScoreExchange)
            {
                if (mRow.IsSuit)
                {
                    // Suits take their score from the matching suitDT row. If no row matches, the
                    // score stays 0 and is rejected below.
                    foreach (SuitsRow sut in this.suitDT)
                    {
                        if (sut.Id == mRow.FoodId)
                        {
                            mScore = sut.Scores;
                            break;
                        }
                    }
                }
                else
                {
                    // fRow is used without a null check, so the food must exist in foodDT.
                    // SpecificationNo "0" uses the food's own score. Any other value searches the
                    // multi-spec rows, and no match leaves 0.
                    FoodsRow fRow = this.foodDT.FindById(mRow.FoodId);
                    if (mRow.SpecificationNo != "0")
                    {
                        foreach (FoodMultiSpecificationRow ms in fRow.MultiSpeci)
                        {
                            if (ms.SpecificationNo == mRow.SpecificationNo)
                            {
                                mScore = ms.Scores;
                                break;
                            }
                        }
                    }
                    else
                    {
                        mScore = fRow.Scores;
                    }
                }
                // A score below 1 means none was set, so the method shows a message and returns
                // -1.
                if (mScore < 1)
                {
                    HshotelMessage.CheckInformationMessage("未设置兑换积分，不能兑换");
                    return -1;
                }
            }
            return mScore;
        }

        /// <summary>
        /// 菜例积分兑换
        /// </summary>
        /// <param name="mRow">兑换菜例</param>
        public void ScoreExchange(OrderFoodsRow mRow)
        {
            // Records a new exchange for a line not yet exchanged. Otherwise it loads the stored
            // exchange so it can be cancelled.
            if (!mRow.IsScoreExchange)
            {
                // Cleared so that only this dish's exchange rows are saved.
                scoreexchangeDT.Clear();
                foreach (UseClubCardsRow clubcarRow in MealPromotionClass.UseClubCardsList)
                {
                    // Each in-use card with points adds one row. The points are floored, so 150.8
                    // gives 150.
                    if (clubcarRow.UseScore > 0)
                    {
                        Meal_ScoreExchangeFoodRow scoreexchangeRow = this.scoreexchangeDT.NewMeal_ScoreExchangeFoodRow();
                        scoreexchangeRow.Id = Guid.NewGuid();
                        scoreexchangeRow.OrderFoodId = mRow.Id;
                        scoreexchangeRow.ClubcardId = clubcarRow.ClubCardId;
                        scoreexchangeRow.Scores = (Int32)Math.Floor(clubcarRow.UseScore);
                        scoreexchangeRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                        scoreexchangeRow.OperatTime = HsHotelEnvironment.GetServerDatetime();
                        scoreexchangeRow.clubcardno = clubcarRow.ClubCardNo;
                        scoreexchangeRow.StrComment = mRow.FoodName + " " + mRow.Quantity;
                        this.scoreexchangeDT.AddMeal_ScoreExchangeFoodRow(scoreexchangeRow);
                        this.OperateLog("积分兑换菜例", "台位号：" + this.tableRow.DiningTableNo + "账单号：" +
                            this.BillRow.No + "菜例：" + mRow.FoodNo + mRow.FoodName + "会员卡" +
                            clubcarRow.ClubCardNo + "积分：" + scoreexchangeRow.Scores.ToString());
                    }
                }
            }
            else
            {
                // Replaces the table with the stored exchange records of this line.
                this.scoreexchangeDT = this.seTa.GetData(mRow.Id);
                if (this.scoreexchangeDT.Rows.Count < 1)
                {
                    HshotelMessage.CheckInformationMessage("获取积分兑换信息出错，请与管理员联系！");
                    // Returns without saving when no records exist.
                    return;
                }
                else
                {
                    foreach (Meal_ScoreExchangeFoodRow scoreexchangeRow in scoreexchangeDT)
                    {
                        String tClubcardNo = string.Empty;
                        // The card number comes from the in-use card list first. If it is not
                        // there, the card is looked up by Id.
                        foreach (UseClubCardsRow clubcarRow in MealPromotionClass.UseClubCardsList)
                        {
                            if (clubcarRow.ClubCardId == scoreexchangeRow.ClubcardId)
                            {
                                tClubcardNo = clubcarRow.ClubCardNo;
                                break;
                            }
                        }
                        if (tClubcardNo == string.Empty)//没有找到
                        {
                            V_ClubCardsRow clubcarRow = this.clubcard.GetClubCardById(scoreexchangeRow.ClubcardId);
                            if (clubcarRow == null)//没找到
                            {
                                HshotelMessage.CheckInformationMessage("获取会员卡信息出错，请与管理员联系！");
                                // One missing card aborts the whole cancel before SaveBill. Rows
                                // already updated in this loop stay changed in memory.
                                return;
                            }
                            tClubcardNo = clubcarRow.ClubCardNo;
                        }
                        scoreexchangeRow.clubcardno = tClubcardNo;
                        scoreexchangeRow.StrComment = mRow.FoodName + " " + mRow.Quantity;
                        this.OperateLog("取消积分兑换菜例", "成功，台位号：" + this.tableRow.DiningTableNo + "账单号：" +
                            this.BillRow.No + "菜例：" + mRow.FoodNo + mRow.FoodName + "会员卡" + tClubcardNo +
                            "积分：" + scoreexchangeRow.Scores.ToString());
                    }
                }
            }
            // Both modes finish with the same save.
            SaveBill(null, false);
        }

        /// <summary>
        /// 菜例规格修改
        /// </summary>
        /// <param name="mRow">要修改的点菜信息</param>
        /// <param name="vfRow">此菜例的基础资料信息</param>
        public void ModifyFoodSpeci(OrderFoodsRow mRow, FoodsRow vfRow)
        {
            // Dues4Food is round(price × quantity, 2). Charge4Food is round(Dues4Food × Discount /
            // 100, 2) only for OrderFoodCategory 1, and 0 otherwise. For example, 38 × 2 = 76, and
            // at Discount 90 that gives 68.40.
            mRow.Price = vfRow.Price;
            mRow.Dues4Food = Math.Round(mRow.Price * mRow.Quantity, 2);
            mRow.Charge4Food = mRow.OrderFoodCategory == 1 ? 
                Math.Round((mRow.Dues4Food * mRow.Discount) / 100, 2) : 0;
            mRow.SpecificationNo = vfRow.SpecificationNo;
            mRow.Specification = vfRow.Specification;

            #region 刷新作法
            if (this.ofProductionDT != null && this.ofProductionDT.Rows.Count > 0)
            {
                foreach (Meal_OrderFoodProductionMethodsRow mRow1 in this.ofProductionDT)
                {
                    // Only percentage-based methods (IncreaseTypes above 0 and not 1) follow the
                    // new price. Flat charges stay as they are. ProductionAmount is round(quantity
                    // × price × Percentage / 100, 2).
                    if (mRow1.OrderFoodId == mRow.Id && (!mRow1.IsIncreaseTypesNull()
                        && mRow1.IncreaseTypes > 0 && mRow1.IncreaseTypes != 1))
                    {
                        mRow1.ProductionAmount = Math.Round(mRow1.ProductionQuantity * mRow.Price * mRow1.Percentage / 100, 2);

                        // The matching display surcharge rows get the new unit price. Their
                        // Dues4Food is not rounded.
                        foreach (OrderFoodsRow dispayRow in this.dispayOrderFoodsDT)
                        {
                            if (dispayRow.FoodTypeId == mRow.Id && dispayRow.FoodNo == mRow1.ProductionNo && dispayRow.FoodName == mRow1.ProductionMethodName)
                            {
                                dispayRow.Price = Math.Round(mRow.Price * mRow1.Percentage / 100, 2);
                                dispayRow.Dues4Food = dispayRow.Price * dispayRow.Quantity;
                            }
                        }

                    }
                }
            }
            #endregion
            // Writes the same values to the order row with the same Id, which must exist.
            // Dues4Food is taken from mRow's price and quantity.
            OrderFoodsRow orderfodRow = this.orderFoodsDT.FindById(mRow.Id);
            orderfodRow.Price = vfRow.Price;
            orderfodRow.Dues4Food = Math.Round(mRow.Price * mRow.Quantity, 2);
            orderfodRow.Charge4Food = orderfodRow.OrderFoodCategory == 1 ? 
                Math.Round((orderfodRow.Dues4Food * orderfodRow.Discount) / 100, 2) : 0;
            orderfodRow.SpecificationNo = vfRow.SpecificationNo;
            orderfodRow.Specification = vfRow.Specification;
        }

        /// <summary>
        /// 菜例数量修改
        /// </summary>
        /// <param name="mRow">此菜例的基础资料信息</param>
        /// <param name="mRealQty">实际数量</param>
        /// <param name="mCountQty">计数数量</param>
        public void ModifyFoodQuantity(OrderFoodsRow mRow, Decimal mRealQty, Decimal mCountQty)
        {
            // CountUnitQuantity is stored apart from the real Quantity, and only Quantity drives
            // the amounts.
            mRow.CountUnitQuantity = mCountQty;
            mRow.Quantity = mRealQty;
            mRow.Dues4Food = Math.Round(mRow.Price * mRow.Quantity, 2);
            mRow.Charge4Food = mRow.OrderFoodCategory == 1 ? 
                Math.Round((mRow.Dues4Food * mRow.Discount) / 100, 2) : 0;

            // Mirrors the change onto the order row with the same Id, which must exist. Production
            // method rows are not recomputed here.
            OrderFoodsRow orderfodRow = this.orderFoodsDT.FindById(mRow.Id);
            orderfodRow.CountUnitQuantity = mCountQty;
            orderfodRow.Quantity = mRealQty;
            orderfodRow.Dues4Food = Math.Round(orderfodRow.Price * orderfodRow.Quantity, 2);
            orderfodRow.Charge4Food = orderfodRow.OrderFoodCategory == 1 ? 
                Math.Round((orderfodRow.Dues4Food * orderfodRow.Discount) / 100, 2) : 0;
        }

        /// <summary>
        /// 改变菜例的价格
        /// </summary>
        /// <param name="mRow">菜例点单信息</param>
        /// <param name="foodPrice">菜例的新价格（前台已验证价格的合法性和权限）</param>
        public void ModifyFoodPrice(OrderFoodsRow mRow, Decimal foodPrice)
        {
            // A manual price drops any price promotion. IsPromotion is cleared and its discount
            // amount and Id are reset on both rows.
            mRow.Price = foodPrice;
            mRow.Dues4Food = Math.Round(mRow.Price * mRow.Quantity, 2);
            mRow.Charge4Food = mRow.OrderFoodCategory == 1 ? Math.Round((mRow.Dues4Food * mRow.Discount) / 100, 2) : 0;
            mRow.IsPromotion = false; //使用特价只有在“打折完时”才出现，并且是修改了价格时
            mRow.PricePromotionDis = 0m;//特价打折金额
            mRow.PricePromotionId = Guid.Empty;

            OrderFoodsRow orderfodRow = this.orderFoodsDT.FindById(mRow.Id);
            orderfodRow.Price = foodPrice;
            orderfodRow.Dues4Food = Math.Round(orderfodRow.Price * orderfodRow.Quantity, 2);
            orderfodRow.Charge4Food = orderfodRow.OrderFoodCategory == 1 ? Math.Round((orderfodRow.Dues4Food * orderfodRow.Discount) / 100, 2) : 0;
            orderfodRow.IsPromotion = false; //使用特价只有在“打折完时”才出现，并且是修改了价格时
            orderfodRow.PricePromotionDis = 0m;//特价打折金额
            orderfodRow.PricePromotionId = Guid.Empty;

            #region 刷新作法
            // Unlike ModifyFoodSpeci, only IncreaseTypes 2 rows are recomputed, using
            // round(Percentage × price × quantity / 100, 2). The matching display surcharge rows
            // get the new unit price.
            foreach (Meal_OrderFoodProductionMethodsRow mRow1 in this.ofProductionDT)
            {
                if (mRow1.OrderFoodId == mRow.Id && mRow1.IncreaseTypes == 2)
                {
                    mRow1.ProductionAmount = Math.Round(mRow1.Percentage * mRow.Price * mRow1.ProductionQuantity / 100, 2);

                    foreach (OrderFoodsRow dispayRow in this.dispayOrderFoodsDT)
                    {
                        if (dispayRow.FoodTypeId == mRow.Id && dispayRow.FoodNo == mRow1.ProductionNo && dispayRow.FoodName == mRow1.ProductionMethodName)
                        {
                            dispayRow.Price = Math.Round(mRow.Price * mRow1.Percentage / 100, 2);
                            dispayRow.Dues4Food = dispayRow.Price * dispayRow.Quantity;
                        }
                    }

                }
            }
            #endregion
        }
    }
}

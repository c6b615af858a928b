/*
 * Rebuilds and rebalances a dining bill's payment rows, reprices ordered dishes under club,
 * promotion and percentage-discount rules, applies write-offs, and saves the bill.
 * adjustPaymentList resets the payment list by discount category. CalcPayValue writes one payment
 * method's amount and tops up a cash row so the rows sum to PayAmount. The two Derate overloads
 * recompute the cash row after a write-off. SetFoodsClubPrice and CalcSaveValueAndCharges rewrite
 * each dish's Charge4Food in the in-memory captains' order tables. SaveBill then copies the bill
 * totals onto meal_BillsRow, sends only the modified dish rows to dbDining, and accepts those
 * changes so the next save starts from a clean state.
 */
using System;
using System.Linq;
using System.Data;

using Obneza.Generic;
using Obneza.Common;
using Obneza.CRM;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    ///  就餐单
    /// </summary>
    public partial class Dining
    {
        #region --调整账单支付列表
        /// <summary>
        /// 调整账单支付列表
        /// </summary>
        public void adjustPaymentList()
        {
            // Every branch except category 0 clears the list and rebuilds it from scratch, so
            // repeated calls never stack duplicate rows. Category 0 leaves the existing payment
            // rows exactly as they are.
            switch (meal_BillsRow.DiscountCategory)
            {
                //包厢
                case 2:
                    meal_BillsRow.PaymentList.Clear();
                    // A zero amount leaves the list empty rather than holding a zero cash row. Any
                    // non-zero amount, negative included, still produces a row.
                    if (PayAmount != 0)
                    {
                        var payRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();

                        payRow.Id = Guid.NewGuid();
                        payRow.BillId = meal_BillsRow.Id;
                        payRow.PaymentMethodId = 1;
                        payRow.PayAmount = PayAmount;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(payRow);
                    }

                    break;
                //贵宾卡
                case 1:
                    meal_BillsRow.PaymentList.Clear();
                    if (PayAmount != 0)
                    {
                        MealBusinessDataSet.Meal_PaymentListRow payRow;
                        // isSaving is true only when a card is loaded and CheckAClubCardUseTimes
                        // returns true for the current business date and business hour. Together
                        // with the stored-value test below, it decides whether the card pays.
                        bool isSaving = V_ClubCardsRow != null && new Obneza.CRM.ClubCard().CheckAClubCardUseTimes(V_ClubCardsRow.ClubCardNo, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour.Id);
                        if (V_ClubCardsRow != null && V_ClubCardsRow.IsSaving && PayAmount > 0)
                        {
                            if (isSaving)
                            {
                                payRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();

                                payRow.Id = Guid.NewGuid();
                                payRow.BillId = meal_BillsRow.Id;
                                payRow.CardNo = V_ClubCardsRow.ClubCardNo;
                                payRow.PaymentMethodId = 5;
                                // The card row is capped at the card balance. With Balance 80 and
                                // PayAmount 100 it pays 80, and the return below skips the cash
                                // row, so the remaining 20 gets no payment row.
                                payRow.PayAmount = V_ClubCardsRow.Balance > PayAmount ? PayAmount : V_ClubCardsRow.Balance;
                                meal_BillsRow.PaymentList.AddMeal_PaymentListRow(payRow);
                                return;
                            }
                        }

                        // Reached when no card is loaded, the card is not stored-value, the amount
                        // is negative, or the use-times check fails. In each of these cases the
                        // whole amount goes to a single cash row.
                        payRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();

                        payRow.Id = Guid.NewGuid();
                        payRow.BillId = meal_BillsRow.Id;
                        payRow.PaymentMethodId = 1;
                        payRow.PayAmount = PayAmount;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(payRow);
                    }
                    break;
                //非包厢
                case 0:
                    break;
                //其他情况
                default:
                    // Any category other than 0, 1 and 2 is handled like the private-room case:
                    // one cash row for the full amount.
                    meal_BillsRow.PaymentList.Clear();
                    if (PayAmount != 0)
                    {
                        var payRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();

                        payRow.Id = Guid.NewGuid();
                        payRow.BillId = meal_BillsRow.Id;
                        payRow.PaymentMethodId = 1;
                        payRow.PayAmount = PayAmount;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(payRow);
                    }
                    break;
            }
        }
        #endregion

        #region --获取就餐账单所有修改过的点菜详细
        /// <summary>
        /// 获取就餐账单所有修改过的点菜详细
        /// </summary>
        /// <returns></returns>
        private MealBusinessDataSet.Meal_OrderFoodsDataTable getModifiedOrderFoods()
        {
            // Collects the dish rows edited since the last AcceptChanges from every captain's
            // order into one new table. SaveBill passes this table to dbDining.
            MealBusinessDataSet.Meal_OrderFoodsDataTable meal_OrderFoodsDataTable = new MealBusinessDataSet.Meal_OrderFoodsDataTable();

            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrderRow in meal_CaptainsOrdersDataTable)
            {
                // GetChanges returns null when an order has no modified rows, hence the null
                // check. Added and deleted rows are not requested here.
                MealBusinessDataSet.Meal_OrderFoodsDataTable modifiedOrderFoods = (MealBusinessDataSet.Meal_OrderFoodsDataTable)captainsOrderRow.OrderFoods.GetChanges(DataRowState.Modified);
                if (modifiedOrderFoods != null)
                {
                    meal_OrderFoodsDataTable.Merge(modifiedOrderFoods, true);
                }
            }
            return meal_OrderFoodsDataTable;
        } 
        #endregion

        #region --根据支付方式计算应收账款
        /// <summary>
        /// 根据支付方式计算应收账款
        /// </summary>
        /// <param name="modifiedPayment"></param>
        /// <param name="payAmount"></param>
        /// <returns></returns>
        public decimal CalcPayValue(HotelBaseInfoDataSet.PaymentMethodsRow modifiedPayment, decimal payAmount)
        {

            // Sets one payment method's amount, rebalances the cash row against the bill's
            // PayAmount, drops zero rows, and returns what is still unpaid. This filter finds any
            // existing row for the chosen method.
            DataRow[] dataRows = meal_BillsRow.PaymentList.Select("PaymentMethodId = " + modifiedPayment.Id);//获得当前支付方式的行
            // The target total is the PayAmount property, not the payAmount argument. The argument
            // is only the amount for the chosen method.
            decimal calcPayAmout = PayAmount;

            Decimal totalPayAmount = 0;

            // Exactly one existing row is updated in place. Any other count, including none, falls
            // to the branch that adds a new row.
            if (dataRows.Length == 1)//如果已经添加则执行以下
            {
                //如果当前支付方式是贵宾卡
                if (modifiedPayment.Id == 5)
                {
                    //由于使用此支付方式现金支付必须为0。所以得到的现金支付方式行要删除
                    DataRow[] xj = meal_BillsRow.PaymentList.Select(@"PaymentMethodId=" + 1);

                    // Choosing the card removes every cash row. Later in this method no cash row
                    // is re-added for the card, so the card amount is not offset by cash.
                    foreach (DataRow d in xj)
                    {
                        MealBusinessDataSet.Meal_PaymentListRow mp = (MealBusinessDataSet.Meal_PaymentListRow)d;
                        meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(mp);
                    }

                    //再更新贵宾卡支付行
                    ((MealBusinessDataSet.Meal_PaymentListRow)dataRows[0]).CardNo = meal_BillsRow.ClubCardNo;
                    ((MealBusinessDataSet.Meal_PaymentListRow)dataRows[0]).PayAmount = V_ClubCardsRow.Balance > payAmount ? payAmount : V_ClubCardsRow.Balance;
                }
                else
                {
                    ((MealBusinessDataSet.Meal_PaymentListRow)dataRows[0]).PayAmount = payAmount;
                }
            }
            else//如果支付方式行不存在必须添加一行
            {
                // A new row also carries the arranged table id. For the card method it carries the
                // loaded card's number as well.
                MealBusinessDataSet.Meal_PaymentListRow pr = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();

                if (modifiedPayment.Id == 5)
                {
                    pr.CardNo = V_ClubCardsRow.ClubCardNo;
                }
                pr.Id = Guid.NewGuid();
                pr.BillId = meal_BillsRow.Id;
                pr.PaymentMethodId = modifiedPayment.Id;
                pr.PayAmount = payAmount;
                pr.ArrangedTableId = ArrangedTable.Id;
                meal_BillsRow.PaymentList.AddMeal_PaymentListRow(pr);
            }
            #region --增加或更新现金支付方式
            //得到非现金支付方式的支付行
            DataRow[] noXj = meal_BillsRow.PaymentList.Select(@"PaymentMethodId<>" + 1);
            // payxj sums all non-cash rows after the chosen method was written. This lets the cash
            // row take up exactly the rest of PayAmount.
            Decimal payxj = 0;
            //得到现金支付方式的支付行
            DataRow[] xjPayRows = meal_BillsRow.PaymentList.Select(@"PaymentMethodId=" + 1);

            foreach (DataRow d in noXj)
            {
                MealBusinessDataSet.Meal_PaymentListRow mpR = (MealBusinessDataSet.Meal_PaymentListRow)d;
                payxj += mpR.PayAmount;
            }
            // Cash is never rebalanced against itself. When the chosen method is cash, its amount
            // stands as given.
            if (1 != modifiedPayment.Id)
            {
                // An existing cash row is set to the remainder. A remainder of zero is then
                // dropped by the loop below.
                if (xjPayRows.Length > 0)
                {
                    ((MealBusinessDataSet.Meal_PaymentListRow)xjPayRows[0]).PayAmount = calcPayAmout - payxj;
                }
                else
                {
                    // A new cash row is added only when something remains and the chosen method is
                    // not the card. Example: PayAmount 100 and method 3 set to 30 with no other
                    // rows give payxj 30 and a cash row of 70, and the method returns 0. Setting
                    // the card to 30 instead adds no cash row and returns 70.
                    if (calcPayAmout != payxj && 5 != modifiedPayment.Id)
                    {
                        MealBusinessDataSet.Meal_PaymentListRow payRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();
                        payRow.BillId = meal_BillsRow.Id;
                        payRow.Id = System.Guid.NewGuid();
                        payRow.PaymentMethodId = 1;
                        payRow.ArrangedTableId = ArrangedTable.Id;
                        payRow.PayAmount = calcPayAmout - payxj;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(payRow);
                    }
                }
            }
            #endregion
            // Removes zero-amount rows and totals the rest. The index advances only when a row is
            // kept, because removing a row shifts the following rows down into position i.
            for (int i = 0; i < meal_BillsRow.PaymentList.Count; )
            {
                if (meal_BillsRow.PaymentList[i].PayAmount != 0)
                {
                    totalPayAmount += meal_BillsRow.PaymentList[i].PayAmount;
                    i++;
                }
                else
                {
                    meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(meal_BillsRow.PaymentList[i]);
                }
            }
            // A positive result means part of PayAmount is still uncovered by payment rows. Zero
            // means the rows add up to it exactly.
            return calcPayAmout - totalPayAmount;
        } 
        #endregion

        #region --更改优惠较高的菜式各项金额
        /// <summary>
        /// 更改优惠较高的菜式各项金额
        /// </summary>
        /// <param name="foodId"></param>
        /// <param name="foodPrice"></param>
        /// <param name="discount"></param>
        public void CalcSaveValueAndCharges(Guid foodId, decimal foodPrice, int discount)
        {
            // Applies a percentage discount to every dish, across all captains' orders, that
            // matches the food and unit price, allows discounts, and is of category 1. This keeps
            // identical dishes priced alike.
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder in CaptainsOrders)
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFood in captainsOrder.OrderFoods)
                {
                    if (orderFood.FoodId == foodId && (!orderFood.IsDisableDiscount) && orderFood.Price == foodPrice && orderFood.OrderFoodCategory ==  1)
                    {
                        orderFood.Discount = discount;
                        // The charge is Dues4Food times the percentage, rounded to two places. For
                        // example, Dues4Food 58.00 at discount 85 gives 49.30.
                        orderFood.Charge4Food = Math.Round(orderFood.Dues4Food * discount / 100, 2);
                    }
                }
            }
            // Clears the bill's write-off amount, so an earlier Derate value no longer stands on
            // the bill row.
            meal_BillsRow.DerateValue = 0;
        } 
        #endregion

        #region --保存账单
        /// <summary>
        /// 保存账单
        /// </summary>
        public void SaveBill()
        {
            // Nothing is copied, saved or accepted unless this environment setting is on.
            if (MealEnvironment.IsHoldCheckoutSettings)
            {
                // Copies the totals computed elsewhere in the class onto the bill row, since
                // dbDining receives the row itself rather than these values.
                meal_BillsRow.DiscountValue = DiscountValue;
                meal_BillsRow.GratisValue = GratisValue;
                meal_BillsRow.DerateValue = DerateValue;
                meal_BillsRow.Oddment = Oddment;
                meal_BillsRow.PayAmount = PayAmount;
                meal_BillsRow.VolumeOfConsumption = VolumeOfConsumption;

                dbDining.SaveBill(meal_BillsRow, getModifiedOrderFoods());

                // Accepting changes only after the save marks the dish rows unchanged, so the next
                // getModifiedOrderFoods call returns only later edits. If the save throws, this
                // step is skipped and the rows stay modified.
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrdersRow1 in meal_CaptainsOrdersDataTable)
                {
                    captainsOrdersRow1.OrderFoods.AcceptChanges();
                }
            }
        }
        #endregion

        #region --减免
        /// <summary>
        /// 减免
        /// </summary>
        /// <param name="derateValue"></param>
        /// <param name="approverId"></param>
        /// <param name="derateReasonId"></param>
        public void Derate(decimal derateValue, Guid approverId, string approverPassword, int derateReasonId)
        {
            // The write-off goes ahead only if the approver id and password return an employee.
            // Otherwise the bill is left untouched and an exception is thrown.
            if (new Obneza.Common.Employee().GetAnEmployee(approverId, approverPassword) != null)
            {
                meal_BillsRow.DerateApproverId = approverId;
                meal_BillsRow.DerationId = derateReasonId;
                meal_BillsRow.DerateValue = derateValue;

                MealBusinessDataSet.Meal_PaymentListRow cashPayment = null;
                // otherPayment sums every non-cash row. If several cash rows exist, cashPayment
                // ends up as the last one enumerated.
                Decimal otherPayment = 0;
                foreach (MealBusinessDataSet.Meal_PaymentListRow paymentRow in PaymentList)
                {
                    otherPayment += paymentRow.PaymentMethodId == 1 ? 0 : paymentRow.PayAmount;
                    if (paymentRow.PaymentMethodId == 1)
                    {
                        cashPayment = paymentRow;
                    }
                }

                // Without a cash row, only the bill's write-off fields change and no payment row
                // is added.
                if (cashPayment != null)
                {
                    // Cash covers what the other methods leave after the write-off and the odd
                    // change. For example, UnDeratePayAmount 200, card 50, write-off 20 and
                    // Oddment 0.5 give 129.5.
                    Decimal cashValue = UnDeratePayAmount - otherPayment - derateValue - Oddment;
                    // A negative remainder removes the cash row instead of storing a negative
                    // amount. A remainder of exactly zero keeps a zero cash row.
                    if (cashValue < 0)
                    {
                        meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(cashPayment);
                    }
                    else
                    {
                        cashPayment.PayAmount = cashValue;
                    }
                }
             }
            else
            {
                Exception e = new Exception("批准人或密码错误，无法减免！");
                throw e;
            }
        } 
        #endregion

        //不需要确认密码
        #region --减免
        /// <summary>
        /// 减免
        /// </summary>
        /// <param name="derateValue"></param>
        /// <param name="approverId"></param>
        /// <param name="derateReasonId"></param>
        public void Derate(decimal derateValue, Guid approverId, int derateReasonId)
        {
            // Same steps as the overload above but without the approver lookup, so the approver id
            // is recorded as given.
            meal_BillsRow.DerateApproverId = approverId;
            meal_BillsRow.DerationId = derateReasonId;
            meal_BillsRow.DerateValue = derateValue;

            MealBusinessDataSet.Meal_PaymentListRow cashPayment = null;
            Decimal otherPayment = 0;
            foreach (MealBusinessDataSet.Meal_PaymentListRow paymentRow in PaymentList)
            {
                otherPayment += paymentRow.PaymentMethodId == 1 ? 0 : paymentRow.PayAmount;
                if (paymentRow.PaymentMethodId == 1)
                {
                    cashPayment = paymentRow;
                }
            }

            if (cashPayment != null)
            {
                Decimal cashValue = UnDeratePayAmount - otherPayment - derateValue - Oddment;
                // As above, a negative remainder drops the cash row, and a zero or positive one
                // overwrites its amount.
                if (cashValue < 0)
                {
                    meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(cashPayment);
                }
                else
                {
                    cashPayment.PayAmount = cashValue;
                }
            }
        }
        #endregion

        #region --得到菜式的会籍价格
        /// <summary>
        /// 得到菜式的会籍价格
        /// </summary>
        public void SetFoodsClubPrice()
        {
            // Club pricing runs only when it is enabled and a club card is loaded. Otherwise the
            // else branch reprices promotion dishes and plain category-1 dishes with club
            // discounts cleared.
            if (MealEnvironment.IsUseClubPrice && V_ClubCardsRow != null)
            {
                MealBusinessDataSet.ClubPriceFoodsDataTable clubPriceFoodDataTable = new MealBusinessDataSet.ClubPriceFoodsDataTable();
                // The club price list is looked up by card type, not by the individual card.
                clubPriceFoodDataTable = mealBusiness.QueryClubPriceFoods(V_ClubCardsRow.ClubCardTypeId);

                //没有会籍价格
                if (clubPriceFoodDataTable.Rows.Count == 0)
                {
                    // With no club prices for this card type the method returns at once, so
                    // promotion prices are not refreshed either in this case.
                    return;
                }

                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainOrderRow in meal_CaptainsOrdersDataTable)
                {
                    // Dishes in the set-menu captain's order are skipped and keep their existing
                    // charges.
                    if (mSuitCaptainsRow != null && captainOrderRow.CaptainsOrderId == mSuitCaptainsRow.Id)
                    {
                        continue;
                    }

                    foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in captainOrderRow.OrderFoods)
                    {
                        //积分兑换菜式 直接价格按0来计算
                        if (orderFoodsRow.IsScoreExchange)
                        {
                            orderFoodsRow.ClubPriceDis = 0;
                            // With ClubPriceDis zero, this works out to Price × Discount ×
                            // Quantity / 100.
                            orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Price - orderFoodsRow.ClubPriceDis) * orderFoodsRow.Discount * orderFoodsRow.Quantity / 100, 2);

                        }
                        //促销菜式 有促销的优先促销
                        else if (orderFoodsRow.IsPromotion)
                        {
                            // Promotion lists are cached in MealEnvironment.diningPromotionFoods,
                            // keyed by arranged table id. A dish from another table loads that
                            // table's list once, by its arrangement time, and later dishes reuse
                            // it. If the table row is not found, nothing is cached and the dish
                            // keeps its current charge.
                            if (ArrangedTable.Id != captainOrderRow.ArrangedTableId)
                            {
                                if (!MealEnvironment.diningPromotionFoods.ContainsKey(captainOrderRow.ArrangedTableId))
                                {
                                    MealBusinessDataSet.Meal_ArrangedTablesRow rowArrangedTable = mealBusiness.GetAMealArrangedTable(captainOrderRow.ArrangedTableId);
                                    if (rowArrangedTable != null)
                                    {
                                        MealEnvironment.diningPromotionFoods.Add(rowArrangedTable.Id, mealBusiness.GetPromotionFoods(rowArrangedTable.ArrangeDatetime));
                                    }
                                }
                            }

                            MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable Meal_ufnGetPromotionFoodsDataTable;
                            DataRow[] dataRow;
                            // The dish is repriced only when a cached list exists under the
                            // current table's bill id or under the dish's own table id.
                            if ((MealEnvironment.diningPromotionFoods.ContainsKey(ArrangedTable.BillId)) || (MealEnvironment.diningPromotionFoods.ContainsKey(captainOrderRow.ArrangedTableId)))
                            {
                                if (ArrangedTable.Id != captainOrderRow.ArrangedTableId)
                                {
                                    // Dishes from other tables use their own table's list, while
                                    // dishes from this table use the list under
                                    // ArrangedTable.BillId. Only the first matching promotion row
                                    // is used.
                                    MealEnvironment.diningPromotionFoods.TryGetValue(captainOrderRow.ArrangedTableId, out Meal_ufnGetPromotionFoodsDataTable);
                                    dataRow = Meal_ufnGetPromotionFoodsDataTable.Select("FoodId='" + orderFoodsRow.FoodId + "'");
                                }
                                else
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(ArrangedTable.BillId, out Meal_ufnGetPromotionFoodsDataTable);
                                    dataRow = Meal_ufnGetPromotionFoodsDataTable.Select("FoodId='" + orderFoodsRow.FoodId + "'");
                                }

                                if (dataRow.Length > 0)
                                {
                                    MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow promotionFoodsRow = (MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)dataRow[0];

                                    // mClubPriceType picks the promotion price tier. Values 1 to 4
                                    // select Price2 to Price5, and any other value uses the base
                                    // Price.
                                    switch (mClubPriceType)
                                    {
                                        case 1:
                                            orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price2;
                                            break;
                                        case 2:
                                            orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price3;
                                            break;
                                        case 3:
                                            orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price4;
                                            break;
                                        case 4:
                                            orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price5;
                                            break;
                                        default:
                                            orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price;
                                            break;
                                    }

                                    orderFoodsRow.PricePromotionId = promotionFoodsRow.PromotionId;

                                    // Promotion charges are the promoted price times quantity,
                                    // with no percentage discount. For example, Price 50, promoted
                                    // price 38 and quantity 2 give PricePromotionDis 12 and a
                                    // charge of 76.00.
                                    orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Price - orderFoodsRow.PricePromotionDis) * orderFoodsRow.Quantity, 2);
                                }
                            }
                        }
                        else if (orderFoodsRow.OrderFoodCategory == 1)
                        {
                            // Club prices must match both food id and specification number. A dish
                            // in a size with no club price keeps its previous charge.
                            DataRow[] dr = clubPriceFoodDataTable.Select("foodid = '" + orderFoodsRow.FoodId.ToString() + "' and SpecificationNo = '" + orderFoodsRow.SpecificationNo.ToString() + "'");
                            if (dr.Length >= 1)
                            {
                                var fr = dr[0] as MealBusinessDataSet.ClubPriceFoodsRow;
                                orderFoodsRow.ClubPriceDis = orderFoodsRow.Price - fr.Price;
                                // The charge is the club price after the percentage discount. For
                                // example, Price 68, club price 58, discount 90 and quantity 2
                                // give ClubPriceDis 10 and 58 × 90 × 2 / 100 = 104.40.
                                orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Price - orderFoodsRow.ClubPriceDis) * orderFoodsRow.Discount * orderFoodsRow.Quantity / 100, 2);
                            }

                        }
                    }
                }
            }

            else//非贵宾卡
            {

                // Without club pricing, the same set-menu skip and promotion cache lookup apply,
                // but the promotion always uses the base promotion Price.
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainOrderRow in meal_CaptainsOrdersDataTable)
                {
                    if (mSuitCaptainsRow != null && captainOrderRow.CaptainsOrderId == mSuitCaptainsRow.Id)
                    {
                        continue;
                    }

                    foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow in captainOrderRow.OrderFoods)
                    {
                        //促销价
                        if (orderFoodsRow.IsPromotion)
                        {
                            if (ArrangedTable.Id != captainOrderRow.ArrangedTableId)
                            {
                                if (!MealEnvironment.diningPromotionFoods.ContainsKey(captainOrderRow.ArrangedTableId))
                                {
                                    MealBusinessDataSet.Meal_ArrangedTablesRow rowArrangedTable = mealBusiness.GetAMealArrangedTable(captainOrderRow.ArrangedTableId);
                                    if (rowArrangedTable != null)
                                    {
                                        MealEnvironment.diningPromotionFoods.Add(rowArrangedTable.Id, mealBusiness.GetPromotionFoods(rowArrangedTable.ArrangeDatetime));
                                    }
                                }
                            }

                            MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable Meal_ufnGetPromotionFoodsDataTable;
                            DataRow[] dataRow;
                            if ((MealEnvironment.diningPromotionFoods.ContainsKey(ArrangedTable.BillId)) || (MealEnvironment.diningPromotionFoods.ContainsKey(captainOrderRow.ArrangedTableId)))
                            {
                                if (ArrangedTable.Id != captainOrderRow.ArrangedTableId)
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(captainOrderRow.ArrangedTableId, out Meal_ufnGetPromotionFoodsDataTable);
                                    dataRow = Meal_ufnGetPromotionFoodsDataTable.Select("FoodId='" + orderFoodsRow.FoodId + "'");
                                }
                                else
                                {
                                    MealEnvironment.diningPromotionFoods.TryGetValue(ArrangedTable.BillId, out Meal_ufnGetPromotionFoodsDataTable);
                                    dataRow = Meal_ufnGetPromotionFoodsDataTable.Select("FoodId='" + orderFoodsRow.FoodId + "'");
                                }

                                if (dataRow.Length > 0)
                                {
                                    MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow promotionFoodsRow = (MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)dataRow[0];

                                    orderFoodsRow.PricePromotionDis = orderFoodsRow.Price - promotionFoodsRow.Price;

                                    orderFoodsRow.PricePromotionId = promotionFoodsRow.PromotionId;

                                    //套菜不用计费
                                    if (orderFoodsRow.OrderFoodCategory == 2)
                                    {
                                        // Set-menu dishes (category 2) on promotion still get
                                        // their promotion fields filled in, but they are charged
                                        // nothing.
                                        orderFoodsRow.Charge4Food = 0;
                                    }
                                    else
                                    {
                                        orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Price - orderFoodsRow.PricePromotionDis) * orderFoodsRow.Quantity, 2);
                                    }
                                }
                            }

                        }
                        else if (orderFoodsRow.OrderFoodCategory == 1)
                        {
                            // Club discounts are cleared, yet any PricePromotionDis already on the
                            // row is still subtracted. For example, Price 40 with no promotion,
                            // discount 100 and quantity 3 give 120.00.
                            orderFoodsRow.ClubPriceDis = 0;
                            orderFoodsRow.Charge4Food = Math.Round((orderFoodsRow.Price - orderFoodsRow.ClubPriceDis - orderFoodsRow.PricePromotionDis) * orderFoodsRow.Discount * orderFoodsRow.Quantity / 100, 2);
                        }
                    }
                }
            }
        } 
        #endregion

    }
}

/*
 * Settles a dining bill and answers follow-up queries about it, as part of the Dining class.
 * PayBill and PayBill4ChargeToRoom follow one sequence: reload the ordered dishes, reject
 * settlement on unsubmitted dishes, empty set meals or a payment total that differs from
 * PayAmount, check the discount and derate approvers' limits, copy the computed amounts onto
 * meal_BillsRow, save it, compute a loyalty score when a scoring club card is attached, then hand
 * the row to dbDining. The partial-payment methods run only the approver checks before calling
 * dbDining. The other members read bill and table data, decide whether a time-charged table may
 * keep timing and open a new timing state, and check PDA sequence numbers and table locks.
 */
using System;
using System.Data;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters;
using System.Windows.Forms;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.Generic;
using static Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet;
using static Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet;
using Obneza.CRM;
using Obneza.HsHotelDAL.MealDAL.MealReservedDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 用餐类
    /// </summary>
    public partial class Dining
    {

        /// <summary>
        /// 付款结账
        /// </summary>
        /// <returns></returns>
        public void PayBill(EnumCheckoutAndCookRoomPrint enumPrint, decimal UseClubCardMoney, Guid OperatorId)
        {
            //刷新数据
            RefreshCaptainsOrders();

            //判断菜是否有未落单的，判断是否启用强制落单
            if (!MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods)
            {
                // DataTable.Select filters the in-memory order foods, so this sees only what
                // RefreshCaptainsOrders just loaded; any row with IsSubmitted 0 blocks settlement
                // when forced submission is off.
                DataRow[] unSubmits = OrderFoods.Select("IsSubmitted=0");
                if (unSubmits.Length > 0)
                {
                    // Throwing here stops the method before any amount is written to the bill row
                    // or saved.
                    throw new System.Exception("菜例未落单，不允许结账！");
                }
            }
            else
            {
                //先按 照成本价控制
                foreach (Meal_CaptainsOrdersRow row in meal_CaptainsOrdersDataTable)
                {
                    // With forced submission on, unsubmitted dishes are allowed, so each captain
                    // order first goes through ControlSuitCost; this runs before the empty-suit
                    // check below, which then sees the controlled orders.
                    ControlSuitCost(row);
                }
            }

            //检查所有点菜记录，如果存在空套餐，不允许结账
            foreach (Meal_CaptainsOrdersRow tmpRow in meal_CaptainsOrdersDataTable)
            {
                // A suit order with no foods blocks settlement only when its suit price is above
                // zero; a zero-priced empty suit passes. PayBill4ChargeToRoom omits the price test
                // and rejects any empty suit.
                if (tmpRow.CaptainsOrders4Suit != null && tmpRow.OrderFoods.Count == 0 && (tmpRow.CaptainsOrders4Suit.Price4Suit > 0))
                {
                    throw new System.Exception("有空套餐，不允许结账！");
                }
            }

            // When running on a PDA that is configured to check out, the payment-total check is
            // skipped entirely and the bill is settled with whatever payment rows exist.
            if (!(MealEnvironment.IsPDA && MealEnvironment.CheckOutByPDA))
            {
                //检查 收取的款项 是否 等于实收节余，如果不等于则不允许结账
                decimal payAmount = 0;
                // Sums every payment row on the bill; with no rows the sum is 0, so the check
                // passes only if PayAmount is also 0.
                foreach (Meal_PaymentListRow tmpRow1 in meal_BillsRow.PaymentList)
                {
                    payAmount += tmpRow1.PayAmount;
                }
                // Exact decimal comparison: payments of 99.99 against a PayAmount of 100.00 are
                // rejected.
                if (payAmount != this.PayAmount)
                {
                    throw new System.Exception("付款金额与结账金额不等，不能结账！");
                }
            }

            //判断角色权限优惠
            //优惠申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDiscountApproverIdNull())
            {
                // The approver check runs only when an approver is recorded and the discount is
                // positive; a zero discount never consults mealBusiness.
                if (DiscountValue > 0)
                {
                    if (!mealBusiness.EnableDiscount(meal_BillsRow.DiscountApproverId, DiscountValue))
                    {
                        // A refused discount returns silently, without an exception, so the bill
                        // is neither saved nor paid and the caller gets no error to show.
                        return;
                    }
                }
            }

            //让利申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDerateApproverIdNull())
            {
                if (DerateValue > 0)
                {
                    // Same silent return as for discounts, here for the derate amount against the
                    // derate approver.
                    if (!mealBusiness.EnableDerate(meal_BillsRow.DerateApproverId, DerateValue))
                    {
                        return;
                    }
                }
            }

            //部分付款时，判断是否含有签单方式，含有签单方式时，不允许结账
            if (IsPartPay)
            {
                // On a partial payment, any payment row using the sign-bill method blocks
                // checkout, because money has already been collected.
                Meal_PaymentListRow tmpRow1 = PaymentList.GetByPaymentMethodId(Obneza.Common.EnumPaymentMethods.SignBill);
                if (tmpRow1 != null)
                {
                    throw new System.Exception("已经收款不能签单结账");
                }
            }


            //设置和保存账单金额
            meal_BillsRow.DiscountValue = this.DiscountValue;
            // The amounts held on this object are copied onto the bill row before SaveBill, so the
            // saved bill and the dbDining.PayBill call below work from the same figures.
            meal_BillsRow.GratisValue = this.GratisValue;
            meal_BillsRow.Oddment = this.Oddment;
            meal_BillsRow.PayAmount = this.PayAmount;
            meal_BillsRow.VolumeOfConsumption = this.VolumeOfConsumption;
            meal_BillsRow.IsPartPay = this.IsPartPay;
            meal_BillsRow.FoodClubDis = this.BillClubPriceDis;
            meal_BillsRow.PricePromotionDis = BillPricePromotionDis;
            SaveBill();

            // OperatorId and SalesManageId are assigned after SaveBill; they travel on
            // meal_BillsRow into the dbDining.PayBill call below.
            meal_BillsRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
            if (mVReservedOrderRow != null && !mVReservedOrderRow.IsSalesPersonIdNull())
            {
                meal_BillsRow.SalesManageId = this.mVReservedOrderRow.SalesPersonId;
            }

            // Stays 0 unless a scoring club card with a score rule is attached.
            decimal score = 0M;

            //打积分
            //为false时不进行任何操作

            {
                // Only a club card flagged IsScore takes the scoring branch and passes its
                // password to dbDining; otherwise the score argument is null and the password
                // empty.
                if (this.V_ClubCardsRow != null && V_ClubCardsRow.IsScore)
                {
                    Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.ClubCardTypesRow clubCardTypesRow = new Obneza.CRM.ClubCardType().GetAClubCardType(V_ClubCardsRow.ClubCardTypeId);
                    // A card type without a score rule skips calculation, but the scoring overload
                    // is still called, with a score of 0.
                    if (!clubCardTypesRow.IsScoreRuleIdNull())
                    {
                        ScoreRule scoreRule = new Obneza.CRM.ScoreRule(clubCardTypesRow.ScoreRuleId);
                        //根据付款方式积分
                        if (scoreRule.IsHaveSettings && scoreRule.IsByPaymentMethod)
                        {
                            // By-payment-method scoring asks the rule for a score per payment row,
                            // then adds earlier payments and payments of other combined bills when
                            // those lists exist.
                            foreach (Meal_PaymentListRow tmpRow in meal_BillsRow.PaymentList)
                            {
                                score += scoreRule.CalcScore(tmpRow.PaymentMethodId, tmpRow.PayAmount);
                            }

                            // Both extra lists are checked for null and emptiness, since a bill
                            // may have no earlier or combined payments.
                            if (meal_BillsRow.PayedList != null && meal_BillsRow.PayedList.Count > 0)
                            {
                                foreach (Meal_PaymentListRow tmpRow in meal_BillsRow.PayedList)
                                {
                                    score += scoreRule.CalcScore(tmpRow.PaymentMethodId, tmpRow.PayAmount);
                                }
                            }
                            if (meal_BillsRow.OtherCombinedPayedList != null && meal_BillsRow.OtherCombinedPayedList.Count > 0)
                            {
                                foreach (Meal_PaymentListRow tmpRow in meal_BillsRow.OtherCombinedPayedList)
                                {
                                    score += scoreRule.CalcScore(tmpRow.PaymentMethodId, tmpRow.PayAmount);
                                }
                            }
                        }

                        // Otherwise scoring is by consumption type: each placed food and each time
                        // charge is matched against the rule's settings by type id.
                        if (scoreRule.IsHaveSettings && !scoreRule.IsByPaymentMethod)
                        {
                            //遍历菜OrderFoods
                            if (this.PlacedOrderFoods.Rows.Count > 0)
                            {
                                foreach (Meal_OrderFoodsRow orderFoodRow in this.PlacedOrderFoods)
                                {
                                    // Price condiment foods never earn score.
                                    if (orderFoodRow.OrderFoodCategory != (int)EnumOrderFoodCategory.PriceCondimentFood)
                                    {
                                        // Foods already bought with score earn none back.
                                        if (!orderFoodRow.IsScoreExchange)
                                        {
                                            //遍历当前积分规则的消费类型设置
                                            foreach (Obneza.HsHotelDAL.CRMDAL.ScoreDataSet.ScoreRuleSettingRow settingRow in scoreRule.scoreRuleSettings)
                                            {
                                                //匹配
                                                if (orderFoodRow.FoodTypeId == settingRow.ConsumeTypeId)
                                                {
                                                    // The rule decides which amount is scored. Example:
                                                    // ScoreRate 0.5 on a dish with Dues4Food 100 and
                                                    // Charge4Food 80 adds 50 here, or 40 when
                                                    // IsUseDiscountValue is set.
                                                    if (!scoreRule.IsUseDiscountValue)
                                                    {
                                                        // There is no break, so every setting whose
                                                        // ConsumeTypeId matches the food type adds its own
                                                        // share.
                                                        score += settingRow.ScoreRate * orderFoodRow.Dues4Food;
                                                    }
                                                    else
                                                    {
                                                        score += settingRow.ScoreRate * orderFoodRow.Charge4Food;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //遍历时长费用Meal_BillTimeCharges
                            Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.V_BillTimeChargesDataTable dt = this.chargeitems.QueryBillTimeChargesByBillId(this.Meal_BillId, this.OtherCombinedBills);
                            // Time charges are queried for this bill together with
                            // OtherCombinedBills, so combined bills' time fees count toward this
                            // card's score.
                            if (dt.Rows.Count > 0)
                            {
                                foreach (Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.V_BillTimeChargesRow timeChargeRow in dt)
                                {
                                    //遍历当前积分规则的消费类型设置
                                    foreach (Obneza.HsHotelDAL.CRMDAL.ScoreDataSet.ScoreRuleSettingRow settingRow in scoreRule.scoreRuleSettings)
                                    {
                                        //匹配
                                        if (timeChargeRow.ChargeItemsId == settingRow.ConsumeTypeId)
                                        {
                                            if (!scoreRule.IsUseDiscountValue)
                                            {
                                                // Same choice as for foods: Dues4Cosume without the
                                                // discount flag, Charge4Consume with it, multiplied
                                                // by the matching setting's rate.
                                                score += settingRow.ScoreRate * timeChargeRow.Dues4Cosume;
                                            }
                                            else
                                            {
                                                score += settingRow.ScoreRate * timeChargeRow.Charge4Consume;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached for every scoring card, even when no rule applied. dbDining receives
                    // the truncated score, while m_Score keeps the full value: 12.7 is sent as 12
                    // and stored as 12.7.
                    string password = String.Empty;
                    password = V_ClubCardsRow.Password;
                    //设置为true时写入IC卡，否则不写
                    //调用带积分参数的字典
                    dbDining.PayBill(meal_BillsRow, Obneza.Common.HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour, this.getModifiedOrderFoods(), Math.Truncate(score), OperatorId,
                        MealEnvironment.atCashierCounter.CashierCounterNo, HsHotelEnvironment.HsHotelId,
                        HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney, password);
                    //设置积分
                    this.m_Score = score;
                }
                else
                {
                    //设置为true时写入IC卡，否则不写
                    //调用不带积分参数的字典
                    dbDining.PayBill(meal_BillsRow, Obneza.Common.HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour, this.getModifiedOrderFoods(), null, OperatorId,
                        MealEnvironment.atCashierCounter.CashierCounterNo, HsHotelEnvironment.HsHotelId,
                        HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney, String.Empty);
                }
            }

            //判断是否启用强制落单,并且启用打印厨房菜例小票），如果有未落单的菜，点击厨房小票，则落单
            if (MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods && (enumPrint == EnumCheckoutAndCookRoomPrint.PrintCookRoom))
            {
                //判断菜是否有未落单的，如果有则落单
                DataRow[] unSubmits = OrderFoods.Select("IsSubmitted=0");
                // After payment, with forced submission on and the cook-room print chosen,
                // leftover unsubmitted dishes are submitted so the kitchen still receives them.
                if (unSubmits.Length > 0)
                {
                    SubmitOrderFoods();
                }           
            }

        }


        /// <summary>
        /// 付款结账
        /// </summary>
        /// <returns></returns>
        public void PayBill(EnumCheckoutAndCookRoomPrint enumPrint, decimal UseClubCardMoney)
        {
            // Uses the current operator as the settling operator.
            PayBill(enumPrint, UseClubCardMoney, HsHotelEnvironment.CurrentOperator.Id);
        }

        /// <summary>
        /// 挂房账付款结账
        /// </summary>
        /// <returns></returns>
        public void PayBill4ChargeToRoom(EnumCheckoutAndCookRoomPrint enumPrint, string roomNo, Guid registrationGuestId, Guid masterFolioId, string ChargeReceiptNo, int chargeId,
            decimal Amount, string Description, string Reference, bool isGroup, decimal UseClubCardMoney)
        {
            //刷新数据
            RefreshCaptainsOrders();

            //判断菜是否有未落单的，判断是否启用强制落单
            if (!MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods)
            {
                // Same unsubmitted-dish rule as PayBill.
                DataRow[] unSubmits = OrderFoods.Select("IsSubmitted=0");
                if (unSubmits.Length > 0)
                {
                    throw new System.Exception("菜例未落单，不允许结账！");
                }
            }
            else
            {
                //先按 照成本价控制
                foreach (Meal_CaptainsOrdersRow row in meal_CaptainsOrdersDataTable)
                {
                    // Suit cost control applies only when forced submission is on, before the
                    // empty-suit check.
                    ControlSuitCost(row);
                }
            }

            //检查所有点菜记录，如果存在空套餐，不允许结账
            foreach (Meal_CaptainsOrdersRow tmpRow in meal_CaptainsOrdersDataTable)
            {
                // Unlike PayBill, any suit order without foods is rejected, whatever its price.
                if (tmpRow.CaptainsOrders4Suit != null && tmpRow.OrderFoods.Count == 0)
                {
                    throw new System.Exception("有空套餐，不允许结账！");
                }
            }

            //检查 收取的款项 是否 等于实收节余，如果不等于则不允许结账
            decimal PayAmount = 0;
            // This local PayAmount shadows the property, so the comparison below uses
            // this.PayAmount for the target. There is no PDA exemption here.
            foreach (Meal_PaymentListRow tmpRow1 in meal_BillsRow.PaymentList)
            {
                PayAmount += tmpRow1.PayAmount;
            }
            if (PayAmount != this.PayAmount)
            {
                throw new System.Exception("付款金额同结账金额不等，不能结账！");
            }

            //部分付款时，判断是否含有签单方式，含有签单方式时，不允许结账
            if (IsPartPay)
            {
                // Partial payment plus a sign-bill row blocks charge-to-room checkout, as in
                // PayBill.
                Meal_PaymentListRow tmpRow1 = PaymentList.GetByPaymentMethodId(Obneza.Common.EnumPaymentMethods.SignBill);
                if (tmpRow1 != null)
                {
                    throw new System.Exception("已经收款不能签单结账");
                }
            }

            //判断角色权限优惠
            //优惠申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDiscountApproverIdNull())
            {
                if (DiscountValue > 0)
                {
                    if (!mealBusiness.EnableDiscount(meal_BillsRow.DiscountApproverId, DiscountValue))
                    {
                        // A refused discount returns without error, leaving the bill unsaved and
                        // the room uncharged.
                        return;
                    }
                }
            }

            //让利申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDerateApproverIdNull())
            {
                if (DerateValue > 0)
                {
                    if (!mealBusiness.EnableDerate(meal_BillsRow.DerateApproverId, DerateValue))
                    {
                        // Same silent return for a refused derate.
                        return;
                    }
                }
            }
            //设置和保存账单金额
            meal_BillsRow.DiscountValue = this.DiscountValue;
            // Copies the amounts and sets OperatorId before SaveBill; the club-price, promotion
            // and part-pay fields written in PayBill are not set here.
            meal_BillsRow.GratisValue = this.GratisValue;
            meal_BillsRow.Oddment = this.Oddment;
            meal_BillsRow.PayAmount = this.PayAmount;
            meal_BillsRow.VolumeOfConsumption = this.VolumeOfConsumption;
            meal_BillsRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
            SaveBill();

            // Stays 0 unless a scoring club card has a rule.
            decimal score = 0M;

            //打积分
            //为false时不进行任何操作
            if (this.V_ClubCardsRow != null && V_ClubCardsRow.IsScore)
            {
                Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet.ClubCardTypesRow clubCardTypesRow = new Obneza.CRM.ClubCardType().GetAClubCardType(V_ClubCardsRow.ClubCardTypeId);
                if (!clubCardTypesRow.IsScoreRuleIdNull())
                {
                    // Scoring here always goes by payment method over the current payment rows
                    // only, without the rule's settings checks and without earlier or combined
                    // payments.
                    ScoreRule scoreRule = new Obneza.CRM.ScoreRule(clubCardTypesRow.ScoreRuleId);
                    foreach (Meal_PaymentListRow tmpRow in meal_BillsRow.PaymentList)
                    {
                        score += scoreRule.CalcScore(tmpRow.PaymentMethodId, tmpRow.PayAmount);
                    }
                }
                // As in PayBill, the card password and truncated score go to dbDining, and m_Score
                // keeps the untruncated score.
                string password = String.Empty;
                password = V_ClubCardsRow.Password;
                //设置为true时写入IC卡，否则不写
                dbDining.PayBill4ChargeToRoom(meal_BillsRow, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour, getModifiedOrderFoods(), Math.Truncate(score), HsHotelEnvironment.CurrentOperator.Id,
                        MealEnvironment.atCashierCounter.CashierCounterNo, roomNo, registrationGuestId, masterFolioId, ChargeReceiptNo, chargeId, Amount, Description, Reference, isGroup, HsHotelEnvironment.HsHotelId,
                        HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney, password);
                this.m_Score = score;
            }
            else
            {
                //设置为true时写入IC卡，否则不写
                dbDining.PayBill4ChargeToRoom(meal_BillsRow, HsHotelEnvironment.BusinessDate, MealEnvironment.BusinessHour, getModifiedOrderFoods(), null, HsHotelEnvironment.CurrentOperator.Id,
                        MealEnvironment.atCashierCounter.CashierCounterNo, roomNo, registrationGuestId, masterFolioId, ChargeReceiptNo, chargeId, Amount, Description, Reference, isGroup, HsHotelEnvironment.HsHotelId,
                        HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney, String.Empty);
            }
        }

        /// <summary>
        /// 部分入账
        /// </summary>
        /// <returns></returns>
        public void PayPartAmount(decimal UseClubCardMoney)
        {
            // With no payment rows nothing happens: no approver check and no call to dbDining.
            if (PaymentList.Rows.Count > 0)
            {
                //判断角色权限优惠
                //优惠申请者为空时，不再判断优惠权限

                if (!meal_BillsRow.IsDiscountApproverIdNull())
                {
                    // Same approver limits as full checkout; a refusal returns silently.
                    if (DiscountValue > 0)
                    {
                        if (!mealBusiness.EnableDiscount(meal_BillsRow.DiscountApproverId, DiscountValue))
                        {
                            return;
                        }
                    }
                }

                //让利申请者为空时，不再判断优惠权限

                if (!meal_BillsRow.IsDerateApproverIdNull())
                {
                    if (DerateValue > 0)
                    {
                        if (!mealBusiness.EnableDerate(meal_BillsRow.DerateApproverId, DerateValue))
                        {
                            return;
                        }
                    }
                }
                // Only the bill row and environment settings go to dbDining; no bill amounts are
                // copied and SaveBill is not called first.
                dbDining.PayPartAmount(meal_BillsRow, HsHotelEnvironment.CurrentOperator.Id, MealEnvironment.atCashierCounter.CashierCounterNo, HsHotelEnvironment.HsHotelId, 
                    HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney);
            }
        }

        /// <summary>
        /// 挂房账部分入账
        /// </summary>
        /// <returns></returns>
        public void PayPartAmount4ChargeToRoom(string roomNo, Guid registrationGuestId, Guid masterFolioId, string ChargeReceiptNo, int chargeId,
            decimal Amount, string Description, string Reference, bool isGroup, decimal UseClubCardMoney)
        {
            //判断角色权限优惠
            //优惠申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDiscountApproverIdNull())
            {
                // Unlike PayPartAmount, this runs even when there are no payment rows.
                if (DiscountValue > 0)
                {
                    if (!mealBusiness.EnableDiscount(meal_BillsRow.DiscountApproverId, DiscountValue))
                    {
                        return;
                    }
                }
            }

            //让利申请者为空时，不再判断优惠权限

            if (!meal_BillsRow.IsDerateApproverIdNull())
            {
                if (DerateValue > 0)
                {
                    if (!mealBusiness.EnableDerate(meal_BillsRow.DerateApproverId, DerateValue))
                    {
                        return;
                    }
                }
            }
            // Posts the partial amount to the guest's room through dbDining, using the room, folio
            // and charge arguments unchanged.
            dbDining.PayPartAmount4ChargeToRoom(meal_BillsRow, HsHotelEnvironment.CurrentOperator.Id, MealEnvironment.atCashierCounter.CashierCounterNo, roomNo, registrationGuestId, masterFolioId, ChargeReceiptNo, chargeId,
                Amount, Description, Reference, isGroup, HsHotelEnvironment.HsHotelId,
                HsHotelEnvironment.IcCardPwd, HsHotelEnvironment.IcCardReader, 0, HsHotelEnvironment.CheckData4IcCard, HsHotelEnvironment.DataWriteInICCard, UseClubCardMoney);

            // After posting, the row is marked part-paid and then reloaded from storage by
            // RetrieveBill.
            meal_BillsRow.IsPartPay = true;
            RetrieveBill();
        }

        #region 绑定锁

        /// <summary>
        /// 获取绑定锁
        /// </summary>
        public DiningLock CurDiningLock
        {
            // Exposes the lock held by this dining session; this getter neither creates nor
            // refreshes it.
            get { return this.diningLock; }
        }

        #endregion

        #region 消费单号
       
        /// <summary>
        /// 消费单号
        /// </summary> 
        public string SerialNo
        {
            get
            {
                // Without an arranged table there is no consumption serial number, so the result
                // is null.
                if (ArrangedTable != null)
                {
                    // Fetched from dbDining on each read, not cached.
                    return dbDining.GetSerialNoByArrangedTableId(ArrangedTable.Id);
                }
                return null;
            }
        }
        #endregion

        #region 结算单号
        /// <summary>
        /// 结算单号
        /// </summary>   
        public string BalanceSerialNo
        {
            get
            {
                // Null when no bill row is loaded; otherwise looked up through mealBusiness on
                // each read.
                if (meal_BillsRow != null)
                {
                   return mealBusiness.GetBalanceSerialNo(meal_BillsRow.Id);
                }
                return null;
            }

        }

        /// <summary>
        /// 账单打印计数
        /// </summary>
        public int PrintCount
        {
            get
            {
                // Queried on each read from mealBusiness for the loaded bill.
                if (this.meal_BillsRow != null)
                {
                    return this.mealBusiness.GetPayBillPrintCount(meal_BillsRow.Id);
                }
                // With no bill loaded the count is reported as 1.
                return 1;
            }
        }
        #endregion

        #region 本次用餐是否含有自带饮料标识
        /// <summary>
        /// 本次用餐是否含有自带饮料标识
        /// </summary>
        public bool IsOwnDrinks
        {
            get
            {                
                // Reads false when no bill is loaded.
                if (this.meal_BillsRow != null)
                {
                    return this.meal_BillsRow.IsOwnDrinks;
                }
                return false;
            }
            // The setter writes straight to the bill row, so it needs a loaded bill, and it does
            // not save.
            set { this.meal_BillsRow.IsOwnDrinks = value; }
        }

        #endregion

        /// <summary>
        /// 重新加载账单
        /// </summary>
        public void RetrieveBill()
        {
            // Refreshes meal_BillsRow in place through dbDining, replacing values held on the row.
            dbDining.RetrieveBill(meal_BillsRow);
        }

        #region"继续计时"

        /// <summary>
        /// 是否可以继续计时
        /// </summary>
        public bool IsCanContinueTime
        {
            // Flag values: 0 undecided, 1 cannot continue, 2 can continue; only 2 returns true,
            // and 0 is turned into 2 at the end.
            get
            {
                //时间续单按钮
                int flag = 0;

                //判断是否有时间消费记录，0：1无、2有
                int tcount = new Obneza.Meal.DBMealBusiness().QueryTimeTableCount(Meal_BillId);
                // A bill with no time-consumption records cannot continue timing.
                if (tcount > 0)
                {
                    //查询ArrangedTableState
                    ArrangedTableStateDataTable datatable = new Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateDataTable();
                    datatable = new ChargeItems().QueryArrangedTableStateByArranged(ArrangedTable.Id);
                    ArrangedTableStateRow arow = null;
                    //获取最近的ArrangedTableState
                    foreach (ArrangedTableStateRow tempRow in datatable)
                    {
                        // Only the first state marked IsLastState is used; if none is marked, the
                        // result is true.
                        if (tempRow.IsLastState == true)
                        {
                            arow = tempRow;
                            break;
                        }
                    }

                    //存在最近的ArrangedTableState
                    if (arow != null)
                    {
                        TimeConsume timeConsume = new TimeConsume();
                        //判断是否买断，0：1无、2有
                        if (arow.IsBoughtDeal)
                        {
                            //获取h台位套餐费用表
                            DiningTablesChargeItemsDataTable chargedatatable = new ChargeItems().QueryTablesChargeItemsByDiningTableId(arow.DiningTableId);
                            foreach (DiningTablesChargeItemsRow chagerow in chargedatatable)
                            {
                                // Only the table's charge item with this number decides the
                                // buy-out case; the loop stops after the first match.
                                if (chagerow.ChargeItemsNo == "fj")
                                {
                                    //获取包房时长
                                    Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeDataTable timedatatabale = timeConsume.GetTimeConsumeByTime(arow.DiningTableId, arow.ArrangeDatetime);
                                    //获取超时的费用
                                    if (timedatatabale.Rows.Count > 0)
                                    {

                                        Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow timerow = timedatatabale.Rows[0] as Obneza.HsHotelDAL.MealDAL.TimeConsumeDataSet.TimeConsumeByTimeRow;
                                        // A time rule that cannot be bought out leaves the flag at
                                        // 0, giving true.
                                        if (timerow.IsCanBuyout)
                                        {
                                            // Buy-out window ends BuyOutTimes minutes after
                                            // arrangement. Example: arranged at 18:00 with 120
                                            // minutes gives 20:00; a stop at 20:30 is later, so
                                            // timing can continue, while a stop at 19:30 cannot.
                                            DateTime endtime = arow.ArrangeDatetime.AddMinutes(timerow.BuyOutTimes);
                                            if (endtime < arow.StopDatetime)
                                            {
                                                flag = 2;
                                            }
                                            else
                                            {
                                                flag = 1;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Every path that left the flag unset ends as continuable.
                    if (flag == 0)
                    {
                        flag = 2;
                    }

                }
                else
                {
                    flag = 1;
                }

                if (flag == 2)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 继续计时
        /// </summary>
        public bool ContinieTime()
        {
            //提示信息
            if (!HshotelMessage.DeleteQueryMessage("将执行继续计时操作，是否继续？", System.Windows.Forms.MessageBoxDefaultButton.Button1))
            {
                // The user declining the confirmation returns false with nothing changed.
                return false;
            }

            ArrangedTableStateDataTable datatable = new Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateDataTable();
                datatable = new ChargeItems().QueryArrangedTableStateByArranged(ArrangedTable.Id);
                
                // Server time, not the local clock, stamps the new state.
                DateTime serverTime = HsHotelEnvironment.GetServerDatetime();
                // If no state is marked latest, the new state's open time falls back to the
                // current server time.
                DateTime starttime = serverTime;
                foreach (ArrangedTableStateRow tempRow in datatable)
                {
                    if (tempRow.IsLastState == true)
                    {
                        // Only the first latest state is cleared, and its OpenTableTime carries
                        // over so the table's opening time survives the restart.
                        tempRow.IsLastState = false;
                        starttime = tempRow.OpenTableTime;
                        break;
                    }
                }

                // The new state starts and stops at server time, is not stopped, merged or bought
                // out, and becomes the only one marked latest.
                ArrangedTableStateRow newrow = datatable.NewArrangedTableStateRow();
                newrow.Id = Guid.NewGuid();
                newrow.ArrangedTableId = ArrangedTable.Id;
                newrow.ArrangeDatetime = serverTime;
                newrow.IsStopTime = false;
                newrow.StopDatetime = serverTime;
                newrow.IsMerge = false;
                newrow.IsBuyOut = false;
                newrow.BuyOutRoomCharge = 0;
                newrow.IsBoughtDeal = false;
                newrow.OpenTableTime = starttime;
                newrow.IsLastState = true;
                newrow.DiningTableId = ArrangedTable.DiningTableId;

                // Both the cleared old state and the new row are saved together in one
                // UpdateArrangedTableState call.
                datatable.AddArrangedTableStateRow(newrow);
                //保存
                chargeitems.UpdateArrangedTableState(datatable);
                // Returns true once saved; a failing save surfaces as whatever the data layer
                // throws.
                return true;
        }

        /// <summary>
        /// 查询积分补偿
        /// </summary>
        public void RetrieveScoreCompensate()
        {
            // Does nothing unless score compensation is enabled.
            if (MealEnvironment.UseScoreCompensate)
            {
                Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ScoreCompensateDataTable dt = dbDining.GetScoreCompensateByBillId(meal_BillsRow.Id);
                // Only the first compensation row is attached to the bill row; with none,
                // RowScoreCompensate keeps its previous value.
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    meal_BillsRow.RowScoreCompensate = dt.Rows[0] as Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.ScoreCompensateRow;
                }
            }
        }

        /// <summary>
        /// 刷新点菜记录
        /// </summary>
        public void RefreshCaptainsOrders4Suits()
        {
            // Loads the captain orders by the primary arranged table id, not by this table's own
            // id.
            meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
        }

        #endregion
        #region"PDA点菜增加"
        /// <summary>
        /// 检查此单号是否存在
        /// </summary>
        /// <param name="pdaseno"></param>
        /// <returns></returns>
        public bool CheckSequenceNumber(string pdaseno)
        {
            // The sequence number is checked within the current business date.
            return mealBusiness.CheckSequenceNumber(MealEnvironment.BusinessDate, pdaseno);
        }

        /// <summary>
        /// 检查当前台位是否处于锁定状态
        /// </summary>
        /// <param name="tableNo">台位号</param>
        /// <param name="errMsg">错误消息</param>
        /// <returns>true：被锁定</returns>
        public bool CheckDiningLock(string tableNo, out string errMsg)
        {
            // errMsg is always assigned, empty when the table is not locked.
            errMsg = string.Empty;
            Obneza.HsHotelDAL.MealDAL.DiningLock.DiningLockRow lockRow = null;
            bool lockResult = new DBDiningLock().CheckLock(tableNo, out lockRow);
            if (lockResult)
            {
                // The message names the lock holder's operator number and computer, taken from the
                // lock row returned by CheckLock.
                errMsg = "操作员：" + lockRow.OpearatorNo + " 正在 " + lockRow.Computer + " 上操作本台位";
            }
            // True means the table is locked by someone.
            return lockResult;
        }
        #endregion
    }
}

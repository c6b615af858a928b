/*
 * Settles a restaurant bill in one pass. It checks the business date, unsubmitted and empty
 * set-meal foods, payment totals, club card balances and monthly discount and derate limits. It
 * then computes loyalty points and copies display prices back into the persisted food and set-meal
 * rows. Next it builds kitchen print messages, third-party card, coupon and Alipay or WeChat pay
 * data, and hands every prepared table to one billTa.PayBill call. It works on instance tables and
 * rows of the partial NewCheckOut class, so those must already be loaded. Afterwards it reloads
 * the bill, payments and balance serial number from the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obneza.Generic;
using System.Drawing.Printing;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.Common;
using System.Data.SqlClient;
using Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;
using Obneza.CRM;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CRMDAL;
using System.Linq;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.ChargeItemsDataSetTableAdapters;
namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        #region 结账部分

        /// <summary>
        /// 付款明细——结账
        /// </summary>
        /// <param name="roomNo">房间号码</param>
        /// <param name="ChargeReceiptNo">人员代码EMPLOYEECODE，现在填入消费大厅</param>
        /// <param name="chargeId">消费点Id</param>
        /// <param name="Amount">删除未落单条码金额</param>
        /// <param name="isGroup">是否团体账</param>
        public void PayBill(string roomNo, Guid registrationGuestId, Guid masterFolioId, string ChargeReceiptNo, int chargeId, decimal Amount, string Description,
            bool isGroup)
        {
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，开始进入结账方法。", false);
            // Checked first, so a locked business date is refused before any field or table is
            // modified.
            if (MealEnvironment.IsBusinessDateLock(MealEnvironment.BusinessDate))
            {
                throw new Exception(MealEnvironment.BusinessDate.ToString("yyyy-MM-dd") + "的数据已进入财务系统，不能再结账!\r\n如果确实要结账，请联系总部。");
            }
            // The WhyCard strings are reset and rebuilt with the current isMaoJiaModel flag; they
            // are rebuilt again with false after the WSH pre-settlement further down.
            mWhyCardInfo = string.Empty;
            mWhyTicketList = string.Empty;
            if (mWshInterface != null)
            {
                mWshInterface.CreateWhyInfoString(isMaoJiaModel);
            }
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.准备。", false);

            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.3。", false);
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.2。", false);
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.1。", false);
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.0。", false);
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.控制套餐成本开始。", false);
            // When the setting forbids it, any row in orderFoodsDT still marked IsSubmitted=0
            // blocks checkout; when it is allowed, suit costs are controlled for every set-meal
            // row in the display table instead.
            if (!MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods)
            {
                DataRow[] drFoods = orderFoodsDT.Select("IsSubmitted=0");
                if (drFoods.Length > 0)
                {
                    throw new Exception("菜例未落单，不允许结账！");
                }
            }
            else
            {
                foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
                {
                    if (row.IsSuit)
                    {
                        ControlSuitCost(row);
                    }
                }
            }
            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step1.控制套餐成本。", false);
            // An empty set meal is a suit row with no IsSuitDetail row sharing its
            // CaptainsOrderId; it blocks checkout only if its Price is non-zero, so a free empty
            // suit passes.
            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
            {
                if (row.IsSuit)
                {
                    bool isSuitDetailExist = false;
                    foreach (NewMealBusinessDataSet.OrderFoodsRow suitDetail in dispayOrderFoodsDT)
                    {
                        if (suitDetail.IsSuitDetail && suitDetail.CaptainsOrderId == row.CaptainsOrderId)
                        {
                            isSuitDetailExist = true;
                            break;
                        }
                    }
                    if (!isSuitDetailExist && row.Price != 0)
                    {
                        throw new Exception("有空套餐，不允许结账！");
                    }
                }
            }

            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step2.空套餐不允许结账。", false);
            //判断付款方式合计与实收金额是否相等
            var payment = 0M;
            var wxAlyment = 0M;
            NewMealBusinessDataSet.Meal_PaymentListRow depositRow = null;
            // payment totals every row of PayListDT; depositRow ends up holding the last row whose
            // method matches the deposit method, or null when that method is not configured or not
            // used.
            foreach (NewMealBusinessDataSet.Meal_PaymentListRow row in PayListDT)
            {
                payment += row.PayAmount;
                if (row.PaymentMethodId == 5)
                {
                    // This holds the running sum of all method 5 rows, so the card check below
                    // compares against their total.
                    wxAlyment += row.PayAmount;
                }
                if (mDepositMothodRow != null && row.PaymentMethodId == mDepositMothodRow.Id)
                {
                    depositRow = row;
                }
            }

            // The comparison is exact on decimals, so for example a payment list summing to 120.00
            // against an mPayAmount of 120.01 is refused.
            if (payment != mPayAmount)
            {
                throw new Exception("付款金额与结账金额不等，不能结账！");
            }
            else
            {
                if (wxAlyment > 0)
                {
                    decimal useClubCardBalance = 0M;
                    // Only cards flagged IsCanUsePay with a positive UseBalance count toward the
                    // card total, and the total must equal the method 5 sum exactly.
                    foreach (PromotionDataSet.UseClubCardsRow cardInfo in MealPromotionClass .UseClubCardsList )
                    {
                        if (cardInfo.IsCanUsePay && cardInfo.UseBalance > 0)
                        {
                            if (MealEnvironment.IsFoodDuesLimitCardMoney)
                            {
                                Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardsRow center_row = clubcard.GetAClubCardFromCenter(cardInfo.ClubCardNo);
                                // The card must keep CardCost in reserve: with a center balance of
                                // 500 and CardCost 10, a UseBalance of 495 needs 505 and is
                                // refused, and the message reports 490 as available.
                                if (center_row.Balance < cardInfo.UseBalance + MealEnvironment.CardCost)
                                {
                                    throw new Exception("会员卡 " + cardInfo.ClubCardNo + "付款金额" + cardInfo.UseBalance.ToString("0.00") + "大于可用金额" + (center_row.Balance - MealEnvironment.CardCost).ToString("0.00") + "，不能结账！");
                                }
                            }
                            useClubCardBalance += cardInfo.UseBalance;
                        }
                    }
                    if (useClubCardBalance != wxAlyment)
                    {
                        throw new Exception("会员卡付款金额与会员卡付款明细不等，请重新设置会员卡付款明细！");
                    }
                }

                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step3.比较应付和已付金额。", false);
                //判断折扣月限额
                if (mDiscountApprover != null && mDiscountValue > 0)
                {
                    // If the approver's monthly discount limit check fails, the method returns
                    // without an exception and nothing below runs or is saved.
                    if (!mealbiseness.EnableDiscount(mDiscountApprover.Id, mDiscountValue))
                    {
                        RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，判断月折扣限额。", false);
                        return;
                    }
                }
                //判断减免月限额
                if (mDerateApprover != null && mDerateValue > 0)
                {
                    if (!mealbiseness.EnableDerate(mDerateApprover.Id, mDerateValue))
                    {
                        RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，判断月减免限额。", false);
                        return;
                    }
                }
                //判断如果此帐单已经收过金，则不能签单
                if (isPartPay)
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow row in mPayListDT)
                    {
                        if (row.PaymentMethodId == 4)
                        {
                            throw new Exception("已经收款不能签单结账");
                        }
                    }
                }

                decimal ScoreQuantity = 0; //积分
                //计算积分--条形码消费
                if (clubcardrow != null && clubcardrow.IsScore)
                {
                    CustomersRelationsDataSet.ClubCardTypesRow cardTypeRow = new ClubCardType().GetAClubCardType(clubcardrow.ClubCardTypeId);
                    if (!cardTypeRow.IsScoreRuleIdNull())
                    {
                        ScoreRule rule = new ScoreRule(cardTypeRow.ScoreRuleId);
                        if (rule.IsHaveSettings && rule.IsByPaymentMethod)
                        {
                            // In by-payment mode both the current payment rows and the
                            // already-paid rows earn points, so the whole bill is scored and not
                            // only this installment.
                            foreach (NewMealBusinessDataSet.Meal_PaymentListRow row in mPayListDT)
                            {
                                ScoreQuantity += rule.CalcScore(row.PaymentMethodId, row.PayAmount);
                            }
                            if (mPayedListDT != null && mPayedListDT.Rows.Count > 0)
                            {
                                foreach (NewMealBusinessDataSet.PayedListRow payedPayment in mPayedListDT)
                                {
                                    ScoreQuantity += rule.CalcScore(payedPayment.PaymentMethodId, payedPayment.PayAmount);
                                }
                            }
                        }
                        //按消费点设置
                        if (rule.IsHaveSettings && !rule.IsByPaymentMethod)
                        {
                            //菜例
                            if (dispayOrderFoodsDT.Rows.Count > 0)
                            {
                                foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
                                {
                                    // Category 2 rows, score-exchange rows and suit detail rows
                                    // earn nothing; each remaining food uses only the first rule
                                    // setting whose ConsumeTypeId matches its FoodTypeId.
                                    if (row.OrderFoodCategory != 2 && !row.IsScoreExchange && !row.IsSuitDetail)
                                    {
                                        foreach (ScoreDataSet.ScoreRuleSettingRow ruleRow in rule.scoreRuleSettings)
                                        {
                                            if (row.FoodTypeId == ruleRow.ConsumeTypeId)
                                            {
                                                // IsUseDiscountValue picks the base: for example, a
                                                // ScoreRate of 0.5 gives 40 points on a Dues4Food of
                                                // 80, or 30 points on a Charge4Food of 60 when the
                                                // discounted value is used.
                                                if (!rule.IsUseDiscountValue)
                                                {
                                                    ScoreQuantity += ruleRow.ScoreRate * row.Dues4Food;
                                                }
                                                else
                                                {
                                                    ScoreQuantity += ruleRow.ScoreRate * row.Charge4Food;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Time-based charges of this bill and of OtherCombinedBills are scored
                            // too; unlike the food loop there is no break, so every setting whose
                            // ConsumeTypeId equals the ChargeItemsId adds its share.
                            ChargeItemsDataSet.V_BillTimeChargesDataTable dtBillTimeCharges = chargeitems.NewQueryBillTimeChargesByBillId(mbillRow.Id, OtherCombinedBills);
                            if (dtBillTimeCharges.Rows.Count > 0)
                            {
                                foreach (ChargeItemsDataSet.V_BillTimeChargesRow row in dtBillTimeCharges)
                                {
                                    foreach (ScoreDataSet.ScoreRuleSettingRow ruleRow in rule.scoreRuleSettings)
                                    {
                                        if (row.ChargeItemsId == ruleRow.ConsumeTypeId)
                                        {
                                            if (!rule.IsUseDiscountValue)
                                            {
                                                ScoreQuantity += ruleRow.ScoreRate * row.Dues4Cosume;
                                            }
                                            else
                                            {
                                                ScoreQuantity += ruleRow.ScoreRate * row.Charge4Consume;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，计算积分。", false);
                }

                //生成团购信息-团购菜例结账处理方式改变
                CreateGroupBuyInfo();
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step4.生成团购信息。", false);
                #region 设置账单表

                // mbillRow values read below, such as ScoreCompensateAmount, are taken after this
                // call.
                SetBillItems();//设置账单表
                #endregion

                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step5.设置账单表。", false);
                #region 增加积分抵扣表

                // A fresh Meal_ScoreCompensate table is built only when the bill carries a points
                // deduction, and its row amounts must add up exactly to that deduction.
                if (mbillRow.ScoreCompensateAmount > 0)
                {
                    decimal totalScore = 0;
                    scoreCompensateDT = new NewMealBusinessDataSet.Meal_ScoreCompensateDataTable();
                    foreach (PromotionDataSet.UseClubCardsRow row in MealPromotionClass.UseClubCardsList)
                    {
                        // IsIsCanUsePayNull is tested first because reading a null typed column
                        // throws.
                        if ((!row.IsIsCanUsePayNull () && row.IsCanUsePay) && row.UseScore > 0 )
                        {
                            NewMealBusinessDataSet.Meal_ScoreCompensateRow row1 = scoreCompensateDT.NewMeal_ScoreCompensateRow();
                            row1.Id = Guid.NewGuid();
                            row1.BillId = mbillRow.Id;
                            row1.ClubCardId = row.ClubCardId;
                            // Both values round down: UseScore 250.7 with ScoreCompensateRate 100
                            // records 250 points and a CompensateAmount of Math.Floor(2.507) = 2.
                            row1.Scores = (int)Math.Floor(row.UseScore);
                            row1.CompensateAmount = Math.Floor(row.UseScore / Convert.ToDecimal(MealEnvironment.ScoreCompensateRate));
                            row1.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                            row1.OperateTime = HsHotelEnvironment.GetServerDatetime();
                            scoreCompensateDT.AddMeal_ScoreCompensateRow(row1);
                            totalScore += row1.CompensateAmount;
                        }
                    }
                    RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，设置积分抵扣表。", false);
                    // Because each card's amount is floored, a bill deduction of 3 against two
                    // cards worth 1.6 and 1.5 points-amount (floored to 1 and 1) sums to 2 and is
                    // refused.
                    if (mbillRow.ScoreCompensateAmount != totalScore)
                    {
                        throw new Exception("积分抵扣金额与明细不符，不能结账！");
                    }
                }
                #endregion

                #region 设置菜例列表

                foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
                {
                    if (row.IsSuit)
                    {
                        // Each suit row in the display table must have a row with the same Id in
                        // cap4suitDT; the display values for discounts and promotion are copied
                        // onto it.
                        NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow captainRow = cap4suitDT.FindById(row.Id);
                        captainRow.Discount = row.Discount;
                        captainRow.ClubPriceDis = row.ClubPriceDis;
                        captainRow.IsPromotion = row.IsPromotion;
                        captainRow.PricePromotionDis = row.PricePromotionDis;

                        if (row.IsPricePromotionIdNull ())
                        {
                            captainRow.SetPricePromotionIdNull();
                        }
                        else
                        {
                            captainRow.PricePromotionId = row.PricePromotionId;
                        }

                        decimal suitSum = 0;
                        decimal suitDetailSum = 0;
                        // A zero quantity sets SuitPriceDis to 0 instead of dividing by the
                        // quantity.
                        if (captainRow.Quantity > 0)
                        {
                            foreach (NewMealBusinessDataSet.OrderFoodsRow suitDetail in dispayOrderFoodsDT)
                            {
                                if (suitDetail.CaptainsOrderId == captainRow.Meal_CaptainsOrderId && suitDetail.IsSuitDetail )
                                {
                                    //解决SuitPriceDis*Quantity
                                    suitSum += suitDetail.SuitPriceDis * suitDetail.Quantity;
                                    suitDetailSum += suitDetail.Price * suitDetail.Quantity;
                                }
                            }
                            // The set-meal markdown per unit is the detail list total minus the
                            // suit price: details totalling 130 against Price4Suit 50 with
                            // Quantity 2 give a balance of 30 and a SuitPriceDis of 15.
                            decimal suitBalance = suitDetailSum - captainRow.Price4Suit * captainRow.Quantity ;
                            captainRow.SuitPriceDis = suitBalance / captainRow.Quantity;
                        }
                        else
                        {
                            captainRow.SuitPriceDis = 0;
                        }
                    }
                    else
                    {
                        // Non-suit rows are written back into orderFoodsDT, the table handed to
                        // billTa.PayBill, matched by Id; each display row must have such a match.
                        NewMealBusinessDataSet.OrderFoodsRow foodRow = orderFoodsDT.FindById(row.Id);
                        foodRow.Price = row.Price;
                        foodRow.Discount = row.Discount;
                        foodRow.ClubPriceDis = row.ClubPriceDis;
                        foodRow.IsPromotion = row.IsPromotion;
                        foodRow.PricePromotionDis = row.PricePromotionDis;
                        foodRow.SuitPriceDis = row.SuitPriceDis;
                        if (row.IsPricePromotionIdNull ())
                        {
                            foodRow.SetPricePromotionIdNull();
                        }
                        else
                        {
                            foodRow.PricePromotionId = row.PricePromotionId;
                        }
                        foodRow.ProductionAmount = row.ProductionAmount;
                        foodRow.IsSetOfValueProduction = row.IsSetOfValueProduction;
                        // Dues4Food is the undiscounted amount: Price 40, Quantity 2 and
                        // ProductionAmount 5 give 85.
                        foodRow.Dues4Food = Math.Round(foodRow.Price * foodRow.Quantity + foodRow.ProductionAmount, 2);
                        // Charge4Food removes the suit, club and promotion markdowns per unit,
                        // then applies Discount as a percentage: with markdowns 0, 3 and 2 and
                        // Discount 90 the same row gives ((35 × 2) + 5) × 0.9 = 67.5.
                        foodRow.Charge4Food = Math.Round((((foodRow.Price - foodRow.SuitPriceDis - foodRow.ClubPriceDis - foodRow.PricePromotionDis) * foodRow.Quantity + foodRow.ProductionAmount) * (decimal)foodRow.Discount / 100), 2);
                        // The approver is kept only for a single-item discount; otherwise both the
                        // flag and the approver are cleared.
                        if (row.IsSingleDiscount)
                        {
                            foodRow.IsSingleDiscount = true;
                            if (!row.IsSingleDiscountApproverIdNull ())
                            {
                                foodRow.SingleDiscountApproverId = row.SingleDiscountApproverId;
                            }
                        }
                        else
                        {
                            foodRow.IsSingleDiscount = false;
                            foodRow.SetSingleDiscountApproverIdNull();
                        }
                    }
                }
                #endregion
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step6.设置菜例列表。", false);
                #region 出品部打印信息

                List<Guid> listSubmitFood4PutOnTable = new List<Guid>();
                List<Guid> listSubmitFood4FoodMade = new List<Guid>();
                FoodPrintNotice foodMadeNotice = new FoodPrintNotice();//菜品制作通知单
                FoodPrintNotice putOnTableNotice = new FoodPrintNotice();//上菜通知单
                DateTime now = HsHotelEnvironment.GetServerDatetime();
                NewMealBusinessDataSet.Production_MessagesDataTable productionMessage = new NewMealBusinessDataSet.Production_MessagesDataTable();
                // With checkout printing on, every unsubmitted row whose food is found is marked
                // submitted at the same server time; a row whose food is missing from foodDT stays
                // unsubmitted.
                if (mCheckoutWithCookRoomPrint)
                {
                    foreach (NewMealBusinessDataSet.OrderFoodsRow row in orderFoodsDT)
                    {
                        // Return-sale rows needing submission go to the food-made notice, while
                        // normal rows go to the put-on-table notice; both also get a print info
                        // row.
                        if (row.IsReturnSale)
                        {
                            if (!row.IsSubmitted)
                            {
                                NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(row.FoodId);
                                if (foodRow != null && foodRow.IsNeedSubmit)
                                {
                                    foodMadeNotice.Ids.Add(row.Id);
                                    listSubmitFood4FoodMade.Add(row.Id);
                                    row.SubmitDatetime = now;
                                    row.IsSubmitted = true;
                                    AddFoodsPrintInfoRow(row);
                                }
                                else if (foodRow != null && !foodRow.IsNeedSubmit)
                                {
                                    row.SubmitDatetime = now;
                                    row.IsSubmitted = true;
                                }
                            }
                        }
                        if (!row.IsReturnSale)
                        {
                            if (!row.IsSubmitted)
                            {
                                NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(row.FoodId);
                                if (foodRow != null && foodRow.IsNeedSubmit)
                                {
                                    putOnTableNotice.Ids.Add(row.Id);
                                    listSubmitFood4PutOnTable.Add(row.Id);
                                    row.SubmitDatetime = now;
                                    row.IsSubmitted = true;
                                    AddFoodsPrintInfoRow(row);
                                }
                                else if (foodRow != null && !foodRow.IsNeedSubmit)
                                {
                                    row.SubmitDatetime = now;
                                    row.IsSubmitted = true;
                                }
                            }
                        }
                    }
                }

                // If rows had to be submitted here while the setting forbids checkout with
                // unsubmitted foods, checkout is refused at this point.
                if (foodMadeNotice.Ids.Count > 0 || listSubmitFood4PutOnTable.Count > 0)
                {
                    if (!MealEnvironment.IsEnableCheckoutHavingUnsubmittedFoods)
                    {
                        throw new Exception("菜例未落单，不允许结账！");
                    }
                    if (!mCheckoutWithCookRoomPrint)
                    {
                        foodMadeNotice.Ids.Clear();
                        listSubmitFood4FoodMade.Clear();
                        listSubmitFood4PutOnTable.Clear();
                        putOnTableNotice.Ids.Clear();
                        mFoodsPrintDT.Clear();
                    }
                }

                // Each non-empty notice becomes one serialized Production_Messages row, sent
                // inside the checkout transaction; return foods use the ReturnFood cause and
                // normal foods the OrderFood cause.
                if (foodMadeNotice.Ids.Count > 0)
                {
                    foodMadeNotice.PrintCause = EnumPrintCause.ReturnFood;
                    foodMadeNotice.CurDiningTableId = mPrimaryArr.DiningTableId;
                    foodMadeNotice.OldDiningTableNo = String.Empty;
                    foodMadeNotice.IsTransferred = false;
                    NewMealBusinessDataSet.Production_MessagesRow productionMessageRow = productionMessage.NewProduction_MessagesRow();
                    productionMessageRow.Id = Guid.NewGuid();
                    productionMessageRow.FpMessage = foodMadeNotice.GetSerializeMessage();
                    productionMessageRow.SendTime = HsHotelEnvironment.GetServerDatetime();
                    productionMessageRow.IsEnded = false;
                    productionMessage.AddProduction_MessagesRow(productionMessageRow);
                }
                if (listSubmitFood4PutOnTable.Count > 0)
                {
                    putOnTableNotice.PrintCause = EnumPrintCause.OrderFood;
                    putOnTableNotice.CurDiningTableId = mPrimaryArr.DiningTableId;
                    putOnTableNotice.OldDiningTableNo = String.Empty;
                    putOnTableNotice.IsTransferred = false;
                    NewMealBusinessDataSet.Production_MessagesRow productionMessageRow = productionMessage.NewProduction_MessagesRow();
                    productionMessageRow.Id = Guid.NewGuid();
                    productionMessageRow.FpMessage = putOnTableNotice.GetSerializeMessage();
                    productionMessageRow.SendTime = HsHotelEnvironment.GetServerDatetime();
                    productionMessageRow.IsEnded = false;
                    productionMessage.AddProduction_MessagesRow(productionMessageRow);
                }
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step7.是否结账落单。", false);
                #endregion

                #region 打印发票/生成发票
                //判断是否微生活接口，返回是否成功
                bool iswshok = false;
                // The WSH path is used only when the first card row reports InterfaceType 0; this
                // reads mWshInterface without the null test used at the top of the method.
                if (mWshInterface.WshCardDT.Rows.Count > 0)
                {
                    if (mWshInterface.WshCardDT[0].InterfaceType == 0)//是微生活
                    {
                        iswshok = true;
                    }
                }
                #endregion
                //微生活发票接口
                string strcons = string.Empty;
                // The WSH amount covers the whole bill: for example 100 already paid plus 200 now
                // gives 300, and 50 in used coupons leaves 250 as the paid value passed to
                // CreatePayInfo.
                decimal mWshPayAmount = mPaiedAmount + mPayAmount;//本次结账的微生活金额

                WeiShengHuoDataSet.Meal_WshCardsDataTable billcardsDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
                //初始化刷卡数据
                #region 微生活

                if (MealEnvironment.IsUseWshInterface)
                {
                    if (iswshok)
                    {
                        if (mWshInterface.WshCardDT.Rows.Count > 0)
                        {
                            decimal mWshPayPatValue = 0;//已支付
                            decimal mWSHCouponAmount = 0;//优惠券
                            decimal scoresum = 0;//微生活积分
                            mWshTypeRow = null;
                            // The WSH card's CustomerGrade is matched by name against club card
                            // type names; the first match supplies the score rule, and without one
                            // scoresum stays 0.
                            if (mClubCardTypesDT.Rows.Count > 0)
                            {
                                foreach (CustomersRelationsDataSet.ClubCardTypesRow row in mClubCardTypesDT)
                                {
                                    if (row.ClubCardTypeName == mWshInterface.WshCardDT[0].CustomerGrade)
                                    {
                                        mWshTypeRow = row;
                                        break;
                                    }
                                }
                            }
                             //会员卡类型
                            if (mWshTypeRow != null && !mWshTypeRow.IsScoreRuleIdNull())
                            {
                                Obneza.CRM.ScoreRule mScoreRule = new Obneza.CRM.ScoreRule(mWshTypeRow.ScoreRuleId);
                                if (mScoreRule.IsHaveSettings && mScoreRule.IsByPaymentMethod)
                                {
                                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow row in mPayListDT)
                                    {
                                        scoresum += mScoreRule.CalcScore(row.PaymentMethodId, row.PayAmount);
                                    }
                                    if (mPayedListDT != null && mPayedListDT.Rows.Count > 0)
                                    {
                                        foreach (NewMealBusinessDataSet.PayedListRow payedPayment in mPayedListDT)
                                        {
                                            scoresum += mScoreRule.CalcScore(payedPayment.PaymentMethodId, payedPayment.PayAmount);
                                        }
                                    }
                                }
                            }
                            // The cashier is fetched again when none is cached or the cached name
                            // differs from the current operator's employee name.
                            if (MealEnvironment.WshCashierId == string.Empty || MealEnvironment.WshCashierName != HsHotelEnvironment.CurrentOperator.EmployeeName)//如果没取过收银员
                            {
                                mWshInterface.GetWshCashier();//初始化收银员
                            }
                            decimal mcoupon = 0;//单张优惠券优惠金额
                            if (mWshInterface.WshCouponDT.Rows.Count > 0)
                            {
                                foreach (WeiShengHuoDataSet.Meal_WshCouponsRow row1 in mWshInterface.WshCouponDT)
                                {
                                    if (row1.IsUse)
                                    {
                                        // A coupon amount that cannot be converted to a decimal
                                        // counts as 0 instead of stopping checkout.
                                        try
                                        {
                                            mcoupon = Convert.ToDecimal(row1.CouponMoney);
                                        }
                                        catch
                                        {
                                            mcoupon = 0;
                                        }
                                        mWSHCouponAmount += mcoupon;
                                    }
                                }
                            }
                            mWshPayPatValue = mWshPayAmount - mWSHCouponAmount;
                            //下面预结账
                            string transno = Guid.NewGuid().ToString().ToLower().Replace("-", "");//交易号
                             
                            // strcons and billcardsDT are taken right after CreatePayInfo and
                            // later passed into the checkout transaction.
                            mWshInterface.CreatePayInfo(transno, mWshPayAmount, mWshPayPatValue, scoresum);
                            strcons = mWshInterface.ConsumerString;
                            billcardsDT = mWshInterface.WshCardDT;
                            mWshInterface.CreateWhyInfoString(false);
                            RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，微生活预结账。", false);
                        }
                    }
                }
                #endregion

                // In the WeiXin region without WSH, the card table is still passed through so its
                // data can be saved with the bill.
                if (Common.HsHotelEnvironment.IsRegionWeiXin && !iswshok)
                {
                    billcardsDT = mWshInterface.WshCardDT;
                }
                // Cleared first so rows built by an earlier attempt are not sent again.
                AliPayDT.Clear();
                bool bIsALiPay = false;//判断是否使用支付宝
                bool bIsWXPay = false;//判断是否使用微信，使用支付宝和微信不能同一笔账使用

                if (mAliPayMothodRow != null || mWxPayMothodRow != null)//不为空
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow row2 in mPayListDT)//循环付款明细
                    {

                        // Each Alipay or WeChat payment row becomes one log row with its own
                        // dash-free BillNo and Status 0; table and arrangement data come from
                        // tableRow and mPrimaryArr.
                        if ((mAliPayMothodRow != null && row2.PaymentMethodId == mAliPayMothodRow.Id) || (mWxPayMothodRow != null && row2.PaymentMethodId == mWxPayMothodRow.Id))//使用支付宝或者微信结算
                        {
                            NewMealBusinessDataSet.Meal_AliPayLogsRow row1 = AliPayDT.NewMeal_AliPayLogsRow();
                            row1.ArrangedTableId = mPrimaryArr.Id;//PrimaryArr
                            row1.BillId = mbillRow.Id;//结账后的Bill
                            row1.BillNo = Guid.NewGuid().ToString().Replace("-", "");
                            row1.PayAmount = row2.PayAmount;//支付金额
                            row1.PayText = string.Empty;
                            row1.Status = 0;//是否向支付宝端发送交易请求
                            row1.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                            row1.OperateDatetime = now;
                            row1.DiningTableId = tableRow.Id; //PrimaryArr
                            row1.DiningTableNo = tableRow.DiningTableNo;//PrimaryArr
                            row1.DiningTableName = tableRow.DiningTableName;//PrimaryArr
                            row1.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
                            row1.VolumeOfConsumption = mVolumeOfConsumption;
                            row1.SerialNo = mSerialNo;
                            row1.MealBillNo = mbillRow.No;
                            if (!mPrimaryArr.IsWaiterIdNull())
                            {
                                row1.WaiterId = mPrimaryArr.WaiterId;
                            }
                            if (mAliPayMothodRow != null && row2.PaymentMethodId == mAliPayMothodRow.Id)
                            {
                                row1.PaymentMethodId = mAliPayMothodRow.Id;
                                row1.PayType = "支付宝";
                                bIsALiPay = true;
                            }
                            if (mWxPayMothodRow != null && row2.PaymentMethodId == mWxPayMothodRow.Id)
                            {
                                row1.PaymentMethodId = mWxPayMothodRow.Id;
                                row1.PayType = "微信";
                                bIsWXPay = true;
                            }
                            AliPayDT.AddMeal_AliPayLogsRow(row1);
                        }
                    }
                    RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，支付宝当面付。", false);
                }
                // The mix is detected only after the log rows are built, but the throw still comes
                // before the checkout transaction.
                if (bIsALiPay)
                {
                    if (bIsWXPay)
                    {
                        throw new Exception("不能同时使用支付宝和微信结账");
                    }
                }

                #region 金蝶积利会员卡项目
                // For this interface, each payment whose PaymentSN splits on '|' into at least two
                // parts calls Eissoft by the first part; unknown first parts and shorter values
                // are skipped, and these calls run before the local transaction.
                if (MealEnvironment.MealOtherManufacturer == EnumMealOtherManufacturerInterface.Jinder)
                {
                    foreach (DataRow row in PayListDT.Rows)
                    {
                        string paymentSN = string.Empty;
                        if (!string.IsNullOrEmpty(row["PaymentSN"].ToString()))
                        {
                            string[] ids = row["PaymentSN"].ToString().Split(new char[] { '|' });
                            if (ids.Length >= 2)
                            {
                                string paymentAppId = ids[0];
                                string paymentId = ids[1];
                                switch (paymentAppId)
                                {
                                    case "CARD":
                                        Eissoft.GetCardPaymentData(mbillRow.No, paymentId, (decimal)row["PayAmount"], 0, 0);
                                        break;
                                    case "ROOM":
                                        Eissoft.CreditEissoftLavipeditum(Eissoft.EisRoomBillNo, paymentId, Eissoft.EisCostNo, (decimal)row["PayAmount"]);
                                        break;
                                    case "PROTOCOL":
                                        Eissoft.CreditEissoftProtocolCompany(mbillRow.No, paymentId, (decimal)row["PayAmount"]);
                                        break;
                                }
                            }
                        }
                    }
                }

                #endregion

                // Earlier payments on the bill mark it as partly paid before it is saved.
                if (mPayedListDT.Rows.Count > 0)
                {
                    if (!mbillRow.IsPartPay)
                    {
                        mbillRow.IsPartPay = true;
                    }
                }

                // Fast-food mode always clears the table after checkout; other modes follow the
                // configured setting.
                bool isClearUpTableAfterCheckout = true;//是否结账后清台
                if (!MealEnvironment.IsFastFood)
                {
                    isClearUpTableAfterCheckout = MealEnvironment.IsClearupTableAfterCheckout;
                }
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step8.结账事务开始。", false);
                // All validation and preparation above feeds this single call, which receives
                // every prepared table, row and list together.
                billTa.PayBill(billDT, arrDT, capDT, cap4suitDT, orderFoodsDT, PayedListDT, PayListDT, mPrimaryArr,
                     mMealFoodDiscontDT, scoreCompensateDT, isCombineOrderFoods, mbillRow.BusinessDate.Date,
                     MealEnvironment.BusinessHour, MealEnvironment.atCashierCounter.CashierCounterNo,
                     ScoreQuantity, roomNo, registrationGuestId, masterFolioId, ChargeReceiptNo, chargeId, Amount, Description,
                    mbillRow.Id.ToString(), isGroup, listSubmitFood4PutOnTable, listSubmitFood4FoodMade,
                    productionMessage, isClearUpTableAfterCheckout, MealPromotionClass.UseClubCardsList, MealPromotionClass.GiftsListDT, mFoodsPrintDT, strcons,
                    billcardsDT, AliPayDT, depositRow,billDepositDT, mUseGBSuitDT, mUseGBCouponsDT, mGBSuitPayRow, mGBCouponPayRow);//收款事务
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step8.结账事务结束。", false);

                // Payment rows saved by the transaction that are not already in mPayedListDT are
                // imported by Id, so existing rows are kept and new ones added once.
                NewMealBusinessDataSet.PayedListDataTable tmpdt = payedTA.GetData(mbillRow.Id);
                foreach (NewMealBusinessDataSet.PayedListRow row in tmpdt)
                {
                    NewMealBusinessDataSet.PayedListRow mtmp = mPayedListDT.FindById(row.Id);
                    if (mtmp == null)
                    {
                        mPayedListDT.ImportRow(row);
                    }

                }
                //获得账单
                billDT = billTa.GetDataByBillId(mbillRow.Id);
                mbillRow = billDT[0];
                ComputeBillPro();

                // The balance serial number is taken from the first returned row, or left empty
                // when none exists.
                balanceserialnoDT = bserialnoTA.GetData(mbillRow.Id);
                if (balanceserialnoDT.Rows.Count > 0)
                {
                    mBalanceSerialNo = balanceserialnoDT[0].SerialNo;
                }
                else
                {
                    mBalanceSerialNo = string.Empty;
                }
                //微信发票，把优惠券信息保存到账单中，保存发票后清空优惠券临时信息
                if (Obneza.Common.HsHotelEnvironment.IsRegionWeiXin && billcardsDT != null && billcardsDT.Rows.Count > 0 && billcardsDT[0].InterfaceType == 2)
                {
                    //微信卡券发票加入账单的付款订单号
                    new WXMessage().UpdateWhyPayInfo(mbillRow.Id, billcardsDT[0].CardNo);
                    mWshInterface.WshCardDT.Clear();
                    mWshInterface.WshCouponDT.Clear();
                }
                RunTimeLogs.RunTimeLog("比较加载速度", "比较加载速度", "********结账方法，Step9.结账方法结束。", false);
            }
        }

        #endregion
    }
}

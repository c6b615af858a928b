/*
 * Fills in the meal bill and its payment rows at checkout, then saves them. The code also checks
 * set meals against profit-rate, price-range and food-total limits, and applies promotion prices
 * to ordered foods. ReSetCheckOutPro runs the pricing steps in a fixed order, totals each line's
 * Charge4Food into chargeitems, and then rebuilds the payment list. SetBillItems copies the
 * partial class's running totals (mPayAmount, mDerateValue, the discount and approver fields) onto
 * mbillRow, and SavePayInfo calls it before writing the tables. Most methods share the
 * PayListDT/mPayListDT payment table, the club card state held in MealPromotionClass, and
 * mPrimaryArr, whose Id links payment rows to the arranged table.
 */
using System;
using System.Data;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;
using System.Linq;
using System.Windows.Forms;
using System.Messaging;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.HsHotelDAL;
using System.Drawing.Imaging;

using System.Security.Cryptography;



using System.ServiceProcess;
using Obneza.HsHotelDAL.MealDAL.PromotionDataSetTableAdapters;
namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        /// <summary>
        /// Copies the form's current state onto mbillRow so that SavePayInfo writes up-to-date
        /// values. Each optional reference (company, customer, club card, approvers, derate reason)
        /// either sets its columns or explicitly nulls them, so a choice cleared on screen is also
        /// cleared in the saved row.
        /// </summary>
        private void SetBillItems()
        {
            // A reversed bill keeps the business date and hour it was first closed under; only a
            // new settlement takes the current ones.
            if (!isReversed)
            {
                mbillRow.BusinessDate = MealEnvironment.BusinessDate.Date;
                mbillRow.BusinessHourId = MealEnvironment.BusinessHour.Id;
            }
            if (mCompany != null)
            {
                mbillRow.CompanyId = mCompany.Id;
                mbillRow.MealCompanyName = mCompany.CompanyName;
            }
            else
            {
                mbillRow.SetCompanyIdNull();
                mbillRow.SetMealCompanyNameNull();
            }
            if (mCustomer != null)
            {
                mbillRow.CustomerId = mCustomer.Id;
                mbillRow.MealCustomerName = mCustomer.CustomerName;
            }
            else
            {
                mbillRow.SetCustomerIdNull();
                mbillRow.SetMealCustomerNameNull();
            }

            if (clubcardrow != null)
            {
                mbillRow.ClubCardNo = clubcardrow.ClubCardNo;
                mbillRow.ClubCardTypeId = clubcardrow.ClubCardTypeId;
                // The club card's sales manager is copied when the table has no associated order.
                // When there is an associated order, it is copied only if the bill has no sales
                // manager yet, so a value set for the associated order is not overwritten.
                if (mPrimaryArr.IsAssociatedOrderIdNull() || (!mPrimaryArr.IsAssociatedOrderIdNull() && mbillRow.IsSalesManageIdNull()))
                {
                    if (!clubcardrow.IsSalesManageIdNull())
                    {
                        mbillRow.SalesManageId = clubcardrow.SalesManageId;
                    }
                    else
                    {
                        mbillRow.SetSalesManageIdNull();
                    }
                }
            }
            else
            {
                mbillRow.SetClubCardNoNull();

                // Without a club card, the card type is still kept when DiscountCategory is 8, so
                // a discount based on card type survives after the card number is cleared.
                if (mbillRow.DiscountCategory != 8)
                {
                    mbillRow.SetClubCardTypeIdNull();
                }

                if (mPrimaryArr.IsAssociatedOrderIdNull())
                {
                    mbillRow.SetSalesManageIdNull();
                }
            }
            // The recorded consumption volume adds the set-meal discount back in, so it reflects
            // the value before that discount.
            mbillRow.VolumeOfConsumption = mVolumeOfConsumption+mSuitDisAmount;
            mbillRow.GratisValue = mGratisValue;

            // When mPdaUseClubCard is set, the discount and derate fields already on mbillRow are
            // left as they are. The flag is then cleared below, so it only affects one call.
            if (!mPdaUseClubCard)
            {
                mbillRow.DiscountCategory = (byte)mDiscountCategory;
                mbillRow.DiscountValue = mDiscountValue;
                mbillRow.SuitDisAmount = mSuitDisAmount;
                if (mDiscountApprover != null)
                {
                    mbillRow.DiscountApproverId = mDiscountApprover.Id;
                }
                else
                {
                    mbillRow.SetDiscountApproverIdNull();
                }
                mbillRow.DerateValue = mDerateValue;
                if (mDerateApprover != null)
                {
                    mbillRow.DerateApproverId = mDerateApprover.Id;
                }
                else
                {
                    mbillRow.SetDerateApproverIdNull();
                }
                if (mDerateReason != null)
                {
                    mbillRow.DerationId = mDerateReason.Id;
                }
                else
                {
                    mbillRow.SetDerationIdNull();
                }
            }
            mPdaUseClubCard = false;
            mbillRow.Oddment = Oddment;
            // Stored PayAmount is the amount still to pay plus what was already paid, i.e. the
            // bill's full payment figure.
            mbillRow.PayAmount = mPayAmount + mPaiedAmount;

            // An empty Guid means no handheld operator was supplied, so the logged-in desktop
            // operator is recorded instead.
            if (PdaCurrentOperatorId == System.Guid.Empty)
            {
                mbillRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
            }
            else
            {
                mbillRow.OperatorId = PdaCurrentOperatorId;
            }
            mbillRow.IsOwnDrinks = isOwnDrinks;
            mbillRow.ConsumeValue = mConsumeValue;
            mbillRow.ConsumeDiscountValue = mConsumeDiscountValue;
            mbillRow.ConsumeDiscountValue = mConsumeDiscountValue;
            mbillRow.FoodClubDis = mFoodClubDis;
            mbillRow.ConsumeClubDis = mConsumeClubPriceDis;
            mbillRow.ScoreExchangeFoodAmount = mExchangeFoodAmount;
            mbillRow.ScoreCompensateAmount = mScoreCompensateAmount;
            mbillRow.PricePromotionDis = mBillPricePromotionDis;
            mbillRow.ProductionAmount = mBillProductionAmount;
        }

        /// <summary>
        /// SetBillItems must run first so the bill row holds the latest totals. The bill, payments,
        /// food discounts, score compensation and deposits are then passed to one adapter call, and
        /// the club card list is saved after that.
        /// </summary>
        public void SavePayInfo()
        {
            SetBillItems();
            log.Log("前台收银", "保存预结账信息", "台位号：" + tableRow.DiningTableNo + "账单号：" + BillRow.No);

            billTa.SavePayInfo(billDT, PayListDT, mMealFoodDiscontDT, scoreCompensateDT, billDepositDT);
            MealPromotionClass.SaveClubCardList();
        }

        /// <summary>
        /// Validates one set-meal order line before it is placed and returns true, or throws an
        /// Exception describing the first limit it breaks. Each check is skipped when its
        /// environment switch is off or the operator holds the matching bypass permission.
        /// </summary>
        public bool ControlSuitCost(NewMealBusinessDataSet.OrderFoodsRow MealCaptainsOrderRow)
        {
            decimal FoodsSuitCost = 0;

            decimal suit_total = 0;

            suit_total = MealCaptainsOrderRow.Quantity * MealCaptainsOrderRow.Price;
            decimal mSuitProfitRate = 0;
            // GetTotal4Suit returns the summed list price of the set's component foods and gives
            // back the set's profit rate through the out parameter.
            FoodsSuitCost = GetTotal4Suit(MealCaptainsOrderRow,out mSuitProfitRate);

            if (MealEnvironment.IsControlSuitProfitRate && !HsHotelEnvironment.Permit.ContainsKey("NoControlByProfit"))
            {
                decimal suitPorfitRate = mSuitProfitRate;
                decimal mini = MealEnvironment.SuitProfitRateLowerLimit;
                decimal maxi = MealEnvironment.SuitProfitRateLimit;

                // The suggested surcharge is the extra price that lifts the rate to the minimum.
                // Example: a total of 100 at rate 0.2 with a minimum of 0.3 gives
                // 100*(0.3-0.2)/(1-0.3) = 14.29. At 114.29 the cost of 80 leaves a rate of exactly
                // 0.3.
                if (suitPorfitRate < mini)
                {
                    throw new Exception(string.Format("套餐 "+ MealCaptainsOrderRow.FoodName + " 利润率低于下限，需要调菜或至少加收{0}元。", (suit_total * (mini - suitPorfitRate) / (1 - mini)).ToString("0.00")));
                }
                if (suitPorfitRate > maxi)
                {
                    throw new Exception(string.Format("套餐 "+ MealCaptainsOrderRow.FoodName + " 利润率超过上限，需要调菜。"));
                }
            }
            decimal totalConPriceRange = 0;

            if (MealEnvironment.IsControlTatolPrice && !HsHotelEnvironment.Permit.ContainsKey("NoControlByPrice"))
            {
                // The relative gap between the set price and its foods' list prices is compared
                // with TotalPriceRange. Example: set 100, foods 90, so |100-90|/100 = 0.10. A zero
                // set total skips the check and avoids division by zero.
                if (suit_total>0)
                {
                    totalConPriceRange = Math.Abs(suit_total - FoodsSuitCost) / suit_total;
                    if (totalConPriceRange > MealEnvironment.TotalPriceRange)
                    {
                        //加载套餐售价对比比较
                        throw new Exception("套餐 " + MealCaptainsOrderRow.FoodName + " 金额超出合理范围，不能落单");
                    }
                }
            }


            // A MaxFoodsTotal of 0 means the set has no cap; otherwise the component foods'
            // list-price total must not exceed it.
            if (MealCaptainsOrderRow.FoodId != Guid.Empty)
            {
                var suit = suitDT.FindById(MealCaptainsOrderRow.FoodId);
                if (suit != null)
                {
                    var maxFoodsTotal = suit.MaxFoodsTotal;
                    if (!maxFoodsTotal.Equals(0) && FoodsSuitCost > suit.MaxFoodsTotal)
                    {
                        throw new Exception(string.Format("套餐“{2}”菜金合计“{0}”超过菜金上限“{1}”，不能落单",
                            FoodsSuitCost.ToString("0.00"), suit.MaxFoodsTotal.ToString("0.00"), MealCaptainsOrderRow.FoodName));
                    }

                }
            }


            return true;
        }

        /// <summary>
        /// Walks every non-deleted set-detail row belonging to the given set's CaptainsOrderId. It
        /// sums each food's list price times quantity, and it also sums each food's cost-card cost
        /// weighted by ConsumptionRatio and quantity.
        /// </summary>
        public decimal GetTotal4Suit(NewMealBusinessDataSet.OrderFoodsRow MealCaptainsOrderRow, out decimal mSuitProfitRate)
        {
            decimal FoodsSuitCost = new decimal(0);
            mSuitProfitRate = new decimal(0);
            NewMealBusinessDataSet.FoodsRow tempFoodRow = null;
            NewMealBusinessDataSet.FoodMultiSpecificationRow foodMultiSptRow = null;
            foreach (NewMealBusinessDataSet.OrderFoodsRow suitDetailRow in dispayOrderFoodsDT)
            {
                if (suitDetailRow.RowState != DataRowState.Deleted)
                {
                    if (suitDetailRow.IsSuitDetail && suitDetailRow.CaptainsOrderId == MealCaptainsOrderRow.CaptainsOrderId)
                    {
                        tempFoodRow = foodDT.FindById(suitDetailRow.FoodId);
                        // Specification "0" uses the food's Price1. Any other specification uses
                        // the matching multi-specification price, and a food whose specification
                        // is not found adds nothing to the total.
                        if (suitDetailRow.SpecificationNo == "0")
                        {
                            FoodsSuitCost += tempFoodRow.Price1 * suitDetailRow.Quantity;
                        }
                        else
                        {
                            foodMultiSptRow = tempFoodRow.MultiSpeci.FindByFoodIdAndSptNo(tempFoodRow.Id, suitDetailRow.SpecificationNo);
                            if (foodMultiSptRow != null)
                            {
                                FoodsSuitCost += foodMultiSptRow.Price * suitDetailRow.Quantity;
                            }
                        }
                        // Only the first cost-card row for the food is used; cost is FoodsCostCart
                        // plus appoint, scaled by ConsumptionRatio and quantity.
                        foreach (FoodsCostCartsDataSet.V_FoodsCostCartsRow foodcostcart in FoodCostCartsDT)
                        {
                            if (foodcostcart.FoodId == suitDetailRow.FoodId)
                            {
                                mSuitProfitRate = mSuitProfitRate + suitDetailRow.ConsumptionRatio * suitDetailRow.Quantity * (foodcostcart.FoodsCostCart + foodcostcart.appoint);
                                break;
                            }
                        }
                    }
                }
            }
            var suit_total = MealCaptainsOrderRow.Price * MealCaptainsOrderRow.Quantity;
            // The summed cost is turned into a profit rate, (total - cost) / total. Example: a set
            // priced 200 with 120 of weighted cost gives 0.4. With a zero total, the out value is
            // left as the summed cost.
            if (suit_total != 0)
            {
                mSuitProfitRate = (suit_total - mSuitProfitRate) / suit_total;
            }
            return FoodsSuitCost;
        }


        /// <summary>
        /// Keeps the serial number on the form and persists it against the primary arranged table's
        /// Id in the same call.
        /// </summary>
        public void SetSerialno(string mseriano)
        {
            mSerialNo = mseriano;
            serianoTA.UpdateSerialNo(mseriano, mPrimaryArr.Id);
        }

        /// <summary>
        /// Applies food price promotions to the order lines and recomputes each affected line's
        /// Charge4Food. The club price tier comes from the current club card, else from the card
        /// type already stored on the bill, else the default of 1.
        /// </summary>
        public void SetPresentFoods()
        {
            int clubpricetype = 1;//默认是1
            decimal orderprice = 0;
            if (clubcardrow != null)
            {
                clubpricetype = clubcardtype.GetMealClubPriceType(clubcardrow.ClubCardTypeId);
            }
            else if (!mbillRow.IsClubCardTypeIdNull())
            {
                clubpricetype = clubcardtype.GetMealClubPriceType(mbillRow.ClubCardTypeId);
            }
 
            PromotionDataSet.OP_Gifts4FoodDetailsDataTable PromotionFoodsDt = MealPromotionClass.PromotionFoodsDT;
            // With no promotion rows, every line that still carries a promotion discount has it
            // cleared and its charge recomputed, so removing a promotion restores normal pricing.
            if (PromotionFoodsDt.Rows.Count < 1)
            {
                foreach (NewMealBusinessDataSet.OrderFoodsRow pFoodRow in dispayOrderFoodsDT)
                {
                    if (pFoodRow.PricePromotionDis != 0)
                    {
                        pFoodRow.PricePromotionDis = 0;
                        pFoodRow.SetPricePromotionIdNull();
                        //explain:Charge4Food参与累加运算，应该在此修改
                        pFoodRow.Charge4Food = System.Math.Round(((pFoodRow.Price - pFoodRow.SuitPriceDis - pFoodRow.ClubPriceDis - 
                                pFoodRow.PricePromotionDis) * pFoodRow.Quantity + pFoodRow.ProductionAmount) * pFoodRow.Discount / 100, 2);
                    }
                }
            }
            else
            {
                // Every promotion row is matched against every ordered food by FoodId. Set details
                // and score-exchange lines are skipped because their prices are handled elsewhere.
                foreach (PromotionDataSet.OP_Gifts4FoodDetailsRow row in PromotionFoodsDt)
                {
                    foreach (NewMealBusinessDataSet.OrderFoodsRow pFoodRow in dispayOrderFoodsDT)
                    {
                        if (!pFoodRow.IsSuitDetail && !pFoodRow.IsScoreExchange)
                        {
                            if (pFoodRow.FoodId == row.FoodId)
                            {
                                // Tiers 1 to 4 pick Price2 to Price5 of the promotion row; any
                                // other tier uses the base Price.
                                switch (clubpricetype)
                                {
                                    case 1:
                                        orderprice = row.Price2;
                                        break;
                                    case 2:
                                        orderprice = row.Price3;
                                        break;
                                    case 3:
                                        orderprice = row.Price4;
                                        break;
                                    case 4:
                                        orderprice = row.Price5;
                                        break;
                                    default:
                                        orderprice = row.Price;
                                        break;
                                }
                                // The promotion replaces club pricing and any percentage discount.
                                // Example: list 38 and promotion price 30 give a discount of 8,
                                // and with quantity 2, no production amount and Discount 100 the
                                // charge is (38-0-0-8)*2 = 60.00.
                                pFoodRow.PricePromotionDis = pFoodRow.Price - orderprice;
                                pFoodRow.ClubPriceDis = 0;
                                pFoodRow.Discount = 100;
                                pFoodRow.PricePromotionId = row.OP_Gifts4FoodOID;
                                //explain:Charge4Food参与累加运算，应该在此修改
                                pFoodRow.Charge4Food = System.Math.Round(
                                        ((pFoodRow.Price - pFoodRow.SuitPriceDis - pFoodRow.ClubPriceDis - pFoodRow.PricePromotionDis)*pFoodRow.Quantity 
                                        + pFoodRow.ProductionAmount)* pFoodRow.Discount/100, 2);
 
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the amount for one payment method in the payment list and rebalances the cash row
        /// against the bill's PayAmount. It then drops zero rows and returns PayAmount minus the
        /// sum of what remains, i.e. the amount still uncovered. A null method changes nothing and
        /// returns 0.
        /// </summary>
        public decimal CalcPayValue(HotelBaseInfoDataSet.PaymentMethodsRow modifiedPayment, decimal payAmount)
        {
            if (modifiedPayment == null)
            {
                return 0;
            }
            DataRow[] drs = PayListDT.Select("PaymentMethodId = " + modifiedPayment.Id);
            decimal payValue = PayAmount;
            decimal paym = 0;
            // Exactly one existing row for the method is updated in place. No rows, or several,
            // lead to the else branch, which deletes any duplicates and adds one fresh row.
            if (drs.Length == 1)
            {
                // For method 5, which is filled with the club card number, a primary card present
                // means all cash rows (method 1) are dropped. The amount is capped at the card's
                // available money, e.g. a request of 300 against 250 on the card records 250. With
                // no primary card, the method-5 row is removed.
                if (modifiedPayment.Id == 5)
                {
                    if (MealPromotionClass.PrimiryCardRow != null)
                    {
                        DataRow[] cashrows = PayListDT.Select("PaymentMethodId=" + 1);

                        foreach (DataRow tempr in cashrows)
                        {
                            NewMealBusinessDataSet.Meal_PaymentListRow cashrow = (NewMealBusinessDataSet.Meal_PaymentListRow)tempr;
                            PayListDT.RemoveMeal_PaymentListRow(cashrow);
                        }
                        ((NewMealBusinessDataSet.Meal_PaymentListRow)drs[0]).CardNo = clubcardrow.ClubCardNo;
                        decimal clubm = MealPromotionClass.CardMoney;
                        ((NewMealBusinessDataSet.Meal_PaymentListRow)drs[0]).PayAmount = clubm > payAmount ? payAmount : clubm;
                    }
                    else
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow removepr = PayListDT.FindById(((NewMealBusinessDataSet.Meal_PaymentListRow)drs[0]).Id);
                        if (removepr != null)
                        {
                            PayListDT.RemoveMeal_PaymentListRow(removepr);
                        }
                    }
                }
                else if (modifiedPayment.Id == 4)
                {
                    // Method 4 is tied to the selected customer and stores that customer's number
                    // as the card number; mCustomer must be set here.
                    NewMealBusinessDataSet.Meal_PaymentListRow clubrow = (NewMealBusinessDataSet.Meal_PaymentListRow)drs[0];
                    clubrow.CardNo = mCustomer.CustomerNo;
                    clubrow.PayAmount = payAmount;
                }
                else if (modifiedPayment.PaymentMethodName == "外接会员卡")
                {
                    // The three external methods are recognised by their configured names and
                    // store EissoftPaymentSN behind a type prefix (CARD|, ROOM| or PROTOCOL|) in
                    // PaymentSN.
                    NewMealBusinessDataSet.Meal_PaymentListRow clubrow = (NewMealBusinessDataSet.Meal_PaymentListRow)drs[0];
                    clubrow.PaymentSN = "CARD|" + EissoftPaymentSN;
                    clubrow.PayAmount = payAmount;
                }
                else if (modifiedPayment.PaymentMethodName == "外接挂账")
                {
                    NewMealBusinessDataSet.Meal_PaymentListRow clubrow = (NewMealBusinessDataSet.Meal_PaymentListRow)drs[0];
                    clubrow.PaymentSN = "ROOM|" + EissoftPaymentSN;
                    clubrow.PayAmount = payAmount;
                }
                else if (modifiedPayment.PaymentMethodName == "外接挂协议账")
                {
                    NewMealBusinessDataSet.Meal_PaymentListRow clubrow = (NewMealBusinessDataSet.Meal_PaymentListRow)drs[0];
                    clubrow.PaymentSN = "PROTOCOL|" + EissoftPaymentSN;
                    clubrow.PayAmount = payAmount;
                }
                else
                {
                    ((NewMealBusinessDataSet.Meal_PaymentListRow)drs[0]).PayAmount = payAmount;
                }
            }
            else
            {
                if (drs.Length > 1)
                {
                    // Duplicate rows for the method are removed from the end backwards, so that
                    // only a single row for it exists afterwards.
                    for (int k = drs.Length - 1; k >= 0; k--)
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow removepr = PayListDT.FindById(((NewMealBusinessDataSet.Meal_PaymentListRow)drs[k]).Id);
                        if (removepr != null)
                        {
                            PayListDT.RemoveMeal_PaymentListRow(removepr);
                        }
                    }
                }
                NewMealBusinessDataSet.Meal_PaymentListRow ssr = PayListDT.NewMeal_PaymentListRow();
                //explain:支付流水信息增加交易单号信息
                if (clubcardrow != null)
                {
                    if (modifiedPayment.Id == 5)
                    {
                        ssr.CardNo = clubcardrow.ClubCardNo;
                    }
                }
                if (modifiedPayment.PaymentMethodName == "外接会员卡")
                {
                    ssr.PaymentSN = "CARD|" + EissoftPaymentSN;
                }
                else if (modifiedPayment.PaymentMethodName == "外接挂账")
                {
                    ssr.PaymentSN = "ROOM|" + EissoftPaymentSN;
                }
                else if (modifiedPayment.PaymentMethodName == "外接挂协议账")
                {
                    ssr.PaymentSN = "PROTOCOL|" + EissoftPaymentSN;
                }
                if (modifiedPayment.Id == 4)
                {
                    ssr.CardNo = mCustomer.CustomerNo;
                }
                // CardNo is forced to an empty string rather than left null when no card applied.
                if (ssr.IsCardNoNull())
                {
                    ssr.CardNo = string.Empty;
                }
                ssr.Id = Guid.NewGuid();
                ssr.BillId = BillRow.Id;
                ssr.PaymentMethodId = modifiedPayment.Id;
                ssr.PayAmount = payAmount;
                ssr.ArrangedTableId = mPrimaryArr.Id;

                PayListDT.AddMeal_PaymentListRow(ssr);
            }

            // cashAmount ends up holding the total of all non-cash rows (PaymentMethodId other
            // than 1); cashrows0 holds the cash rows.
            DataRow[] paywithoutcash = PayListDT.Select("PaymentMethodId<>" + 1);
            decimal cashAmount = 0;
            DataRow[] cashrows0 = PayListDT.Select("PaymentMethodId=" + 1);
            foreach (DataRow tempr in paywithoutcash)
            {
                NewMealBusinessDataSet.Meal_PaymentListRow payrow = (NewMealBusinessDataSet.Meal_PaymentListRow)tempr;
                cashAmount += payrow.PayAmount;
            }
            // Unless cash itself was edited, the first cash row is set to the remaining balance.
            // Example: PayAmount 300 with 250 in other methods gives 50 cash; at 300 or more the
            // cash row is removed. If no cash row exists, one is added for the balance, except
            // when method 5 was edited.
            if (1 != modifiedPayment.Id)
            {
                if (cashrows0.Length > 0)
                {
                    if (payValue - cashAmount > 0)
                    {
                        ((NewMealBusinessDataSet.Meal_PaymentListRow)cashrows0[0]).PayAmount = payValue - cashAmount;
                    }
                    else
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow cashrow = PayListDT.FindById(((NewMealBusinessDataSet.Meal_PaymentListRow)cashrows0[0]).Id);
                        if (cashrow != null)
                        {
                            PayListDT.RemoveMeal_PaymentListRow(cashrow);
                        }
                    }
                }
                else
                {
                    if (payValue > cashAmount)
                    {
                        if (5 != modifiedPayment.Id)
                        {

                            NewMealBusinessDataSet.Meal_PaymentListRow cashrow = PayListDT.NewMeal_PaymentListRow();

                            cashrow.BillId = BillRow.Id;
                            cashrow.Id = Guid.NewGuid();
                            cashrow.PaymentMethodId = 1;
                            cashrow.ArrangedTableId = mPrimaryArr.Id;
                            cashrow.PayAmount = payValue - cashAmount;
                            PayListDT.AddMeal_PaymentListRow(cashrow);
                        }
                    }
                }
            }

            // Removes zero-amount rows while summing the others; the index only advances when a
            // row is kept, because removal shifts the next row into the same position.
            for (int i = 0; i < PayListDT.Count; )
            {
                if (PayListDT[i].PayAmount != 0)
                {
                    paym += PayListDT[i].PayAmount;
                    i++;
                }
                else
                {
                    PayListDT.RemoveMeal_PaymentListRow(PayListDT[i]);
                }
            }
            return payValue - paym;
        }

        /// <summary>
        /// Recalculates the whole checkout after any change to discounts, promotions, club card or
        /// order lines. The steps run in order: line prices and discounts first, then line charges,
        /// then bill totals via ComputeConsumeValue and ComputeBillPro, and finally the payment
        /// rows.
        /// </summary>
        public void ReSetCheckOutPro()
        {
            // When the club card came from the handheld path, its discount settings are kept
            // rather than rebuilt.
            if (!mPdaUseClubCard)
            {
                SetNewDiscount();
            }
            SetPromotionFoods();
            SetClubPrice();
            ComputeClubPriceDiscount();
            orderFoodsDiscount();
            ReCalcSuitFoodsPrice();

            var residue价格 = 0m;
            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
            {
                // Dues4Food is the undiscounted amount. Charge4Food is what is actually billed:
                // gift lines (category 2) and score-exchange lines cost nothing, and other lines
                // subtract set, club and promotion discounts per unit, add the production amount,
                // apply the percentage Discount and round to 2 places. Example: (50-0-5-5)*2+3 =
                // 83 at 90 gives 74.70.
                row.Dues4Food = row.Price * row.Quantity + row.ProductionAmount;
                if (row.OrderFoodCategory == 2)
                {
                    //赠菜
                    row.Charge4Food = 0;
                }
                else if (row.IsScoreExchange)
                {
                    //积分兑菜
                    row.Charge4Food = 0;
                }
                else
                {
                    //明细数据重新计算
                    row.Charge4Food = Math.Round(((row.Price - row.SuitPriceDis - row.ClubPriceDis - row.PricePromotionDis) *row.Quantity + row.ProductionAmount) * row.Discount / 100, 2);

                }

                // Set-detail lines are left out because the set's own line carries the price, and
                // gift lines are left out as well, so each dish is counted once in the payable
                // total.
                if (!row.IsSuitDetail
                    && row.OrderFoodCategory != 2)
                {
                    residue价格 += row.Charge4Food;
                }
            }

            chargeitems.PayAmount = residue价格;
            chargeitems.PriArrId = mPrimaryArr.Id;
            ComputeConsumeValue();
            // Handheld club card use restores the derate and discount values stored on the bill;
            // otherwise the discount value is reset before ComputeBillPro recalculates totals.
            if (!mPdaUseClubCard)
            {
                mDiscountValue = 0;
            }
            else
            {
                mDerateValue = mbillRow.DerateValue;
                mDiscountValue = mbillRow.DiscountValue;
            }
            ComputeBillPro();

            #region 支付部分及卡金额处理
            // A method-4 payment row stays only while it has a card number and that number matches
            // the currently selected customer; a removed or changed customer drops it.
            if (this.mPayListDT.Rows.Count > 0)
            {
                NewMealBusinessDataSet.Meal_PaymentListRow mUseClubCardRow = null;
                foreach (NewMealBusinessDataSet.Meal_PaymentListRow tmpPayRow in this.mPayListDT)
                {
                    if (tmpPayRow.PaymentMethodId == 4)
                    {
                        mUseClubCardRow = tmpPayRow;
                        break;
                    }
                }
                if (mUseClubCardRow != null)
                {
                    if (mUseClubCardRow.IsCardNoNull()|| mUseClubCardRow.CardNo == "")
                    {
                        mPayListDT.RemoveMeal_PaymentListRow(mUseClubCardRow);
                    }
                    else if (mCustomer == null)
                    {
                        mPayListDT.RemoveMeal_PaymentListRow(mUseClubCardRow);
                    }
                    else if (mCustomer.CustomerNo != mUseClubCardRow.CardNo)
                    {
                        mPayListDT.RemoveMeal_PaymentListRow(mUseClubCardRow);
                    }
                }
            }

            // With nothing recorded yet, vouchers (method 3) are used first and cash covers the
            // rest. Example: 120 due with 50 in vouchers gives a voucher row of 50 and a cash row
            // of 70; with 150 in vouchers, a single voucher row of 120.
            if (this.mPayAmount > 0 && this.mPayListDT.Rows.Count == 0)
            {
                //先考虑代金券后付现金	
                decimal mLeft = mPayAmount;
                decimal coupPay = MealPromotionClass.CouponValue;
                if (coupPay > 0)
                {
                    if (mPayAmount <= coupPay)
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow couponpayrow = mPayListDT.NewMeal_PaymentListRow();
                        couponpayrow.Id = Guid.NewGuid();

                        couponpayrow.BillId = mbillRow.Id;
                        couponpayrow.PaymentMethodId = 3; //代金券付款
                        couponpayrow.PayAmount = mPayAmount;
                        couponpayrow.ArrangedTableId = mPrimaryArr.Id;
                        mPayListDT.AddMeal_PaymentListRow(couponpayrow);
                        mLeft = 0;
                    }
                    else
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow couponpayrow = mPayListDT.NewMeal_PaymentListRow();
                        couponpayrow.Id = Guid.NewGuid();

                        couponpayrow.BillId = mbillRow.Id;
                        couponpayrow.PaymentMethodId = 3; //代金券付款
                        couponpayrow.PayAmount = coupPay;
                        couponpayrow.ArrangedTableId = mPrimaryArr.Id;
                        mPayListDT.AddMeal_PaymentListRow(couponpayrow);
                        mLeft = mPayAmount - coupPay;
                    }
                }
                if (mLeft > 0)
                {
                    NewMealBusinessDataSet.Meal_PaymentListRow cashrow = mPayListDT.NewMeal_PaymentListRow();
                    cashrow.Id = Guid.NewGuid();

                    cashrow.BillId = mbillRow.Id;
                    cashrow.PaymentMethodId = 1; //现金付款
                    cashrow.PayAmount = mLeft;
                    cashrow.ArrangedTableId = mPrimaryArr.Id;
                    mPayListDT.AddMeal_PaymentListRow(cashrow);
                }
            }
            else if (this.mPayAmount > 0 && this.mPayListDT.Rows.Count > 0)
            {
                NewMealBusinessDataSet.Meal_PaymentListRow cashrow = null;
                NewMealBusinessDataSet.Meal_PaymentListRow clubpayrow = null;
                decimal allCount = 0;
                foreach (NewMealBusinessDataSet.Meal_PaymentListRow row in this.mPayListDT)
                {
                    if (row.PaymentMethodId == 1)
                    {
                        cashrow = row;
                    }
                    if (row.PaymentMethodId == 5)
                    {
                        clubpayrow = row;
                    }
                    allCount += row.PayAmount;
                }
                decimal clubUseMonry = MealPromotionClass.CardUseMonry;
                if (clubpayrow != null)
                {
                    if (clubUseMonry == 0)
                    {
                        allCount = allCount - clubpayrow.PayAmount;
                        mPayListDT.RemoveMeal_PaymentListRow(clubpayrow);
                    }
                    else
                    {
                        if (clubpayrow.PayAmount != clubUseMonry)
                        {
                            allCount = allCount - clubpayrow.PayAmount + clubUseMonry;
                            clubpayrow.PayAmount = clubUseMonry;
                        }
                    }
                }
                else
                {
                    if (clubUseMonry > 0)
                    {
                        PromotionDataSet.UseClubCardsRow useClubCardRow = null;
                        if (clubcardrow == null)
                        {
                            // With no current club card, the first card in the use list that
                            // allows payment and has a positive balance supplies the card number.
                            foreach (PromotionDataSet.UseClubCardsRow row in MealPromotionClass.UseClubCardsList)
                            {
                                if (!row.IsIsCanUsePayNull() && row.IsCanUsePay && row.UseBalance > 0)
                                {
                                    useClubCardRow = row;
                                    break;
                                }
                            }
                        }

                        if (clubcardrow != null || useClubCardRow != null)
                        {
                            clubpayrow = mPayListDT.NewMeal_PaymentListRow();
                            clubpayrow.Id = Guid.NewGuid();
                            clubpayrow.BillId = mbillRow.Id;
                            clubpayrow.PaymentMethodId = 5;
                            if (clubcardrow != null)
                            {
                                clubpayrow.CardNo = clubcardrow.ClubCardNo;
                            }
                            else
                            {
                                clubpayrow.CardNo = useClubCardRow.ClubCardNo;
                            }
                            clubpayrow.PayAmount = clubUseMonry;
                            mPayListDT.AddMeal_PaymentListRow(clubpayrow);
                            allCount += clubUseMonry;
                        }
                    }
                }
                decimal cashUseMony = 0;
                if (cashrow != null)
                {
                    cashUseMony = cashrow.PayAmount;
                }
                // Cash becomes what the other rows leave of the amount due. Example: 200 due, rows
                // totalling 180 of which 30 is cash, so the others come to 150 and cash becomes
                // 50. If nothing is left, the cash row is removed.
                cashUseMony = mPayAmount - (allCount - cashUseMony);
                if (cashUseMony > 0)
                {
                    if (cashrow == null)
                    {
                        cashrow = mPayListDT.NewMeal_PaymentListRow();
                        cashrow.Id = Guid.NewGuid();
                        cashrow.BillId = mbillRow.Id;
                        cashrow.PaymentMethodId = 1;
                        cashrow.PayAmount = cashUseMony;
                        try
                        {
                            mPayListDT.AddMeal_PaymentListRow(cashrow);
                        }
                        catch (Exception ex)
                        {
                            HshotelMessage.CheckInformationMessage(ex.Message);
                        }
                    }
                    else
                    {
                        if (cashUseMony != cashrow.PayAmount)
                        {
                            cashrow.PayAmount = cashUseMony;
                            return;
                        }
                    }
                }
                else
                {
                    if (cashrow != null)
                    {
                        mPayListDT.RemoveMeal_PaymentListRow(cashrow);
                    }
                }

            }
            #endregion
        }
        /// <summary>
        /// Applies a derate (an amount taken off the bill) with its approver and reason, and
        /// recomputes the amount due from the bill's component totals. Only the cash row is
        /// adjusted to absorb the change; other payment rows keep their amounts.
        /// </summary>
        public void Derate(decimal derateV, Guid approverId, int derateReasonId)
        {
            mDerateValue = derateV;
            mPayAmount = mAfterDiscountedValue + mConsumeValue - mPaiedAmount - mConsumeClubPriceDis - mConsumeDiscountValue - mDerateValue - Oddment - mScoreCompensateAmount;
            mDerateApprover = employeeDT.FindById(approverId);
            mDerateReason = mDerationDT.FindById(derateReasonId);
            NewMealBusinessDataSet.Meal_PaymentListRow cashrow = null;
            decimal giftAmount = 0;
            foreach (NewMealBusinessDataSet.Meal_PaymentListRow tmpPayRow in this.PayListDT)
            {
                giftAmount += tmpPayRow.PaymentMethodId == 1 ? 0 : tmpPayRow.PayAmount;
                if (tmpPayRow.PaymentMethodId == 1)
                {
                    cashrow = tmpPayRow;
                }
            }

            if (cashrow != null)
            {
                // Cash is what is left of the pre-derate amount after non-cash payments, the
                // derate and the oddment. Example: 500 - 100 - 20 - 0.5 = 379.5. A negative result
                // removes the cash row instead.
                decimal tempv = mUnDeratePayAmount - giftAmount - derateV - Oddment;
                if (tempv < 0)
                {
                    PayListDT.RemoveMeal_PaymentListRow(cashrow);
                    return;
                }
                else
                {
                    cashrow.PayAmount = tempv;
                }
            }
        }
        /// <summary>
        /// Clears the derate state only; payment rows and mPayAmount are not recalculated here.
        /// </summary>
        public void UnDerate()
        {
            mDerateValue = 0;
            mDerateReason = null;
            mDerateApprover = null;
        }

        /// <summary>
        /// Returns the amount of the cash row (method 1); if there are several cash rows the last
        /// one's amount is returned, and 0 if there are none.
        /// </summary>
        public decimal GetCashPayAmount()
        {
            decimal cashPayAmount = 0;
            foreach (NewMealBusinessDataSet.Meal_PaymentListRow tmpPayRow in this.PayListDT)
            {
                if (tmpPayRow.PaymentMethodId == 1)
                {
                    cashPayAmount = tmpPayRow.PayAmount;
                }
            }
            return cashPayAmount;
        }

        /// <summary>
        /// Claims the table lock for this checkout, skipped entirely on handheld devices. Any lock
        /// this machine still holds on the table is released first, then availability is checked.
        /// </summary>
        private void LockDining(string tableNo)
        {

            if (MealEnvironment.IsPDA)
            {
                return;
            }
            diningLock = new DiningLock(tableNo);
            diningLock.UnLock(tableNo);
            DiningLock lockResult;
            if (diningLock.IsEnable(true, out lockResult))
            {
                diningLock.Lock();
            }
            else
            {
                isCanntRun = true;
                if (HsHotelEnvironment.Permit.Keys.Contains("UnLock") && (HshotelMessage.ShowYesNo(lockResult + "\r\n是否解锁？")) == DialogResult.Yes)
                {
                    // Under the MJFD special-customer setting the other holder's lock is forced
                    // open at once. Otherwise it is only forced when the holding computer is not
                    // reachable on the LAN; a reachable holder must unlock from its own machine.
                    if (MealEnvironment.SpecialCustomer == "MJFD")
                    {
                        lockResult.UnLock(lockResult.TableNo, true);
                        isCanntRun = false;
                    }
                    else
                    {
                        if (ImportApis.isOnLan(lockResult.Computer))
                        {
                            throw new Exception("计算机：“" + lockResult.Computer + "”没有关闭\r\n请使用操作员：" + lockResult.OperatorNo + "在计算机" + lockResult.Computer + "上解锁。");
                        }
                        else
                        {
                            lockResult.UnLock(lockResult.TableNo, true);
                            isCanntRun = false;
                        }
                    }
                    diningLock.Lock();
                }
                else
                {
                    throw new LockException(lockResult.ToString());
                }
            }
        }



    }
}

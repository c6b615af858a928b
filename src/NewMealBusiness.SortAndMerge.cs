/*
 * Records payments, coupons and card details from mobile or take-away orders into shared tables on
 * EnvironmentClass, each row tied to the current bill, primary table and operator, and adds plain
 * payment-list rows. It also keeps the ordered-food lists in shape: it swaps a dish with its
 * neighbour in display order and rebuilds the display table by merging identical dishes and adding
 * production-method rows under their dish. Other helpers check member cards, gift permissions and
 * whether every dish is submitted, swap the operator temporarily, order the required dishes when a
 * table opens, and keep the promotion helper bound to the current bill. Most methods read the
 * shared state BillRow, mPrimaryArr and mOperRow, so these must be set before they are called.
 */
using Obneza.Common;
using Obneza.CRM;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using System;

using System.Windows.Forms;
using System.Data;


namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        private void AddHocCardPayLog(MKTakeAwayDataSet.Meal_MobileOrederPayListRow mpRow)
        {
            // Every money and count field starts at zero, and only the field group for the payment
            // type is filled in. A pay type other than the three cases is still logged, with all
            // amounts left at zero.
            WeiShengHuoDataSet.Meal_WhyCardPayMentsRow myrow = EnvironmentClass.HocCarPayDT.NewMeal_WhyCardPayMentsRow();
            myrow.Id = Guid.NewGuid();
            myrow.BillId = BillRow.Id;
            myrow.CardNo = mpRow.cardid;
            myrow.CustomerName = "";
            myrow.CardPossWord = "";
            myrow.CustomerGrade = "";
            myrow.CustomerStore = "";
            myrow.NeedPassWord = "";
            myrow.CardNum = "";
            myrow.CustomerMobile = mpRow.mobile;
            myrow.IsPay = true;
            myrow.WshBillNo = "";
            myrow.IsDingYun = false;
            myrow.InterfaceType = 2;
            myrow.totalBalance = 0.0m;
            myrow.score = 0.0m;
            myrow.deltaAmount = 0.0m;
            myrow.consumeAmount = 0.0m;
            myrow.deltaTimes = 0;
            myrow.consumeTimes = 0;
            myrow.UseAmount = 0.0m;
            myrow.PayMoney = 0.0m;
            switch (mpRow.paytype)
            {
                // Card payment: for example, paidcost 50 with cardleftcost 120 stores UseAmount
                // 50, PayMoney 50 and totalBalance 120.
                case "CARDPAY":
                    myrow.totalBalance = mpRow.cardleftcost;
                    myrow.UseAmount = mpRow.paidcost;
                    myrow.PayMoney = mpRow.paidcost;
                    break;
                // Points payment stores the discount value as consumeAmount and the points used as
                // consumeTimes.
                case "SCORE":
                    myrow.consumeAmount = mpRow.orgdiscount;
                    myrow.consumeTimes = Convert.ToInt32(mpRow.usedscore);
                    break;
                // A coupon counts as one use worth orgdiscount, and it is also logged in the
                // coupon table. That coupon row is added before this payment row.
                case "COUPON":
                    myrow.deltaAmount = mpRow.orgdiscount;
                    myrow.deltaTimes = 1;
                    AddHocCoupons(mpRow);
                    break;
            }
            // WhyPayNo takes the payment's uuid, and AddHocCoupons and AddHocCardInfo store the
            // same value, so rows in the three tables for one payment share it.
            myrow.PayDateTime = mpRow.paytime;
            myrow.OperatorId = mOperRow.Id;
            myrow.ArrangedTableId = mPrimaryArr.Id;
            myrow.WhyPayNo = mpRow.uuid;
            EnvironmentClass.HocCarPayDT.AddMeal_WhyCardPayMentsRow(myrow);
        }

        private void AddHocCoupons(MKTakeAwayDataSet.Meal_MobileOrederPayListRow mpRow)
        {
            // Adds one used-coupon row to EnvironmentClass.HocCouponsDT for a COUPON payment. Both
            // CouponName and CouponTypeId take the payment's couponsname, and CouponMoney takes
            // the discount amount.
            WeiShengHuoDataSet.Meal_WhyUseCouponsRow myrow = EnvironmentClass.HocCouponsDT.NewMeal_WhyUseCouponsRow();
            myrow.Id = Guid.NewGuid();
            myrow.BillId = BillRow.Id;
            myrow.CouponId = string.Empty;
            myrow.CouponName = mpRow.couponsname;
            myrow.CouponTypeId = mpRow.couponsname;
            myrow.CouponAvailable = string.Empty;
            myrow.CouponMoney = mpRow.orgdiscount;
            myrow.LimitedMoney = 0.0m;
            myrow.EndDatetime = string.Empty;
            myrow.IsUse = true;
            myrow.WhyPayNo = mpRow.uuid;
            myrow.ArrangedTableId = mPrimaryArr.Id;
            myrow.UseDatetime = mpRow.paytime;
            EnvironmentClass.HocCouponsDT.AddMeal_WhyUseCouponsRow(myrow);
        }

        private void AddHocCardInfo(MKTakeAwayDataSet.Meal_MobileOrederPayListRow mpRow)
        {
            // Unlike the payment and coupon rows, this card row takes the bill's Id instead of a
            // new Guid, so the card record is keyed by the bill it belongs to. Only card number,
            // mobile and payment uuid come from the payment; every amount is zero.
            WeiShengHuoDataSet.Meal_WshCardsRow myrow = EnvironmentClass.HocCardDT.NewMeal_WshCardsRow();
            myrow.Id = BillRow.Id;
            myrow.CardNo = mpRow.cardid;
            myrow.CustomerName = "";
            myrow.CardPossWord = "";
            myrow.CustomerGrade = "";
            myrow.CustomerStore = "";
            myrow.NeedPassWord = "";
            myrow.CardNum = "";
            myrow.CustomerMobile = mpRow.mobile;
            myrow.IsPay = true;
            myrow.WshBillNo = "";
            myrow.IsDingYun = false;
            myrow.InterfaceType = 2;
            myrow.totalBalance = 0.0m;
            myrow.score = 0.0m;
            myrow.deltaAmount = 0.0m;
            myrow.consumeAmount = 0.0m;
            myrow.deltaTimes = 0;
            myrow.consumeTimes = 0;
            myrow.UseAmount = 0.0m;
            myrow.PayMoney = 0.0m;
            myrow.ArrangedTableId = mPrimaryArr.Id;
            myrow.WhyPayNo = mpRow.uuid;
            EnvironmentClass.HocCardDT.AddMeal_WshCardsRow(myrow);
        }

        private void AddPayList(HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow mPayMethodRow, decimal mPayAmount)
        {
            // Adds a settled payment row for the current bill with the given method and amount.
            // Its time comes from the server clock, not the local one.
            NewMealBusinessDataSet.Meal_PaymentListRow myrow = EnvironmentClass.PaymentListDT.NewMeal_PaymentListRow();
            myrow.Id = Guid.NewGuid();
            myrow.BillId = BillRow.Id;
            myrow.PaymentMethodId = mPayMethodRow.Id;
            myrow.PayAmount = mPayAmount;
            myrow.OperatorId = mOperRow.Id;
            myrow.PayDateTime = HsHotelEnvironment.GetServerDatetime();
            myrow.CardNo = string.Empty;
            myrow.IsPayed = true;
            myrow.ArrangedTableId = mPrimaryArr.Id;
            EnvironmentClass.PaymentListDT.AddMeal_PaymentListRow(myrow);
        }

        private void AddMobileOrderIdList(string mOrderId)
        {
            // The table is created anew on each call, so EnvironmentClass.OrderIdDT only ever
            // holds the most recent order id.
            EnvironmentClass.OrderIdDT = new MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable();
            MKTakeAwayDataSet.Meal_MobileOrederIdListRow myrow = EnvironmentClass.OrderIdDT.NewMeal_MobileOrederIdListRow();
            myrow.ArrangedTableId = mPrimaryArr.Id;
            myrow.OrderId = mOrderId;
            EnvironmentClass.OrderIdDT.AddMeal_MobileOrederIdListRow(myrow);
        }

        /// <summary>
        /// Returns true only when the delivery time is more than 60 minutes after server time. With
        /// server time 12:00, a delivery at 13:01 gives 61 minutes and true, while 13:00 gives
        /// exactly 60 and false. Past delivery times give negative minutes and false.
        /// </summary>
        private bool CheckBillTime(DateTime mDeliveryTime)
        {
            DateTime serverDatetime = HsHotelEnvironment.GetServerDatetime();
            if ((mDeliveryTime - serverDatetime).TotalMinutes > 60.0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up a member card on the central service and checks it. The row is returned even
        /// when mErrText is set, so a caller must treat a non-empty mErrText as failure, not a
        /// non-null row.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow GetClubCardRow(string mClubcardNo, out string mErrText)
        {
            CRMBLLDataSet.V_ClubCardsRow myRow = null;
            mErrText = string.Empty;
            try
            {
                myRow = clubcard.GetAClubCardFromCenter(mClubcardNo);
            }
            catch (Exception ee)
            {
                // A lookup failure returns null and carries the exception message as the error
                // text.
                mErrText = ee.Message;
                return myRow;
            }
            // The checks run in order and the first hit sets the error: missing card, status "4",
            // any status other than "2", and then a ValidDate before server time. Only a status
            // "2" card that has not expired passes with an empty mErrText.
            if (myRow == null)
            {
                mErrText = "会员卡：" + mClubcardNo + "不存在!";
            }
            else if (myRow != null && myRow.Status == "4")
            {
                mErrText = "会员卡：" + mClubcardNo + "已经停用!";
            }
            else if (myRow.Status != "2")
            {
                mErrText = "会员卡：" + mClubcardNo + "未发放，不能使用!";
            }
            else if (myRow != null && myRow.ValidDate < HsHotelEnvironment.GetServerDatetime())
            {
                mErrText = "会员卡：" + mClubcardNo + "已经过期!";
            }
            return myRow;
        }

        /// <summary>
        /// Rebinds MealPromotionClass to this bill only when it is unbound or bound to another
        /// bill. Calling it again for the same bill leaves the loaded customer and promotion data
        /// in place.
        /// </summary>
        public void PdaIniMealClubCardClass()
        {
            bool isChange = false;
            if (MealPromotionClass.BillRow != null)
            {
                // Reading Id from a row that is deleted or detached throws, so a failure here
                // marks the stored row as stale and forces a rebind.
                try
                {
                    Guid temp = MealPromotionClass.BillRow.Id;
                }
                catch
                {
                    isChange = true;
                }
                if (!isChange && MealPromotionClass.BillRow.Id != BillRow.Id)
                {
                    isChange = true;
                }
            }
            else if (MealPromotionClass.BillRow == null)
            {
                isChange = true;
            }

            // The bill, table and food rows are assigned before IniCustomerInfo and
            // IniPromotionInfo because those two calls run on the state set here.
            if (isChange)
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
        /// Clears the return-dish state: the submit-all-return-suit flag and the list of dishes
        /// collected for submission.
        /// </summary>
        public void IniReturnFoodInfo()
        {
            IsSubmitAllReturnSuit = false;
            mSubmitFoodList.Clear();
        }

        /// <summary>
        /// Swaps a dish with its neighbour in the same captain order, moving it one place up
        /// (number minus 1) or down (number plus 1). If no row has that number, for example moving
        /// the first dish up, nothing changes.
        /// </summary>
        public void ResetFoodSort(NewMealBusinessDataSet.OrderFoodsRow mRow, bool isUp)
        {
            NewMealBusinessDataSet.OrderFoodsRow upRow = null;

            // OrderFoodNum is text. It is parsed here and the neighbour's number is compared as
            // text, so a number written with leading zeros such as "02" never matches.
            int sNo = Convert.ToInt32(mRow.OrderFoodNum);
            int cNo = 0;
            if (isUp)
            {
                cNo = sNo - 1;
            }
            else
            {
                cNo = sNo + 1;
            }
            foreach (NewMealBusinessDataSet.OrderFoodsRow nr in this.dispayOrderFoodsDT)
            {
                if (nr.OrderFoodNum == cNo.ToString() && nr.CaptainsOrderId == mRow.CaptainsOrderId)
                {
                    upRow = nr;
                    break;
                }
            }
            // OrderFoodNum, SortFlag and SequenceNo are swapped. Each dish's production rows,
            // linked by FoodTypeId equal to the dish Id, get the dish's new SortFlag plus 1, so
            // they stay right after it. For example, moving dish 3 (SortFlag 30) up past dish 2
            // (SortFlag 20) gives dish 2 SortFlag 20 with its productions at 21, and the other
            // dish 30 with its productions at 31.
            if (upRow != null)
            {
                // The neighbour's values are saved before they are overwritten, because the moved
                // row takes them afterwards.
                int tempsortFlag = upRow.SortFlag;
                int tempsequenceNo = upRow.SequenceNo;

                int tempSF = mRow.SortFlag;
                upRow.OrderFoodNum = sNo.ToString();
                upRow.SortFlag = tempSF;
                foreach (NewMealBusinessDataSet.OrderFoodsRow nr in this.dispayOrderFoodsDT)
                {
                    if (nr.IsProduction && nr.FoodTypeId == upRow.Id)
                    {
                        nr.SortFlag = tempSF + 1;
                    }
                }
                upRow.SequenceNo = mRow.SequenceNo;

                mRow.OrderFoodNum = cNo.ToString();
                mRow.SortFlag = tempsortFlag;
                foreach (NewMealBusinessDataSet.OrderFoodsRow nr in this.dispayOrderFoodsDT)
                {
                    if (nr.IsProduction && nr.FoodTypeId == mRow.Id)
                    {
                        nr.SortFlag = tempsortFlag + 1;
                    }
                }
                mRow.SequenceNo = tempsequenceNo;
                // Only SequenceNo is copied to the matching rows in orderFoodsDT, found by Id.
                // Numbers and sort flags change in the display table alone.
                NewMealBusinessDataSet.OrderFoodsRow prRow = this.orderFoodsDT.FindById(upRow.Id);
                if (prRow != null)
                {
                    prRow.SequenceNo = upRow.SequenceNo;
                }
                NewMealBusinessDataSet.OrderFoodsRow nRow = this.orderFoodsDT.FindById(mRow.Id);
                if (nRow != null)
                {
                    nRow.SequenceNo = mRow.SequenceNo;
                }
                ((DataTable)this.dispayOrderFoodsDT).DefaultView.Sort = "SortFlag ASC";
            }
        }

        /// <summary>
        /// 合菜
        /// </summary>
        /// <param name="mOrderFoodDT"></param>
        public void MergeSameRow(NewMealBusinessDataSet.OrderFoodsDataTable mOrderFoodDT)
        {
            // Rebuilds the display table in a new table, so the input table's rows are not edited
            // by the merge.
            NewMealBusinessDataSet.OrderFoodsDataTable temporderFoodDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
            bool isMergeSuccess = false;
            bool isReturnSuit = false;
            try
            {
                NewMealBusinessDataSet.OrderFoodsRow isrow = null;
                foreach (NewMealBusinessDataSet.OrderFoodsRow row in mOrderFoodDT)
                {
                    isMergeSuccess = false;
                    // Suit rows are copied as they are and never merged.
                    if (row.IsSuit)
                    {
                        temporderFoodDT.ImportRow(row);
                        continue;
                    }
                    if (!isReturnSuit && row.IsSetOfValueProduction)
                    {
                        foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow offrow in this.OfProductionDT)
                        {
                            if (offrow.OrderFoodId == row.Id && (offrow.IsReturnSale || offrow.IsBack))
                            {
                                break;
                            }
                        }
                    }

                    // Each source row is compared with the rows kept so far, and the first
                    // matching row takes its sums. A suit detail row is only compared with kept
                    // rows from the same captain order.
                    for (int ii = 0; ii < temporderFoodDT.Rows.Count; ii++)
                    {
                        isrow = temporderFoodDT[ii];
                        if (isrow.IsSuitDetail && row.CaptainsOrderId != isrow.CaptainsOrderId)
                        {
                            continue;
                        }
                        // A return-sale row is folded into the kept row whose Id equals its
                        // ReactOnId, by adding its charge, quantity and dues to that row.
                        if (!isReturnSuit && row.IsReturnSale && row.ReactOnId == isrow.Id)
                        {
                            temporderFoodDT[ii].Charge4Food += row.Charge4Food;
                            temporderFoodDT[ii].Quantity = temporderFoodDT[ii].Quantity + row.Quantity;
                            temporderFoodDT[ii].Dues4Food += row.Dues4Food;
                            isMergeSuccess = true;
                            break;
                        }
                        else if (isReturnSuit && row.IsReturnSale != isrow.IsReturnSale)
                        {
                            continue;
                        }
                        else
                        {
                            // Ordinary merge: the food, category, price, specification, discounts
                            // and flags must all match, and neither row may carry production
                            // methods. Two rows of the same dish with quantities 1 and 2 and dues
                            // 10 and 20 become one row with quantity 3 and dues 30.
                            if (row.FoodId == isrow.FoodId && row.OrderFoodCategory == isrow.OrderFoodCategory
                                   && row.IsScoreExchange == isrow.IsScoreExchange && row.IsPromotion == isrow.IsPromotion && row.Price == isrow.Price
                                   && row.Specification == isrow.Specification && row.SpecificationNo == isrow.SpecificationNo && row.FoodName == isrow.FoodName
                                   && row.IsSuitDetail == isrow.IsSuitDetail && row.Discount == isrow.Discount && row.ClubPriceDis == isrow.ClubPriceDis
                                   && row.IsGifts == isrow.IsGifts && !row.IsSetOfValueProduction && !isrow.IsSetOfValueProduction)
                            {
                                temporderFoodDT[ii].Charge4Food += row.Charge4Food;
                                temporderFoodDT[ii].Quantity = temporderFoodDT[ii].Quantity + row.Quantity;
                                temporderFoodDT[ii].Dues4Food += row.Dues4Food;
                                isMergeSuccess = true;
                                break;
                            }
                        }
                    }
                    // A row that merged nowhere is kept as a new line. If it has production
                    // methods, a child row is added after it for each method of this order food
                    // that is not returned or sent back and has a non-zero ProductionAmount.
                    if (!isMergeSuccess)
                    {
                        temporderFoodDT.ImportRow(row);
                        if (row.IsSetOfValueProduction)
                        {
                            foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow offrow in this.OfProductionDT)
                            {
                                if (isReturnSuit || (!offrow.IsReturnSale && !offrow.IsBack))
                                {
                                    if (offrow.OrderFoodId == row.Id && offrow.ProductionAmount != 0)
                                    {
                                        NewMealBusinessDataSet.OrderFoodsRow mRow = temporderFoodDT.NewOrderFoodsRow();
                                        mRow.Id = Guid.NewGuid();
                                        mRow.CaptainsOrderId = row.CaptainsOrderId;
                                        mRow.SequenceNo = 0;
                                        // FoodTypeId holds the parent dish's Id. This link lets
                                        // ResetFoodSort move the child with its dish and lets the
                                        // cleanup below drop it with a removed dish.
                                        mRow.FoodTypeId = row.Id;
                                        mRow.FoodTypeNo = row.FoodTypeNo;
                                        mRow.FoodTypeName = row.FoodTypeName;
                                        mRow.FoodId = mRow.Id;
                                        mRow.FoodNo = row.FoodNo;
                                        // The two leading spaces indent the method name under its
                                        // dish.
                                        mRow.FoodName = "  " + offrow.ProductionMethodName;
                                        mRow.Spell = offrow.Spell;
                                        mRow.Specification = "";
                                        mRow.ApplicablePriceSpec = 1;
                                        // An IncreaseTypes of 1 means a fixed ProcessCharge.
                                        // Otherwise the price is a percentage of the dish price,
                                        // rounded to 2 decimals, so a dish at 38 with Percentage
                                        // 10 gives 3.80.
                                        if (offrow.IncreaseTypes == 1)
                                        {
                                            mRow.Price = offrow.ProcessCharge;
                                        }
                                        else
                                        {
                                            mRow.Price = Math.Round((row.Price * offrow.Percentage) / 100, 2);
                                        }
                                        mRow.IsBasis = true;
                                        mRow.IsDisableDiscount = false;
                                        mRow.Commission = 0;
                                        mRow.Quantity = offrow.ProductionQuantity;
                                        mRow.CountUnitQuantity = 0;
                                        mRow.OrderFoodCategory = row.OrderFoodCategory;
                                        mRow.IsDeleted = false;
                                        mRow.IsReturnSale = row.IsReturnSale;
                                        mRow.ReactOnId = mRow.Id;
                                        mRow.Comment = string.Empty;
                                        // Dues and charge are price times ProductionQuantity with
                                        // 100 discount, so the child row is not discounted.
                                        mRow.Dues4Food = mRow.Price * mRow.Quantity; ;
                                        mRow.Discount = 100;
                                        mRow.Charge4Food = mRow.Dues4Food;
                                        mRow.OrderDatetime = offrow.OrderDatetime;
                                        mRow.IsServing = Convert.ToBoolean(1);
                                        mRow.IsSubmitted = row.IsSubmitted;
                                        mRow.IsPrinted = Convert.ToBoolean(0);
                                        mRow.IsHurried = Convert.ToBoolean(0);
                                        mRow.IsServed = Convert.ToBoolean(0);
                                        mRow.OrdererId = offrow.OrderId;
                                        mRow.OperatorId = offrow.OrderId;
                                        mRow.SpecificationNo = "0";
                                        mRow.ConsumptionRatio = 0;
                                        mRow.IsConsignment = false;
                                        mRow.ClubPriceDis = 0;
                                        mRow.IsScoreExchange = false;
                                        mRow.IsPromotion = false;
                                        mRow.IsSuit = false;
                                        mRow.IsSuitDetail = row.IsSuitDetail;
                                        mRow.PricePromotionDis = 0;
                                        mRow.IsProduction = true;
                                        mRow.IsGroupBuyFood = row.IsGroupBuyFood;
                                        temporderFoodDT.AddOrderFoodsRow(mRow);
                                        // This continue moves on to the next production method of
                                        // the same dish.
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            Guid tempId = Guid.Empty;
            // Removes each non-production row whose quantity ends at zero and remembers its Id,
            // then removes the production rows that follow with that Id as FoodTypeId. The index
            // only advances when a row stays, because removing a row shifts the next one into
            // position i.
            for (int i = 0; i < temporderFoodDT.Rows.Count;)
            {
                NewMealBusinessDataSet.OrderFoodsRow tempRow = temporderFoodDT[i];
                if (!tempRow.IsProduction && tempRow.Quantity == 0)
                {
                    tempId = tempRow.Id;
                    temporderFoodDT.RemoveOrderFoodsRow(tempRow);
                }
                else
                {
                    // This works because production rows are added straight after their dish.
                    // tempId only holds the most recently removed dish.
                    if (tempRow.IsProduction && tempRow.FoodTypeId == tempId)
                    {
                        temporderFoodDT.RemoveOrderFoodsRow(tempRow);
                        continue;
                    }
                    i++;
                }

            }
            // The display table is replaced by the rebuilt one. Views or bindings on the old table
            // do not follow it.
            dispayOrderFoodsDT = temporderFoodDT;
        }

        /// <summary>
        /// 替代服务员
        /// </summary>
        /// <param name="OperatorNo"></param>
        public void ReplaceOperator(string OperatorNo)
        {
            // Saves the current operator and switches to the first employee whose EmployeeNo
            // matches. If none matches, mOperRow is unchanged and TempOperator still holds it, so
            // ComebackOperator later restores the same row.
            TempOperator = mOperRow;
            foreach (EmployeeDataSet.EmployeesRow emDR in emDT)
            {
                if (emDR.EmployeeNo == OperatorNo)
                {
                    mOperRow = emDR;
                    break;
                }
            }
            // mOperRow can only be null here if it was already null and no employee matched.
            if (mOperRow == null)
            {
                mOperRow = TempOperator;
                TempOperator = null;
            }
        }

        /// <summary>
        /// Restores the operator saved by ReplaceOperator and always clears TempOperator. With
        /// nothing saved, the current operator is kept.
        /// </summary>
        public void ComebackOperator()
        {
            try
            {
                if (TempOperator == null)
                {
                    return;
                }
                mOperRow = TempOperator;
            }
            catch
            {
            }
            finally
            {
                TempOperator = null;
            }
        }

        /// <summary>
        /// 检测员工是否有授权赠菜权限
        /// </summary>
        /// <param name="mEmployeerow">员工</param>
        /// <param name="mFoodrow">所赠菜品</param>
        /// <returns></returns>
        public bool CheckEmployeeGiftFoodType(EmployeeDataSet.EmployeesRow mEmployeerow, NewMealBusinessDataSet.OrderFoodsRow mFoodrow)
        {
            // Only the first empowerment row for the employee number is used. With no row, or a
            // Comment other than the text "False", the employee may gift any dish type and the
            // method returns true.
            this.rowEmpowermentActions = null;
            // The employee number is placed in the filter as a quoted string, so it is compared
            // as text.
            DataRow[] rows = this.dtEmpowermentActions.Select("EmployeeNo='" + mEmployeerow.EmployeeNo.Replace("'", "''") + "'");
            if (rows.Length > 0)
            {
                this.rowEmpowermentActions = rows[0] as TerminalEmployeeDataSet.Empowerment_ActionsRow;
            }
            if (this.rowEmpowermentActions != null && this.rowEmpowermentActions.Comment == "False")
            {
                try
                {
                    // With Comment "False", the dish's type must be listed for this employee in
                    // dtGiftFoodType, or the gift is refused. If this filter throws, the error is
                    // ignored and the gift is allowed.
                    DataRow[] rowsType = this.dtGiftFoodType.Select("EmployeeId ='" + mEmployeerow.Id + "' AND FoodTypeId ='" + mFoodrow.FoodTypeId + "'");
                    if (rowsType.Length <= 0)
                    {
                        return false;
                    }
                }
                catch
                {
                }
            }
            return true;
        }

        /// <summary>
        /// 开台就菜例
        /// </summary>
        public void OpenTableRequiredFood()
        {
            try
            {
                // Runs only when the feature is on, required dishes are configured and the primary
                // table has at least one adult. Otherwise the bill is left untouched.
                if (MealEnvironment.IsOpenTableRequiredFoods && this.dtOpenTableRequiredFood.Rows.Count > 0 && this.mPrimaryArr != null && this.mPrimaryArr.NumberOfAdults > 0)
                {
                    // Outside PDA orders, the dishes are ordered under the logged-in operator.
                    if (!IsPDAOrder && this.mOperRow.Id != HsHotelEnvironment.CurrentOperator.Id)
                    {
                        this.mOperRow = HsHotelEnvironment.CurrentOperator;
                    }
                    NewMealBusinessDataSet.FoodsRow foodsRow = null;
                    // A captain order is opened before any dish is ordered so that the dishes
                    // belong to it.
                    PdaAddCaptionOrder(this.mOperRow.Id, "");
                    foreach (FoodDataSet.Meal_OpenTableRequiredFoodsRow foodRow in this.dtOpenTableRequiredFood.Rows)
                    {
                        if (foodRow != null)
                        {
                            // Required dishes that are missing from the loaded food list are
                            // skipped without error.
                            foodsRow = foodDT.FindById(foodRow.FoodId);
                            if (foodsRow != null)
                            {
                                // Per-person dishes are ordered as adults times quantity, so 4
                                // adults with quantity 1 orders 4. Other dishes use the configured
                                // quantity as it is.
                                if (foodRow.IsCapitation)
                                {
                                    OrderAFood(foodsRow, null, (decimal)this.mPrimaryArr.NumberOfAdults * foodRow.Quantity, false);
                                    continue;
                                }
                                OrderAFood(foodsRow, null, foodRow.Quantity, false);
                            }
                        }
                    }
                    // The bill is saved once, after all required dishes are ordered.
                    SaveBill(null, IsPDAOrder);
                }
            }
            catch (Exception ex)
            {
                // The full exception goes only to the text log. Callers get a generic message
                // without the original cause.
                TxtLogs.Write("开台添加菜例失败", ex.ToString());
                throw new Exception("开台添加菜品失败");
            }
        }

        /// <summary>
        /// 检测账单下的菜品是否都已提交
        /// </summary>
        /// <returns></returns>
        public bool CheckFoodsSubmit()
        {
            // Returns false at the first row not yet submitted. Deleted rows are skipped, and
            // RowState is tested first because reading a column of a deleted row throws. An empty
            // table gives true.
            foreach (NewMealBusinessDataSet.OrderFoodsRow ofRow in this.orderFoodsDT)
            {
                if (ofRow.RowState != DataRowState.Deleted && !ofRow.IsSubmitted)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 更新账单的平台类型
        /// </summary>
        /// <param name="mBillId">账单Id</param>
        /// <param name="mTakeAwayPlatTypeId">平台类型</param>
        public void UpdateTakeAwayPlatTypeId(Guid mBillId, int mTakeAwayPlatTypeId)
        {
            // The adapter takes the platform type first and the bill Id second, the reverse of
            // this method's parameters.
            this.billTa.UpdateTakeAwayPlatTypeId((int?)mTakeAwayPlatTypeId, mBillId);
        }
    }
}

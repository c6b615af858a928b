/*
 * Builds the checkout view of one bill and keeps its payment list in step with it.
 * CreateDisplayTable fills dispayOrderFoodsDT with copies of the ordered dishes. It also adds a
 * synthetic header row for each suit, followed by that suit's hidden detail rows, and stops if a
 * suit is empty. It then collects the food-type discounts that apply to the bill. SetCheckOutPro
 * reads those display rows to work out production amounts, promotions, per-line dues and charges,
 * and the total due. It then adds, updates or removes payment rows for group-buy, Why-card,
 * Why-score, Why-ticket and default payments, using the helper methods below.
 */
using System;
using System.Collections.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Generic;

namespace Obneza.Meal
{
	/// <summary>
	/// 同时生成主单时的酒局单、迎宾单(品类模式)
	/// </summary>
    public partial class NewCheckOut
    {
        #region 私有方法

        /// <summary>
        /// 创建出菜单类对象（客户显示中点菜部分使用）
        /// </summary>
        private void CreateDisplayTable()
        {
            // Any exception raised inside, including the one thrown for empty suits, reaches the
            // catch below. There it is either rethrown or shown as a message, depending on
            // isDontShowMessage.
            try
            {
                // The display table is rebuilt from scratch on every call, so rows from an earlier
                // build never linger.
                dispayOrderFoodsDT.Clear();
                // Plain dishes are numbered 1, 2, 3 and so on across both passes. Suit headers
                // then jump by 500. For example, three plain dishes give 1 to 3, the first suit
                // header gets 503, and its details get 504 and up.
                int iSortFlag = 0;//酒局单/迎宾单中的随便菜排序号
                NewMealBusinessDataSet.FoodsRow foodRow;
                // Pass one takes only captain orders hanging under mOrderCaptainRow. Because it
                // runs first, those dishes get the lowest sort numbers.
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow orderCaptainRow in CapDT)
                {
                    if (orderCaptainRow.CaptainsOrderId == mOrderCaptainRow.Id)//酒局单中的随便菜
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in orderFoodsDT)
                        {
                            if (orderFoodRow.CaptainsOrderId == orderCaptainRow.Id)
                            {
                                // ImportRow copies the row into the display table. The copy is
                                // then looked up by Id, so the flag and sort edits below change
                                // only the display table and leave orderFoodsDT untouched.
                                dispayOrderFoodsDT.ImportRow(orderFoodRow);//拷贝数据
                                NewMealBusinessDataSet.OrderFoodsRow orderFoodRows = dispayOrderFoodsDT.FindById(orderFoodRow.Id);
                                // The food type number comes from the food master table, not from
                                // the order row. A dish whose food record is missing gets an empty
                                // FoodTypeNo.
                                foodRow = foodDT.FindById(orderFoodRows.FoodId);
                                if (foodRow == null)
                                {
                                    orderFoodRows.FoodTypeNo = "";
                                }
                                else
                                {
                                    orderFoodRows.FoodTypeNo = foodRow.FoodTypeNo;
                                }
                                // Copied plain dishes are marked as neither suit header nor suit
                                // detail, and they are visible.
                                orderFoodRows.IsSuit = false;
                                orderFoodRows.IsSuitDetail = false;
                                iSortFlag += 1;//每增加一行菜，序号加一
                                orderFoodRows.SortFlag = iSortFlag;
                                orderFoodRows.IsDisplay = true;
                            }
                        }
                    }
                }
                // Pass two takes captain orders under neither mOrderCaptainRow nor
                // mSuitCaptainRow. Its dishes keep counting on from where pass one stopped.
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow orderCaptainRow in CapDT)
                {
                    if (orderCaptainRow.CaptainsOrderId != mOrderCaptainRow.Id && orderCaptainRow.CaptainsOrderId != mSuitCaptainRow.Id)//不是酒局单与迎宾单中大厨单
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in orderFoodsDT)
                        {
                            if (orderFoodRow.CaptainsOrderId == orderCaptainRow.Id)
                            {
                                dispayOrderFoodsDT.ImportRow(orderFoodRow);//拷贝数据
                                NewMealBusinessDataSet.OrderFoodsRow orderFoodRows = dispayOrderFoodsDT.FindById(orderFoodRow.Id);
                                foodRow = foodDT.FindById(orderFoodRows.FoodId);
                                // As in pass one, a dish whose food record is missing gets an
                                // empty FoodTypeNo.
                                if (foodRow == null)
                                {
                                    orderFoodRows.FoodTypeNo = "";
                                }
                                else
                                {
                                    orderFoodRows.FoodTypeNo = foodRow.FoodTypeNo;
                                }
                                // The same flags as pass one: a visible plain line that is not
                                // part of a suit.
                                orderFoodRows.IsSuit = false;
                                orderFoodRows.IsSuitDetail = false;
                                iSortFlag += 1;//每增加一行菜，序号加一
                                orderFoodRows.SortFlag = iSortFlag;
                                orderFoodRows.IsDisplay = true;
                            }
                        }
                    }
                }
                // mOrderFoodFlag keeps the last plain-dish sort number. mSuitFlag starts from the
                // same value and moves forward as suits are added below.
                mOrderFoodFlag = iSortFlag;
                mSuitFlag = mOrderFoodFlag;

                #region 添加套餐信息（注意点菜部分没有套餐部分，所以主要是考虑结账中显示需要）
                // Collects the names of invalid suits, joined by commas, for the error message
                // built after the loop.
                string isSuitNull = string.Empty;
                // Third pass: only captain orders under mSuitCaptainRow are turned into suit
                // blocks.
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow orderCaptainRow in CapDT)
                {
                    if (orderCaptainRow.CaptainsOrderId == mSuitCaptainRow.Id)//套餐（迎宾点）
                    {
                        foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4suitRow in cap4suitDT)//套餐菜单主表
                        {
                            // Only the first suit record tied to this captain order is used,
                            // because of the break at the end of this block.
                            if (cap4suitRow.Meal_CaptainsOrderId == orderCaptainRow.Id)//直接同账单主ID关联得到的是面广，而下面这条语句将面缩小
                            {
                                #region 得到套餐的菜单主行
                                // The header row is built by hand from the suit record, not copied
                                // from an order line. Its Id is the suit record's Id.
                                NewMealBusinessDataSet.OrderFoodsRow orderFoodRows = dispayOrderFoodsDT.NewOrderFoodsRow();
                                orderFoodRows.Id = cap4suitRow.Id;
                                orderFoodRows.CaptainsOrderId = orderCaptainRow.Id;

                                orderFoodRows.SequenceNo = 0;
                                //套餐菜单记录中除了id、CaptainsOrderId外，与设置消费菜单中设置的不一样
                                orderFoodRows.FoodTypeId = SuitChargeItemRow.Id;
                                orderFoodRows.FoodTypeName = "套餐";//如果是套餐的话，消费项目显示 “套餐”
                                // A standard suit takes FoodId and FoodNo from the suit master. A
                                // non-standard suit gets Guid.Empty and an empty number. A
                                // standard suit missing from suitDT also gets an empty number.
                                if (!cap4suitRow.IsSuitIdNull())//SuitId为非空则为标准套餐，否则为非标准套餐
                                {
                                    orderFoodRows.FoodId = cap4suitRow.SuitId;//只有套餐代号及套餐价格与菜序不一样
                                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = suitDT.FindById(cap4suitRow.SuitId);
                                    if (suitRow == null)
                                    {
                                        orderFoodRows.FoodNo = "";
                                    }
                                    else
                                    {
                                        orderFoodRows.FoodNo = suitRow.SuitNo;
                                    }
                                }
                                else
                                {
                                    orderFoodRows.FoodId = System.Guid.Empty;
                                    orderFoodRows.FoodNo = "";
                                }
                                // With no suit name, a name is made from guests and price. For
                                // example, 4 guests at 388 gives "4人388元套餐".
                                if (cap4suitRow.IsSuitNameNull() || cap4suitRow.SuitName == "")
                                {
                                    orderFoodRows.FoodName = cap4suitRow.NumberOfGuests.ToString() + "人" + cap4suitRow.Price4Suit.ToString() + "元套餐";
                                }
                                else
                                {
                                    orderFoodRows.FoodName = cap4suitRow.SuitName;
                                }
                                orderFoodRows.Spell = "";
                                orderFoodRows.Specification = "套";
                                orderFoodRows.ApplicablePriceSpec = 1;//1.套餐没有对应的规格项，故统一为单品（1）
                                orderFoodRows.Price = cap4suitRow.Price4Suit;
                                orderFoodRows.IsBasis = true;
                                orderFoodRows.IsDisableDiscount = false;
                                orderFoodRows.Commission = 0;
                                orderFoodRows.Quantity = cap4suitRow.Quantity;
                                orderFoodRows.CountUnitQuantity = 0;
                                orderFoodRows.OrderFoodCategory = (byte)OrderFoodCategory.Z;//套餐             
                                orderFoodRows.IsDeleted = false;
                                orderFoodRows.IsReturnSale = false;
                                orderFoodRows.ReactOnId = cap4suitRow.Id;//套餐（迎宾点）菜例中此字段无意义，在套餐备注菜例中作为是否对套餐备注的标志
                                orderFoodRows.Comment = string.Empty;//不清空的话直接同套餐细项重复
                                // The header carries the suit's money. For example, quantity 2 at
                                // Price4Suit 300 gives Dues4Food 600, and Discount 90 then gives
                                // Charge4Food 540.
                                orderFoodRows.Dues4Food = cap4suitRow.Quantity * cap4suitRow.Price4Suit;
                                orderFoodRows.Discount = cap4suitRow.Discount;
                                orderFoodRows.Charge4Food = orderFoodRows.Dues4Food * cap4suitRow.Discount / 100;
                                orderFoodRows.OrderDatetime = orderCaptainRow.OrderDatetime;
                                orderFoodRows.IsServing = false;
                                // This value is provisional. It is overwritten after the detail
                                // rows are scanned.
                                orderFoodRows.IsSubmitted = true;//要看完成状态，如果每个子菜里的菜都已下单，则选ture，否则为false；完成状态可以作为判断是否选中套餐菜序的标志（调用不是已下单的套餐时则可以将已经完成的套餐详般菜序删除（1000））
                                orderFoodRows.IsPrinted = false;
                                orderFoodRows.IsHurried = false;
                                orderFoodRows.IsServed = false;
                                orderFoodRows.OrdererId = orderCaptainRow.OrdererId;
                                orderFoodRows.OperatorId = orderCaptainRow.OperatorId;
                                orderFoodRows.SpecificationNo = "0";
                                orderFoodRows.ConsumptionRatio = 0;
                                orderFoodRows.SubmitDatetime = orderCaptainRow.OrderDatetime;
                                orderFoodRows.IsConsignment = false;
                                orderFoodRows.ClubPriceDis = cap4suitRow.ClubPriceDis;
                                orderFoodRows.IsScoreExchange = cap4suitRow.IsScoreExchange;
                                orderFoodRows.IsPromotion = cap4suitRow.IsPromotion;//改为活动折扣(根据现在活动的分类看还有没有其他可选的，有时就都对应起来了的)
                                orderFoodRows.IsSuit = true;
                                orderFoodRows.IsSuitDetail = false;
                                orderFoodRows.IsGroupBuyFood = cap4suitRow.IsGroupBuySuit;//团购菜打上标志
                                if (!cap4suitRow.IsPricePromotionIdNull())
                                {
                                    orderFoodRows.PricePromotionDis = cap4suitRow.PricePromotionDis;
                                }
                                if (!cap4suitRow.IsPricePromotionIdNull())//当一个特价套餐不为空时说明一个单有两个特价菜，后来的特价覆盖前一次的
                                {
                                    orderFoodRows.PricePromotionId = cap4suitRow.PricePromotionId;
                                }
                                orderFoodRows.PricePromotionDis = cap4suitRow.PricePromotionDis;

                                // Each suit header sits 500 above the previous iSortFlag. The
                                // details take header+1, header+2 and so on, and iSortFlag is not
                                // advanced by them.
                                iSortFlag += 500;
                                orderFoodRows.SortFlag = iSortFlag;
                                orderFoodRows.IsDisplay = true;
                                // The fixed type number ".TC" lets the suit header be told apart
                                // from ordinary dish lines by type.
                                orderFoodRows.FoodTypeNo = ".TC";
                                dispayOrderFoodsDT.AddOrderFoodsRow(orderFoodRows);
                                #endregion

                                #region 添加套餐子菜
                                // These track whether the suit has any detail lines, whether every
                                // detail is submitted, whether any detail's food has a positive
                                // price, and the total detail quantity.
                                int iCounter = 0;
                                bool isAllSubmitted = true;
                                bool isFoodInSuit = false;
                                bool isSetFoodNum = false;
                                decimal iSetFoodAmount = 0;
                                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in orderFoodsDT)
                                {
                                    // Every order line under this suit's captain order becomes a
                                    // detail row of the header just added.
                                    if (orderFoodRow.CaptainsOrderId == orderCaptainRow.Id)
                                    {
                                        isFoodInSuit = true;
                                        dispayOrderFoodsDT.ImportRow(orderFoodRow);//拷贝数据
                                        NewMealBusinessDataSet.OrderFoodsRow orderFoodRows2 = dispayOrderFoodsDT.FindById(orderFoodRow.Id);
                                        iCounter += 1;
                                        foodRow = foodDT.FindById(orderFoodRows2.FoodId);
                                        if (foodRow == null)
                                        {
                                            orderFoodRows2.FoodTypeNo = string.Empty;
                                        }
                                        else
                                        {
                                            orderFoodRows2.FoodTypeNo = foodRow.FoodTypeNo;
                                        }
                                        // Detail rows are hidden (IsDisplay false) and flagged
                                        // IsSuitDetail. Later totals skip them, so the suit is
                                        // charged only once, through its header.
                                        orderFoodRows2.IsSuitDetail = true;

                                        orderFoodRows2.IsSuit = false;
                                        orderFoodRows2.SortFlag = iSortFlag + iCounter;//每增加一行菜，序号加一
                                        orderFoodRows2.IsDisplay = false;
                                        if (orderFoodRow.IsSubmitted == false)//套餐如果不下单，则下面的子菜肯定不能点
                                        {
                                            isAllSubmitted = false;
                                        }

                                        // Only details whose food record exists and has a price
                                        // above zero count towards the suit having real content.
                                        if (foodRow != null)
                                        {
                                            if (foodRow.Price > 0)
                                            {
                                                isSetFoodNum = true;//判断套餐品项是否非空
                                            }
                                        }
                                        iSetFoodAmount += orderFoodRows2.Quantity;
                                    }
                                }
                                // A suit with quantity 1 and price 0 is exempt from the empty-suit
                                // check.
                                if (orderFoodRows.Quantity == 1 && orderFoodRows.Price == 0)
                                {
                                }
                                else
                                {
                                    // Any other suit is rejected if it has no detail lines, none
                                    // of its detail foods has a positive price, or its detail
                                    // quantities add up to zero or less. Its name is then appended
                                    // to the list.
                                    if (isSetFoodNum == false || isFoodInSuit == false || iSetFoodAmount <= 0)
                                    {
                                        isCanntRun = true;
                                        if (isSuitNull == string.Empty)
                                        {
                                            isSuitNull = orderFoodRows.FoodName;
                                        }
                                        else
                                        {
                                            isSuitNull += ("," + orderFoodRows.FoodName);
                                        }
                                    }
                                }
                                // The header counts as submitted only if it has at least one
                                // detail and all of its details are submitted. A suit with no
                                // details is never submitted.
                                if (iCounter > 0)
                                {
                                    orderFoodRows.IsSubmitted = isAllSubmitted;
                                }
                                else
                                {
                                    orderFoodRows.IsSubmitted = false;
                                }
                                #endregion
                                break;
                            }
                        }
                        // After each suit captain order, mSuitFlag holds the highest header sort
                        // number reached so far.
                        mSuitFlag = iSortFlag;//临时的平分菜行，在判断序号时用
                    }
                }
                // Invalid suits block checkout. Depending on isDontShowMessage, the caller either
                // gets an exception or sees a message. In both cases the discount list below is
                // not built.
                if (isCanntRun)
                {
                    // If isCanntRun is set but no suit name was collected in this call, a generic
                    // message is used instead of the list of names.
                    if (isSuitNull == string.Empty)
                    {
                        isSuitNull = "有空套餐或者菜例价格全为零的套餐，不能结账";
                    }
                    else
                    {
                        isSuitNull += (" 是空套餐或者菜例全退，不能结账");
                    }
                    if (isDontShowMessage)
                    {
                        throw new Exception(isSuitNull);
                    }
                    else
                    {
                        HshotelMessage.CheckInformationMessage(isSuitNull);
                        return;
                    }
                }
                #endregion
                bool isHaveFood = false;
                // The applicable discounts are the bill's food types. The types compared here as
                // "fw", "fj" and "zd" (case-insensitive) are always included. Any other type is
                // included only if some display row uses it.
                foreach (FoodDataSet.FoodTypesRow discountRow in mFoodTypeDiscountInfo)
                {
                    if (discountRow.FoodTypeNo.ToLower() == "fw" || discountRow.FoodTypeNo.ToLower() == "fj" || discountRow.FoodTypeNo.ToLower() == "zd")
                    {
                        mFoodTypeDiscountList.ImportRow(discountRow);
                    }
                    else
                    {
                        isHaveFood = false;
                        foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow in dispayOrderFoodsDT)
                        {
                            // Suit header and detail rows are matched only against the "ct" type.
                            // For every other type they are skipped, so a bill with any suit row
                            // includes "ct".
                            if (orderFoodsRow.IsSuit || orderFoodsRow.IsSuitDetail)
                            {
                                if (discountRow.FoodTypeNo.ToLower() != "ct")
                                {
                                    continue;
                                }
                                isHaveFood = true;
                                break;
                            }
                            if (orderFoodsRow.FoodTypeId == discountRow.Id)
                            {
                                isHaveFood = true;
                                break;
                            }
                        }
                        if (isHaveFood)
                        {
                            mFoodTypeDiscountList.ImportRow(discountRow);
                        }
                    }
                }
            }
            catch (Exception ce)
            {
                // When isDontShowMessage is set, the error goes up to the caller. Otherwise it is
                // shown and the method returns with the display table partly built.
                if (isDontShowMessage)
                {
                    throw ce;
                }
                else
                {
                    HshotelMessage.CheckInformationMessage(ce.Message);
                }
                return;
            }
        }
        /// <summary>
        /// 搭建结账界面需要的数据<para>包括账单基本信息、菜品一项目、实付金额、营业额类</para>
        /// </summary>
        public void SetCheckOutPro()//初始化账单
        {
            // Production amounts must be refreshed first, because the dues and charge formulas
            // below add ProductionAmount to each line.
            ComputeFoodProductionAmount();
            mExchangeFoodAmount = 0;
            // Score-exchange lines that are not suit details are made free here. Their full dues
            // are added to mExchangeFoodAmount, and isExchangeFood is set.
            foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in dispayOrderFoodsDT)
            {
                if (!orderFoodRow.IsSuitDetail)//已经确保套餐不会出现在换单状态
                {
                    if (orderFoodRow.IsScoreExchange == true)
                    {
                        orderFoodRow.Charge4Food = 0;
                        mExchangeFoodAmount += orderFoodRow.Dues4Food;
                        isExchangeFood = true;
                    }
                }
            }
            #region 为优惠和打折进行处理
            //查询餐单品是否含有特价套餐、特价菜
            List<MealBusinessDataSet.Meal_BillsRow> billsList = new List<MealBusinessDataSet.Meal_BillsRow>();
            // billsList is passed to both queries. The no-stop count is asked for only when at
            // least one time table exists, and otherwise stays 0.
            iTimeTableCount = mealbusiness.QueryTimeTableCount(mbillRow.Id, billsList);
            iNoStopTimeTableCount = 0;
            if (iTimeTableCount > 0)
            {
                iNoStopTimeTableCount = mealbusiness.QueryNoStopTimeTableCount(mbillRow.Id, billsList);
            }
            SetPromotionFoods();
            // The shared promotion state is reset and reloaded only when it holds no bill or a
            // different bill. Repeated calls for the same bill keep the customer and promotion
            // info already loaded.
            if (MealPromotionClass.BillRow == null || MealPromotionClass.BillRow.Id != BillRow.Id)
            {
                MealPromotionClass.ClearThisClassInfo();
                MealPromotionClass.BillRow = BillRow;
                MealPromotionClass.ArrTableRow = mPrimaryArr;
                MealPromotionClass.IniCustomerInfo();//初始化优惠信息
                MealPromotionClass.IniPromotionInfo();
            }
            // The discount and price steps run in a fixed order: new discount, club price, club
            // price discount, per-line discount, and suit price recalculation. Only then are the
            // line amounts below worked out from the results.
            SetNewDiscount();
            SetClubPrice();
            ComputeClubPriceDiscount();
            orderFoodsDiscount();//这里太靠前了，对会员折扣没设置，则会员折扣的值一直为我刷新页面是关闭会员优惠时的值   但本来的目的实在于计算会员省的
            ReCalcSuitFoodsPrice();
            #endregion
            decimal tempDues = 0;
            foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in dispayOrderFoodsDT)
            {
                // For example, Price 50, Quantity 2 and ProductionAmount 10 give Dues4Food 110.
                orderFoodRow.Dues4Food = (orderFoodRow.Price * orderFoodRow.Quantity) + (orderFoodRow.ProductionAmount);
                // Lines of category M and score-exchange lines are charged 0, whatever their dues.
                if (orderFoodRow.OrderFoodCategory == (byte)OrderFoodCategory.M)
                {
                    orderFoodRow.Charge4Food = 0;
                }
                else if (orderFoodRow.IsScoreExchange == true)
                {
                    orderFoodRow.Charge4Food = 0;
                }
                else
                {
                    // The unit price less suit, club and promotion reductions, times quantity,
                    // plus production, scaled by the percentage discount and rounded to 2 places.
                    // For example, ((50-0-5-0)*2+10)*80/100 gives 80.00.
                    orderFoodRow.Charge4Food = Math.Round(((orderFoodRow.Price - orderFoodRow.SuitPriceDis - orderFoodRow.ClubPriceDis - orderFoodRow.PricePromotionDis) * orderFoodRow.Quantity + orderFoodRow.ProductionAmount) * orderFoodRow.Discount / 100, 2);
                }
                // Suit details are left out so a suit is counted once, through its header.
                // Category M lines are left out of the total as well.
                if (!orderFoodRow.IsSuitDetail)
                {
                    if (orderFoodRow.OrderFoodCategory != (byte)OrderFoodCategory.M)//买单的价格不计入，不然和结算方式金额不符合
                    {
                        tempDues += orderFoodRow.Charge4Food;
                    }
                }
            }
            chargeitems.PayAmount = tempDues;
            chargeitems.PriArrId = mPrimaryArr.Id;
            ComputeConsumeValue();//查询主单消费金额				
            // The approver and reason are looked up by Id in the loaded tables. If no match is
            // found, mDerateApprover or mDerateReason keeps whatever it held before.
            if (!mbillRow.IsDerateApproverIdNull())//显示减免信息
            {
                foreach (EmployeeDataSet.EmployeesRow empRow in employeeDT)
                {
                    if (empRow.Id == mbillRow.DerateApproverId)
                    {
                        mDerateApprover = empRow;
                        break;
                    }
                }
            }
            mDerateValue = mbillRow.DerateValue;
            if (!mbillRow.IsDerationIdNull())
            {
                foreach (MealBusinessBaseInfoDataSet.DerationsRow deration in mDerationDT)
                {
                    if (mbillRow.DerationId == deration.Id)
                    {
                        mDerateReason = deration;
                        break;
                    }
                }
            }
            // The bill totals, including mPayAmount, are computed before the payment rows are
            // adjusted below.
            ComputeBillPro();//计算实付金额是在优惠后计算的
            SetWhyPaymentList();
            SetGroupBuyPay();
            SetMobilePay();
            // With something to pay and no payment rows yet, one row for payment method 1 is
            // created covering the whole mPayAmount.
            if (mPayAmount > 0 && mPayListDT.Rows.Count == 0)//设置默认付款方式
            {
                NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                payRow.Id = System.Guid.NewGuid();
                payRow.BillId = mbillRow.Id;
                payRow.PaymentMethodId = 1;
                payRow.PayAmount = mPayAmount;
                payRow.ArrangedTableId = mPrimaryArr.Id;
                mPayListDT.AddMeal_PaymentListRow(payRow);
            }
            else if (mPayAmount > 0 && isDontShowMessage == false)//取客户端数据进行比较调整
            {
                decimal paylistValue = 0;
                bool havepaylist = false;
                decimal cashvalue = 0;
                foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                {
                    paylistValue += payRow.PayAmount;
                    if (payRow.PaymentMethodId == (int)PaymentId.GiveawayId)
                    {
                        havepaylist = true;
                    }
                    if (payRow.PaymentMethodId == (int)PaymentId.CashId)
                    {
                        cashvalue = payRow.PayAmount;
                    }
                }
                HotelBaseInfoDataSet.PaymentMethodsRow paymentCash = null;
                foreach (HotelBaseInfoDataSet.PaymentMethodsRow temRow in mPaymentMethodsDT)
                {
                    if (temRow.Id == (int)PaymentId.CashId)
                    {
                        paymentCash = temRow;
                    }
                }
                // For example, if mPayAmount is 500, the rows total 450 and cash holds 100, then
                // CalcPayValue gets cash and 150. If a giveaway row exists, nothing is adjusted.
                if (paylistValue != mPayAmount)
                {
                    if (havepaylist == true)
                    {
                        return;
                    }
                    CalcPayValue(paymentCash, cashvalue + (mPayAmount - paylistValue));
                }
            }
        }
        /// <summary>
        /// 计算主单菜品的一项目金额
        /// </summary>
        public void ComputeFoodProductionAmount()
        {
            // When production records exist, each non-suit line's ProductionAmount becomes the sum
            // of its nonzero production amounts. Lines with a nonzero record are flagged
            // IsSetOfValueProduction.
            mProductionAmount = 0;
            mBillProductionAmount = 0;
            decimal decFoodProduction = 0;
            if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in dispayOrderFoodsDT)
                {
                    decFoodProduction = 0;
                    // Suit header rows always end with ProductionAmount 0, because
                    // decFoodProduction is reset for every row.
                    if (orderFoodRow.IsSuit == false)
                    {
                        foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofProductionRow in ofProductionDT)
                        {
                            if (ofProductionRow.OrderFoodId == orderFoodRow.Id && ofProductionRow.ProductionAmount != 0)
                            {
                                orderFoodRow.IsSetOfValueProduction = true;
                                // Suit detail lines are flagged but keep a zero amount, and
                                // mBillProductionAmount adds only non-detail lines, so a suit is
                                // not charged twice.
                                if (orderFoodRow.IsSuitDetail == false)
                                {
                                    decFoodProduction += ofProductionRow.ProductionAmount;
                                    mBillProductionAmount += ofProductionRow.ProductionAmount;
                                }
                            }
                        }
                    }
                    orderFoodRow.ProductionAmount = decFoodProduction;
                }
            }
            else
            {
                // With no production data, only lines flagged earlier are cleared. This removes
                // amounts left over from a previous calculation.
                foreach (NewMealBusinessDataSet.OrderFoodsRow orderFoodRow in dispayOrderFoodsDT)
                {
                    if (orderFoodRow.IsSetOfValueProduction)
                    {
                        orderFoodRow.ProductionAmount = 0;
                        orderFoodRow.IsSetOfValueProduction = false;
                    }
                }
            }
        }
        /// <summary>
        /// 设置团购支付方式和金额
        /// </summary>
        /// <returns>扣除团购支付金额剩余的账单金额</returns>
        public decimal SetGroupBuyPay()
        {
            // Starts from the current mPayAmount, takes off each group-buy amount written into a
            // row, and returns what is left.
            decimal tempDues = mPayAmount;
            // The coupon and suit group-buy methods follow the same rule. An existing row is
            // updated, or removed when the amount is 0 or less. A new row is added only when none
            // exists and the amount is positive.
            if (mGBCouponPayRow != null)
            {
                bool isExist = false;
                if (mPayListDT.Rows.Count > 0)
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                    {
                        if (payRow.PaymentMethodId == mGBCouponPayRow.Id)
                        {
                            isExist = true;
                            if (mGBCouponPayAmount > 0)
                            {
                                if (payRow.PayAmount != mGBCouponPayAmount)
                                {
                                    payRow.PayAmount = mGBCouponPayAmount;
                                    tempDues -= mGBCouponPayAmount;
                                    break;
                                }
                            }
                            else
                            {
                                // The loop breaks right after the removal, so the table is not
                                // enumerated again after it has been changed.
                                mPayListDT.RemoveMeal_PaymentListRow(payRow);
                                break;
                            }
                        }
                    }
                }
                if (!isExist)
                {
                    if (mGBCouponPayAmount > 0)
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                        payRow.Id = System.Guid.NewGuid();
                        payRow.BillId = mbillRow.Id;
                        payRow.PaymentMethodId = mGBCouponPayRow.Id;
                        payRow.PayAmount = mGBCouponPayAmount;
                        payRow.ArrangedTableId = mPrimaryArr.Id;
                        mPayListDT.AddMeal_PaymentListRow(payRow);
                        tempDues -= mGBCouponPayAmount;
                    }
                }
            }
            // The same sync as above, for the group-buy suit payment method and mGBSuitPayAmount.
            if (mGBSuitPayRow != null)
            {
                bool isExist = false;
                if (mPayListDT.Rows.Count > 0)
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                    {
                        if (payRow.PaymentMethodId == mGBSuitPayRow.Id)
                        {
                            isExist = true;
                            if (mGBSuitPayAmount > 0)
                            {
                                if (payRow.PayAmount != mGBSuitPayAmount)
                                {
                                    payRow.PayAmount = mGBSuitPayAmount;
                                    tempDues -= mGBSuitPayAmount;
                                    break;
                                }
                            }
                            else
                            {
                                mPayListDT.RemoveMeal_PaymentListRow(payRow);
                                break;
                            }
                        }
                    }
                }
                if (!isExist)
                {
                    if (mGBSuitPayAmount > 0)
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                        payRow.Id = System.Guid.NewGuid();
                        payRow.BillId = mbillRow.Id;
                        payRow.PaymentMethodId = mGBSuitPayRow.Id;
                        payRow.PayAmount = mGBSuitPayAmount;
                        payRow.ArrangedTableId = mPrimaryArr.Id;
                        mPayListDT.AddMeal_PaymentListRow(payRow);
                        tempDues -= mGBSuitPayAmount;
                    }
                }
            }
            return tempDues;
        }
        /// <summary>
        /// Keeps the payment rows for the Why card, score and ticket methods in line with
        /// isUseWhyPay. When it is off, all of those rows are removed. When it is on, each row is
        /// set from the matching amount in mWshInterface.
        /// </summary>
        public void SetWhyPaymentList()
        {
            if (!isUseWhyPay)
            {
                if (mPayListDT.Rows.Count > 0)
                {
                    // The loop walks backwards, so removing a row does not shift the indices of
                    // rows it has yet to visit.
                    for (int i = mPayListDT.Rows.Count - 1; i >= 0; i--)
                    {
                        NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT[i];
                        if (mWhyCardRow != null && payRow.PaymentMethodId == mWhyCardRow.Id)
                        {
                            mPayListDT.RemoveMeal_PaymentListRow(payRow);
                        }
                        else if (mWhyScoreRow != null && payRow.PaymentMethodId == mWhyScoreRow.Id)
                        {
                            mPayListDT.RemoveMeal_PaymentListRow(payRow);
                        }
                        else if (mWhyTickedRow != null && payRow.PaymentMethodId == mWhyTickedRow.Id)
                        {
                            mPayListDT.RemoveMeal_PaymentListRow(payRow);
                        }
                    }
                }
            }
            else
            {
                // For each method, an existing row takes the interface amount, or is removed when
                // that amount is 0 or less. A new row is added only when none exists and the
                // amount is positive.
                if (mWhyCardRow != null)
                {
                    bool isExist = false;
                    if (mPayListDT.Rows.Count > 0)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                        {
                            if (payRow.PaymentMethodId == mWhyCardRow.Id)
                            {
                                isExist = true;
                                if (mWshInterface.WhyWxamount > 0)
                                {
                                    if (payRow.PayAmount != mWshInterface.WhyWxamount)
                                    {
                                        payRow.PayAmount = mWshInterface.WhyWxamount;
                                        break;
                                    }
                                }
                                else
                                {
                                    // The loop breaks right after the removal, so the foreach does
                                    // not continue over a changed table.
                                    mPayListDT.RemoveMeal_PaymentListRow(payRow);
                                    break;
                                }
                            }
                        }
                    }
                    if (!isExist)
                    {
                        if (mWshInterface.WhyWxamount > 0)
                        {
                            NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                            payRow.Id = System.Guid.NewGuid();
                            payRow.BillId = mbillRow.Id;
                            payRow.PaymentMethodId = mWhyCardRow.Id;
                            payRow.PayAmount = mWshInterface.WhyWxamount;
                            payRow.ArrangedTableId = mPrimaryArr.Id;
                            mPayListDT.AddMeal_PaymentListRow(payRow);
                        }
                    }
                }
                // The same sync as for the card, using WhyScoreAmount for the score payment
                // method.
                if (mWhyScoreRow != null)
                {
                    bool isExist = false;
                    if (mPayListDT.Rows.Count > 0)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                        {
                            if (payRow.PaymentMethodId == mWhyScoreRow.Id)
                            {
                                isExist = true;
                                if (mWshInterface.WhyScoreAmount > 0)
                                {
                                    if (payRow.PayAmount != mWshInterface.WhyScoreAmount)
                                    {
                                        payRow.PayAmount = mWshInterface.WhyScoreAmount;
                                        break;
                                    }
                                }
                                else
                                {
                                    mPayListDT.RemoveMeal_PaymentListRow(payRow);
                                    break;
                                }
                            }
                        }
                    }
                    if (!isExist)
                    {
                        if (mWshInterface.WhyScoreAmount > 0)
                        {
                            NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                            payRow.Id = System.Guid.NewGuid();
                            payRow.BillId = mbillRow.Id;
                            payRow.PaymentMethodId = mWhyScoreRow.Id;
                            payRow.PayAmount = mWshInterface.WhyScoreAmount;
                            payRow.ArrangedTableId = mPrimaryArr.Id;
                            mPayListDT.AddMeal_PaymentListRow(payRow);
                        }
                    }
                }
                // The same sync again, using WhyTicketAmount for the ticket payment method.
                if (mWhyTickedRow != null)
                {
                    bool isExist = false;
                    if (mPayListDT.Rows.Count > 0)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow payRow in mPayListDT)
                        {
                            if (payRow.PaymentMethodId == mWhyTickedRow.Id)
                            {
                                isExist = true;
                                if (mWshInterface.WhyTicketAmount > 0)
                                {
                                    if (payRow.PayAmount != mWshInterface.WhyTicketAmount)
                                    {
                                        payRow.PayAmount = mWshInterface.WhyTicketAmount;
                                        break;
                                    }
                                }
                                else
                                {
                                    mPayListDT.RemoveMeal_PaymentListRow(payRow);
                                    break;
                                }
                            }
                        }
                    }
                    if (!isExist)
                    {
                        if (mWshInterface.WhyTicketAmount > 0)
                        {
                            NewMealBusinessDataSet.Meal_PaymentListRow payRow = mPayListDT.NewMeal_PaymentListRow();
                            payRow.Id = System.Guid.NewGuid();
                            payRow.BillId = mbillRow.Id;
                            payRow.PaymentMethodId = mWhyTickedRow.Id;
                            payRow.PayAmount = mWshInterface.WhyTicketAmount;
                            payRow.ArrangedTableId = mPrimaryArr.Id;
                            mPayListDT.AddMeal_PaymentListRow(payRow);
                        }
                    }
                }
            }
        }
        #endregion
    }
}

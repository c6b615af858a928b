/*
 * Keeps a table's in-memory bill tables in step as set meals and cooking methods are added or
 * changed. SetFoodProduction attaches the pending rows in oneFoodProductionDT to one ordered food.
 * OrderSuit and ReplaceSuit write the suit header rows and then order each detail food through
 * OrderAFood, and ReplaceFood swaps one food inside a suit. ControlSuitCost enforces profit and
 * price limits by throwing. All of them share the class's DataTables, chiefly orderFoodsDT (bill
 * rows), dispayOrderFoodsDT (the displayed list, sorted by SortFlag) and foodDT (the food cache),
 * and the ordering methods call SaveBill only when a save is pending.
 */
using System;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL;
using System.Data;
using System.Messaging;
using Obneza.HsHotelDAL;
using Obneza.Meal;
using System.ServiceProcess;
namespace Obneza.Meal

{
    /// <summary>
    /// 开台、落单、结帐等等
    /// </summary>
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 加入菜例的时候设置菜例做法
        /// </summary>
        public void SetFoodProduction(NewMealBusinessDataSet.OrderFoodsRow mRow, string mComment)
        {
            // Lazily creates the table that collects every food's production-method rows; later
            // steps remove from it and import into it, so it must exist even when nothing was
            // there before.
            if (ofProductionDT == null)
            {
                ofProductionDT = new NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
            }
            // The same food lives both in orderFoodsDT and in the display row mRow (matched by
            // Id); both receive the remark so the bill row and the displayed row agree.
            NewMealBusinessDataSet.OrderFoodsRow orderFoodsRow = orderFoodsDT.FindById(mRow.Id);//菜例表
            orderFoodsRow.Comment = mComment;//备注
            mRow.Comment = mComment;
            // Clears this food's earlier methods before the new ones are added, so calling the
            // method again replaces them rather than stacking them; this only runs when some
            // method rows already exist.
            if (ofProductionDT.Rows.Count > 0)//餐厅账单菜例做法表行数
            {
                // The index advances only when no row was removed: a removal shifts the next row
                // into position i, so incrementing after it would skip that row.
                for (int i = 0; i < ofProductionDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofpmRow = ofProductionDT[i];//餐厅账单菜例做法行
                    if (ofpmRow.OrderFoodId == mRow.Id)
                    {
                        ofProductionDT.RemoveMeal_OrderFoodProductionMethodsRow(ofpmRow);
                    }
                    else
                    {
                        i++;
                    }
                }
                // Removes the priced method lines shown under this food; they are recognised by
                // IsProduction and by FoodTypeId holding the parent food's Id, exactly as such
                // lines are created further down.
                for (int i = 0; i < dispayOrderFoodsDT.Rows.Count; )
                {
                    NewMealBusinessDataSet.OrderFoodsRow dofRow = (NewMealBusinessDataSet.OrderFoodsRow)dispayOrderFoodsDT.Rows[i];//菜例表行
                    if (dofRow.IsProduction && dofRow.FoodTypeId == mRow.Id)
                    {
                        dispayOrderFoodsDT.RemoveOrderFoodsRow(dofRow);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // oneFoodProductionDT holds the methods just picked for this food; when it is null or
            // empty nothing below runs, so only the remark and the removals above take effect.
            if ((oneFoodProductionDT != null) && (oneFoodProductionDT.Rows.Count > 0))
            {
                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofpmRow in oneFoodProductionDT)
                {
                    // For methods other than increase type 1, the amount is a percentage of the
                    // food price per unit of method quantity, e.g. ProductionQuantity 2, Price 38
                    // and Percentage 10 give round(2*38*10/100, 2) = 7.60. Type 1 rows keep the
                    // amount they arrived with.
                    if (ofpmRow.IncreaseTypes != 1)
                    {
                        ofpmRow.ProductionAmount = Math.Round((ofpmRow.ProductionQuantity * mRow.Price * ofpmRow.Percentage / 100), 2);
                    }
                    // Each method is tied to the food through OrderFoodId before it is copied into
                    // ofProductionDT, which is how the removal loop above finds it on the next
                    // call.
                    ofpmRow.OrderFoodId = mRow.Id;
                    ofProductionDT.ImportARow(ofpmRow);
                }
                // Collects, each with a leading comma, the methods that carry no charge line
                // (IncreaseTypes null or not above zero); they end up in the food's remark instead
                // of as rows.
                string isMustReturn = string.Empty;
                for (int i = 0; i < dispayOrderFoodsDT.Rows.Count; i++)
                {
                    NewMealBusinessDataSet.OrderFoodsRow dofRow = (NewMealBusinessDataSet.OrderFoodsRow)dispayOrderFoodsDT.Rows[i];//菜例表行
                    // Only the display row of this same food is processed, and the loop stops
                    // there; if no display row has mRow.Id, no method lines or remark text are
                    // added and oneFoodProductionDT keeps its rows.
                    if (dofRow.Id == mRow.Id)//菜例id=父菜例id
                    {
                        foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofpmRow in oneFoodProductionDT)
                        {
                            // A method with a positive increase type becomes its own display line
                            // under the food, priced and counted like a food so that it is
                            // charged.
                            if (!ofpmRow.IsIncreaseTypesNull() && ofpmRow.IncreaseTypes > 0)
                            {
                                NewMealBusinessDataSet.OrderFoodsRow NewRow = dispayOrderFoodsDT.NewOrderFoodsRow();//新菜例行
                                NewRow.Id = Guid.NewGuid();//菜例表ID
                                NewRow.CaptainsOrderId = mRow.CaptainsOrderId;//账单Id
                                NewRow.SequenceNo = 0;//菜例序号
                                NewRow.FoodTypeId = mRow.Id;//菜例类别Id 
                                NewRow.FoodTypeName = "做法";
                                NewRow.FoodId = NewRow.Id;
                                NewRow.FoodNo = ofpmRow.ProductionNo;
                                NewRow.FoodName = ofpmRow.ProductionMethodName;
                                NewRow.Spell = ofpmRow.Spell;
                                NewRow.Specification = "";//规格名
                                NewRow.ApplicablePriceSpec = 1;//适用价格规格
                                // Type 1 charges the method's fixed ProcessCharge; other positive
                                // types charge a percentage of the food price, e.g. Price 38 and
                                // Percentage 10 give 3.80 per unit, so Quantity 2 gives Dues4Food
                                // 7.60, matching ProductionAmount above.
                                if (ofpmRow.IncreaseTypes == 1)
                                {
                                    NewRow.Price = ofpmRow.ProcessCharge;
                                }
                                else
                                {
                                    NewRow.Price = Math.Round(mRow.Price * ofpmRow.Percentage / 100, 2);
                                }
                                NewRow.IsBasis = true;//是否基本品
                                NewRow.IsDisableDiscount = false;//是否禁止打折
                                NewRow.Commission = 0;//提成
                                NewRow.Quantity = ofpmRow.ProductionQuantity;//数量
                                NewRow.CountUnitQuantity = 0;//计数单位数量
                                NewRow.OrderFoodCategory = mRow.OrderFoodCategory;
                                NewRow.IsDeleted = false;//是否已退菜
                                NewRow.IsReturnSale = mRow.IsReturnSale;//被退菜id，mIsReturn=true时不重复计算。
                                NewRow.ReactOnId = NewRow.Id;//授权做法退菜无意义，使用对应Id
                                NewRow.Comment = string.Empty;//备注
                                // No discount applies to a method line: Discount is 100 and
                                // Charge4Food equals Dues4Food.
                                NewRow.Dues4Food = NewRow.Price * NewRow.Quantity;
                                NewRow.Discount = 100;
                                NewRow.Charge4Food = NewRow.Dues4Food;
                                NewRow.OrderDatetime = ofpmRow.OrderDatetime;
                                NewRow.IsServing = true;
                                NewRow.IsSubmitted = mRow.IsSubmitted;
                                NewRow.IsPrinted = false;//是否已打印
                                NewRow.IsHurried = false;//是否催单
                                NewRow.IsServed = false;//是否已默认分配给厨师
                                NewRow.OrdererId = ofpmRow.OrderId;//原菜例对应的点菜员
                                NewRow.OperatorId = ofpmRow.OrderId;

                                NewRow.SpecificationNo = "0";
                                NewRow.ConsumptionRatio = 0;
                                NewRow.IsConsignment = false;
                                NewRow.ClubPriceDis = 0;
                                NewRow.IsScoreExchange = false;
                                NewRow.IsPromotion = false;

                                NewRow.IsSuit = false;
                                NewRow.IsSuitDetail = mRow.IsSuitDetail;
                                NewRow.PricePromotionDis = 0;
                                NewRow.IsProduction = true;
                                // A SortFlag one above the parent's places the method lines right
                                // after their food in the view sorted at the end; all method lines
                                // of one food share that value.
                                int sk = mRow.SortFlag + 1;
                                NewRow.SortFlag = sk;
                                NewRow.IsDisplay = mRow.IsDisplay;
                                NewRow.IsGroupBuyFood = mRow.IsGroupBuyFood;

                                dispayOrderFoodsDT.AddOrderFoodsRow(NewRow);
                            }
                            else if (ofpmRow.ProductionQuantity > 1)
                            {
                                isMustReturn = isMustReturn + "," + ofpmRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(ofpmRow.ProductionQuantity);
                            }
                            else
                            {
                                isMustReturn = isMustReturn + "," + ofpmRow.ProductionMethodName;
                            }
                        }
                        // Emptying the pending list means a selection is used only once; a later
                        // call with no new selection only sets the remark and removes the old
                        // methods.
                        oneFoodProductionDT.Clear();
                        // The remark is rebuilt from mComment with the uncharged method names in
                        // front, e.g. pending text ",A,BX2" loses its leading comma to become
                        // "A,BX2", and with mComment "C" the remark becomes "A,BX2,C". The
                        // quantity suffix, formatted by MealEnvironment.GetDecString, appears only
                        // when the quantity is above 1.
                        dofRow.Comment = mComment;
                        if (isMustReturn != string.Empty)
                        {
                            isMustReturn = isMustReturn.Substring(1);
                            if (dofRow.Comment != string.Empty)
                            {
                                dofRow.Comment = isMustReturn + "," + dofRow.Comment;
                            }
                            else
                            {
                                dofRow.Comment = isMustReturn;
                            }
                        }
                        break;
                    }
                }
            }
            // Sorting the DefaultView by SortFlag lists the method lines directly after the food
            // they belong to.
            dispayOrderFoodsDT.DefaultView.Sort = "SortFlag ASC";
        }

        /// <summary>
        /// 套餐数据控制
        /// </summary>
        /// <returns></returns>
        public Guid OrderSuit(int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType, Guid OrdererId, int quantity, MealBusinessBaseInfoDataSet.SuitsRow suitRow, MealBusinessBaseInfoDataSet.SuitDetailsDataTable changeDetailsDT, NewMealBusinessDataSet.Meal_GroupBuyCouponsRow mGBCouponRow)
        {//numberOfGuests人数，price4suit价格，suitPriceType价格类型，OrdererId点菜员Id,quantity数量，suitRow是MealBusinessBaseInfoDataSet表行信息，changdetailsDT是MealBusinessBaseInfoDataSet表行信息
            // msg gathers the names of detail foods found inactive; isNoExsit records that some
            // detail food could not be loaded at all.
            string msg = string.Empty;
            string isNoExsit = string.Empty;
            NewMealBusinessDataSet.FoodsRow rowFood;//菜例行
            NewMealBusinessDataSet.FoodsDataTable dt; ;//菜例表
            NewMealBusinessDataSet.FoodsRow rowFoodall;//菜例行
            if (changeDetailsDT != null)
            {
                // Only detail foods missing from the foodDT cache are checked. Each is loaded with
                // foodTa.GetAfood, and an active one is imported into foodDT so the ordering loop
                // further down can find it with FindById. Foods already in foodDT are not
                // re-checked for IsInActive.
                foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow row in changeDetailsDT)
                {
                    rowFood = foodDT.FindById(row.FoodId);
                    if (rowFood == null)
                    {
                        dt = foodTa.GetAfood(row.FoodId);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            rowFoodall = dt[0];
                            if (rowFoodall.IsInActive == true)//停售
                            {
                                // Inactive names are joined with "、", e.g. two inactive foods give
                                // "A、B".
                                if (msg != string.Empty)
                                {
                                    msg = msg + "、" + rowFoodall.FoodName;
                                }
                                else
                                {
                                    msg = rowFoodall.FoodName;
                                }
                            }
                            else
                            {
                                this.foodDT.ImportRow(rowFoodall);
                            }
                        }
                        else
                        {
                            isNoExsit = "含有删除菜例";
                        }
                    }
                }
                // Any inactive or missing food aborts the whole order before a single row is
                // written, with one message covering both cases, so callers must catch the
                // exception.
                if (msg != string.Empty || isNoExsit != string.Empty)
                {
                    if (msg != string.Empty)
                    {
                        msg = msg + " 被停售";
                    }
                    if (isNoExsit != string.Empty)
                    {
                        if (msg != string.Empty)
                        {
                            msg = msg + "，并且有菜例被删除";
                        }
                        else
                        {
                            msg = "有菜例被删除";
                        }
                    }
                    msg = msg + "，请调整后再点";
                    throw new Exception(msg);
                }
            }
            // The card-limit and estimate checks apply only when the order does not come from a
            // PDA; PDA orders go straight to writing rows.
            if (!this.isPDAOrder)
            {
                if (IsCheckCardAmountLimit)
                {
                    // The whole suit amount is checked, e.g. price4Suit 288 and quantity 2 check
                    // 576. A failed check returns Guid.Empty with nothing written and
                    // isMustSaveBill cleared, so callers must test for Guid.Empty.
                    bool blnChk = this.CheckCardAmountLimit(price4Suit * quantity);
                    if (!blnChk)
                    {
                        isMustSaveBill = false;
                        return Guid.Empty;
                    }
                }
                // A failed estimate check also returns Guid.Empty, but it leaves isMustSaveBill as
                // it was.
                if (CheckEstimateSuit(changeDetailsDT, quantity, null) == false)
                {
                    return Guid.Empty;
                }
            }


            // One new Guid serves as the id of the captain-order row, the suit row and the suit's
            // display line. ReplaceSuit relies on this when it finds the display line by matching
            // CaptainsOrderId against the suit's Meal_CaptainsOrderId.
            Guid mSuitOrderId = Guid.NewGuid();
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow captainsOrderRow = this.capDT.NewMeal_Meal_CaptainsOrdersRow();
            captainsOrderRow.Id = mSuitOrderId;
            // The captain-order row hangs under mSuitCaptainRow and mPrimaryArr, and records
            // mOperRow as operator; all three must already be set on this instance before a suit
            // is ordered.
            captainsOrderRow.CaptainsOrderId = mSuitCaptainRow.Id;
            captainsOrderRow.CaptainsOrderName = mSuitCaptainRow.CaptainsOrderName;
            captainsOrderRow.No = string.Empty;
            captainsOrderRow.ArrangedTableId = mPrimaryArr.Id;
            captainsOrderRow.SequenceNo = 0;
            captainsOrderRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            captainsOrderRow.OperatorId = mOperRow.Id;
            captainsOrderRow.OrdererId = OrdererId;
            this.capDT.AddMeal_Meal_CaptainsOrdersRow(captainsOrderRow);
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow suits = this.cap4suitDT.NewMeal_Meal_CaptainsOrders4SuitsRow();//餐厅账单套餐明细行
            suits.Id = mSuitOrderId;
            suits.Meal_CaptainsOrderId = mSuitOrderId;
            // A template suit keeps its id and name. An ad hoc suit (Id empty) gets SuitName ""
            // when its name equals the no-template marker and otherwise keeps its own name; in
            // both cases SuitId stays null.
            if (suitRow.Id != Guid.Empty)
            {
                suits.SuitId = suitRow.Id;
                suits.SuitName = suitRow.SuitName;
            }
            else if (suitRow.SuitName == "不使用模板")
            {
                suits.SuitName = "";
            }
            else
            {
                suits.SuitName = suitRow.SuitName;
            }
            suits.NumberOfGuests = numberOfGuests;//人数
            suits.Quantity = quantity;//数量
            suits.Price4Suit = price4Suit;//套餐价格
            suits.PriceType = (byte)suitPriceType;//价格类型
            suits.Discount = 100;//优惠
            suits.ClubPriceDis = 0;
            suits.IsScoreExchange = false;
            suits.IsPromotion = false;
            suits.PricePromotionDis = 0;

            // A group-buy coupon marks the suit and adds one usage row that copies the coupon's
            // fields, with CouponQuantity fixed at 1 regardless of the suit quantity.
            if (mGBCouponRow != null)
            {
                suits.IsGroupBuySuit = true;
            }

            this.cap4suitDT.AddMeal_Meal_CaptainsOrders4SuitsRow(suits);

            if (mGBCouponRow != null)
            {
                NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow groupBuyRow = this.mUseSuitCouponsDT.NewMeal_UseGroupBuyCouponsRow();//使用团购券行
                groupBuyRow.Id = Guid.NewGuid();
                groupBuyRow.CaptainsOrders4SuitId = mSuitOrderId;//使用团购券的套餐id
                groupBuyRow.GroupBuyId = mGBCouponRow.Id;//团购券Id
                groupBuyRow.No = mGBCouponRow.No;//编号
                groupBuyRow.GroupBuyingName = mGBCouponRow.GroupBuyingName;//团购券名称
                groupBuyRow.PlatFormsName = mGBCouponRow.PlatFormsName;//平台名称
                groupBuyRow.ItemType = mGBCouponRow.ItemType;//团购类型
                groupBuyRow.CouponValue = mGBCouponRow.CouponValue;//面额
                groupBuyRow.BalanceAmount = mGBCouponRow.BalanceAmount;//应付
                groupBuyRow.CouponQuantity = 1;//消费券数量
                groupBuyRow.CouponCode = string.Empty;
                groupBuyRow.OperateDatetime = HsHotelEnvironment.GetServerDatetime();//操作时间
                groupBuyRow.OperatorId = mOperRow.Id;//操作员Id
                groupBuyRow.IsSelfSign = mGBCouponRow.IsSelfSign;//是否自签 
                groupBuyRow.IsReturnSale = false;//是否退菜
                groupBuyRow.IsCheckedout = false;//是否结账
                this.mUseSuitCouponsDT.AddMeal_UseGroupBuyCouponsRow(groupBuyRow);
            }
            // The suit's own display line reuses the suit id for Id, CaptainsOrderId, FoodTypeId
            // and ReactOnId; the detail foods are later ordered against this row.
            NewMealBusinessDataSet.OrderFoodsRow newRow = this.dispayOrderFoodsDT.NewOrderFoodsRow();
            newRow.Id = suits.Id;
            newRow.CaptainsOrderId = suits.Id;
            newRow.SequenceNo = 0;
            newRow.FoodTypeId = suits.Id;
            newRow.FoodTypeName = "套餐";
            // Without a template, SuitId is null, so the line gets a fresh FoodId instead.
            if (suits.IsSuitIdNull())
            {
                newRow.FoodId = Guid.NewGuid();
            }
            else
            {
                newRow.FoodId = suits.SuitId;
            }
            newRow.FoodNo = "";
            // An unnamed suit is shown by guest count and price, e.g. 4 guests at 288 give a name
            // built as 4 + "人" + 288 + "元套餐".
            if (suits.SuitName == "")
            {
                newRow.FoodName = suits.NumberOfGuests + "人" + suits.Price4Suit + "元套餐";
            }
            else
            {
                newRow.FoodName = suits.SuitName;
            }
            newRow.Spell = "";
            newRow.Specification = "套";
            newRow.ApplicablePriceSpec = 1;
            newRow.Price = suits.Price4Suit;
            newRow.IsBasis = true;
            newRow.IsDisableDiscount = false;
            newRow.Commission = 0;
            newRow.Quantity = suits.Quantity;
            newRow.CountUnitQuantity = 0;
            newRow.OrderFoodCategory = (byte)1;
            newRow.IsDeleted = false;//未被退的菜例
            newRow.IsReturnSale = false;
            newRow.ReactOnId = suits.Id;
            newRow.Comment = string.Empty;
            newRow.Dues4Food = suits.Quantity * suits.Price4Suit;
            newRow.Discount = suits.Discount;
            // Discount is 100 here, so Charge4Food equals Dues4Food, e.g. quantity 2 at 288 gives
            // 576 for both.
            newRow.Charge4Food = newRow.Dues4Food * newRow.Discount / 100;

            newRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
            newRow.IsServing = true;//应该是套餐就没有“叫起”部分
            newRow.IsSubmitted = false;
            newRow.IsPrinted = false;
            newRow.IsHurried = false;
            newRow.IsServed = false;

            newRow.OrdererId = captainsOrderRow.OrdererId;
            newRow.OperatorId = captainsOrderRow.OperatorId;
            newRow.SpecificationNo = "0";
            newRow.ConsumptionRatio = 0;
            newRow.IsConsignment = false;
            newRow.ClubPriceDis = suits.ClubPriceDis;
            newRow.IsScoreExchange = suits.IsScoreExchange;
            newRow.IsPromotion = suits.IsPromotion;
            if (suits.IsPricePromotionIdNull() == false)
            {
                newRow.PricePromotionDis = suits.PricePromotionDis;
            }
            newRow.IsSuit = true;
            newRow.IsSuitDetail = false;

            newRow.IsGroupBuyFood = suits.IsGroupBuySuit;

            if (suits.IsPricePromotionIdNull() == false)
            {
                newRow.PricePromotionId = suits.PricePromotionId;
            }
            newRow.PricePromotionDis = suits.PricePromotionDis;

            // The new suit's SortFlag is one above the highest flag seen, where a suit's flag
            // counts as its flag + 500 to leave room for its detail lines. Example: rows [plain 3,
            // suit 10] give 510, then 511. The scan runs in row order against the running value,
            // so a later plain row at 12 does not beat 510, while one at 600 would give 601.
            int isd = 0;
            foreach (NewMealBusinessDataSet.OrderFoodsRow row1 in this.dispayOrderFoodsDT)
            {
                if (row1.SortFlag > isd)
                {
                    if (row1.IsSuit)
                    {
                        isd = row1.SortFlag + 500;
                    }
                    else
                    {
                        isd = row1.SortFlag;
                    }
                }
            }
            isd++;
            newRow.SortFlag = isd;
            newRow.IsDisplay = true;
            this.dispayOrderFoodsDT.AddOrderFoodsRow(newRow);
            // The log entry is written before any detail is ordered, so it records the suit even
            // if ordering a detail fails later.
            this.OperateLog("点套餐", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + this.BillRow.No + "菜例：" + newRow.FoodNo + newRow.FoodName + "数量：" + newRow.Quantity);


            // With no detail table the suit is a single line: the method returns here without
            // ordering details or calling SaveBill.
            if (changeDetailsDT == null)
            {
                return mSuitOrderId;
            }
            // The current orderer row mOrderEmRow is switched to the suit's orderer while the
            // details are ordered, then restored; if it was null beforehand, the new value stays
            // in place.
            EmployeeDataSet.EmployeesRow oldOrderEmRow = null;//原点菜员
            if (mOrderEmRow != null)
            {
                oldOrderEmRow = mOrderEmRow;
            }
            this.mOrderEmRow = emDT.FindById(OrdererId);//现点菜员
            decimal Quantity;
            foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow row in changeDetailsDT)
            {
                NewMealBusinessDataSet.FoodsRow foodrow = foodDT.FindById(row.FoodId);
                Quantity = 0;
                // A detail's quantity scales with the suit quantity only when the detail row or
                // MealEnvironment.IsAddFoodQtyBySuitQty allows it, e.g. detail 1 with suit
                // quantity 3 gives 3, otherwise 1.
                if (quantity > 1)
                {
                    if (row.IsChangeBySuitQuantity || MealEnvironment.IsAddFoodQtyBySuitQty)//suitdetails表中的属性
                    {
                        Quantity = row.Quantity * quantity;
                    }
                    else
                    {
                        Quantity = row.Quantity;
                    }
                }
                else
                {
                    Quantity = row.Quantity;
                }
                // Each detail is ordered with the suit line newRow passed as its parent row;
                // foodrow comes from foodDT, which the check loop above has filled.
                OrderAFood(foodrow, newRow, Quantity, false);
            }
            if (oldOrderEmRow != null)
            {
                this.mOrderEmRow = oldOrderEmRow;
            }

            // A save happens when one is pending or card-limit checking is on, and never for PDA
            // orders; the pending flag is cleared only when the save runs.
            if (this.isMustSaveBill == true || IsCheckCardAmountLimit)
            {
                if (!isPDAOrder)
                {
                    SaveBill(null, false);
                    isMustSaveBill = false;
                }
            }

            return mSuitOrderId;
        }

        /// <summary>
        /// 替换套餐
        /// </summary>
        /// <param name="suitRow"></param>
        /// <param name="changeDetailsDT"></param>
        /// <returns></returns>
        public bool ReplaceSuit(decimal price4Suit, EnumSuitPriceType suitPriceType, Guid OrdererId, MealBusinessBaseInfoDataSet.SuitsRow suitRow, MealBusinessBaseInfoDataSet.SuitDetailsDataTable changeDetailsDT, int quantity, NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow OldSuitRow)
        {
            // Only the increase is checked against the card limit, e.g. old 288 x 1 and new 388 x
            // 1 check 100; a cheaper or equal replacement skips the check.
            if (IsCheckCardAmountLimit)
            {
                if ((price4Suit * quantity) > (OldSuitRow.Price4Suit * OldSuitRow.Quantity))
                {
                    bool blnChk = this.CheckCardAmountLimit((price4Suit * quantity) - (OldSuitRow.Price4Suit * OldSuitRow.Quantity));
                    if (!blnChk)
                    {
                        isMustSaveBill = false;
                        return false;
                    }
                }
            }
            // The estimate check also receives OldSuitRow; a failure returns false before any row
            // has changed.
            if (CheckEstimateSuit(changeDetailsDT, quantity, OldSuitRow) == false)
            {
                return false;
            }
            // Updates the suit header in cap4suitDT in place. Deleted rows are skipped because
            // reading the columns of a deleted DataRow throws. The log entry is written before the
            // overwrite so that it shows the old name beside the new one.
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow r in this.cap4suitDT)
            {
                if (r.RowState != DataRowState.Deleted)
                {
                    if (r.Id == OldSuitRow.Id)
                    {
                        OperateLog("替换套餐", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + this.BillRow.No + "套餐：" + r.SuitName + "换为：" + suitRow.SuitName + "数量：" + quantity);
                        r.SuitName = suitRow.SuitName;
                        r.Price4Suit = price4Suit;
                        r.Quantity = quantity;
                        break;
                    }
                }
            }
            NewMealBusinessDataSet.FoodsRow rowFood;//菜例行
            decimal Quantity;
            NewMealBusinessDataSet.OrderFoodsRow newOrderFoodrow = null;//新菜例行

            // The suit's display line is found by CaptainsOrderId equal to the suit's
            // Meal_CaptainsOrderId. Its amounts are reset to price times quantity, with
            // Charge4Food equal to Dues4Food, and it becomes the parent of the new details.
            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
            {
                if (row.IsSuit == true && row.CaptainsOrderId == OldSuitRow.Meal_CaptainsOrderId)
                {
                    row.FoodName = suitRow.SuitName;
                    row.Price = price4Suit;
                    row.Quantity = quantity;
                    row.Dues4Food = price4Suit * quantity;
                    row.Charge4Food = price4Suit * quantity;
                    newOrderFoodrow = row;
                    break;
                }
            }
            // Walks backwards so that removing a row does not shift rows still to be visited. Each
            // old detail is marked deleted in orderFoodsDT and dropped from the display table.
            for (int i = dispayOrderFoodsDT.Rows.Count - 1; i >= 0; i--)
            {
                if (this.dispayOrderFoodsDT[i].CaptainsOrderId == OldSuitRow.Meal_CaptainsOrderId && dispayOrderFoodsDT[i].IsSuitDetail == true)
                {
                    NewMealBusinessDataSet.OrderFoodsRow updataODFRow1 = orderFoodsDT.FindById(dispayOrderFoodsDT[i].Id);
                    OperateLog("删除菜例", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + this.BillRow.No + "菜例：" + updataODFRow1.FoodNo + updataODFRow1.FoodName + "数量：" + updataODFRow1.Quantity);
                    updataODFRow1.Delete();
                    dispayOrderFoodsDT.RemoveOrderFoodsRow(dispayOrderFoodsDT[i]);
                }
            }
            // With no new details the suit is left without detail lines, and nothing is saved
            // here.
            if (changeDetailsDT == null)
            {
                return true;
            }
            // Detail foods are read from foodDT as it stands; unlike OrderSuit, this method does
            // not load missing foods first. Quantities scale the same way as in OrderSuit.
            foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow detailRow in changeDetailsDT)
            {
                rowFood = foodDT.FindById(detailRow.FoodId);
                Quantity = 0;
                if (quantity > 1)
                {
                    if (detailRow.IsChangeBySuitQuantity || MealEnvironment.IsAddFoodQtyBySuitQty)
                    {
                        Quantity = detailRow.Quantity * quantity;
                    }
                    else
                    {
                        Quantity = detailRow.Quantity;
                    }
                }
                else
                {
                    Quantity = detailRow.Quantity;
                }
                OrderAFood(rowFood, newOrderFoodrow, Quantity, false);
            }

            // Saves under the same conditions as OrderSuit, but with no isPDAOrder test here.
            if (this.isMustSaveBill == true || IsCheckCardAmountLimit)
            {
                SaveBill(null, false);
                isMustSaveBill = false;
            }
            return true;
        }

        /// <summary>
        /// 替换菜
        /// </summary>
        /// <param name="oldFoodId"></param>
        /// <param name="NewFoodId"></param>
        /// <param name="mOrderRow"></param>
        public void ReplaceFood(Guid oldFoodId, Guid NewFoodId, NewMealBusinessDataSet.OrderFoodsRow mOrderRow)
        {
            string msg = string.Empty;
            bool IsFail = false;
            string strReason = string.Empty;
            CheckFoodMustEstimate(oldFoodId);
            // Only the new food is gated: when it is subject to estimates, CheckEstimateFoods is
            // asked about the row's full quantity and its reason text is collected.
            if (CheckFoodMustEstimate(NewFoodId))
            {
                if (CheckEstimateFoods(NewFoodId, 0, mOrderRow.Quantity, out strReason) == false)
                {
                    msg = msg + strReason + "\r\n";
                    IsFail = true;
                }
            }
            // On failure the user is shown the reasons plus a closing line, any pending save is
            // cancelled, and nothing is replaced.
            if (IsFail)
            {
                msg += "不能点菜";
                isMustSaveBill = false;
                HshotelMessage.CheckInformationMessage(msg);
                return;
            }
            // Linear search of the food cache for the new food; its fields are read below without
            // a null test, so the new food must already be in foodDT.
            NewMealBusinessDataSet.FoodsRow row = null;//菜例行
            foreach (NewMealBusinessDataSet.FoodsRow r in foodDT)
            {
                if (r.Id == NewFoodId)
                {
                    row = r;
                    break;
                }
            }
            // The display row must hold the old food, carry the given row id and be a suit detail;
            // only the first match is changed.
            foreach (NewMealBusinessDataSet.OrderFoodsRow r in dispayOrderFoodsDT)
            {
                if (r.FoodId == oldFoodId && r.IsSuitDetail && mOrderRow.Id == r.Id)
                {
                    r.FoodId = row.Id;
                    r.FoodNo = row.No;
                    r.FoodName = row.FoodName;
                    r.FoodTypeId = row.FoodTypeId;
                    r.FoodTypeName = row.FoodTypeName;
                    r.Spell = row.FoodSpell;
                    r.Specification = row.Specification;
                    r.IsBasis = row.IsBasis;
                    r.IsDisableDiscount = row.IsDisableDiscount;
                    r.Commission = row.Commission;

                    // The price follows the row's price spec: 0 to 4 pick Price1 to Price5,
                    // falling back to Price1 when that price is null or the spec is out of range.
                    // E.g. spec 2 with Price3 null uses Price1.
                    switch (r.ApplicablePriceSpec)
                    {
                        case 0:
                            r.Price = row.Price1;
                            break;
                        case 1:
                            if (!row.IsPrice2Null())
                            {
                                r.Price = row.Price2;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 2:
                            if (!row.IsPrice3Null())
                            {
                                r.Price = row.Price3;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 3:
                            if (!row.IsPrice4Null())
                            {
                                r.Price = row.Price4;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 4:
                            if (!row.IsPrice5Null())
                            {
                                r.Price = row.Price5;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        default:
                            r.Price = row.Price1;
                            break;
                    }
                    // Amounts are recomputed without discount and rounded to cents, e.g. 12.50 x 3
                    // = 37.50, and any remark is cleared.
                    r.Dues4Food = decimal.Round(r.Price * r.Quantity, 2);
                    r.Charge4Food = r.Dues4Food;
                    r.Comment = "";
                    break;
                }
            }
            // The same change is applied to the bill row in orderFoodsDT (without the IsSuitDetail
            // test) so that the bill and the display agree; the log entry reads the old name
            // before it is overwritten.
            foreach (NewMealBusinessDataSet.OrderFoodsRow r in orderFoodsDT)
            {
                if (r.FoodId == oldFoodId && mOrderRow.Id == r.Id)
                {
                    OperateLog("套餐调菜", "成功，台位号：" + tableRow.DiningTableNo + "账单号：" + this.BillRow.No + "菜例：" + r.FoodName + "换为：" + row.FoodName + "数量：" + r.Quantity);
                    r.FoodId = row.Id;
                    r.FoodNo = row.No;
                    r.FoodName = row.FoodName;
                    r.FoodTypeId = row.FoodTypeId;
                    r.FoodTypeName = row.FoodTypeName;
                    r.Spell = row.FoodSpell;
                    r.Specification = row.Specification;
                    r.IsBasis = row.IsBasis;
                    r.IsDisableDiscount = row.IsDisableDiscount;
                    r.Commission = row.Commission;
                    switch (r.ApplicablePriceSpec)
                    {
                        case 0:
                            r.Price = row.Price1;
                            break;
                        case 1:
                            if (!row.IsPrice2Null())
                            {
                                r.Price = row.Price2;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 2:
                            if (!row.IsPrice3Null())
                            {
                                r.Price = row.Price3;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 3:
                            if (!row.IsPrice4Null())
                            {
                                r.Price = row.Price4;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        case 4:
                            if (!row.IsPrice5Null())
                            {
                                r.Price = row.Price5;
                            }
                            else
                            {
                                r.Price = row.Price1;
                            }
                            break;
                        default:
                            r.Price = row.Price1;
                            break;
                    }
                    r.Dues4Food = decimal.Round(r.Price * r.Quantity, 2);
                    r.Charge4Food = r.Dues4Food;
                    r.Comment = "";
                    break;
                }
            }
            // Only a pending save triggers SaveBill here; unlike the suit methods, the card-limit
            // flag is not consulted.
            if (this.isMustSaveBill == true)
            {
                SaveBill(null, false);
                isMustSaveBill = false;
            }
        }

        /// <summary>
        /// 控制套餐利润率及总额
        /// </summary>
        /// <param name="MealCaptainsOrderRow"></param>
        /// <returns></returns>
        public Boolean ControlSuitCost(NewMealBusinessDataSet.OrderFoodsRow MealCaptainsOrderRow)
        {
            decimal Total = 0;
            decimal Dues = 0;
            // Dues is the suit line's amount, quantity times price; GetTotal4Suit supplies Total
            // and the profit rate used below.
            Dues = MealCaptainsOrderRow.Quantity * MealCaptainsOrderRow.Price;
            decimal profitRate = 0;//利润率

            Total = GetTotal4Suit(MealCaptainsOrderRow, out profitRate);  //计算套餐总进价

            // A permission exempts the operator from a check: on a PDA it is looked up by the
            // operator's employee number through CheckEmployeePower, otherwise by key in
            // HsHotelEnvironment.Permit.
            bool IsInControlProfitPower = false, IsInControlPricePower = false;
            if (MealEnvironment.IsPDA)
            {
                if (CheckEmployeePower("NoControlByProfit", mOperRow.EmployeeNo) == true)
                {
                    IsInControlProfitPower = true;
                }
                if (CheckEmployeePower("NoControlByPrice", mOperRow.EmployeeNo) == true)
                {
                    IsInControlPricePower = true;
                }
            }
            else
            {
                if (HsHotelEnvironment.Permit.ContainsKey("NoControlByProfit") == true)
                {
                    IsInControlProfitPower = true;
                }
                if (HsHotelEnvironment.Permit.ContainsKey("NoControlByPrice") == true)
                {
                    IsInControlPricePower = true;
                }

            }

            //只有没有控制利润率权限才能控制
            if (MealEnvironment.IsControlSuitProfitRate == true && IsInControlProfitPower == false)
            {
                decimal realProfitRate;//实际利润率
                decimal minProfitRate, maxProfitRate;
                realProfitRate = profitRate;
                minProfitRate = MealEnvironment.SuitProfitRateLowerLimit;
                maxProfitRate = MealEnvironment.SuitProfitRateLimit;
                // Below the lower limit, the message quotes Dues*(min-real)/(1-min) as the minimum
                // surcharge, e.g. Dues 200, real 0.20 and min 0.30 give 200*0.10/0.70 = 28.57.
                if (realProfitRate < minProfitRate)
                {
                    throw new Exception(string.Format("套餐 " + MealCaptainsOrderRow.FoodName + " 利润率低于下限，需要调菜或至少加收{0}元。", ((Dues * (minProfitRate - realProfitRate)) / (1 - minProfitRate)).ToString("0.00")));
                }
                if (realProfitRate > maxProfitRate)
                {
                    throw new Exception(string.Format("套餐 " + MealCaptainsOrderRow.FoodName + " 利润率超过上限，需要调菜。"));
                }
            }
            // Rejects a suit whose price strays too far from Total, measured relative to Dues,
            // e.g. Dues 200 and Total 260 give 0.30, which fails when TotalPriceRange is 0.25. The
            // Dues > 0 test keeps the division away from zero.
            if (MealEnvironment.IsControlTatolPrice == true && IsInControlPricePower == false && Dues > 0)
            {
                decimal doublePrice = Math.Abs(Dues - Total) / Dues;
                if (doublePrice > MealEnvironment.TotalPriceRange)
                {
                    throw new Exception("套餐 " + MealCaptainsOrderRow.FoodName + " 金额超出合理范围，不能落单");
                }
            }
            //判断菜金合计是否超上限
            if (MealCaptainsOrderRow.FoodId != Guid.Empty)
            {
                // Checks Total against a template's per-suit cap; a cap of 0 means no cap, and the
                // cap scales with quantity, e.g. cap 150 and quantity 2 allow up to 300.
                MealBusinessBaseInfoDataSet.SuitsRow mSuitsRow = suitDT.FindById(MealCaptainsOrderRow.FoodId);
                if (mSuitsRow != null)
                {
                    if (!mSuitsRow.MaxFoodsTotal.Equals(0M))
                    {
                        if (Total > mSuitsRow.MaxFoodsTotal * MealCaptainsOrderRow.Quantity)
                        {
                            throw new Exception(string.Format("套餐“{2}”菜金合计“{0}”超过菜金上限“{1}”，不能落单"
                            , Total.ToString("0.00"), mSuitsRow.MaxFoodsTotal.ToString("0.00"), MealCaptainsOrderRow.FoodName));
                        }
                    }
                }
            }

            // Every failed rule throws, so whenever the method returns at all it returns true;
            // callers must treat an exception as the rejection.
            return true;
        }
    }
}

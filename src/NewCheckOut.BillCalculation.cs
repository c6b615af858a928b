/*
 * Recalculates a dining bill's figures at checkout from the ordered-food rows in
 * dispayOrderFoodsDT. When a set meal's header total or its discounts no longer match the sum of
 * its item rows, ReCalcSuitFoodsPrice spreads the header amounts back over the items through
 * ComputeSuitFoodPrice. Food-type discount settings are stored by SetMealDiscontSettings and
 * applied to each row's Discount and Charge4Food by orderFoodsDiscount. ComputeBillPro then totals
 * the rows into the bill fields, derives mPayAmount and the group-buy amounts.
 * LastAdjustCashPayAmount reads that mPayAmount to balance the cash payment row. The remaining
 * methods load lookup tables and restart table timing.
 */
using System;
using System.Collections.Generic;
using Obneza.Generic;
using System.Data;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using MealBusinessDataSet = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet;
namespace Obneza.Meal
{
    /// <summary>
    /// 结账
    /// </summary>
    public partial class NewCheckOut
    {
        #region 私有方法


        #region 计算特别套菜

        /// <summary>
        /// For each set-meal header row, compares the header's amount, club discount and promotion
        /// discount with the sums over its item rows (same CaptainsOrderId, IsSuitDetail). Any
        /// mismatch means the header was edited, and the header's values are pushed back down to
        /// the items, after which each item's Charge4Food is recomputed.
        /// </summary>
        public void ReCalcSuitFoodsPrice()
        {
            // Scratch table reused for every header, holding one row per distinct FoodId: summed
            // qty, list price (Price1) and the split result in newprice.
            DataTable singleFoods = new DataTable();
            singleFoods.Columns.Add("foodid", Type.GetType("System.Guid"));
            singleFoods.Columns.Add("qty", Type.GetType("System.Decimal"));
            singleFoods.Columns.Add("price", Type.GetType("System.Decimal"));
            singleFoods.Columns.Add("newprice", Type.GetType("System.Decimal"));

            foreach (MealBusinessDataSet.OrderFoodsRow suitHeaderRow in this.dispayOrderFoodsDT)
            {
                if (suitHeaderRow.IsSuit)
                {
                    // dec is the items' net amount (Dues4Food minus the set-meal discount times
                    // quantity), taocanDec the items' club discount total and sum4Tc their
                    // promotion discount total; each is compared with the header's matching figure
                    // below.
                    decimal dec = 0;
                    decimal taocanDec = 0;
                    decimal sum4Tc = 0;
                    decimal taocanQty = 0;      //套菜的数量

                    foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                    {
                        if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                        {
                            //子菜的总价格,套菜价格(减去特价),还有特价的优惠总价
                            dec += foodRow.Dues4Food - foodRow.SuitPriceDis * foodRow.Quantity; 
                            taocanDec += foodRow.ClubPriceDis * foodRow.Quantity;
                            sum4Tc += foodRow.PricePromotionDis * foodRow.Quantity;
                            taocanQty += foodRow.Quantity;
                        }
                    }

                    //修改过价格的，需要从新计算价格
                    if (suitHeaderRow.Dues4Food != dec || suitHeaderRow.ClubPriceDis * suitHeaderRow.Quantity != taocanDec || suitHeaderRow.PricePromotionDis * suitHeaderRow.Quantity != sum4Tc)
                    {
                        // A header amount set to zero while the items still sum to something else
                        // clears every price and discount field on its items, so the meal then
                        // contributes nothing.
                        if (suitHeaderRow.Dues4Food != dec && suitHeaderRow.Dues4Food == 0) //把套菜价格为0的，计算清除掉
                        {
                            foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                            {
                                if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                {
                                    foodRow.Price = 0;
                                    foodRow.Dues4Food = 0;
                                    foodRow.Charge4Food = 0;
                                    foodRow.SuitPriceDis = 0;
                                    foodRow.ClubPriceDis = 0;
                                    foodRow.PricePromotionDis = 0;
                                }
                            }
                        }
                        // A header club discount cleared to zero only clears the items'
                        // ClubPriceDis; their prices stay as they are.
                        if (suitHeaderRow.ClubPriceDis * suitHeaderRow.Quantity != taocanDec && suitHeaderRow.ClubPriceDis * suitHeaderRow.Quantity == 0)
                        {
                            foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                            {
                                if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                {
                                    foodRow.ClubPriceDis = 0;
                                }
                            }
                        }
                        // The same rule for the promotion discount: a zeroed header total only
                        // zeroes the items' PricePromotionDis.
                        if (suitHeaderRow.PricePromotionDis * suitHeaderRow.Quantity != sum4Tc && suitHeaderRow.PricePromotionDis * suitHeaderRow.Quantity == 0)
                        {
                            foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                            {
                                if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                {
                                    foodRow.PricePromotionDis = 0;
                                } 
                            }
                        }

                        // Redistribution needs a non-zero header amount; a zero header was already
                        // handled by the clearing step above, so its items are left alone.
                        if (suitHeaderRow.Dues4Food != 0)
                        {
                            // Cleared because the table is shared by all headers in the outer
                            // loop.
                            singleFoods.Rows.Clear();
                            decimal foodSum4Price = 0;
                            //第一次将子菜重新设价入表
                            foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                            {
                                if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                {
                                    bool isExist = false;

                                    // Items of the same food are merged: their quantities add up,
                                    // and foodSum4Price grows by quantity times the list price
                                    // already stored for that food.
                                    foreach (DataRow row in singleFoods.Rows)
                                    {
                                        if (row["foodid"].ToString() == foodRow.FoodId.ToString())
                                        {
                                            row["qty"] = Convert.ToDecimal(row["qty"]) + foodRow.Quantity;
                                            foodSum4Price += foodRow.Quantity * Convert.ToDecimal(row["price"]);
                                            isExist = true;
                                            break;
                                        }
                                    }
                                    if (!isExist)
                                    {
                                        DataRow dr = singleFoods.NewRow();
                                        dr["foodid"] = foodRow.FoodId;
                                        dr["qty"] = foodRow.Quantity;
                                        // The weight used for splitting is the catalogue list
                                        // price Price1 from foodDT, not the price currently on the
                                        // order row.
                                        MealBusinessDataSet.FoodsRow foodRow1 = this.foodDT.FindById(foodRow.FoodId);
                                        dr["price"] = foodRow1.Price1;
                                        // newprice starts as the row's current price and is
                                        // overwritten by ComputeSuitFoodPrice for every row with
                                        // non-zero qty.
                                        dr["newprice"] = foodRow.Price; //赋原价
                                        foodSum4Price += foodRow.Quantity * foodRow1.Price1;
                                        singleFoods.Rows.Add(dr);
                                    }


                                }
                            }

                            //总金额全部为0的
                            if (foodSum4Price == 0)
                            {
                                // When every list price is zero, each zero-priced food is weighted
                                // as 1 so the split does not divide by zero and spreads by
                                // quantity instead; e.g. two foods with qty 2 and 1 give a total
                                // of 3.
                                foreach (DataRow row in singleFoods.Rows)
                                {
                                    if (Convert.ToDecimal(row["price"]) == 0)
                                    {
                                        row["price"] = 1;
                                        foodSum4Price += Convert.ToDecimal(row["qty"]) * Convert.ToDecimal(row["price"]);
                                    }
                                }
                            }

                            //开始套菜的分拆
                            if (suitHeaderRow.Dues4Food != dec)  //变更价格
                            {
                                // Splits the header amount across the foods in proportion to their
                                // list prices; the returned table is the same instance with
                                // newprice filled in.
                                singleFoods = ComputeSuitFoodPrice(singleFoods, suitHeaderRow.Dues4Food, foodSum4Price);
                                foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                                {
                                    if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                    {
                                        foreach (DataRow row in singleFoods.Rows)
                                        {
                                            if (foodRow.FoodId.ToString() == row["foodid"].ToString())
                                            {
                                                // With IsUseSuitDeal on, the item keeps its list
                                                // price and the gap to its share is recorded as
                                                // SuitPriceDis; e.g. list 30, share 25 gives Price
                                                // 30 and SuitPriceDis 5. Otherwise the share becomes
                                                // the price and SuitPriceDis is 0.
                                                if (MealEnvironment.IsUseSuitDeal)
                                                {
                                                    foodRow.Price = Convert.ToDecimal(row["price"]);
                                                    foodRow.SuitPriceDis = Convert.ToDecimal(row["price"]) - Convert.ToDecimal(row["newprice"]);
                                                }
                                                else
                                                {
                                                    foodRow.Price = Convert.ToDecimal(row["newprice"]);
                                                    foodRow.SuitPriceDis = 0;
                                                }
                                                break;
                                            }
                                        }
                                      
                                    }
                                }
                            }

                            //套菜特价跟其它套菜优惠逻辑分开
                            if (suitHeaderRow.ClubPriceDis * suitHeaderRow.Quantity != taocanDec)
                            {
                                // The header's total club discount (per-unit value times header
                                // quantity) is split with the same list-price weights, and each
                                // item's share is stored as its per-unit ClubPriceDis.
                                singleFoods = ComputeSuitFoodPrice(singleFoods, suitHeaderRow.ClubPriceDis * suitHeaderRow.Quantity, foodSum4Price);
                                foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                                {
                                    if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                    {
                                        foreach (DataRow row in singleFoods.Rows)
                                        {
                                            if (foodRow.FoodId.ToString() == row["foodid"].ToString())
                                            {
                                                foodRow.ClubPriceDis = Convert.ToDecimal(row["newprice"]);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Promotion discount is split the same way, overwriting the newprice
                            // values left by the earlier splits.
                            if (suitHeaderRow.PricePromotionDis * suitHeaderRow.Quantity != sum4Tc)
                            {
                                singleFoods = ComputeSuitFoodPrice(singleFoods, suitHeaderRow.PricePromotionDis * suitHeaderRow.Quantity, foodSum4Price);
                                foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                                {
                                    if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                    {
                                        foreach (DataRow row in singleFoods.Rows)
                                        {
                                            if (foodRow.FoodId.ToString() == row["foodid"].ToString())
                                            {
                                                foodRow.PricePromotionDis = Convert.ToDecimal(row["newprice"]);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Charge is (price less all three per-unit discounts) times quantity,
                            // plus ProductionAmount, scaled by Discount percent and rounded to 2
                            // places; e.g. (30-5-0-0)*2+0 at 90 gives 45.00.
                            foreach (MealBusinessDataSet.OrderFoodsRow foodRow in this.dispayOrderFoodsDT)
                            {
                                if (foodRow.IsSuitDetail && foodRow.CaptainsOrderId == suitHeaderRow.CaptainsOrderId)
                                {
                                    //重算人工费用//人工费用要计算次数，可以有赠送次数，赠送次数的那条计算等于赠送价
                                    foodRow.Charge4Food = Math.Round(((foodRow.Price - foodRow.SuitPriceDis - foodRow.ClubPriceDis - foodRow.PricePromotionDis) * foodRow.Quantity + foodRow.ProductionAmount) * (decimal)foodRow.Discount / 100, 2);
                                }
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// 计算套菜的子菜单价
        /// </summary>
        /// <param name="mDT"></param>
        /// <param name="suitPrice"></param>
        /// <param name="foodTotal"></param>
        /// <returns></returns>
        private DataTable ComputeSuitFoodPrice(DataTable mDT, decimal suitPrice, decimal foodTotal)
        {
            // Spreads suitPrice over the rows of mDT in proportion to each row's price out of
            // foodTotal and writes the per-unit share to newprice. suitPriceTemp tracks the part
            // still unassigned, and the steps below push it to zero where they can.
            decimal suitPriceTemp = suitPrice;
            // Rows are visited from highest price down, ties broken by larger quantity, so the
            // first rows in the view are the first to take leftover units.
            mDT.DefaultView.Sort = "price DESC,qty DESC";
            foreach (DataRowView row in mDT.DefaultView)
            {
                // Rows with zero quantity are skipped and keep their earlier newprice.
                if (Convert.ToDecimal(row["qty"]) == 0)
                {
                    continue;
                }
     
                // Each share is truncated to a whole unit. Example: suitPrice 100, foods A (price
                // 30, qty 2) and B (price 20, qty 1), foodTotal 80, ratio 1.25: A gets 37 and B
                // gets 25, leaving 100-74-25 = 1 unassigned.
                row["newprice"] = decimal.Truncate(Convert.ToDecimal(row["price"]) * (suitPrice / foodTotal));
                suitPriceTemp -= Convert.ToDecimal(row["newprice"]) * Convert.ToDecimal(row["qty"]);

            }

            // Although written as a loop, the break at its end limits it to one pass.
            while (suitPriceTemp != 0)
            {
                bool isTrunCateAdd1 = true;
                // Repeated passes add 1 to every row whose quantity fits in the remainder, taking
                // qty off the remainder each time. In the example, A (qty 2) cannot take 1, B (qty
                // 1) becomes 26, and the remainder reaches 0. Rows with newprice 0 are left out.
                while (isTrunCateAdd1)
                {
                    isTrunCateAdd1 = false;
                    foreach (DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) > 0 && Convert.ToDecimal(row["newprice"]) > 0 && suitPriceTemp / Convert.ToDecimal(row["qty"]) >= 1)
                        {
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + 1;
                            suitPriceTemp -= Convert.ToDecimal(row["qty"]);
                            isTrunCateAdd1 = true;
                        }
                    }
                }
                // The first row with quantity exactly 1 absorbs whatever remains, fractional or
                // negative, because its unit price times 1 equals the remainder.
                if (suitPriceTemp != 0)
                {

                    foreach (DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) == 1)
                        {
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + suitPriceTemp;
                            suitPriceTemp = 0;
                            break;
                        }
                    }
                }

                // Next, the first row whose quantity divides the remainder into at most two
                // decimal places takes that per-unit amount; e.g. remainder 0.5 over qty 2 adds
                // 0.25.
                if (suitPriceTemp > 0)
                {

                    foreach (DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) != 0)
                        {
                            decimal sum = suitPriceTemp / Convert.ToDecimal(row["qty"]);
                            if (isTwoDecimalPlaces(sum))
                            {
                                row["newprice"] = Convert.ToDecimal(row["newprice"]) + sum;
                                suitPriceTemp = 0;
                                break;
                            }
                        }
                    }
                }

                // Last resort: the row with the smallest quantity (earliest in view order among
                // equals) gets the remainder divided by its quantity, rounded to 2 places, so a
                // few cents can remain unassigned; e.g. 1 over qty 3 adds 0.33.
                if (suitPriceTemp > 0)
                {
                    //最小的菜价,如果菜价相同的取数量大的
                    string FoodId = string.Empty;
                    decimal decQty = 0;
                    foreach (DataRowView row in mDT.DefaultView)
                    {
                        if (FoodId == string.Empty)
                        {
                            FoodId = row["foodid"].ToString();
                            decQty = Convert.ToDecimal(row["qty"]);
                        }
                        else
                        {
                            if (decQty > Convert.ToDecimal(row["qty"]))
                            {
                                FoodId = row["foodid"].ToString();
                                decQty = Convert.ToDecimal(row["qty"]);
                            }
                        }
                    }

                    foreach (DataRowView row in mDT.DefaultView)
                    {
                        if (Convert.ToDecimal(row["qty"]) != 0 && FoodId == row["foodid"].ToString())
                        {
                            // Formatting with "0.00" and parsing back rounds the share to cents.
                            decimal dd = Convert.ToDecimal((suitPriceTemp / Convert.ToDecimal(row["qty"])).ToString("0.00"));
                            row["newprice"] = Convert.ToDecimal(row["newprice"]) + dd;
                            break;
                        }
                    }
                   
                }
                break;
            }
            return mDT;
        }

        /// <summary>
        /// 判断是否最多两位小数
        /// </summary>
        /// <param name="mDec"></param>
        /// <returns></returns>
        private bool isTwoDecimalPlaces(decimal mDec)
        {
            // A value counts as having at most two decimals when its 5-decimal form ends in "000";
            // e.g. 0.25 gives "0.25000" and passes, 0.125 gives "0.12500" and fails. Digits past
            // the fifth place are rounded away by the format.
            string strDec = mDec.ToString("0.00000");
            if (strDec.Substring(strDec.Length - 3) == "000")
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// 保存菜类折扣设置
        /// </summary>
        /// <param name="fdSettingDT"></param>
        public void SetMealDiscontSettings(HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountSettingDataTable fdSettingDT)
        {
            // Cleared first, so passing null removes every existing setting for the bill.
            this.mMealFoodDiscontDT.Clear();
            if (fdSettingDT == null)
            {
                return;
            }

            foreach (HsHotelDAL.MealDAL.FoodDataSet.FoodDiscountSettingRow fdRow in fdSettingDT)
            {
                // A discount of 100 means full price and is not stored; orderFoodsDiscount treats
                // a food type without a setting as 100.
                if (fdRow.Discount != 100)
                {
                    MealBusinessDataSet.Meal_FoodDiscountSettingRow row = this.mMealFoodDiscontDT.NewMeal_FoodDiscountSettingRow();
                    row.Id = System.Guid.NewGuid();
                    row.BillId = this.mbillRow.Id;
                    row.FoodTypeId = fdRow.FoodTypeId;
                    row.Discount = fdRow.Discount;
                    this.mMealFoodDiscontDT.AddMeal_FoodDiscountSettingRow(row);
                }
            }
        }


        /// <summary>
        /// 调整付款列表
        /// </summary>
        public void adjustPaymentList()
        {
            // The cash balancing runs after SetGroupBuyPay so it sees mPayListDT as SetGroupBuyPay
            // leaves it.
            SetGroupBuyPay();
            LastAdjustCashPayAmount();
        }

        /// <summary>
        /// 计算最后的现金支付到账单里
        /// </summary>
        public void LastAdjustCashPayAmount()
        {
            // Makes the payment rows add up to mPayAmount by changing, adding or removing the cash
            // row (PaymentMethodId 1); rows of other methods are never changed.
            decimal mPaidCash = 0;
            decimal mPaidByOthers = 0;

            MealBusinessDataSet.Meal_PaymentListRow cashRow = null;
            foreach (MealBusinessDataSet.Meal_PaymentListRow row in this.mPayListDT)
            {
                // Method 1 is the cash row; its amount is kept apart from the sum of all other
                // methods.
                if (row.PaymentMethodId == 1)
                {
                    cashRow = row;
                    mPaidCash = row.PayAmount;
                    continue;
                }
                mPaidByOthers += row.PayAmount;
            }

            // Payments already matching the amount due leave the list untouched.
            if (mPaidCash + mPaidByOthers == this.mPayAmount)
            {
                return;
            }
            else if (mPaidCash + mPaidByOthers < this.mPayAmount)
            {
                // Short payment without a cash row adds one for the gap; e.g. due 200, others 150
                // gives a new cash row of 50.
                if (cashRow == null)
                {
                    MealBusinessDataSet.Meal_PaymentListRow row = this.mPayListDT.NewMeal_PaymentListRow();
                    row.Id = Guid.NewGuid();
                    row.BillId = this.mbillRow.Id;
                    row.PaymentMethodId = 1;
                    row.PayAmount = this.mPayAmount - mPaidCash - mPaidByOthers;
                    this.mPayListDT.AddMeal_PaymentListRow(row);
                }
                else
                {
                    // With a cash row present, cash becomes due minus the other methods; e.g. due
                    // 200, others 150, cash 20 becomes 50.
                    cashRow.PayAmount = this.mPayAmount - mPaidByOthers;
                }

            }
            else if (mPaidCash + mPaidByOthers > this.mPayAmount)
            {
                // Overpayment is corrected only through the cash row; without one, the excess
                // stays as it is.
                if (cashRow != null)
                {
                    // Others 150 against due 200 with cash 80 sets cash to 50; if the other
                    // methods alone cover or exceed the amount due, cash has nothing to carry and
                    // the row is removed.
                    if (mPaidByOthers < this.mPayAmount)
                    {
                        cashRow.PayAmount = this.mPayAmount - mPaidByOthers;
                    }
                    else
                    {
                        this.mPayListDT.RemoveMeal_PaymentListRow(cashRow);
                    }
                }
            }
        }


        #region 计算菜类折扣

        /// <summary>
        /// 计算菜类折扣
        /// </summary>
        private void orderFoodsDiscount()
        {
            // Rows flagged IsPromotion or IsSingleDiscount keep their Discount and Charge4Food
            // untouched. Every other row gets its food-type discount from mMealFoodDiscontDT (or
            // 100) and its charge recomputed.
            foreach (MealBusinessDataSet.OrderFoodsRow foodsRow in this.dispayOrderFoodsDT)
            {
                if (!foodsRow.IsPromotion && !foodsRow.IsSingleDiscount)
                {
                    if (foodsRow.IsSuit)
                    {
                        //团购，券或套菜用券
                        bool isGBSuitUse = false;
                        // A set meal paid with a group-buy coupon (a coupon row whose
                        // CaptainsOrders4SuitId is the header's Id) is skipped entirely, so
                        // neither its discount nor its charge changes here.
                        if (this.mUseGBSuitDT != null && this.mUseGBSuitDT.Rows.Count > 0)
                        {
                            foreach (MealBusinessDataSet.Meal_UseGroupBuyCouponsRow row in this.mUseGBSuitDT)
                            {
                                if (row.CaptainsOrders4SuitId == foodsRow.Id)
                                {
                                    isGBSuitUse = true;
                                    break;
                                }
                            }
                            if (isGBSuitUse)
                            {
                                continue;
                            }
                        }

                        // Set-meal headers take the discount stored under the Id of
                        // SuitChargeItemRow rather than their own food type, and that discount is
                        // copied to every item of the same CaptainsOrderId.
                        bool isFind = false;
                        //附加服务费折扣
                        if (this.SuitChargeItemRow != null)
                        {
                            foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow row in this.mMealFoodDiscontDT)
                            {
                                if (row.FoodTypeId == this.SuitChargeItemRow.Id)
                                {
                                    isFind = true;
                                    foodsRow.Discount = row.Discount;
                                    foreach (MealBusinessDataSet.OrderFoodsRow fRow in this.dispayOrderFoodsDT)
                                    {
                                        //更新套菜表里的折扣设置
                                        if (fRow.IsSuitDetail && fRow.CaptainsOrderId == foodsRow.CaptainsOrderId)
                                        {
                                            fRow.Discount = row.Discount;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        // Without a matching setting, a header and its items that still carry a
                        // discount are reset to 100.
                        if (!isFind && foodsRow.Discount != 100)
                        {
                            foodsRow.Discount = 100;
                            foreach (MealBusinessDataSet.OrderFoodsRow fRow in this.dispayOrderFoodsDT)
                            {
                                //更新套菜表里的折扣设置
                                if (fRow.IsSuitDetail && fRow.CaptainsOrderId == foodsRow.CaptainsOrderId)
                                {
                                    fRow.Discount = 100;
                                }
                            }
                        }
                        //重算人工费用//人工费用要计算次数，只对设置全部价格的情况,如果由部分赠送的情况则赠送部分要放在下面计算
                        foodsRow.Charge4Food = Math.Round(((foodsRow.Price - foodsRow.SuitPriceDis - foodsRow.ClubPriceDis - foodsRow.PricePromotionDis) * foodsRow.Quantity + foodsRow.ProductionAmount) * (decimal)foodsRow.Discount / 100, 2);
                    }
                    else if (!foodsRow.IsSuitDetail && (foodsRow.OrderFoodCategory == 1 && !foodsRow.IsScoreExchange && !foodsRow.IsPromotion))//只计算正常价格的
                    {
                        // Ordinary rows (category 1, not a score exchange) look up the first
                        // setting with their FoodTypeId.
                        MealBusinessDataSet.Meal_FoodDiscountSettingRow discountSetrow = null;
                        foreach (MealBusinessDataSet.Meal_FoodDiscountSettingRow row in this.mMealFoodDiscontDT)
                        {
                            if (row.FoodTypeId == foodsRow.FoodTypeId)
                            {
                                discountSetrow = row;
                                break;
                            }
                        }

                        // IsDisableDiscount rows and food types with no setting fall back to 100;
                        // e.g. a setting of 85 on a 100.00 row gives a charge of 85.00.
                        if (discountSetrow != null && !foodsRow.IsDisableDiscount)
                        {
                            foodsRow.Discount = discountSetrow.Discount;
                        }
                        else if (foodsRow.Discount != 100)
                        {
                            foodsRow.Discount = 100;//无菜类折扣设置为100
                        }
                        //重算人工费用//人工费用要计算次数,如果有赠送次数的，那在下面赠送方法里计算
                        foodsRow.Charge4Food = Math.Round(((foodsRow.Price - foodsRow.SuitPriceDis - foodsRow.ClubPriceDis - foodsRow.PricePromotionDis) * foodsRow.Quantity + foodsRow.ProductionAmount) * (decimal)foodsRow.Discount / 100, 2);
                    }
                    else if (!foodsRow.IsSuitDetail)
                    {
                        // Other non-item rows, such as other categories or score exchanges, are
                        // always charged at 100.
                        foodsRow.Discount = 100;
                        foodsRow.Charge4Food = Math.Round(((foodsRow.Price - foodsRow.SuitPriceDis - foodsRow.ClubPriceDis - foodsRow.PricePromotionDis) * foodsRow.Quantity + foodsRow.ProductionAmount) * (decimal)foodsRow.Discount / 100, 2);
                    }
                    else
                    {
                        // Set-meal items keep their current Discount; one reached after its header
                        // carries the value just copied from that header, one reached before still
                        // carries its earlier value.
                        foodsRow.Charge4Food = Math.Round(((foodsRow.Price - foodsRow.SuitPriceDis - foodsRow.ClubPriceDis - foodsRow.PricePromotionDis) * foodsRow.Quantity + foodsRow.ProductionAmount) * (decimal)foodsRow.Discount / 100, 2);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region 公开方法

        /// <summary>
        /// Loads all foods and attaches to each one a table of its own multi-specification rows,
        /// matched on FoodId, through MultiSpeci.
        /// </summary>
        public MealBusinessDataSet.FoodsDataTable GetFoods()
        {
            MealBusinessDataSet.FoodsDataTable foodsDT = new MealBusinessDataSet.FoodsDataTable();
            foodsDT = this.foodTa.GetData();
            MealBusinessDataSet.FoodMultiSpecificationDataTable foodsMultiDT = new HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.FoodMultiSpecificationTableAdapter().GetData();
            // When there are no specification rows at all, MultiSpeci is not assigned on any food.
            if (foodsMultiDT.Rows.Count > 0)
            {
                foreach (MealBusinessDataSet.FoodsRow foodsRow in foodsDT)
                {
                    // Each food gets a fresh table, and ImportRow copies the matching rows into
                    // it.
                    MealBusinessDataSet.FoodMultiSpecificationDataTable FoodMultiDT = new MealBusinessDataSet.FoodMultiSpecificationDataTable();
                    foreach (MealBusinessDataSet.FoodMultiSpecificationRow row in foodsMultiDT)
                    {
                        if (row.FoodId == foodsRow.Id)
                        {
                            FoodMultiDT.ImportRow(row);
                        }
                    }
                    foodsRow.MultiSpeci = FoodMultiDT;
                }
            }
            return foodsDT;
        }

        public MealBusinessDataSet.FoodTypesDataTable GetFoodTypes()
        {
            return foodtypeTa.GetData();
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningAreasDataTable GetDiningAreas()
        {
            return diningareaTa.GetData();
        }

        public HsHotelDAL.MealDAL.AreasManageDataSet.DiningTablesDataTable GetDiningTables()
        {
            return diningtableTa.GetData();
        }

        /// <summary>
        /// 继续计时
        /// </summary>
        public bool ContinieTime()
        {
            // Answering no to the confirmation returns false with nothing changed.
            if (!HshotelMessage.DeleteQueryMessage("将执行继续计时操作，是否继续？", MessageBoxDefaultButton.Button1)) { return false; }

            HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateDataTable statedt = new HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateDataTable();
            // Restarts timing for the primary arranged table by closing its current state record
            // and appending a new one.
            statedt = chargeitems.QueryArrangedTableStateByArranged(mPrimaryArr.Id);
            // Times come from the server clock, so the new state does not depend on the local
            // machine's time.
            DateTime time = HsHotelEnvironment.GetServerDatetime();
            DateTime opentime = time;
            // The first row flagged as the last state loses the flag and hands over its
            // OpenTableTime; with no flagged row, the opening time defaults to now.
            foreach (HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateRow row in statedt)
            {
                if (row.IsLastState)
                {
                    row.IsLastState = false;
                    opentime = row.OpenTableTime;
                    break;
                }
            }
            // The new state is running (IsStopTime false), not merged, bought out or bought, with
            // both ArrangeDatetime and StopDatetime set to now.
            HsHotelDAL.MealDAL.ChargeItemsDataSet.ArrangedTableStateRow newrow = statedt.NewArrangedTableStateRow();
            newrow.Id = Guid.NewGuid();
            newrow.ArrangedTableId = mPrimaryArr.Id;
            newrow.ArrangeDatetime = time;
            newrow.IsStopTime = false;
            newrow.StopDatetime = time;
            newrow.IsMerge = false;
            newrow.IsBuyOut = false;
            newrow.BuyOutRoomCharge = 0;
            newrow.IsBoughtDeal = false;
            // Keeping the earlier opening time lets timing continue from when the table was first
            // opened rather than from now.
            newrow.OpenTableTime = opentime;
            newrow.IsLastState = true;
            newrow.DiningTableId = mPrimaryArr.DiningTableId;
            statedt.AddArrangedTableStateRow(newrow);
            // The cleared flag and the new row are saved in one call before true is returned.
            chargeitems.UpdateArrangedTableState(statedt);
            return true;
        }

        /// <summary>
        /// 计算账单各种参数
        /// </summary>
        public void ComputeBillPro()
        {
            // Any row in PayedListDT makes the bill a part payment regardless of the flag stored
            // on the bill.
            if (this.PayedListDT.Rows.Count > 0)
            {
                this.isPartPay = true;
            }
            else
            {
                this.isPartPay = this.mbillRow.IsPartPay;
            }
            this.isOwnDrinks = this.mbillRow.IsOwnDrinks;

            // Every running total is zeroed so the method can be called again without adding
            // amounts twice.
            this.mVolumeOfConsumption = 0;
            this.mSuitDisAmount = 0;
            this.mAfterDiscountedValue = 0;
            this.mFoodClubDis = 0;
            this.mGratisValue = 0;
            this.mPaiedAmount = 0;
            this.mWineSum = 0;
            this.mFoodSum = 0;
            this.mBillPricePromotionDis = 0;
            //已付款
            foreach (MealBusinessDataSet.PayedListRow row in this.PayedListDT)
            {
                this.mPaiedAmount += row.PayAmount;
            }
            // Cleared here and refilled below only when parent food types are shown on print.
            dicFoodTypeParent.Clear();
            //酒水,菜品
            foreach (MealBusinessDataSet.OrderFoodsRow row in this.dispayOrderFoodsDT)
            {
                // Production rows are left out of all totals.
                if (!row.IsProduction)
                {
                    //附属菜品不计算进消费金额
                    if (!row.IsSuitDetail)
                    {
                        // Consumption, club discount and promotion discount totals take every
                        // top-level row, gift rows included, before those rows' fields are reset
                        // below.
                        this.mVolumeOfConsumption += row.Dues4Food;
                        this.mFoodClubDis += row.Quantity * row.ClubPriceDis;
                        this.mBillPricePromotionDis += row.Quantity * row.PricePromotionDis;

                        // A gift row (category 2) gets Dues4Food reset to full value (price times
                        // quantity plus ProductionAmount) and a charge of zero, and its full value
                        // is counted as the gift total; e.g. 25 x 2 + 0 gives 50.
                        if (row.OrderFoodCategory == 2)//赠送
                        {
                            row.Dues4Food = row.Price * row.Quantity + row.ProductionAmount;
                            row.Discount = 100;
                            row.Charge4Food = 0;
                            row.ClubPriceDis = 0;//赠送菜不计算价格优惠
                            row.PricePromotionDis = 0;//赠送菜不计算价格优惠
                            this.mGratisValue += row.Dues4Food;
                        }
                        else
                        {
                            // Only non-gift rows add their charge, which already includes the
                            // food-type discount, to the discounted total.
                            this.mAfterDiscountedValue += row.Charge4Food;
                        }
                    }
                    else
                    {
                        //附属菜品的优惠金额要计算进优惠总额中   
                        this.mSuitDisAmount += row.SuitPriceDis * row.Quantity;
                    }

                    //总共的酒水费用和总共的菜品费用
                    if (!row.IsSuit)
                    {
                        // Set-meal headers are excluded here and their items counted instead. With
                        // PrinterDisPlayParentFoodType on, amounts net of the set-meal discount
                        // are grouped by parent type name, unmatched types going to "其他". With it
                        // off, they split into wine and food totals. With it on but
                        // dtParentFoodType empty, no total grows.
                        if (MealEnvironment.PrinterDisPlayParentFoodType)
                        {
                            if (this.dtParentFoodType.Rows.Count > 0)
                            {
                                rowParentFoodType = dtParentFoodType.GetRowByFoodTypeId(row.FoodTypeId);
                                if (rowParentFoodType != null)
                                {
                                    if (dicFoodTypeParent.ContainsKey(rowParentFoodType.PraentName))
                                    {
                                        dicFoodTypeParent[rowParentFoodType.PraentName] = ((row.Price - row.SuitPriceDis) * row.Quantity) + dicFoodTypeParent[rowParentFoodType.PraentName];
                                    }
                                    else
                                    {
                                        dicFoodTypeParent.Add(rowParentFoodType.PraentName, (row.Price - row.SuitPriceDis) * row.Quantity);
                                    }
                                }
                                else
                                {

                                    if (dicFoodTypeParent.ContainsKey("其他"))
                                    {
                                        dicFoodTypeParent["其他"] = ((row.Price - row.SuitPriceDis) * row.Quantity) + dicFoodTypeParent["其他"];
                                    }
                                    else
                                    {
                                        dicFoodTypeParent.Add("其他", (row.Price - row.SuitPriceDis) * row.Quantity);
                                    }

                                }
                            }
                        }
                        else
                        {
                            if (row.IsConsignment)
                            {
                                this.mWineSum += row.Dues4Food - row.SuitPriceDis * row.Quantity;
                            }
                            else
                            {
                                this.mFoodSum += row.Dues4Food - row.SuitPriceDis * row.Quantity;
                            }
                        }
                    }
                }
            }
            //菜类重新排序
            if (dicFoodTypeParent.Count > 0)
            {
                // Rebuilds the dictionary in the row order of dtParentFoodType, keeping only names
                // that have amounts, and appends "其他" last; the new insertion order is what the
                // rebuild changes.
                Dictionary<string, decimal> dicFoodType = new Dictionary<string, decimal>();
                foreach (HsHotelDAL.MealDAL.FoodDataSet.OP_ParentFoodTypeRow row in this.dtParentFoodType)
                {
                    if (!dicFoodType.ContainsKey(row.PraentName) && dicFoodTypeParent.ContainsKey(row.PraentName))
                    {
                        dicFoodType.Add(row.PraentName, dicFoodTypeParent[row.PraentName]);
                    }
                }
                if (dicFoodTypeParent.ContainsKey("其他") && !dicFoodType.ContainsKey("其他"))
                {
                    dicFoodType.Add("其他", dicFoodTypeParent["其他"]);
                }
                dicFoodTypeParent = dicFoodType;
            }
            //如果是应用到套菜优惠中的，调整菜品的优惠
            if (MealEnvironment.IsUseSuitDeal)
            {
                // With IsUseSuitDeal on, each set meal's discount is the item list value less the
                // set price times quantity; e.g. items 120, price 50 x 2 gives 20, stored per unit
                // as 10. The sum of all meals replaces mSuitDisAmount.
                if (this.cap4suitDT != null && this.cap4suitDT.Rows.Count > 0)
                {
                    decimal dec = 0;
                    foreach (MealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow suitRow in this.cap4suitDT)
                    {
                        decimal sum4SuitDis = 0;
                        decimal amount4Suit = 0;
                        foreach (MealBusinessDataSet.OrderFoodsRow row in this.dispayOrderFoodsDT)
                        {
                            if (row.CaptainsOrderId == suitRow.Meal_CaptainsOrderId && row.IsSuitDetail)
                            {
                                sum4SuitDis += row.SuitPriceDis * row.Quantity;
                                amount4Suit += row.Price * row.Quantity;
                            }
                        }
                        decimal decDis = amount4Suit - suitRow.Price4Suit * suitRow.Quantity;
                        dec += decDis;
                        suitRow.SuitPriceDis = decDis / suitRow.Quantity;
                    }
                    if (this.mSuitDisAmount != dec)
                    {
                        this.mSuitDisAmount = dec;
                    }
                }
            }

            //优惠总额
            this.mDiscountValue = mVolumeOfConsumption - this.mAfterDiscountedValue - this.mFoodClubDis - this.mGratisValue - mExchangeFoodAmount - mBillPricePromotionDis;
            //未折扣金额,设置消费折扣时需要用到
            this.mUnDeratePayAmount = mAfterDiscountedValue + this.mConsumeValue - this.mPaiedAmount - mConsumeClubPriceDis - mConsumeDiscountValue - this.mScoreCompensateAmount;
            //付款金额
            mPayAmount = mAfterDiscountedValue + this.mConsumeValue - this.mPaiedAmount - mConsumeClubPriceDis - mConsumeDiscountValue - this.mDerateValue - this.Oddment - this.mScoreCompensateAmount;

            //计算团购券价格、套菜价格
            ComputeGbCouponValue();
            // Refreshes mGBCouponPayAmount and mGBSuitPayAmount from the current coupon tables as
            // the last step.
            ComputeGbSuitValue();
        }

        /// <summary>
        /// Each coupon row adds its value times quantity, rounded to cents row by row; decimal
        /// Math.Round rounds halves to even, so 0.125 x 1 adds 0.12.
        /// </summary>
        public void ComputeGbCouponValue()
        {
            this.mGBCouponPayAmount = 0;
            if (this.mUseGBCouponsDT != null && this.mUseGBCouponsDT.Rows.Count > 0)
            {
                foreach (MealBusinessDataSet.Meal_UseGroupBuyCouponsRow row in this.mUseGBCouponsDT)
                {
                    mGBCouponPayAmount += Math.Round(row.CouponValue * row.CouponQuantity, 2);
                }
            }
        }

        /// <summary>
        /// Same sum as ComputeGbCouponValue but over the coupons used for set meals, kept in its
        /// own total.
        /// </summary>
        public void ComputeGbSuitValue()
        {
            this.mGBSuitPayAmount = 0;
            if (this.mUseGBSuitDT != null && this.mUseGBSuitDT.Rows.Count > 0)
            {
                foreach (MealBusinessDataSet.Meal_UseGroupBuyCouponsRow row in this.mUseGBSuitDT)
                {
                    mGBSuitPayAmount += Math.Round(row.CouponValue * row.CouponQuantity, 2);
                }
            }
        }

        #endregion
    }
}

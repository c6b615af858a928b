/*
 * Recalculates set-meal prices so that each set header's amount is spread across its child dishes,
 * and provides helpers for handheld ordering: adding temporary dishes, reloading a table's bill,
 * permission and card-limit checks, opening a reserved table, moving dishes to another table, and
 * building fixed-width card or waiter validation replies. All of these work on the class's shared
 * tables (dispayOrderFoodsDT, orderFoodsDT, foodDT, billDT, BillRow, tableRow) and its table
 * adapters. ReCalcSuitFoodsPrice reads the display table to decide which sets need work, writes
 * the new child prices into orderFoodsDT through ComputeSuitFoodPrice, and then totals the bill
 * from orderFoodsDT.
 */
using System;

using System.Data;

using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐饮新的业务处理类
    /// </summary>
    public partial class NewMealBusiness
    {
        /// <summary>
        /// For each set header in the display table, compares the header with its children (rows
        /// flagged IsSuitDetail with the same CaptainsOrderId) and, where they disagree, gives each
        /// child dish a share of the header's Dues4Food in proportion to its catalogue price. It
        /// then rebuilds each child's Dues4Food and Charge4Food, and, when set deals are enabled,
        /// recomputes the per-set discount and the bill totals.
        /// </summary>
        public void ReCalcSuitFoodsPrice()
        {
            // Scratch table reused for each set: one row per distinct child dish, with its summed
            // quantity, its catalogue price, and its ordered price (later overwritten with the
            // computed share).
            DataTable recalcdt=new DataTable();

            recalcdt.Columns.Add("foodid",Type.GetType("System.Guid"));
            recalcdt.Columns.Add("qty", Type.GetType("System.Decimal"));
            recalcdt.Columns.Add("price", Type.GetType("System.Decimal"));
            recalcdt.Columns.Add("newprice", Type.GetType("System.Decimal"));

            foreach (NewMealBusinessDataSet.OrderFoodsRow row in dispayOrderFoodsDT)
            {
                //找套菜主菜
                if (row.IsSuit == true)
                {
                    decimal foodTotal = 0;

                    decimal clubDis=0,pricePromotion=0;

                    decimal totalQty=0;

                    foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in dispayOrderFoodsDT)
                    {
                        //找套菜子菜
                        if (tempOrderRow.IsSuitDetail == true && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                        {
                            // Net amount the children currently add up to: their amount due minus
                            // the set discount already applied per unit.
                            foodTotal += tempOrderRow.Dues4Food - tempOrderRow.SuitPriceDis*tempOrderRow.Quantity;
                            clubDis += tempOrderRow.ClubPriceDis * tempOrderRow.Quantity;
                            pricePromotion += tempOrderRow.PricePromotionDis * tempOrderRow.Quantity;
                            totalQty += tempOrderRow.Quantity;
                        }
                    }

                    // The header already agrees with its children on amount, club discount and
                    // promotion discount, so nothing is recalculated for this set.
                    if (row.Dues4Food == foodTotal && row.ClubPriceDis * row.Quantity == clubDis && row.PricePromotionDis * row.Quantity==pricePromotion)
                    {
                        continue;
                    }
                    
                    // A header whose amount due is zero forces every child price, amount and
                    // discount to zero, so the set contributes nothing.
                    if (row.Dues4Food != foodTotal && row.Dues4Food == 0)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in dispayOrderFoodsDT)
                        {
                            //找套菜子菜
                            if (tempOrderRow.IsSuitDetail && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                            {
                                tempOrderRow.Price = 0;
                                tempOrderRow.Dues4Food = 0;
                                tempOrderRow.Charge4Food = 0;
                                tempOrderRow.SuitPriceDis = 0;
                                tempOrderRow.ClubPriceDis = 0;
                                tempOrderRow.PricePromotionDis = 0;
                            }
                        }
                    }

                    // A header with no club discount clears any club discount the children still
                    // carry, while leaving their prices alone.
                    if (row.ClubPriceDis * row.Quantity != clubDis && row.ClubPriceDis * row.Quantity == 0)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in dispayOrderFoodsDT)
                        {
                            //找套菜子菜
                            if (tempOrderRow.IsSuitDetail && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                            {
                                tempOrderRow.ClubPriceDis = 0;
                            }
                        }
                    }

                    // The promotion discount is handled the same way as the club discount: a
                    // header with none clears it on the children.
                    if (row.PricePromotionDis * row.Quantity != pricePromotion && row.PricePromotionDis * row.Quantity == 0)
                    {
                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in dispayOrderFoodsDT)
                        {
                            //找套菜子菜
                            if (tempOrderRow.IsSuitDetail && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                            {
                                tempOrderRow.PricePromotionDis = 0;
                            }
                        }
                    }


                    // Redistribution only runs for a set with a nonzero header amount. The zero
                    // case was already handled above.
                    if (row.Dues4Food != 0)
                    {
                        recalcdt.Rows.Clear();
                        decimal sunprice = 0;

                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in dispayOrderFoodsDT)
                        {
                            //找套菜子菜
                            if (tempOrderRow.IsSuitDetail == true && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                            {
                                bool isfind = false;

                                //将套菜菜合并
                                foreach (DataRow recalcdr in recalcdt.Rows)
                                {

                                    // Children of the same dish are merged by comparing FoodId as
                                    // strings, so a dish ordered twice inside one set becomes a
                                    // single row with the quantities added.
                                    if (recalcdr["foodid"].ToString() == tempOrderRow.FoodId.ToString())
                                    {
                                        recalcdr["qty"] = Convert.ToDecimal(recalcdr["qty"]) + tempOrderRow.Quantity;
                                        // A repeated dish adds to the weighting total using the
                                        // price already stored in its scratch row.
                                        sunprice = sunprice + tempOrderRow.Quantity * Convert.ToDecimal(recalcdr["price"]);
                                        isfind = true;
                                        break;
                                    }
                                }
                                if (isfind == false)
                                {
                                    DataRow newdr = recalcdt.NewRow();
                                    newdr["foodid"] = tempOrderRow.FoodId;
                                    newdr["qty"] = tempOrderRow.Quantity;
                                    // The first occurrence of a dish stores the food's Price as
                                    // its catalogue price but adds Price1 times quantity to
                                    // sunprice. The child's own Price is kept in newprice.
                                    NewMealBusinessDataSet.FoodsRow foodrow = foodDT.FindById(tempOrderRow.FoodId);
                                    newdr["price"] = foodrow.Price;
                                    newdr["newprice"] = tempOrderRow.Price;
                                    sunprice = sunprice + tempOrderRow.Quantity * foodrow.Price1;


                                    recalcdt.Rows.Add(newdr);
                                }

                            }
                        }

                        //如果菜不更改或折扣，则再相加一次
                        if (sunprice == 0)
                        {
                            // When the weighting total is still zero, every dish with a zero
                            // catalogue price is given a weight of 1 per unit. For example, two
                            // such dishes with quantities 2 and 1 give sunprice 3, which the
                            // proportional split below can divide by.
                            foreach (DataRow recalcdr in recalcdt.Rows)
                            {
                                //没更价的时候设置回正价先
                                if (Convert.ToDecimal(recalcdr["price"]) == 0)
                                {
                                    recalcdr["price"] = 1;
                                    sunprice = sunprice + Convert.ToDecimal(recalcdr["qty"]) * Convert.ToDecimal(recalcdr["price"]);
                                }
                            }

                        }


                        //重新计算这套菜的菜价
                        if (row.Dues4Food != foodTotal)
                        {
                            // The split covers the header's full amount. Afterwards the header's
                            // per-unit set discount becomes (sunprice − Dues4Food) / Quantity: for
                            // instance, (120 − 100) / 2 = 10. A header Quantity of zero throws a
                            // DivideByZeroException.
                            recalcdt = ComputeSuitFoodPrice(recalcdt, row.Dues4Food, sunprice);

                            // Computed prices are written to orderFoodsDT, not to the display
                            // table scanned above. Every child row of the same dish receives the
                            // same price.
                            foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in orderFoodsDT)
                            {
                                //找套菜子菜
                                if (tempOrderRow.IsSuitDetail == true && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                                {
                                    foreach (DataRow recalcdr in recalcdt.Rows)
                                    {

                                        if (tempOrderRow.FoodId.ToString() == recalcdr["foodid"].ToString())
                                        {
                                            //如果套菜子菜是更了折扣或改价，则只能继续使用该菜价 
                                            if (MealEnvironment.IsUseSuitDeal)
                                            {
                                                // With set deals on, the child keeps its catalogue
                                                // price and the difference from its share is
                                                // recorded as SuitPriceDis. Otherwise the share
                                                // becomes the price itself and the discount is zero.
                                                tempOrderRow.Price = Convert.ToDecimal(recalcdr["price"]);
                                                tempOrderRow.SuitPriceDis = Convert.ToDecimal(recalcdr["price"]) - Convert.ToDecimal(recalcdr["newprice"]);
                                            }
                                            else
                                            {
                                                tempOrderRow.Price = Convert.ToDecimal(recalcdr["newprice"]);
                                                tempOrderRow.SuitPriceDis = 0;
                                            }

                                            break;
                                        }
                                    }

                                }
                            }

                            //记录下来这个的差额
                            row.SuitPriceDis = (sunprice - row.Dues4Food) / row.Quantity;
                        }

                        //重新计算一份应收记录
                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in orderFoodsDT)
                        {
                            //找套菜子菜
                            if (tempOrderRow.IsSuitDetail == true && tempOrderRow.CaptainsOrderId == row.CaptainsOrderId)
                            {
                                // Amounts are rounded to two places with Math.Round's default
                                // to-even midpoint rule. Example: Price 30, SuitPriceDis 5, no
                                // club or promotion discount, Quantity 2, ProductionAmount 0 and
                                // Discount 90 give Dues4Food 60.00 and Charge4Food (25 × 2) × 90 /
                                // 100 = 45.00.
                                tempOrderRow.Dues4Food = Math.Round(tempOrderRow.Price * tempOrderRow.Quantity + tempOrderRow.ProductionAmount, 2);
                                tempOrderRow.Charge4Food = Math.Round(((tempOrderRow.Price - tempOrderRow.SuitPriceDis - tempOrderRow.ClubPriceDis- tempOrderRow.PricePromotionDis) * tempOrderRow.Quantity + tempOrderRow.ProductionAmount) * tempOrderRow.Discount / 100, 2);
                            }
                        }


                    }


                }
            }

            // Bill-level totals are rebuilt only when set deals are on and at least one
            // captain-order set row exists.
            if (MealEnvironment.IsUseSuitDeal)
            {
                if (cap4suitDT != null && cap4suitDT.Rows.Count > 0)
                {
                    //重新计算一份应收记录
                    decimal totalsuitpricedis = 0;
                    // For each set order, sums price times quantity over every orderFoodsDT row
                    // with that CaptainsOrderId, including any header row there, because no suit
                    // flag is checked.
                    foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow tempCap4SuitRow in cap4suitDT)
                    {
                        decimal ldecSuitPriceDis = 0;
                        decimal ldecFoodTotal = 0;
                        foreach (NewMealBusinessDataSet.OrderFoodsRow tempOrderRow in orderFoodsDT)
                        {
                            //找订单套菜子菜
                            if (tempOrderRow.CaptainsOrderId == tempCap4SuitRow.Meal_CaptainsOrderId)
                            {
                                ldecSuitPriceDis += tempOrderRow.SuitPriceDis * tempOrderRow.Quantity;

                                ldecFoodTotal += tempOrderRow.Price * tempOrderRow.Quantity;
                            }
                        }

                        // The set discount is the gap between the listed dishes and the set's
                        // price. For example, dishes worth 100 in a set priced 80 with quantity 1
                        // give 20, which is then stored per unit of the set's quantity.
                        decimal suitPriceDis = ldecFoodTotal - tempCap4SuitRow.Price4Suit * (decimal)tempCap4SuitRow.Quantity;

                        totalsuitpricedis = totalsuitpricedis + suitPriceDis;

                        //记录下来这个的差额
                        tempCap4SuitRow.SuitPriceDis = suitPriceDis / tempCap4SuitRow.Quantity;
                    }

                    //重新计算账单的消费金额
                    decimal mTotalFoodPrice = 0;

                    // Consumption is the sum of Dues4Food over rows that are not set headers and
                    // whose OrderFoodCategory is not 2. This avoids counting a set both as a
                    // header and as its children.
                    foreach (NewMealBusinessDataSet.OrderFoodsRow foodrow in orderFoodsDT)
                    {
                        if (!foodrow.IsSuit && foodrow.OrderFoodCategory != 2)
                        {
                            mTotalFoodPrice += foodrow.Dues4Food;
                        }
                    }
                    //重算消费金额
                    billDT[0].VolumeOfConsumption = mTotalFoodPrice;
                    // Writes to the first bill row, so billDT must hold at least one row here.
                    billDT[0].SuitDisAmount = totalsuitpricedis;

                }
            }
        }

        /// <summary>
        /// 根据套菜实际应收价，计算出该套菜子菜价
        /// </summary>
        /// <param name="suitPrice"></param>
        /// <param name="foodTotal"></param>
        /// <returns></returns>
        private DataTable ComputeSuitFoodPrice(DataTable mDT, decimal suitPrice, decimal foodTotal)
        {
            // Splits suitPrice across the dish rows of mDT in whole units, in proportion to price
            // / foodTotal, and then spreads the leftover by a series of fallbacks. unusePrice
            // tracks how much of suitPrice is still unassigned. The table is changed in place and
            // returned.
            decimal unusePrice = suitPrice;

            // Higher-priced, then higher-quantity dishes come first, so they are the first to
            // receive extra units and the first candidates in each fallback.
            mDT.DefaultView.Sort = "price DESC,qty DESC";
            foreach (DataRowView drv in mDT.DefaultView)
            {
                if (Convert.ToDecimal(drv["qty"]) == 0)
                {
                    continue;
                }

                // The share is truncated toward zero. For example, suitPrice 88 and foodTotal 100
                // make a dish priced 40 get 35, and one priced 30 get 26. A zero foodTotal throws
                // DivideByZeroException once a row with nonzero quantity is reached.
                drv["newprice"] = decimal.Truncate(Convert.ToDecimal(drv["price"]) * (suitPrice / foodTotal));
                unusePrice = unusePrice - Convert.ToDecimal(drv["newprice"]) * Convert.ToDecimal(drv["qty"]);
            }

            // Each pass adds 1 to the price of every dish whose quantity still fits into the
            // remainder. In the example above, the leftover of 88 − 35 − 2 × 26 = 1 goes to the 40
            // dish (quantity 1), giving 36 + 2 × 26 = 88.
            while (unusePrice != 0)
            {
                bool isfind = false;
                foreach (DataRowView drv in mDT.DefaultView)
                {
                    // Dishes whose share truncated to 0 are never bumped, and a negative remainder
                    // matches no row, so the loop ends.
                    if (Convert.ToDecimal(drv["qty"]) > 0 && Convert.ToDecimal(drv["newprice"]) > 0 && unusePrice / Convert.ToDecimal(drv["qty"]) >= 1)
                    {
                        drv["newprice"] = Convert.ToDecimal(drv["newprice"]) + 1;
                        unusePrice = unusePrice - Convert.ToDecimal(drv["qty"]);
                        isfind = true;
                    }
                }
                if (isfind == false)
                {
                    break;
                }
            }

            // Any remainder that is still nonzero, whether fractional or negative, goes whole onto
            // the first dish in sort order with quantity exactly 1.
            if (unusePrice != 0)
            {
                foreach (DataRowView drv in mDT.DefaultView)
                {
                    if (Convert.ToDecimal(drv["qty"]) == 1)
                    {
                        drv["newprice"] = Convert.ToDecimal(drv["newprice"]) + unusePrice;
                        unusePrice = 0;
                        break;
                    }
                }
            }

            // Next, the remainder goes to the first dish whose quantity divides it into an amount
            // of at most two decimals. For example, 0.10 over quantity 2 adds 0.05 per unit.
            if (unusePrice > 0)
            {
                //计算剩余的总价是否能被相应的消费数量整除,如果可以则,直接将增加的平均数加入至相应的菜品上
                foreach (DataRowView drv in mDT.DefaultView)
                {
                    if (Convert.ToDecimal(drv["qty"]) != 0)
                    {
                        decimal tempNewPrice = unusePrice / Convert.ToDecimal(drv["qty"]);
                        if (isTwoDecimalPlaces(tempNewPrice))
                        {
                            drv["newprice"] = Convert.ToDecimal(drv["newprice"]) +tempNewPrice;
                            unusePrice = 0;
                            break;
                        }
                    }
                }
            }

            // Finds the dish with the smallest quantity. The strict comparison keeps the earliest
            // one in sort order on a tie, and rows with zero quantity can be chosen.
            if (unusePrice > 0)
            {
                string foodid = string.Empty;
                decimal leaseQty = 0;
                foreach (DataRowView drv in mDT.DefaultView)
                {
                    if (foodid == string.Empty)
                    {
                        foodid = drv["foodid"].ToString();
                        leaseQty = Convert.ToDecimal(drv["qty"]);
                    }
                    else
                    {
                        if (leaseQty > Convert.ToDecimal(drv["qty"]))
                        {
                            foodid = drv["foodid"].ToString();
                            leaseQty = Convert.ToDecimal(drv["qty"]);
                        }
                    }
                }

                //并将剩余的相加到相应的菜品上
                foreach (DataRowView drv in mDT.DefaultView)
                {
                    if (Convert.ToDecimal(drv["qty"]) != 0&&foodid ==drv["foodid"].ToString())
                    {
                        //计算剩余的总价是否能被相应的消费数量整除,没有小数点后，则以1分计，有小数点后，则以整数计
                        decimal newprice = Convert.ToDecimal((unusePrice / Convert.ToDecimal(drv["qty"])).ToString("0.00"));
                        drv["newprice"] = Convert.ToDecimal(drv["newprice"]) + newprice;
                            break;
                    }
                }
            }

            return mDT;
        }


        private bool isTwoDecimalPlaces(decimal mDec)
        {
            // True when the value, formatted to five decimals, ends in "000", meaning at most two
            // significant decimals. For example, 0.25 becomes "0.25000" and returns true, while
            // 0.125 becomes "0.12500" and returns false.
            string mDecString=mDec.ToString("0.00000");
            if (mDecString.Substring(mDecString.Length-3) == "000")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a temporary dish through TempFood, reloads it as a NewMealBusinessDataSet row,
        /// adds that row to foodDT and returns it. The result is null when GetAFood finds nothing.
        /// </summary>
        public NewMealBusinessDataSet.FoodsRow PdaAddTempFood(string FoodNo,string FoodName,string Specification, decimal mPrice)
        {
            TempFood tempFood = new TempFood();

            //新增临时菜
            NewMealBusinessDataSet.FoodTypesRow foodtypeRow = null;
            // A two-character FoodNo is treated as a food-type number rather than a dish number.
            // It is then cleared so that a dish number is always generated for it.
            if (FoodNo.Length == 2)
            {
                foreach (NewMealBusinessDataSet.FoodTypesRow row in foodtypeDT)
                {
                    if (row.No == FoodNo)
                    {
                        foodtypeRow = row;
                        break;
                    }
                }
                FoodNo = string.Empty;
            }

            // Type fallback order: the matching type, then the type numbered "99", then the first
            // row of foodtypeDT, which must not be empty.
            if (foodtypeRow == null)
            {
                foreach (NewMealBusinessDataSet.FoodTypesRow row in foodtypeDT)
                {
                    if (row.No == "99")
                    {
                        foodtypeRow = row;
                        break;
                    }
                }
            }
            if (foodtypeRow == null)
            {
                foodtypeRow = foodtypeDT[0];
            }


            if (FoodNo == string.Empty)
            {
                // A null number from TempFood means no temporary number is available. This is
                // raised as an exception rather than adding the dish.
                FoodNo = tempFood.GetCurrTempFoodNo();
                if (FoodNo == null)
                {
                    throw new Exception("加菜失败，临时菜已加满，不能再添加 \r\n");
                }
            }

            FoodDataSet.FoodsRow food = tempFood.AddATempFood(FoodNo, FoodName, Specification, mPrice, foodtypeRow.Id);

            NewMealBusinessDataSet.FoodsRow newFoodRow = null;
            newFoodRow = GetAFood(food.Id);
            if (newFoodRow != null)
            {
                foodDT.ImportRow(newFoodRow);
            }

            return newFoodRow;
        }






        #region  pda如果单getbillinfo不行则使用这个方法
        /// <summary>
        /// Reloads the bill for the current tableRow, taking the first bill returned as BillRow,
        /// and refills the rest of the state through GetBillInfo. This throws if the table has no
        /// bill.
        /// </summary>
        public void PdaReturnGetInfo()
        {
            billDT = billTa.GetDataByDiningTableId(this.tableRow.Id);
            BillRow = billDT[0];

            GetBillInfo(BillRow.Id);

            
        }
        #endregion


        #region 检测操作员权限
        /// <summary>
        /// 检测 操作员权限
        /// </summary>
        /// <param name="mPowerName">对应权限表的名称</param>
        /// <param name="mEmployeeNo">员工编码：工号</param>
        /// <returns>true:有权限；false:无权限</returns>
        public bool CheckEmployeePower(string mPowerName, string mEmployeeNo)
        {
            // Employee number "001" passes every power check without a database lookup.
            if (mEmployeeNo == "001")
            {
                return true;
            }

            // The adapter returns a nullable count. Both null and 0 mean the employee lacks the
            // power.
            int? hasPower = billTa.CheckEmPower(mPowerName, mEmployeeNo);
            if (hasPower == null || hasPower == 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region

        /// <summary>
        /// Bills without a club card are never limited. Otherwise, the card's existing ordered
        /// amount plus mAddFoodSum must not exceed the balance minus MealEnvironment.CardCost. For
        /// example, balance 500, cost 20, 400 already ordered and 100 more gives 500 &gt; 480, so a
        /// message is shown and false is returned.
        /// </summary>
        public bool CheckCardAmountLimit(decimal mAddFoodSum)
        {
            if (BillRow.IsClubCardNoNull() || BillRow.ClubCardNo == string.Empty)
            {
                return true;
            }

            CRMBLLDataSet.V_ClubCardsRow vcardrow = clubcard.GetAClubCardFromCenter(BillRow.ClubCardNo);
            decimal? amount = (decimal?)billTa.GetCardOrderFoodSum(BillRow.ClubCardNo);
            decimal edecAmount = 0;
            if (amount == null)
            {
                edecAmount = 0;
            }
            else
            {
                edecAmount =(decimal) amount;
            }
            if ((edecAmount+mAddFoodSum) > (vcardrow.Balance - MealEnvironment.CardCost))
            {
                HshotelMessage.CheckInformationMessage("点菜金额大于会员卡可用金额" + (vcardrow.Balance - MealEnvironment.CardCost).ToString());
                return false;
            }

            return true;
        }


        /// <summary>
        /// 预订单开台
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="diningTableId"></param>
        /// <param name="numberOfAdults"></param>
        /// <param name="WaiterId"></param>
        /// <param name="OpetatorId"></param>
        /// <returns></returns>
        public Guid ResevedOpenTable(Guid orderId, Guid diningTableId, int numberOfAdults, Guid? WaiterId, Guid OpetatorId)
        {
                // Opens one table of a reservation. It validates that the reservation still lists
                // this table and that the table status is 2, then fills in the arranged-table row,
                // saves it, copies the reserved dishes to it, marks the reservation Done and
                // returns its BillId. A null table list or a missing table is reported as an
                // exception.
                MealBusinessDataSet.Meal_ArrangedTablesDataTable leaseTableDT = mealbusiness.GetMeal_ArrangeTables(orderId);
                if (leaseTableDT == null)
                {
                    throw new Exception("预订单已被修改，请确认");
                }

                DataRow[] leaserows = leaseTableDT.Select("DiningTableId='" + diningTableId.ToString() + "'");

                if (leaserows == null || leaserows.Length == 0)
                {
                    throw new Exception("预订单中不包含此台位");
                }

                MealBusinessDataSet.V_DiningTablesRow newtablerow = diningtable.GetAV_DiningTable(diningTableId);
                if (newtablerow.TableStatus != 2)
                    throw new Exception("此台位不是预订状态，不能预订开台");

                // If the reservation lists the table more than once, only the first matching
                // arrangement row is opened.
                MealBusinessDataSet.Meal_ArrangedTablesRow leaserow = leaserows[0] as MealBusinessDataSet.Meal_ArrangedTablesRow;
                leaserow.NumberOfAdults = numberOfAdults;
                if (WaiterId.HasValue)
                {
                    leaserow.WaiterId = WaiterId.Value;
                }
                else
                {
                    leaserow.SetWaiterIdNull();
                }

                leaserow.Status = 4; //预订后设置离位状态
                leaserow.ArrangeDatetime = HsHotelEnvironment.GetServerDatetime();
                leaserow.BusinessDate = MealEnvironment.BusinessDate;
                leaserow.BusinessHourId = MealEnvironment.BusinessHour.Id;
                leaserow.OperatorId = OpetatorId;

                // The arrangement is saved before the reserved dishes are copied and the
                // reservation is closed, because both later steps refer to this arrangement's Id.
                new DBDining().UpdateMeal_ArrangedTable(leaserow, true);

                mealbusiness.CopyReservedArrangeFoods(orderId, leaserow.Id);

                new ReservedOrder().UpdateReservedOrderStatus(EnumReservedStatus.Done, orderId);
                return leaserow.BillId;
        }
        #endregion

        #region
        /// <summary>
        /// Moves mTransQuantity of a dish from the current table to mTransferTableId in the
        /// database first, then brings the local tables in line. A full move removes the row, and a
        /// partial move reduces the displayed quantity and reloads the order row from the database.
        /// </summary>
        public void TransferOrderFood(NewMealBusinessDataSet.OrderFoodsRow oRow,Guid mTransferTableId,decimal mTransQuantity)
        {
            #region

            try
            {
                // The stored procedure does the actual transfer, so the local tables are only
                // edited after it returns without throwing.
                billTa.Meal_TransferOrderFood(oRow.Id, tableRow.Id,mTransferTableId,HsHotelEnvironment.CurrentOperator.Id,mTransQuantity);

                #region 更新数据集对象
                NewMealBusinessDataSet.OrderFoodsRow TempOrderRow = orderFoodsDT.FindById(oRow.Id);

                NewMealBusinessDataSet.OrderFoodsRow disTempOrderRow = dispayOrderFoodsDT.FindById(oRow.Id);
                //如果要转台菜的数量（mTransQuantity）,等于菜品数量
                if (TempOrderRow.Quantity == mTransQuantity)
                {
                    //如果是特定段菜，并且当时设置为1股一价时，将1股一价的菜品一起收起来（因为转台魔块，所以特定段菜的那个菜倾为第一个菜）
                    for (int i = 0; i < dispayOrderFoodsDT.Rows.Count; )
                    {
                        NewMealBusinessDataSet.OrderFoodsRow spefoodrow = dispayOrderFoodsDT[i];
                        if (spefoodrow.IsProduction == true && spefoodrow.FoodTypeId == disTempOrderRow.Id)
                        {
                            dispayOrderFoodsDT.RemoveOrderFoodsRow(spefoodrow);
                        }
                        else
                        {
                            i++;
                        }
                    }
                    //将菜先在相类表中的订单菜清除 

                    orderFoodsDT.RemoveOrderFoodsRow(TempOrderRow);
                    dispayOrderFoodsDT.RemoveOrderFoodsRow(disTempOrderRow);
                }
                else
                {

                    // The displayed amounts are recomputed as quantity times price, with no
                    // discount, so Charge4Food simply equals Dues4Food here.
                    disTempOrderRow.Quantity = disTempOrderRow.Quantity - mTransQuantity;
                    disTempOrderRow.Dues4Food = disTempOrderRow.Quantity * disTempOrderRow.Price;
                    disTempOrderRow.Charge4Food = disTempOrderRow.Dues4Food;

                    NewMealBusinessDataSet.OrderFoodsDataTable treatordDT = orderfoodsTa.GetDataByOrderFoodId(disTempOrderRow.Id);
                    NewMealBusinessDataSet.OrderFoodsRow disTempOrderTreatOrderRow = null;
                    if (treatordDT != null && treatordDT.Rows.Count > 0)
                    {
                        disTempOrderTreatOrderRow = treatordDT[0];
                    }

                    //自己人di不能找换菜的那个，还是通过数据库查找后，导进orderfood表中
                    orderFoodsDT.RemoveOrderFoodsRow(TempOrderRow);
                    orderFoodsDT.ImportRow(disTempOrderTreatOrderRow);
                    disTempOrderRow.Comment = disTempOrderTreatOrderRow.Comment;

                }
                #endregion
                #endregion
            }
            catch (Exception err)
            {
                throw err;
            }

        }
        #endregion
        #region
        /// <summary>
        /// 卡验证
        /// </summary>
        /// <param name="mCardType">卡类型：1、检查折扣卡</param>
        /// <param name="mCardNo">卡号</param>
        /// <returns></returns>
        public string EvsaRioZZSK(string mCardType, string mCardNo, string mCardPwd)
        {
            // Builds a text reply for a card swipe. Failure replies start with "0" and end with
            // "\r\n0". Type "3" checks a waiter card against the employee tables; any other type
            // checks a club card from the center. Successful replies use fixed-width, space-padded
            // fields.
            CRMBLLDataSet.V_ClubCardsRow cardrow;
            if (mCardType == "3")
            {
                //验证服务员
                EmployeeDataSet.EmployeesRow employeerow=null;

                //获取服务员
                foreach (EmployeeDataSet.EmployeesExpandRow erow in mEmployeeExDT)
                {
                    if (erow.IsEmployeeCardNoNull() == false && erow.EmployeeCardNo == mCardNo)
                    {
                        employeerow = emDT.FindById(erow.Id);
                        break;
                    }
                }
                if (employeerow == null)
                {
                    return "0卡号不存在！\r\n0";
                }

                // An empty password skips the password check, so the card number alone is enough
                // to identify the waiter.
                if (mCardPwd != string.Empty)
                {
                    //验证服务员密码
                    employeerow = employee.GetAnEmployee(employeerow.Id, HotelPassword.EncryptPasswordDES(mCardPwd));
                    if (employeerow == null)
                    {
                        return "0服务员密码不正确！\r\n0";
                    }
                }

                string employeename = employeerow.EmployeeNo;
                // The employee number is right-padded with spaces to at least five characters but
                // never truncated. For example, "12" becomes "12   " before the name is appended.
                for (; (employeename.Length < 5); employeename = employeename + " " ) ;

                return "3"
                   + employeename+employeerow.EmployeeName
                   + "\r\n1"
                    ;
            }
            else
            {
                cardrow = clubcard.GetAClubCardFromCenter(mCardNo);
                if (cardrow == null)
                {
                    return "0卡号不存在！\r\n0";
                }

                // Only status "2" is usable. Statuses "1" and "4" get their own messages, and any
                // other status gets a generic one.
                if (cardrow.Status == "1" )
                {
                    return "0会员卡处于登记状态，不能使用！\r\n0";
                }
                else if (cardrow.Status == "4")
                {
                    return "0会员卡处于停用状态，不能使用！\r\n0";
                }
                else if (cardrow.Status != "2")
                {
                    return "0会员卡处于状态错误，不能使用！\r\n0";
                }

                //金额格式调整
                string customerbalance = cardrow.Balance.ToString("0.00");;
                // The balance is formatted to two decimals and left-padded to nine characters. For
                // example, 123.4 becomes "   123.40".
                for (; (customerbalance.Length < 9); customerbalance = " " + customerbalance)
                {
                }

                if (cardrow.IsOwnerIdNull())
                {
                    return "1\r\n"
                        + mCardType
                        + customerbalance
                        ;
                }
                else
                {
                    // The customer name is padded or cut to exactly ten characters, so the balance
                    // that follows always starts at the same position. Cards without an owner omit
                    // the name field entirely.
                    string customername = cardrow.CustomerName;
                    for (; (customername.Length < 10); customername = customername + " ")
                    {
                    }
                    if (customername.Length > 10)
                    {
                        customername = customername.Substring(0, 10);
                    }
                    return "1\r\n"
                        + mCardType
                        + customername
                        + customerbalance
                        ;
                }

            }
        }

        public void EvsaRioOpenTable()
        {
        }

        #endregion
    }
}

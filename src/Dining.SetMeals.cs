/*
 * Handles set meals on a dining table's orders: checking a set's cost, creating set-meal orders
 * and replacing their dishes, and recomputing dish prices so that they add up to the set price.
 * Creation and food updates first validate the dish details through IsOrderFood and then pass the
 * work to dbDining. The resulting rows are put back into the cached meal_CaptainsOrdersDataTable,
 * or into the row behind CaptainsOrders, so later lookups see the change. ReCalcSuitFoodsPrice
 * walks the orders under mSuitCaptainsRow and spreads each set's total over its dishes through
 * SetSuitFoodsPrice. Two approver properties read and write approver ids on meal_BillsRow.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Obneza.Meal;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal {
    public partial class Dining {
        #region 套餐开始
        
        #region 套餐控制
        /// <summary>
        /// Returns true when every enabled check passes and throws an exception otherwise. A null
        /// order row, or one with no CaptainsOrders4Suit, skips every check and returns true.
        /// </summary>
        public bool ControlSuitCost(Obneza.HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow MealCaptainsOrderRow) {
            decimal suitTotal = 0, captainOrderSuiteTotal = 0;
            MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitData = null;
            MealBusinessBaseInfoDataSet.SuitsRow SuitRow = null;
            if (MealCaptainsOrderRow != null && MealCaptainsOrderRow.CaptainsOrders4Suit != null) {
                suitData = MealCaptainsOrderRow.CaptainsOrders4Suit;
                // Value the set is sold for: the number of sets times the price of one set.
                captainOrderSuiteTotal = (decimal)suitData.Quantity * suitData.Price4Suit;
                // List-price value of the dishes actually ordered, used below for the price-range
                // and dish-total cap checks.
                suitTotal = GetTotal4Suit(MealCaptainsOrderRow.OrderFoods);
                IDictionary<string, string> dic = null;
                // On a PDA the permissions come from the operator stored on the order. Otherwise
                // they come from the operator logged in here. Either permission set can switch off
                // the profit and price checks through the keys below.
                if (MealEnvironment.IsPDA) {
                    dic = Obneza.Common.HsHotelEnvironment.GetPermit(MealCaptainsOrderRow.OperatorId);
                }
                else {
                    dic = Obneza.Common.HsHotelEnvironment.GetPermit(Obneza.Common.HsHotelEnvironment.CurrentOperator.Id);
                }
                if (MealEnvironment.IsControlSuitProfitRate && !dic.ContainsKey("NoControlByProfit"))
                {
                    //利润率需要控制
                    decimal profit = suitData.SuitProfitRate, downProfit = MealEnvironment.SuitProfitRateLowerLimit, upProfit = MealEnvironment.SuitProfitRateLimit;

                    // The suggested surcharge lifts the profit rate to the lower limit. Example: a
                    // set total of 1000, profit 0.30 and a lower limit of 0.40 give
                    // 1000*0.10/0.60, shown as 166.67.
                    if (profit < downProfit) {
                        throw new Exception(string.Format("套餐利润率低于下限，需要调菜或至少加收{0}元。", (captainOrderSuiteTotal * (downProfit - profit) / (1 - downProfit)).ToString("0.00")));
                    }
                    if (profit > upProfit) {
                        throw new Exception(string.Format("套餐利润率超过上限，需要调菜。", new object[0]));
                    }

                }
                // The captainOrderSuiteTotal > 0 guard keeps the division below from dividing by
                // zero, so a zero-priced set is never range-checked.
                if (MealEnvironment.IsControlTatolPrice && !dic.ContainsKey("NoControlByPrice") && captainOrderSuiteTotal > 0) {
                    //套餐金额需要控制
                    decimal percent = Math.Abs((captainOrderSuiteTotal - suitTotal) / captainOrderSuiteTotal);
                    if (percent > MealEnvironment.TotalPriceRange) {
                        throw new Exception("套餐金额超出合理范围，不能落单");
                    }
                }
                // Only sets linked to a defined suit have a dish-total cap. A MaxFoodsTotal of 0
                // means the suit has no cap.
                if (!suitData.IsSuitIdNull()) {
                    SuitRow = new Suit().GetASuit(suitData.SuitId);
                    if (SuitRow != null) {
                        decimal SuitMaxFoodsTotal = SuitRow.MaxFoodsTotal;
                        if (SuitMaxFoodsTotal != 0 && suitTotal > SuitRow.MaxFoodsTotal) {
                            throw new Exception($"套餐菜金合计“{suitTotal.ToString("0.00")}”超过菜金上限“{SuitRow.MaxFoodsTotal.ToString("0.00")}”，不能落单");
                        }
                    }
                }

            }
            return true;
        }
        #endregion
        /// <summary>
        /// Static, so the food lookup it reads, v_AllFoods4OrderDataTable, is a static member. It
        /// uses current list prices, not the Price stored on each order row, so the rebalancing
        /// done by SetSuitFoodsPrice does not change its result.
        /// </summary>
        public static decimal GetTotal4Suit(HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsDataTable mOrderFoods) {
            decimal total = 0;
            HsHotelDAL.MealDAL.MealBusinessDataSet.V_Foods4OrderRow v_Foods4OrderRow = null;
            HsHotelDAL.MealDAL.FoodDataSet.FoodMultiSpecificationRow specificationRow = null;
            foreach (HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_OrderFoodsRow item in mOrderFoods) {
                // A food missing from the lookup adds nothing to the total and raises no error.
                v_Foods4OrderRow = v_AllFoods4OrderDataTable.FindById(item.FoodId);
                if (v_Foods4OrderRow != null) {
                    // Specification "0" means the food's base price. Any other value is priced
                    // from the food's multi-specification rows. An unknown specification also adds
                    // nothing.
                    if (item.SpecificationNo == "0") {
                        total += v_Foods4OrderRow.Price * item.Quantity;
                    }
                    else {
                        specificationRow = v_Foods4OrderRow.MultiSpeci.FindByFoodIdAndSptNo(item.FoodId, item.SpecificationNo);
                        if (specificationRow != null) {
                            total += specificationRow.Price * item.Quantity;
                        }
                    }
                }
            }
            return total;
        }
        /// <summary>
        /// Adds a set-meal order under mSuitCaptainsRow using the suit's stored dish details.
        /// Without suitId it creates an open set with no defined suit, so suitRow stays null.
        /// </summary>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow AddSuitCaptainsOrder(int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType, Guid OrdererId, int quantity, Guid? suitId,bool IsPromotionFoods, decimal promotionPriceDis ,Guid PromotionId) {
            // A set may only be added while the table is dining or has been ordered. Any other
            // status is rejected before any lookup.
            if (this.diningTablesRow.TableStatus == (short)EnumArrangedTableStatus.Dining || this.diningTablesRow.TableStatus == (short)EnumArrangedTableStatus.Ordered) {
                if (this.mSuitCaptainsRow != null) {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = null;
                    // Every set created here is passed on as a single set type.
                    byte suitType = (byte)SuitType.Single;
                    if (suitId.HasValue) {
                        suitRow = this.mSuit.GetASuit(suitId.Value);
                        if (suitRow == null) {
                            throw new Exception("没有找到对应的套餐");
                        }
                        MealBusinessBaseInfoDataSet.SuitDetailsDataTable detailsTable = suitRow.SuitDetails;
                        string failOrderReason = string.Empty;
                        // Checks that the suit's dishes can be ordered for the requested number of
                        // sets. The checked table is then put back on suitRow, which is what
                        // dbDining receives.
                        if (!IsOrderFood(detailsTable, quantity, out failOrderReason)) {
                            throw new Exception(failOrderReason);
                        }
                        suitRow.SuitDetails = detailsTable;
                    }
                    HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow mOrdersRow = this.dbDining.AddSuitCaptainsOrder(this.ArrangedTable.Id, this.mSuitCaptainsRow.Id, numberOfGuests, price4Suit, suitPriceType, OrdererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id, quantity, suitRow, suitType,IsPromotionFoods,promotionPriceDis,PromotionId);
                    if (mOrdersRow == null) {
                        throw new Exception("加套餐单失败");
                    }
                    // ImportRow adds a copy, so the method returns the row found in the cached
                    // table rather than mOrdersRow. The returned row's dish and set data are then
                    // reattached to that copy.
                    this.meal_CaptainsOrdersDataTable.ImportRow(mOrdersRow);
                    HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow result = this.meal_CaptainsOrdersDataTable.FindById(mOrdersRow.Id);
                    result.OrderFoods = mOrdersRow.OrderFoods;
                    result.CaptainsOrders4Suit = mOrdersRow.CaptainsOrders4Suit;
                    return result;
                }
                else {
                    throw new Exception("没有找到套餐单据，无法生成套餐点菜单");
                }
            }
            else {
                throw new Exception("此台位不是就餐或预订状态，不允许加单！");
            }

        }

        /// <summary>
        /// Same as the overload above, except that the caller's changeDetailsDT, such as a set with
        /// dishes swapped, is validated and sent instead of the suit's stored details.
        /// </summary>
        public HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow AddSuitCaptainsOrder(int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType, Guid OrdererId, int quantity, Guid? suitId, MealBusinessBaseInfoDataSet.SuitDetailsDataTable changeDetailsDT, bool IsPromotionFoods, decimal promotionPriceDis, Guid PromotionId) {
            if (this.diningTablesRow.TableStatus == (short)EnumArrangedTableStatus.Dining || this.diningTablesRow.TableStatus == (short)EnumArrangedTableStatus.Ordered) {
                if (this.mSuitCaptainsRow != null) {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = null;
                    byte suitType = (byte)SuitType.Single;
                    if (suitId.HasValue) {
                        suitRow = this.mSuit.GetASuit(suitId.Value);
                        if (suitRow == null) {
                            throw new Exception("没有找到对应的套餐");
                        }
                        MealBusinessBaseInfoDataSet.SuitDetailsDataTable detailsTable = changeDetailsDT;
                        string failOrderReason = string.Empty;
                        if (!IsOrderFood(detailsTable, quantity, out failOrderReason)) {
                            throw new Exception(failOrderReason);
                        }
                        // Replaces the suit's details with the caller's table, so the database
                        // layer builds the order from the changed dishes.
                        suitRow.SuitDetails = detailsTable;
                    }
                    HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow mOrdersRow = this.dbDining.AddSuitCaptainsOrder(this.ArrangedTable.Id, this.mSuitCaptainsRow.Id, numberOfGuests, price4Suit, suitPriceType, OrdererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id, quantity, suitRow, suitType, IsPromotionFoods, promotionPriceDis, PromotionId);
                    if (mOrdersRow == null) {
                        throw new Exception("加套餐单失败");
                    }
                    this.meal_CaptainsOrdersDataTable.ImportRow(mOrdersRow);
                    HsHotelDAL.MealDAL.MealBusinessDataSet.Meal_CaptainsOrdersRow result = this.meal_CaptainsOrdersDataTable.FindById(mOrdersRow.Id);
                    result.OrderFoods = mOrdersRow.OrderFoods;
                    result.CaptainsOrders4Suit = mOrdersRow.CaptainsOrders4Suit;
                    return result;
                }
                else {
                    throw new Exception("没有找到套餐单据，无法生成套餐点菜单");
                }
            }
            else {
                throw new Exception("此台位不是就餐或预订状态，不允许加单！");
            }

        }
        
        /// <summary>
        /// Rewrites the set header of an existing order (guests, price type, unit price, quantity)
        /// and saves it. Both the order and its set row must exist, or an exception is thrown
        /// before anything is changed.
        /// </summary>
        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow UpdateSuitStandard(Guid CaptainsOrderId, int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType, int suitQty, Guid? OrdererId) {
            MealBusinessDataSet.Meal_CaptainsOrdersRow meal_CaptainsOrdersRow = this.CaptainsOrders.FindById(CaptainsOrderId);
            if (meal_CaptainsOrdersRow == null) {
                throw new Exception("没有找到点菜单据");
            }
            MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow captainsOrders4SuitsRow = this.mSuit.GetAMeal_CaptainsOrders4Suit(CaptainsOrderId);
            if (captainsOrders4SuitsRow == null) {
                throw new Exception("没有找到此单据下的套餐");
            }
            captainsOrders4SuitsRow.NumberOfGuests = numberOfGuests;
            captainsOrders4SuitsRow.PriceType = (byte)suitPriceType;
            captainsOrders4SuitsRow.Price4Suit = price4Suit;
            captainsOrders4SuitsRow.Quantity = suitQty;
            // Only an open set with no SuitId gets a generated name, built from the guest count
            // and the rounded total. Example: 4 guests, price 150 and quantity 2 give a total of
            // 300 and the name 4人300元套餐.
            if (captainsOrders4SuitsRow.IsSuitIdNull()) {
                decimal suitTotal = decimal.Round(price4Suit * (decimal)captainsOrders4SuitsRow.Quantity, 2);
                captainsOrders4SuitsRow.SuitName = numberOfGuests.ToString() + "人" + suitTotal.ToString() + "元套餐";

            }
            this.dbDining.SuitOrderUpdate(captainsOrders4SuitsRow);
            // The orderer is changed and saved only when one is supplied. The short overload
            // always passes null.
            if (OrdererId.HasValue) {
                meal_CaptainsOrdersRow.OrdererId = OrdererId.Value;
                this.dbDining.UpdateMeal_CaptainsOrder(meal_CaptainsOrdersRow);
            }
            // The freshly loaded set row is attached to the cached order so that callers reading
            // CaptainsOrders see the new values.
            meal_CaptainsOrdersRow.CaptainsOrders4Suit = captainsOrders4SuitsRow;
            return captainsOrders4SuitsRow;
        }
        public MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow UpdateSuitStandard(Guid CaptainsOrderId, int numberOfGuests, decimal price4Suit, EnumSuitPriceType suitPriceType, int suitQty) {
            // Keeps the current orderer.
            return this.UpdateSuitStandard(CaptainsOrderId, numberOfGuests, price4Suit, suitPriceType, suitQty, null);
        }


        /// <summary>
        /// Replaces the dishes of an existing set order with the stored details of the given suit.
        /// This is allowed only while none of its dishes has been submitted.
        /// </summary>
        public void UpdateSuitFoods(Guid CaptainOrderId, Guid suitId, int quantity, bool IsSuitPriceFixed,bool IsPromotionFoods, decimal promotionPriceDis, Guid PromotionId) {
            MealBusinessDataSet.Meal_CaptainsOrdersRow meal_CaptainsOrdersRow = this.meal_CaptainsOrdersDataTable.FindById(CaptainOrderId);
            if (meal_CaptainsOrdersRow != null) {
                if (this.IsSubmitFoods(CaptainOrderId)) {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = this.mSuit.GetASuit(suitId);
                    MealBusinessBaseInfoDataSet.SuitDetailsDataTable detailsTable = suitRow.SuitDetails;
                    string failOrderReason = string.Empty;
                    if (!IsOrderFood(detailsTable, quantity, out failOrderReason)) {
                        throw new Exception(failOrderReason);
                    }
                    suitRow.SuitDetails = detailsTable;
                    // dbDining returns the order's new dish table, which replaces the cached
                    // OrderFoods. The set row is then reloaded so its header matches the new suit.
                    meal_CaptainsOrdersRow.OrderFoods = this.dbDining.UpdateSuitFoods(meal_CaptainsOrdersRow.Id, suitRow, quantity, Convert.ToByte('1'), IsSuitPriceFixed, meal_CaptainsOrdersRow.OrdererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id,IsPromotionFoods,promotionPriceDis,PromotionId);
                    meal_CaptainsOrdersRow.CaptainsOrders4Suit = this.mSuit.GetAMeal_CaptainsOrders4Suit(meal_CaptainsOrdersRow.Id);
                    return;
                }
                throw new Exception("当前套餐单据中有菜例已落单，不允许再选择套餐");
            }
            throw new Exception("没有找到单据");
        }

        /// <summary>
        /// Same as the overload above, but the caller's changeDetailDT, holding substituted dishes,
        /// is validated and applied instead of the suit's stored details.
        /// </summary>
        public void UpdateSuitFoods(Guid CaptainOrderId, Guid suitId, int quantity, bool IsSuitPriceFixed, MealBusinessBaseInfoDataSet.SuitDetailsDataTable changeDetailDT, bool IsPromotionFoods, decimal promotionPriceDis, Guid PromotionId) {
            MealBusinessDataSet.Meal_CaptainsOrdersRow meal_CaptainsOrdersRow = this.meal_CaptainsOrdersDataTable.FindById(CaptainOrderId);
            if (meal_CaptainsOrdersRow != null) {
                if (this.IsSubmitFoods(CaptainOrderId)) {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = this.mSuit.GetASuit(suitId);
                    MealBusinessBaseInfoDataSet.SuitDetailsDataTable detailsTable = changeDetailDT;
                    string failOrderReason = string.Empty;
                    if (!IsOrderFood(detailsTable, quantity, out failOrderReason)) {
                        throw new Exception(failOrderReason);
                    }
                    suitRow.SuitDetails = detailsTable;
                    meal_CaptainsOrdersRow.OrderFoods = this.dbDining.UpdateSuitFoods(meal_CaptainsOrdersRow.Id, suitRow, quantity, Convert.ToByte('1'), IsSuitPriceFixed, meal_CaptainsOrdersRow.OrdererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id, IsPromotionFoods, promotionPriceDis, PromotionId);
                    meal_CaptainsOrdersRow.CaptainsOrders4Suit = this.mSuit.GetAMeal_CaptainsOrders4Suit(meal_CaptainsOrdersRow.Id);
                    return;
                }
                throw new Exception("当前套餐单据中有菜例已落单，不允许再选择套餐");
            }
            throw new Exception("没有找到单据");
        }
        /// <summary>
        /// Despite its name, returns true when no dish on the order has been submitted, including
        /// when the order has no dishes. It returns false at the first submitted dish. The callers
        /// above use true as permission to replace the set's dishes.
        /// </summary>
        public bool IsSubmitFoods(Guid CaptainsOrderId) {
            MealBusinessDataSet.Meal_CaptainsOrdersRow captainOrders4Meal_ArrangedTableRow = this.CaptainsOrders.FindById(CaptainsOrderId);
            if (captainOrders4Meal_ArrangedTableRow == null) {
                throw new Exception("没有找到此单据");
            }
            if (captainOrders4Meal_ArrangedTableRow.OrderFoods != null && captainOrders4Meal_ArrangedTableRow.OrderFoods.Count > 0) {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow item in captainOrders4Meal_ArrangedTableRow.OrderFoods) {
                    if (item.IsSubmitted) {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Swaps one unsubmitted dish for another food. Through ref, the caller's row is replaced
        /// with the merged row held in the cached order.
        /// </summary>
        public void ChangeAFood (ref MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow, MealBusinessDataSet.V_Foods4OrderRow newFoodRow) {
            if (mOrderFoodRow.IsSubmitted) {
                throw new Exception("菜例已落单，不能调菜");
            }
            FoodDataSet.FoodsRow OldFoodsRow = this.mFood.GetAFood(mOrderFoodRow.FoodId);
            if (OldFoodsRow == null) {
                throw new Exception("没有找到菜例");
            };
            string failOrderReason = string.Empty;
            // The new food is validated for the quantity of the dish it replaces.
            if (!IsOrderFood(newFoodRow.Id, mOrderFoodRow.Quantity, out failOrderReason)) {
                throw new Exception(failOrderReason);
            }
            // The old food's Commission value is what dbDining.ChangeAFood receives as its price
            // argument.
            decimal price = OldFoodsRow.Commission;
            // The dish must be present both in the cached orders and in its order's dish table.
            // Otherwise an exception naming the dish is thrown.
            DataRow captainOrderDataRow = meal_CaptainsOrdersDataTable.FindById(mOrderFoodRow.CaptainsOrderId);
            if (captainOrderDataRow!=null) {
                DataRow orderFoodDataRow = ((MealBusinessDataSet.Meal_CaptainsOrdersRow)captainOrderDataRow).OrderFoods.FindById(mOrderFoodRow.Id);
                if (orderFoodDataRow != null) {
                    MealBusinessDataSet.Meal_OrderFoodsDataTable returnTable = dbDining.ChangeAFood(mOrderFoodRow.Id, newFoodRow, price);
                    // An empty result from dbDining leaves the ref row unchanged and raises no
                    // error.
                    if (returnTable.Count > 0) {
                        ((MealBusinessDataSet.Meal_CaptainsOrdersRow)captainOrderDataRow).OrderFoods.Merge(returnTable);
                        // Merge updates the cached dish table. The ref row then points at the
                        // merged row, matched by the first returned Id.
                        mOrderFoodRow = ((MealBusinessDataSet.Meal_CaptainsOrdersRow)captainOrderDataRow).OrderFoods.FindById(returnTable[0].Id);
                        if (mOrderFoodRow != null) {
                            // The avoid, taste and method lists are copied onto the merged row one
                            // by one from the returned row.
                            mOrderFoodRow.AvoidCertainList = returnTable[0].AvoidCertainList;
                            mOrderFoodRow.TasteList = returnTable[0].TasteList;
                            mOrderFoodRow.ProductionMethodList = returnTable[0].ProductionMethodList;
                        }
                    }
                }
                else {
                    throw new Exception("没找到" + mOrderFoodRow.FoodName+"!");
                }
            }
            else {
                throw new Exception("没找到" + mOrderFoodRow.FoodName+"所在的菜单!");
            }
            
        }
        /// <summary>
        /// Recomputes prices for every order that belongs to the current set-meal parent. Orders
        /// are processed one after another, so an exception on a later order leaves earlier orders
        /// already saved.
        /// </summary>
        public void ReCalcSuitFoodsPrice () {
            if (CaptainsOrders != null) {
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow mOrdersRow in CaptainsOrders) {
                    if(mSuitCaptainsRow!=null&&mOrdersRow.CaptainsOrderId==this.mSuitCaptainsRow.Id) { 
                        MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow suitRow = mOrdersRow.CaptainsOrders4Suit;
                    if (suitRow == null) {
                        //套餐点菜单和套餐单据没有关系
                        throw new Exception("没有找到此单据下的套餐");
                    }
                    MealBusinessDataSet.Meal_OrderFoodsDataTable meal_OrderFoodsDataTable;
                    // Sets priced by dining area get a new unit price from CalcPrice4Suit, which
                    // is saved through UpdateSuitStandard. Their dish prices are not rebalanced.
                    if (suitRow.PriceType == (byte)EnumSuitPriceType.DiningArea) {
                        
                        suitRow.Price4Suit = CalcPrice4Suit(mOrdersRow, suitRow.Quantity);
                        
                        mOrdersRow.CaptainsOrders4Suit = this.UpdateSuitStandard(mOrdersRow.Id, suitRow.NumberOfGuests, suitRow.Price4Suit, EnumSuitPriceType.DiningArea, suitRow.Quantity);
                    }
                    else {
                        //如果不是区域定价
                        decimal qty = 0, 菜金计算套餐价 = 0;
                        foreach (MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow in mOrdersRow.OrderFoods) {
                            qty += mOrderFoodRow.Quantity;
                            菜金计算套餐价 += mOrderFoodRow.Price * mOrderFoodRow.Quantity;

                        }

                        // A set with a positive price must have dishes, and those dishes must have
                        // a positive total. Otherwise the price can't be spread and checkout is
                        // refused until dishes are added or the price is set to zero.
                        if (qty <= 0 && suitRow.Price4Suit > 0) {
                            throw new Exception("套餐 " + suitRow.SuitName + " 没有菜例，需要增加菜例或将套餐标准调为零，才能结账");
                        }
                        if (suitRow.Price4Suit > 0 && 菜金计算套餐价 <= 0) {
                            throw new Exception("套餐 " + suitRow.SuitName + " 菜例金额合计为零，需要增加菜例或将套餐标准调为零，才能结账");
                        }
                        meal_OrderFoodsDataTable = mOrdersRow.OrderFoods;
                        // Spreads quantity times unit price over the dishes. If the set is on
                        // promotion, the promotion discount is spread the same way afterwards.
                        SetSuitFoodsPrice((decimal)suitRow.Quantity * suitRow.Price4Suit, ref meal_OrderFoodsDataTable);
                        if (suitRow.IsPromotion) {
                            SetSuitFoodsPricePromotionDis((decimal)suitRow.Quantity * suitRow.PricePromotionDis, ref meal_OrderFoodsDataTable, suitRow.PricePromotionId);
                        }
                        //保存
                        dbDining.UpdateMeal_OrderFoodsRow(meal_OrderFoodsDataTable);
                        // The rebalanced table is saved first and then reassigned to the order.
                        mOrdersRow.OrderFoods = meal_OrderFoodsDataTable;
                    }
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites dish prices so that quantity times price over all dishes equals sumSuitTotal,
        /// using whole-unit prices. A target of zero leaves the table unchanged and returns false.
        /// If the current prices already add up to the target, it returns true without changes.
        /// </summary>
        private bool SetSuitFoodsPrice (decimal sumSuitTotal, ref MealBusinessDataSet.Meal_OrderFoodsDataTable detailsTable) {
            if (sumSuitTotal == 0) {
                return false;
            }
            //计算菜金计算套餐金额
            decimal compareSuitTotal = 0;
            decimal suitDiffer = 0;
            decimal newPrice;
            decimal foodQtySum = 0;
            foreach (DataRow dataRow in detailsTable) {
                compareSuitTotal += Convert.ToDecimal(dataRow["Quantity"]) * Convert.ToDecimal(dataRow["Price"]);
                foodQtySum += Convert.ToDecimal(dataRow["Quantity"]);
            }
            if (compareSuitTotal == sumSuitTotal) {
                return true;
            }
            
            //源套餐表合并
            FoodDataSet.FoodsRow foodRow = null;
            Food mFood = new Food();
            
            MealBusinessDataSet.Meal_OrderFoodsDataTable mergeTable = new MealBusinessDataSet.Meal_OrderFoodsDataTable();

            compareSuitTotal = 0;
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow in detailsTable) {
                bool blHave = false;
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow mergeRow in mergeTable) {
                    if (mergeRow.FoodId == mOrderFoodRow.FoodId) {
                        mergeRow.Quantity = mergeRow.Quantity + mOrderFoodRow.Quantity;
                        blHave = true;
                        break;
                    }
                }
                // Before scaling, each dish is reset to its list price looked up by FoodNo, and
                // compareSuitTotal is rebuilt from those prices. A dish whose food isn't found
                // keeps its current price.
                foodRow = mFood.GetAFood(mOrderFoodRow.FoodNo);
                if (foodRow != null) {
                    mOrderFoodRow.Price = foodRow.Price;
                }
                compareSuitTotal += mOrderFoodRow.Quantity * mOrderFoodRow.Price;
                if (!blHave) {
                    // Rows with the same FoodId are merged into one row with their summed
                    // quantity, so later steps give all of them a single price.
                    mergeTable.ImportRow(mOrderFoodRow);
                }
            }
            // Most expensive dishes first, then higher quantities, so scaling and the +1 top-ups
            // reach them first.
            mergeTable.DefaultView.Sort = "Price DESC,Quantity DESC";
            MealBusinessDataSet.Meal_OrderFoodsDataTable sortedTable = new MealBusinessDataSet.Meal_OrderFoodsDataTable();
            foreach (DataRowView item in mergeTable.DefaultView) {
                MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow = item.Row as MealBusinessDataSet.Meal_OrderFoodsRow;
                sortedTable.ImportRow(orderFoodsRow);
            }
            
            // A dish total of zero or less can't be scaled, so the method returns true and leaves
            // the details untouched.
            if (compareSuitTotal <= 0) {
                return true;
            }
            suitDiffer = sumSuitTotal;
            //无论怎么设置， 套餐总金额也为不变
            for (int i = 0; i < sortedTable.Count; i++) {
                if (sortedTable[i].Quantity == 0) {
                    continue;
                }
                // Each price is scaled by target/total and truncated to a whole unit. suitDiffer
                // keeps the amount still to place. Example: a target of 100 with A at 30 (quantity
                // 1) and B at 20 (quantity 2), total 70, gives A 42 and B 28, leaving 100-42-56 =
                // 2.
                newPrice = decimal.Truncate(sortedTable[i].Price * (sumSuitTotal / compareSuitTotal));
                sortedTable[i].Price = newPrice;
                sortedTable[i].Dues4Food = Math.Round(sortedTable[i].Price * sortedTable[i].Quantity, 2);
                sortedTable[i].Charge4Food = sortedTable[i].OrderFoodCategory == 1 ? Math.Round(sortedTable[i].Dues4Food * (decimal)sortedTable[i].Discount / 100, 2) : 0;
                suitDiffer = suitDiffer - newPrice * sortedTable[i].Quantity;
            }
            if (suitDiffer != 0) {
                //如果还不能整除，则将每样菜的价格加1，
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow in sortedTable) {
                    // Adds 1 to a dish's price wherever the remainder covers a full step of its
                    // quantity. In the example, A rises to 43 and leaves 1. B needs 2 per step, so
                    // it is skipped.
                    if (mOrderFoodRow.Quantity > 0 && mOrderFoodRow.Price > 0 && suitDiffer / mOrderFoodRow.Quantity >= 1) {
                        mOrderFoodRow.Price++;
                        suitDiffer = suitDiffer - mOrderFoodRow.Quantity;
                    }
                }
            }



            if (suitDiffer != 0) {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow in sortedTable) {
                    // Any remainder goes entirely onto the first priced dish with quantity 1. In
                    // the example, A becomes 44, so 44 + 28*2 = 100.
                    if (mOrderFoodRow.Quantity == 1 && mOrderFoodRow.Price > 0) {
                        mOrderFoodRow.Price = mOrderFoodRow.Price + suitDiffer;
                        suitDiffer = 0;
                        break;
                    }
                }
            }
            if (suitDiffer != 0) {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow mOrderFoodRow in sortedTable) {
                    // If no priced single dish exists, the first zero-priced single dish takes the
                    // remainder.
                    if (mOrderFoodRow.Quantity == 1 && mOrderFoodRow.Price == 0) {
                        mOrderFoodRow.Price = mOrderFoodRow.Price + suitDiffer;
                        suitDiffer = 0;
                        break;
                    }
                }
            }
            
            if (suitDiffer != 0) {
                // If some remainder is still left, the set can't be balanced. The message suggests
                // adding a priced single dish to absorb it.
                throw new Exception("套餐不能配平，请尝试在套餐中增加一个单价不为零的辅助配平菜例");
            }
            //重新把值填充到源表中去
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoodRow in sortedTable) {
                // Copies the merged price back to every source row with that FoodId and recomputes
                // its amount due and discounted charge from its own quantity and discount.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow detailRow in detailsTable) {
                    if (orderFoodRow.FoodId == detailRow.FoodId) {
                        detailRow.Price = orderFoodRow.Price;
                        detailRow.Dues4Food = orderFoodRow.Price * detailRow.Quantity;
                        detailRow.Charge4Food = Math.Round(detailRow.Dues4Food * (decimal)detailRow.Discount / 100, 2);
                    }
                }
            }
            if (suitDiffer > 0) {
                return false;
            }
            else {
                return true;
            }

        }
        
        /// <summary>
        /// Sets each detail's price to the current Foods4Order price and leaves details without a
        /// match unchanged. The out value is always taken from the first Foods4Order row, so
        /// Foods4Order must not be empty even when mDetails is.
        /// </summary>
        private void ReCalcSuitFoodPrice4DiningArea (ref MealBusinessBaseInfoDataSet.SuitDetailsDataTable mDetails, out byte mApplicablePriceSpec) {
            if (mDetails != null && mDetails.Count > 0) {
                MealBusinessDataSet.V_Foods4OrderRow foodsRow;
                foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow suitDeatailRow in mDetails) {
                    foodsRow = this.Foods4Order.FindById(suitDeatailRow.FoodId);
                    if (foodsRow != null) {
                        suitDeatailRow.Price = foodsRow.Price;
                    }
                }
            }
            mApplicablePriceSpec = this.Foods4Order[0].ApplicablePriceSpec;
        }
        /// <summary>
        /// Current menu value of a suit's stored dishes. It uses the Foods4Order price where the
        /// food is found and falls back to the price saved on the detail. Example: 2 of a food now
        /// at 30 plus 1 unlisted detail at 10 gives 70.
        /// </summary>
        public decimal SumFoodsPrice4Suit(Guid SuitId) {
            decimal total = 0;
            MealBusinessBaseInfoDataSet.SuitsRow mSuitRow = this.mSuit.GetASuit(SuitId);
            if (mSuitRow.SuitDetails != null && mSuitRow.SuitDetails.Count > 0) {
                MealBusinessDataSet.V_Foods4OrderRow foodsRow;
                foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow suitDeatailRow in mSuitRow.SuitDetails) {
                    foodsRow = this.Foods4Order.FindById(suitDeatailRow.FoodId);
                    if (foodsRow != null) {
                        total = total + foodsRow.Price * suitDeatailRow.Quantity;
                    }
                    else {
                        total = total + suitDeatailRow.Price * suitDeatailRow.Quantity;
                    }
                }
            }
            return total;
        }

        /// <param name="CaptainsOrderId">主单(点菜单)号</param>
        /// <param name="OrderedFoods">套餐菜例</param>
        /// <returns>返回菜例套餐中明细</returns>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable OrderSuitFoods (Guid CaptainsOrderId, IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods, Guid ordererId) 
        { 
            // Validates the dishes, sends them to dbDining and then reloads the whole cached order
            // table for the primary arranged table. The original row object gets the reloaded dish
            // table, so holders of the old row reference still see the new dishes.
            MealBusinessDataSet.Meal_CaptainsOrdersRow meal_CaptainsOrdersRow = this.meal_CaptainsOrdersDataTable.FindById(CaptainsOrderId);
            if (meal_CaptainsOrdersRow != null) {
                string failOrderReason = string.Empty;
                if (!IsOrderFood (OrderedFoods, out failOrderReason)) {
                    throw new Exception (failOrderReason);
                }
                MealBusinessDataSet.Meal_OrderFoodsDataTable returnTable = dbDining.OrderSuitFoods(CaptainsOrderId, OrderedFoods,ordererId, Obneza.Common.HsHotelEnvironment.CurrentOperator.Id);
                this.meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
                meal_CaptainsOrdersRow.OrderFoods = meal_CaptainsOrdersDataTable.FindById(CaptainsOrderId).OrderFoods;
                return returnTable;
            }

            throw new Exception("没有找到单据");
        }
        #endregion
        #region 属性

        /// <summary>
        /// 折扣审批人
        /// </summary>
        public Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow DiscountApprover
        {
            // Setting an approver marks the bill's discount as whole-bill. Clearing it removes the
            // approver, and if the discount was whole-bill it also empties the per-food discount
            // settings, while DiscountCategory keeps its value.
            set
            {
                if (value != null)
                {
                    meal_BillsRow.DiscountApproverId = value.Id;
                    meal_BillsRow.DiscountCategory = (byte)EnumDiscountCategory.Whole;
                }
                else
                {
                    meal_BillsRow.SetDiscountApproverIdNull();
                    if (meal_BillsRow.DiscountCategory == (byte)EnumDiscountCategory.Whole)
                    {
                        meal_BillsRow.FoodDiscountSetting.Clear();
                    }
                }
            }
            // Loads the employee anew on every read. It returns null when no approver id is
            // stored.
            get
            {
                if (!meal_BillsRow.IsDiscountApproverIdNull())
                {
                    return new Obneza.Common.Employee().GetAnEmployee(meal_BillsRow.DiscountApproverId);
                }
                return null;
            }
        }
        /// <summary>
        /// 减免菜例审批人
        /// 手动换菜减免审批人
        /// </summary>
        public Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow DerateApprover
        {
            // Read-only. The employee is looked up on every access and null is returned when the
            // bill has no derate approver.
            get
            {
                if (!meal_BillsRow.IsDerateApproverIdNull())
                {
                    return new Obneza.Common.Employee().GetAnEmployee(meal_BillsRow.DerateApproverId);
                }
                return null;
            }
        }
        #endregion
    }
}

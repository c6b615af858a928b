/*
 * Keeps the dining session's cached captain's orders (meal_CaptainsOrdersDataTable) and their
 * order-food rows in step with the dbDining data layer while dishes are ordered, edited, deleted,
 * returned, repriced and sent to the kitchen. Most writes go to dbDining first and are then
 * mirrored into the cached OrderFoods tables. The submit methods set IsSubmitted in memory,
 * persist the rows, and call RejectChanges on them if persisting throws. After a successful submit
 * or return, they tell the kitchen through KitchenFoods and FoodPrintNotice for the current
 * diningTablesRow. The GetNotSubmitFoods overloads read the same cache that the submit methods
 * change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using Obneza.DBUtility;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;


namespace Obneza.Meal
{
    public partial class Dining
    {
        /// <summary>
        /// 点菜。
        /// </summary>
        /// <param name="theOrderFood"></param>
        /// <param name="tasteList"></param>
        [MARSTransaction]
        public void OrderAFoodSet(
            ref MealBusinessDataSet.Meal_OrderFoodsRow theOrderFood,  //本方法内会对theOrderFood进行修改.
            MealBusinessBaseInfoDataSet.TastesRow[] tasteList,
            MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] AvoidCertainFoodList,
            FoodDataSet.ProductionMethodsRow[] productionMethodList)
        {
            // Builds three child tables for the dish (tastes, avoided foods, production methods),
            // all keyed by theOrderFood.Id, and attaches them to the caller's row. It computes the
            // amounts, then updates the matching row that is already cached and saves it through
            // dbDining. It never adds a new row: if the captain's order or the dish is not already
            // in the cache, it throws.
            MealBusinessDataSet.Meal_TastesDataTable tasteDT = new MealBusinessDataSet.Meal_TastesDataTable();
            MealBusinessDataSet.Meal_TastesRow tasteRow;
            foreach (MealBusinessBaseInfoDataSet.TastesRow taste in tasteList)
            {
                tasteRow = tasteDT.NewMeal_TastesRow();
                tasteRow.ArrangedTableId = meal_ArrangedTablesRow.Id;
                tasteRow.OrderFoodId = theOrderFood.Id;
                tasteRow.TasteId = taste.Id;
                tasteDT.AddMeal_TastesRow(tasteRow);
            }

            // Avoid rows, like taste rows, also record the current arranged table. Production
            // method rows below store only the order-food Id.
            MealBusinessDataSet.Meal_AvoidCertainsDataTable meal_AvoidCertains = new MealBusinessDataSet.Meal_AvoidCertainsDataTable();
            MealBusinessDataSet.Meal_AvoidCertainsRow meal_AvoidCertainsRow;
            foreach (var acf in AvoidCertainFoodList)
            {
                meal_AvoidCertainsRow = meal_AvoidCertains.NewMeal_AvoidCertainsRow();
                meal_AvoidCertainsRow.OrderFoodId = theOrderFood.Id;
                meal_AvoidCertainsRow.ArrangedTableId = meal_ArrangedTablesRow.Id;
                meal_AvoidCertainsRow.AvoidCertainId = acf.Id;

                meal_AvoidCertains.AddMeal_AvoidCertainsRow(meal_AvoidCertainsRow);
            }

            MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable meal_OrderFoodProductionMethodDT = new MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
            MealBusinessDataSet.Meal_OrderFoodProductionMethodsRow oFPmRow;
            foreach (FoodDataSet.ProductionMethodsRow productionMethod in productionMethodList)
            {
                oFPmRow = meal_OrderFoodProductionMethodDT.NewMeal_OrderFoodProductionMethodsRow();
                oFPmRow.OrderFoodId = theOrderFood.Id;
                oFPmRow.ProductionMethodId = productionMethod.Id;

                meal_OrderFoodProductionMethodDT.AddMeal_OrderFoodProductionMethodsRow(oFPmRow);
            }

            // The row is passed by ref, so the caller sees these lists and the amounts computed
            // below even when the method later throws.
            theOrderFood.TasteList = tasteDT;
            theOrderFood.AvoidCertainList = meal_AvoidCertains;
            theOrderFood.ProductionMethodList = meal_OrderFoodProductionMethodDT;

            // Dues is the gross amount. For example, Price 38 and Quantity 2 give 76.00.
            theOrderFood.Dues4Food = Math.Round(theOrderFood.Price * theOrderFood.Quantity,2);
            // Only Food-category dishes carry a charge. It is the promotional reduction taken off
            // the price, then the percentage Discount applied. Example: Price 38,
            // PricePromotionDis 8, Quantity 2, Discount 90 gives (38-8)*2*90/100 = 54.00. Any
            // other category gives 0.
            theOrderFood.Charge4Food = theOrderFood.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food ? Math.Round((theOrderFood.Price - theOrderFood.PricePromotionDis) * theOrderFood.Quantity * theOrderFood.Discount / 100, 2) : 0;
            // The dish must belong to a captain's order that is already cached; otherwise the
            // error names the dish.
            DataRow drMealOrders = meal_CaptainsOrdersDataTable.FindById(theOrderFood.CaptainsOrderId);
            if (drMealOrders == null)
            {
                throw new Exception("没找到" + theOrderFood.FoodName + "所在的菜单!");
            }
            // A row with the same Id must already exist in that order's OrderFoods; the else
            // branch throws when it does not.
            DataRow drExist = ((MealBusinessDataSet.Meal_CaptainsOrdersRow)drMealOrders).OrderFoods.FindById(theOrderFood.Id);
            if (drExist != null)  //存在，修改
            {
                MealBusinessDataSet.Meal_OrderFoodsRow theExistOrderFood = (MealBusinessDataSet.Meal_OrderFoodsRow)drExist;
                // Only these seven fields are copied onto the cached row before saving. The other
                // columns of the cached row keep their current values.
                theExistOrderFood.Price = theOrderFood.Price;
                theExistOrderFood.Quantity = theOrderFood.Quantity;
                theExistOrderFood.Dues4Food = theOrderFood.Dues4Food;
                theExistOrderFood.Charge4Food = theOrderFood.Charge4Food;
                theExistOrderFood.IsServing = theOrderFood.IsServing;
                theExistOrderFood.ApplicablePriceSpec = theOrderFood.ApplicablePriceSpec;
                theExistOrderFood.Comment = theOrderFood.Comment;
                // The data layer receives the cached row plus the three child tables and returns
                // the saved rows. When it returns none, the cache is left as edited above.
                MealBusinessDataSet.Meal_OrderFoodsDataTable tempDT = dbDining.OrderAFoodSet(theExistOrderFood, tasteDT, meal_AvoidCertains, meal_OrderFoodProductionMethodDT);
                if (tempDT.Count > 0)
                {
                ((MealBusinessDataSet.Meal_CaptainsOrdersRow)drMealOrders).OrderFoods.Merge(tempDT);
                    // After the merge, the three lists are copied from the first returned row onto
                    // the cached row, so the cache holds what the data layer sent back.
                    MealBusinessDataSet.Meal_OrderFoodsRow row = ((MealBusinessDataSet.Meal_CaptainsOrdersRow)drMealOrders).OrderFoods.FindById(tempDT[0].Id);
                    if (row!=null)
                    {
                        row.AvoidCertainList = tempDT[0].AvoidCertainList;
                        row.TasteList = tempDT[0].TasteList;
                        row.ProductionMethodList = tempDT[0].ProductionMethodList;
                    }
                }

            }
            else
            {
                throw new Exception("没找到" + theOrderFood.FoodName + "!");
            }
        }

        /// <summary>
        /// 修改点的菜
        /// </summary>
        /// <param name="mrow"></param>
        public void UpdateMeal_OrderFoodsRow(MealBusinessDataSet.Meal_OrderFoodsRow mrow)
        {
            // Only dishes on orders of the current primary arranged table may be edited; dishes on
            // another table's order are refused. The order must be in the cache, because the
            // lookup result is dereferenced directly.
            if (meal_CaptainsOrdersDataTable.FindById(mrow.CaptainsOrderId).ArrangedTableId != meal_ArrangedTablesRow.Id)
            {
                throw new Exception("非主台位点菜单，不允许点菜！");
            }
            // Same amount rule as OrderAFoodSet. Dues is Price*Quantity, and Charge applies the
            // promotion and percentage discount to Food-category dishes only.
            mrow.Dues4Food = Math.Round(mrow.Price * mrow.Quantity,2);
            mrow.Charge4Food = mrow.OrderFoodCategory == (byte)EnumOrderFoodCategory.Food ? Math.Round((mrow.Price - mrow.PricePromotionDis) * mrow.Quantity * mrow.Discount / 100, 2) : 0;
            // The database is updated before the cache; the cache handling below assumes the save
            // succeeded.
            dbDining.UpdateMeal_OrderFoodsRow(mrow);
            MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder = meal_CaptainsOrdersDataTable.FindById(mrow.CaptainsOrderId);
            MealBusinessDataSet.Meal_OrderFoodsRow orderFood = captainsOrder.OrderFoods.FindById(mrow.Id);
            // If the dish is not in the cache, the orders of the primary table and of every other
            // combined table are fetched again and merged into the cache.
            if (orderFood == null)
            {
                var captainsOrders = this.captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
                meal_CaptainsOrdersDataTable.Merge(captainsOrders);
                var fetchedOrders = new List<MealBusinessDataSet.Meal_CaptainsOrdersDataTable> { captainsOrders };
                if (OtherCombinedArrangedTablesRows != null)
                {
                    foreach (var arrangedRow in OtherCombinedArrangedTablesRows)
                    {
                        captainsOrders = this.captainsOrder.GetMeal_CaptainsOrders(arrangedRow.Id);
                        meal_CaptainsOrdersDataTable.Merge(captainsOrders);
                        fetchedOrders.Add(captainsOrders);
                    }
                }
                // For each cached order, OrderFoods is replaced by the fetched version. When
                // several fetched tables hold the same order, the one fetched last wins because
                // the loop keeps overwriting.
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow captainOrderRow in meal_CaptainsOrdersDataTable)
                {
                    // Dish lists are refreshed from every fetched table that holds the order.
                    foreach (var fetched in fetchedOrders)
                    {
                        var temp = fetched.FindById(captainOrderRow.Id);
                        if (temp != null)
                        {
                            captainOrderRow.OrderFoods = temp.OrderFoods;
                        }
                    }
                }
            }
            else
            {
                // Only the count unit quantity, quantity and dues are copied onto the cached row.
                // AcceptChanges then marks the cached dish table unchanged, so these edits are not
                // seen as pending.
                orderFood.CountUnitQuantity = mrow.CountUnitQuantity;
                orderFood.Quantity = mrow.Quantity;
                orderFood.Dues4Food = Math.Round(mrow.Price*mrow.Quantity,2);
                captainsOrder.OrderFoods.AcceptChanges();
            }
        }

        /// <summary>
        /// 删除指定点菜。
        /// </summary>
        /// <param name="orderFoodsRow">要删除的点菜。</param>
        /// <exception cref="Exception">更新数据库失败抛出异常。</exception>
        public void DeleteAFood(MealBusinessDataSet.Meal_OrderFoodsRow orderFoodsRow)
        {
            // The delete is recorded against the current operator's employee number. If that call
            // throws, the cache is untouched. If the order or dish is not cached, nothing more
            // happens.
            dbDining.DeleteAFood(orderFoodsRow.Id, HsHotelEnvironment.CurrentOperator.EmployeeNo);
            MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrder = meal_CaptainsOrdersDataTable.FindById(orderFoodsRow.CaptainsOrderId);
            if (captainsOrder != null)
            {
                MealBusinessDataSet.Meal_OrderFoodsRow dataRow = captainsOrder.OrderFoods.FindById(orderFoodsRow.Id);
                if (dataRow != null)
                {
                    captainsOrder.OrderFoods.RemoveMeal_OrderFoodsRow(dataRow);
                }
            }
        }

        /// <summary>
        /// 不建议使用此方法，为兼容以前代码而保留。
        /// 此方法会得到一个单据序列（Meal_CaptainsOrdersDBDataTable），然后调用者可以调用GetUnReturnSaleMeal_OrderFoodsRows从中找到最后一个点菜。
        /// </summary>
        /// <param name="lastIndex">单据序列最后一个退菜所在的位置。</param>
        /// <param name="returnOrder">退菜专用的单据。</param>
        /// <returns>单据序列。</returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable GetReturnSaleOrders(out int lastIndex, out MealBusinessBaseInfoDataSet.CaptainsOrdersRow returnOrder)
        {
            // Scans every cached order and imports, once each, the orders whose dish list starts
            // with return-sale dishes. Among those leading dishes it remembers the one with the
            // latest OrderDatetime and its order. It also returns the position of that order in
            // the list sorted by time, plus the first return-sales order type.
            MealBusinessDataSet.Meal_CaptainsOrdersDataTable returnSaleOrders = new MealBusinessDataSet.Meal_CaptainsOrdersDataTable();
            bool isFirstRow = true;
            MealBusinessDataSet.Meal_CaptainsOrdersRow lastOrder = null;
            MealBusinessDataSet.Meal_OrderFoodsRow lastOrderfood = null;
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow getCapOrder in meal_CaptainsOrdersDataTable)
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow getFood in getCapOrder.OrderFoods)
                {
                    //记录那些可能被退菜的单据（包括单据及其单据上的菜）
                    if (getFood.IsReturnSale == false)
                    {
                        // Scanning of an order's dishes stops at its first dish not marked as
                        // return-sale. An order whose first dish is not a return is therefore
                        // never imported, even if later dishes are returns.
                        break;
                    }
                    else
                    {
                        if (isFirstRow)
                        {
                            // isFirstRow ensures an order is imported at most once however many
                            // return dishes it has; it is reset to true after each order.
                            returnSaleOrders.ImportRow(getCapOrder);
                            isFirstRow = !isFirstRow;
                        }
                        // A strictly later time is needed to replace the current pick. For equal
                        // times the dish seen first is kept, e.g. 10:20 then 10:20 keeps the
                        // first.
                        if (lastOrderfood == null || (lastOrderfood != null && getFood.OrderDatetime > lastOrderfood.OrderDatetime)) //找出点菜时间最晚的
                        {
                            lastOrderfood = getFood;
                            lastOrder = getCapOrder;
                        }
                    }
                }
                isFirstRow = true;
            }
            // Sorting the default view by the orders' OrderDatetime is what lets Find below search
            // by that key and yield a position in time order.
            returnSaleOrders.DefaultView.Sort = "OrderDatetime ASC";
            if (lastOrder != null)
            {
                //找最后一个退菜所在的位置
                lastIndex = returnSaleOrders.DefaultView.Find(lastOrder.OrderDatetime);
            }
            else
            {
                // With no return dishes found, the index is -1, matching what DataView.Find gives
                // for no match.
                lastIndex = -1;
            }
            // Takes the first row of the return-sales captain's order types; an empty result makes
            // the indexer throw.
            returnOrder=new CaptainsOrder().GetCaptainsOrders(true)[0];
            // Imported rows are marked unchanged so the caller gets a plain snapshot with no
            // pending changes.
            returnSaleOrders.AcceptChanges();
            return returnSaleOrders;
            
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <returns>Meal_Foods表中添加的记录</returns>
        [MARSTransaction]
        public MealBusinessDataSet.Meal_OrderFoodsRow ReturnAFood(MealBusinessDataSet.Meal_CaptainsOrdersRow returnMeal_CaptainsOrder,
            MealBusinessDataSet.Meal_OrderFoodsRow returnedFood,
            decimal returnQuantity,
            int returnReasonId,
            Guid approverId,
            string approverPass)
        {
            // The approver Id and password must match a return-sale approver before anything is
            // looked up or written.
            Employee employee = new Employee();
            if (employee.GetAReturnSaleApprover(approverId, approverPass) == null)
            {
                throw new Exception("批准人或密码错误！");
            }

            // The returned dish must sit on an order in this.CaptainsOrders; its CaptainsOrderId
            // refers to a captain's order type.
            MealBusinessDataSet.Meal_CaptainsOrdersRow returnOrder = this.CaptainsOrders.FindById(returnedFood.CaptainsOrderId);
            if (returnOrder == null)
            {
                throw new Exception("没有找到要退的菜所在的单据");
            }
            //如果不是当前单据上的菜，就要用退菜专用单
            if (this.mSuitCaptainsRow == null || returnOrder.CaptainsOrderId != this.mSuitCaptainsRow.Id)
            {
                //如果传进来的单据是新增加的，无获得退货专用单。正好这样才需要获得退菜专用单，因为没有新菜点上。
                bool needCreateOrder;
                // Reached when there is no current set-meal row or when the dish's order is of a
                // different type from it. A passed order that is new or detached has no stored
                // type, so a return-sales order is always created for it.
                if (returnMeal_CaptainsOrder.RowState == DataRowState.Detached || returnMeal_CaptainsOrder.RowState == DataRowState.Added)
                {
                    needCreateOrder = true;
                }
                else//不是新增单据，判断一下是否是退菜专用单，如果不是还需要单据。
                {
                    // For a stored order, its type is looked up, and a new order is needed only
                    // when that type is not a return-sales type.
                    needCreateOrder = !captainsOrder.GetACaptainsOrder(returnMeal_CaptainsOrder.CaptainsOrderId).IsReturnSales;
                }
                if (needCreateOrder)
                {
                    // The new order uses the first return-sales type, the arranged table of the
                    // dish's own order, and the passed order's orderer. A null No is set to an
                    // empty string first.
                    MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable captainsOrders = new CaptainsOrder().GetCaptainsOrders(true);
                    if (( returnMeal_CaptainsOrder).IsNull("No"))
                    {
                        returnMeal_CaptainsOrder.No = "";
                    }
                    // After this assignment returnOrder is the order the return is booked on. In
                    // the path where the dish's order matches the current set-meal row, it stays
                    // the dish's own order.
                    returnOrder = AddCaptainsOrder(captainsOrders[0].Id, returnOrder.ArrangedTableId, returnMeal_CaptainsOrder.No, returnMeal_CaptainsOrder.OrdererId);
                }
                else
                {
                    returnOrder = returnMeal_CaptainsOrder;
                }
            }
            // The data layer records the returned quantity, reason, approver, the chosen order's
            // orderer and the current operator. It gives back the new return row, or null, which
            // throws.
            MealBusinessDataSet.Meal_OrderFoodsRow result = dbDining.ReturnAFood(returnOrder.Id, returnedFood.Id, returnQuantity, returnReasonId, approverId, returnOrder.OrdererId, HsHotelEnvironment.CurrentOperator.Id);
            if (result == null)
            {
                throw new Exception("退菜失败！");
            }
            else
            {
                // The new row is copied into the chosen order's cached dishes only when that order
                // is cached.
                DataRow drExist = this.meal_CaptainsOrdersDataTable.FindById(returnOrder.Id);
                if (drExist != null)
                    ((MealBusinessDataSet.Meal_CaptainsOrdersRow)drExist).OrderFoods.ImportRow(result);
            }

            // Once the return is stored, the kitchen is told and a ReturnFood print notice for the
            // new row is sent for the current dining table.
            KitchenFoods kitFoods = new KitchenFoods();
            kitFoods.KitchenReturnAFood(result.Id);
            FoodPrintNotice foodPrint = new FoodPrintNotice();
            foodPrint.CurDiningTableId = diningTablesRow.Id;
            foodPrint.IsTransferred = false;
            foodPrint.OldDiningTableNo = string.Empty;
            foodPrint.Ids.Add(result.Id);
            foodPrint.PrintCause = EnumPrintCause.ReturnFood;
            foodPrint.sendMsg();

            return result;
        }

        /// <summary>
        /// 修改价格
        /// </summary> 
        public void ModifyPrice(MealBusinessDataSet.Meal_OrderFoodsRow mrow)
        {
            // Loads into the shared OrderFoodsDT field the rows GetReturnFoodsByReactOnId gives
            // for this dish. A failure is rethrown as a new exception that carries only the
            // message.
            try
            {
                OrderFoodsDT = GetReturnFoodsByReactOnId(mrow.Id);
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
            

            // Each loaded row takes the new price and specification, and its promotion is cleared:
            // IsPromotion false, discount 0, promotion Id empty.
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow tempRow in OrderFoodsDT)
            {
                tempRow.Price = mrow.Price;
                tempRow.SpecificationNo = mrow.SpecificationNo;
                tempRow.Specification = mrow.Specification;
                tempRow.IsPromotion = false;    //清除特价信息
                tempRow.PricePromotionDis = 0;  //清除特价信息
                tempRow.PricePromotionId = Guid.Empty;  //清除特价信息
            }
            // The edited dish itself is copied into the same table, so one data-layer call saves
            // it with its related rows. The promotion fields of mrow are not cleared by this
            // method.
            OrderFoodsDT.ImportRow(mrow);  //此行代码确保调价的点菜在调价中不会丢失
            dbDining.UpdateMeal_OrderFoodsRow(OrderFoodsDT);
            // The whole cache is reloaded after saving, so cached rows reflect the new prices.
            this.RefreshCaptainsOrders();
        }

        /// <summary>
        /// 提交所有的已点菡但被提交的菜。
        /// </summary>
        [MARSTransaction]
        public void SubmitOrderFoods()
        {
            // Gathers every unsubmitted dish on every cached order, marks it submitted in memory,
            // then saves them all in one data-layer call.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rowTobeSubmit = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                // The filter compares the boolean column with the text 'false', which the
                // DataTable expression engine converts.
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        (r as MealBusinessDataSet.Meal_OrderFoodsRow).IsSubmitted = true;
                        rowTobeSubmit.Add(r as MealBusinessDataSet.Meal_OrderFoodsRow);
                    }
                }
            }
            //提交
            try
            {
                dbDining.SubmitOrderFoods(rowTobeSubmit);
            }
            catch
            {
                // On failure, RejectChanges reverts every pending edit on each gathered row, not
                // only IsSubmitted, and the error is rethrown.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow rowTobeSubmitted in rowTobeSubmit)
                {
                    rowTobeSubmitted.RejectChanges();
                }
                throw;
            }

            //通知厨房
            KitchenFoods kitchenFoods = new KitchenFoods();
            FoodPrintNotice foodPrintNotice = new FoodPrintNotice();

            // Only dishes whose food in v_AllFoods4OrderDataTable has IsNeedSubmit are sent to the
            // kitchen and listed on the print notice. Dishes with no matching food are stored but
            // not announced.
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in rowTobeSubmit)
            {
                MealBusinessDataSet.V_Foods4OrderRow tempRow = v_AllFoods4OrderDataTable.FindById(row.FoodId);
                if (tempRow != null && tempRow.IsNeedSubmit)
                {
                    kitchenFoods.KitchenSumbitAFood(row.Id);
                    foodPrintNotice.Ids.Add(row.Id);
                }
            }
            foodPrintNotice.PrintCause = EnumPrintCause.OrderFood;
            foodPrintNotice.CurDiningTableId = diningTablesRow.Id;
            foodPrintNotice.OldDiningTableNo = string.Empty;
            foodPrintNotice.IsTransferred = false;
            // The notice is sent even when no dish qualified, in which case its Ids list is empty.
            foodPrintNotice.sendMsg();
        }

        /// <summary>
        /// 得到已点菡但未被提交的菜。
        /// </summary>
        /// <returns>已点菡但未被提交的菜列表。</returns>
        public List<MealBusinessDataSet.Meal_OrderFoodsRow> GetNotSubmitFoods()
        {
            // Read-only: collects the cached dishes not yet submitted, across all cached orders,
            // without changing them.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rows = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        rows.Add(r as MealBusinessDataSet.Meal_OrderFoodsRow);
                    }
                }
            }
            return rows;

        }
        
        public List<MealBusinessDataSet.Meal_OrderFoodsRow> GetNotSubmitFoods(MealBusinessDataSet.Meal_OrderFoodsRow orderfood)
        {
            // Same scan, keeping only unsubmitted rows whose Id equals the given dish's Id.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rows = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        MealBusinessDataSet.Meal_OrderFoodsRow row = r as MealBusinessDataSet.Meal_OrderFoodsRow;
                        if (row.Id.Equals(orderfood.Id))
                        {
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        public List<MealBusinessDataSet.Meal_OrderFoodsRow> GetNotSubmitFoods(Guid OrdererId)
        {
            // Same scan, keeping only unsubmitted rows placed by the given orderer.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rows = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        MealBusinessDataSet.Meal_OrderFoodsRow row = r as MealBusinessDataSet.Meal_OrderFoodsRow;
                        if (row.OrdererId.Equals(OrdererId))
                        {
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;

        }

        public List<MealBusinessDataSet.Meal_OrderFoodsRow> GetNotSubmitFoods(Guid OrdererId,MealBusinessDataSet.Meal_OrderFoodsRow orderfood)
        {
            // Same scan, keeping rows that match both the orderer and the dish Id.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rows = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        MealBusinessDataSet.Meal_OrderFoodsRow row = r as MealBusinessDataSet.Meal_OrderFoodsRow;
                        if (row.OrdererId.Equals(OrdererId))
                        {
                            if (row.Id.Equals(orderfood.Id))
                            {
                                rows.Add(row);
                            }
                        }
                    }
                }
            }
            return rows;
        }

        public List<MealBusinessDataSet.Meal_OrderFoodsRow> GetOrderFoodsByCaptainsOrdersId(Guid CaptainsOrdersId)
        {
            // Scans every cached order's dish table and keeps rows whose CaptainsOrderId text
            // equals the given Guid in its default string form. Submission state is not checked.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rows = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow order in meal_CaptainsOrdersDataTable)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("CaptainsOrderId='" + CaptainsOrdersId.ToString() + "'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        MealBusinessDataSet.Meal_OrderFoodsRow row = r as MealBusinessDataSet.Meal_OrderFoodsRow;
                        rows.Add(row);
                    }
                }
            }
            return rows;

        }



        /// <summary>
        /// Submits the rows the caller gives; unlike SubmitOrderFoods, it does not set IsSubmitted
        /// itself. An empty list returns before any work.
        /// </summary>
        [MARSTransaction]
        public void SubmitAndSendMsg(List<MealBusinessDataSet.Meal_OrderFoodsRow> ldrs)
        {
            if (ldrs.Count == 0)
                return;
            bool isSuit = true;
            try
            {
                // With exactly one row, the set-meal cost check is skipped when that row's cached
                // order has no CaptainsOrders4Suit. With two or more rows, the check always runs.
                if (ldrs.Count == 1)
                {
                    foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow meal_CaptainsOrders in meal_CaptainsOrdersDataTable)
                    {
                        if (meal_CaptainsOrders.Id == ldrs[0].CaptainsOrderId)
                        {
                            if (meal_CaptainsOrders.CaptainsOrders4Suit == null)
                            {
                                isSuit = false;
                                break;
                            }
                        }
                    }
                }
                if (isSuit)
                    ControlSuitCost();
                // ControlSuitCost runs inside the same try block, so an exception from it also
                // leads to the rollback below.
                dbDining.SubmitOrderFoods((IList<MealBusinessDataSet.Meal_OrderFoodsRow>)ldrs);

            }
            catch
            {
                // Any failure reverts all pending edits on every given row and rethrows.
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow rowTobeSubmitted in ldrs)
                {
                    rowTobeSubmitted.RejectChanges();
                }
                throw;
            }

            if (ldrs.Count > 0)
            {
                // This runs only after the data-layer submit succeeded. A kitchen or print failure
                // is written to TxtLogs under this method's name and rethrown, but the rows are
                // not rejected here.
                try
                {
                    //通知厨房
                    KitchenFoods kitchenFoods = new KitchenFoods();
                    FoodPrintNotice foodPrintNotice = new FoodPrintNotice();

                    foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in ldrs)
                    {
                        MealBusinessDataSet.V_Foods4OrderRow tempRow = v_AllFoods4OrderDataTable.FindById(row.FoodId);
                        if (tempRow != null && tempRow.IsNeedSubmit)
                        {
                            kitchenFoods.KitchenSumbitAFood(row.Id);
                            foodPrintNotice.Ids.Add(row.Id);
                        }
                    }
                    foodPrintNotice.PrintCause = EnumPrintCause.OrderFood;
                    foodPrintNotice.CurDiningTableId = diningTablesRow.Id;
                    foodPrintNotice.OldDiningTableNo = string.Empty;
                    foodPrintNotice.IsTransferred = false;
                    foodPrintNotice.sendMsg();
                }
                catch (Exception ex)
                {
                    TxtLogs.Write("SubmitAndSendMsg", ex.ToString());
                    throw ex;
                }
            }
        }
        /// <summary>
        /// 提交
        /// </summary> 
        [MARSTransaction]
        public void SubmitOrderFoods(Guid captainsOrderId)
        {
            // Like SubmitOrderFoods() but limited to one cached order. An Id that is not cached
            // gives an empty list, which is still passed to the data layer.
            List<MealBusinessDataSet.Meal_OrderFoodsRow> rowTobeSubmit = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
            MealBusinessDataSet.Meal_CaptainsOrdersRow order = meal_CaptainsOrdersDataTable.FindById(captainsOrderId);
            if (order != null)
            {
                DataRow[] orderfoodRows = order.OrderFoods.Select("IsSubmitted='false'");
                if (orderfoodRows != null)
                {
                    foreach (DataRow r in orderfoodRows)
                    {
                        (r as MealBusinessDataSet.Meal_OrderFoodsRow).IsSubmitted = true;
                        rowTobeSubmit.Add(r as MealBusinessDataSet.Meal_OrderFoodsRow);
                    }
                }
            }

            try
            {
                // Rollback on failure works as in the other submit methods: pending edits on the
                // gathered rows are rejected and the exception rethrown.
                dbDining.SubmitOrderFoods((IList<MealBusinessDataSet.Meal_OrderFoodsRow>)rowTobeSubmit);
            }
            catch
            {
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow rowTobeSubmitted in rowTobeSubmit)
                {
                    rowTobeSubmitted.RejectChanges();
                }
                throw;
            }

            // When nothing was submitted, no kitchen message or print notice is sent.
            if (rowTobeSubmit.Count > 0)
            {
                try
                {
                    //通知厨房
                    KitchenFoods kitchenFoods = new KitchenFoods();
                    FoodPrintNotice foodPrintNotice = new FoodPrintNotice();

                    foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in rowTobeSubmit)
                    {
                        MealBusinessDataSet.V_Foods4OrderRow tempRow =
                               v_AllFoods4OrderDataTable.FindById(row.FoodId);
                        if (tempRow != null && tempRow.IsNeedSubmit)
                        {
                            kitchenFoods.KitchenSumbitAFood(row.Id);

                            foodPrintNotice.Ids.Add(row.Id);
                        }
                    }
                    foodPrintNotice.PrintCause = EnumPrintCause.OrderFood;
                    foodPrintNotice.CurDiningTableId = diningTablesRow.Id;
                    foodPrintNotice.OldDiningTableNo = string.Empty;
                    foodPrintNotice.IsTransferred = false;
                    foodPrintNotice.sendMsg();
                }
                catch (Exception ex)
                {
                    TxtLogs.Write("SubmitOrderFoods", ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 设置对应的单品套飧是否可下单
        /// </summary>
        /// <returns></returns>
        public bool ControlSuitCost()
        {
            // Runs the per-order overload on every cached order and returns true whatever those
            // calls do; an exception from them propagates.
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow mOrder in meal_CaptainsOrdersDataTable)
            {
                ControlSuitCost(mOrder);
            }
            return true;
        }
    }
}

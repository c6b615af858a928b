/*
 * Handles ordering for a dining table: it adds single dishes, gift dishes and whole order slips
 * (optionally for a set meal), and reloads the table's slips and checkout figures. Every ordering
 * path first checks sold-out limits through the IsOrderFood overloads, which reduce any input to
 * per-dish totals checked against the current business period's estimate row. New dishes are saved
 * through dbDining and then copied into the cached meal_CaptainsOrdersDataTable, so the in-memory
 * slips match the database without a full reload. The whole-slip path instead reloads the slip
 * table for the primary table and its combined tables, then submits the slip. With PDA checkout
 * turned on, it also prints, replaces the bill's payments and pays the bill.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters;

using System.Windows.Forms;
using Obneza.Common;
using Obneza.Generic;

namespace Obneza.Meal
{
    public partial class Dining
    {
        /// <summary>
        /// 点菜单是否已提交并打印过
        /// </summary>
        /// <param name="CaptainsOrderId">点菜单Id</param>
        /// <returns>更新状态及返回信息</returns>
        public bool HaveSubmitFood(Guid CaptainsOrderId)
        {
            // The slip must already be in the cached meal_CaptainsOrdersDataTable; FindById
            // returns null for an unknown id, and reading OrderFoods from it then throws.
            MealBusinessDataSet.Meal_OrderFoodsDataTable of = meal_CaptainsOrdersDataTable.FindById(CaptainsOrderId).OrderFoods;
            // Returns true at the first submitted dish, so one submitted dish is enough; a slip
            // with no dishes, or with none submitted, gives false.
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderfoodsRow in of)
            {
                if (orderfoodsRow.IsSubmitted)
                {
                    return true;
                }               
            }
            return false;
        }

        /// <summary>
        /// 刷新台位上的点菜单
        /// </summary>
        public MealBusinessDataSet.Meal_CaptainsOrdersDataTable RefreshCaptainsOrders()
        {
            // Slips are fetched by the primary table's id, so when this table is part of a
            // combination the primary's slips come back first.
            MealBusinessDataSet.Meal_CaptainsOrdersDataTable dtCaptOrders = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
            // Each fetched table is kept so its rows' OrderFoods can be copied onto the cached
            // rows after all merges are done.
            List<MealBusinessDataSet.Meal_CaptainsOrdersDataTable> fetchedTables = new List<MealBusinessDataSet.Meal_CaptainsOrdersDataTable>();
            fetchedTables.Add(dtCaptOrders);
            // Merge matches rows by primary key: fetched slips update or add cached rows, and
            // cached slips absent from the fetch stay as they are.
            meal_CaptainsOrdersDataTable.Merge(dtCaptOrders);
            //加入联合台位的点菜单
            if (OtherCombinedArrangedTablesRows != null)
            {
                // Combined tables are fetched and merged one at a time, in the order of
                // OtherCombinedArrangedTablesRows.
                foreach (MealBusinessDataSet.Meal_ArrangedTablesRow row in OtherCombinedArrangedTablesRows)
                {
                    dtCaptOrders = captainsOrder.GetMeal_CaptainsOrders(row.Id);
                    fetchedTables.Add(dtCaptOrders);
                    meal_CaptainsOrdersDataTable.Merge(dtCaptOrders);
                }
            }
            //加入退单菜的信息
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow draft in meal_CaptainsOrdersDataTable)
            {
                // Every table fetched above, primary and combined, is searched for this slip.
                foreach (MealBusinessDataSet.Meal_CaptainsOrdersDataTable fetched in fetchedTables)
                {
                    // FindById gives null when this fetched table lacks the slip, for example a
                    // slip that was only in the cache before the refresh.
                    MealBusinessDataSet.Meal_CaptainsOrdersRow temp = fetched.FindById(draft.Id);
                    if (temp != null)
                    {
                        // If the same slip id is in more than one fetched table, the last one in
                        // fetchedTables wins. A cached slip found in no fetched table keeps its
                        // old dish list.
                        draft.OrderFoods = temp.OrderFoods;
                    }
                }
            }
            // Club prices are set on dishes and set meals before FoodClubDis is computed from
            // them, and before the bill's discount setting and the set-meal discount are applied.
            SetFoodsClubPrice();
            SetSuitClubPrice();
            FoodClubDis = GetFoodClubDis();
            // meal_BillsRow must already be loaded, because its FoodDiscountSetting is read here.
            orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);//更新点菜单菜品折扣
            SuitDiscount();//更新点菜单套餐折扣
            return meal_CaptainsOrdersDataTable;
        }

        /// <summary>
        /// 刷新结账信息
        /// </summary>
        public void RefreshCheckOutInfo()
        {
            //刷新结账信息
            #region 刷新结账信息

            this.PaymentList.Clear();

            // Payments and the club card are reset first, so a checkout starts from the reloaded
            // bill with no leftover payment rows.
            this.V_ClubCardsRow = null;

            // The bill is reloaded by the arranged table's BillId before the discounts run,
            // because orderFoodsDiscount reads the discount setting from this row.
            this.meal_BillsRow = dbDining.GetABill(meal_ArrangedTablesRow.BillId);

            //菜品折扣
            orderFoodsDiscount(meal_BillsRow.FoodDiscountSetting);
            //套餐折扣
            SuitDiscount();


            // Here club prices are set after the discounts, which is the reverse of the order used
            // in RefreshCaptainsOrders.
            SetFoodsClubPrice();
            SetSuitClubPrice();
            #endregion
        }
               
        /// <summary>
        /// 加退菜通知
        /// 加菜为退菜单的Id
        /// 退菜单为加菜单的Id
        /// </summary>
        /// <param name="ReactOnId"></param>
        /// <returns></returns>
        public MealBusinessDataSet.Meal_OrderFoodsDataTable GetReturnFoodsByReactOnId(Guid ReactOnId)
        {
            // A "react on" row links an add to a return: the returned rows are those whose
            // ReactOnId is the given order-dish id.
            return this.dbDining.GetReturnFoodsByReactOnId(ReactOnId);
        }

        /// <summary>
        /// 判断已下单的菜品是否可以设置称重数量
        /// </summary>
        /// <param name="OrderFoodId">点菜Id</param>
        /// <param name="FoodId">菜品Id</param>
        /// <param name="ErrorMsg">返回信息</param>
        /// <returns>可以设置返回true</returns>
        public bool IsModifyQuantify4Submit(Guid OrderFoodId, Guid FoodId, out string ErrorMsg)
        {
            bool result;
            // The food's ModifyQuantity4Submit flag decides whether a weight or quantity may be
            // set on a dish after it has been submitted.
            FoodDataSet.FoodsRow food = mFood.GetAFood(FoodId);
            if (!food.ModifyQuantity4Submit)
            {
                result = false;
                ErrorMsg = "不需要设置称重数量";
            }
            else
            {
                // Any return that reacts to this ordered dish blocks the change, even a return of
                // only part of the quantity.
                MealBusinessDataSet.Meal_OrderFoodsDataTable returnFoods = GetReturnFoodsByReactOnId(OrderFoodId);
                if (returnFoods.Count > 0)
                {
                    result = false;
                    ErrorMsg = "已退，不能设置称重数量";
                }
                else
                {
                    result = true;
                    ErrorMsg = string.Empty;
                }
            }
            return result;
        }

        /// <summary>
        /// 判断主台位的所选菜品是否估清
        /// </summary>
        /// <param name="FoodId">菜品Id</param>
        /// <param name="AddQuantity">要增加的份数</param>
        /// <param name="errorMessage">返回信息</param>
        /// <returns>可以点菜返回true</returns>
        public bool IsOrderFood(Guid FoodId, decimal AddQuantity, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool result;
            MealKitchenDataSet.V_EstimateFoodsRow rowEstimateFoods = null;
            // On a PDA the business period is worked out fresh from BusinessHours. Otherwise the
            // period and date stored in MealEnvironment are used.
            if (MealEnvironment.IsPDA)
            {
                rowEstimateFoods = mEstimateFoods.GetAV_EstimateFood(FoodId, BusinessHours.GetCurrentBusinessHours().Id, BusinessHours.GetCurrentBusinessDate());
            }
            else
            {
                rowEstimateFoods = mEstimateFoods.GetAV_EstimateFood(FoodId, MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate);
            }
            // No estimate row means the dish has no sold-out limit in this period, so any quantity
            // is allowed.
            if (rowEstimateFoods == null)
            {
                result = true;
            }
            else if (rowEstimateFoods.RemainQuantity - AddQuantity >= 0m)
            {
                result = true;
            }
            else
            {
                // Example: with 3 left, adding 2 passes (3 − 2 = 1 ≥ 0), but adding 4 fails and
                // the message shows 3.00. A negative remainder is shown as 0.00.
                decimal RemainQuantity = rowEstimateFoods.RemainQuantity < 0 ? 0 : rowEstimateFoods.RemainQuantity;
                errorMessage = rowEstimateFoods.FoodName + "沽清数量不足，剩余数量" + RemainQuantity.ToString("0.00");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks a batch of dishes by total quantity per FoodId rather than line by line. Two
        /// lines of 2 for a dish with 3 left fail together, though each line alone would pass. An
        /// empty list gives true.
        /// </summary>
        private bool IsOrderFood(IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods, out string errorMessage)
        {
            bool result = true;
            errorMessage = string.Empty;
            string _errormessage;
            int i = 0;
            // A plain two-column table (Id, Quantity) holds one running total per distinct FoodId.
            System.Data.DataTable dtTempFood = new DataTable();
            dtTempFood.Columns.Add("Id", System.Type.GetType("System.Guid"));
            dtTempFood.Columns.Add("Quantity", System.Type.GetType("System.Decimal"));
            foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in OrderedFoods)
            {
                bool find = false;
                i = 0;
                // A linear search through the totals so far; the loop stops at the first row with
                // the same FoodId.
                for (; i < dtTempFood.Rows.Count; i++)
                {
                    DataRow tempRow = dtTempFood.Rows[i];
                    if (row.FoodId.Equals(tempRow["Id"]))
                    {
                        // The line's quantity is added to the existing total for that dish instead
                        // of creating a second row.
                        tempRow["Quantity"] = Convert.ToDecimal(tempRow["Quantity"]) + row.Quantity;
                        find = true;
                        break;
                    }
                }
                if (!find)
                {
                    DataRow newRow = dtTempFood.NewRow();
                    newRow["Id"] = row.FoodId;
                    newRow["Quantity"] = row.Quantity;
                    dtTempFood.Rows.Add(newRow);
                }
            }
            // Each total is checked against the single-dish overload. Checking goes on after a
            // failure so that every short dish is reported.
            for (i = 0; i < dtTempFood.Rows.Count; i++)
            {
                DataRow row = dtTempFood.Rows[i];
                if (!IsOrderFood((Guid)row["Id"], Convert.ToDecimal(row["Quantity"]), out _errormessage))
                {
                    result = false;
                    // Each failing dish adds its own message followed by a newline, so the caller
                    // gets all shortages in one text.
                    errorMessage = errorMessage + _errormessage + Environment.NewLine;
                }
            }
            return result;
        }

        /// <summary>
        /// Same check for the details of a set meal: duplicate dishes are merged, then each merged
        /// quantity is scaled by the number of set meals where the detail allows it.
        /// </summary>
        private bool IsOrderFood(MealBusinessBaseInfoDataSet.SuitDetailsDataTable mt, int quantity, out string errorMessage)
        {
            bool result = true;
            errorMessage = string.Empty;
            string _errormessage;


            #region 将重复的菜品合并
            // Merging happens in a new table, so the caller's detail table keeps its original
            // quantities.
            MealBusinessBaseInfoDataSet.SuitDetailsDataTable Foodlist = new MealBusinessBaseInfoDataSet.SuitDetailsDataTable();
            foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow suitDetRow in mt)
            {
                // Foodlist holds at most one row per FoodId, so a match returns exactly one row.
                DataRow[] rows = Foodlist.Select("FoodId='" + suitDetRow.FoodId + "'");
                if (rows.Length == 1)
                {
                    MealBusinessBaseInfoDataSet.SuitDetailsRow row = (MealBusinessBaseInfoDataSet.SuitDetailsRow)rows[0];
                    row.Quantity = suitDetRow.Quantity + row.Quantity;
                }
                else
                {
                    // ImportRow copies the detail row into Foodlist. Later quantity additions
                    // change only the copy, and its IsChangeBySuitQuantity comes from the first
                    // occurrence of the dish.
                    Foodlist.ImportRow(suitDetRow);
                }
            }
            #endregion

            foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow row in Foodlist)
            {
                // A fixed dish is checked at its detail quantity whatever the number of set meals;
                // a scaling dish is multiplied by the set-meal count.
                int BygroupQuantity = 0;
                if (row.IsChangeBySuitQuantity == false)
                {
                    BygroupQuantity = 1;
                }
                else
                {
                    BygroupQuantity = quantity;
                }
                // Example: a scaling detail of 2 with quantity 3 is checked as 6; a fixed detail
                // of 2 is checked as 2.
                if (!IsOrderFood(row.FoodId, row.Quantity * BygroupQuantity, out _errormessage))
                {
                    result = false;
                    errorMessage = errorMessage + _errormessage + Environment.NewLine;
                }
            }
            return result;
        }

        /// <summary>
        /// Shorthand for the slip overload below, with specification number "0".
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(Guid captainsOrderId, Guid foodId, 
            byte applicablePriceSpec, decimal foodprice, decimal quantity,
            MealBusinessBaseInfoDataSet.TastesRow[] tasteList, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] AvoidCertainFoodList, 
            FoodDataSet.ProductionMethodsRow[] productionMethodList, string comment, bool isServing, Guid ordererId)
        {
            // Because "0" is passed, promotion pricing can apply through the overload below.
            return OrderAFood(captainsOrderId, foodId, applicablePriceSpec, "0", foodprice, quantity, tasteList, AvoidCertainFoodList, productionMethodList, comment, isServing, ordererId);
        }
        /// <summary>
        /// 用户点菜时调用的方法（需要进大厨出单
        /// </summary>
        /// <param name="captainsOrderId">点菜单Id</param>
        /// <param name="foodId"></param>
        /// <param name="applicablePriceSpec"></param>
        /// <param name="foodprice"></param>
        /// <param name="quantity"></param>
        /// <param name="tasteList"></param>
        /// <param name="AvoidCertainFoodList"></param>
        /// <param name="productionMethodList"></param>
        /// <param name="comment"></param>
        /// <param name="isServing"></param>
        /// <param name="ordererId"></param>
        /// <returns></returns>
        public MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(Guid captainsOrderId, Guid foodId, 
            byte applicablePriceSpec, string SpecificationNo, decimal foodprice, decimal quantity,
            MealBusinessBaseInfoDataSet.TastesRow[] tasteList, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] AvoidCertainFoodList, 
            FoodDataSet.ProductionMethodsRow[] productionMethodList, string comment, bool isServing, Guid ordererId)
        {
            // Only a slip belonging to this arranged table itself may take dishes; slips from
            // combined tables are refused. The slip must be in the cache, or FindById yields null
            // and reading from it throws.
            if (meal_CaptainsOrdersDataTable.FindById(captainsOrderId).ArrangedTableId != meal_ArrangedTablesRow.Id)
            {
                throw new Exception("非主台位点菜单，不允许点菜！");
            }
            
            string _errormessage = string.Empty;
            // Only the quantity added now is checked against the estimate; dishes already on slips
            // are not added to it.
            if (!IsOrderFood(foodId, quantity, out _errormessage))
            {
                throw new Exception(_errormessage);
            }

            MealBusinessDataSet.Meal_CaptainsOrdersRow captOrderRow = meal_CaptainsOrdersDataTable.FindById(captainsOrderId);
            // A slip made for a set meal accepts only dishes listed in Foods4OrderForSuit.
            if (captOrderRow.CaptainsOrders4Suit != null)
            {
                if (Foods4OrderForSuit.FindById(foodId) == null)
                {
                    throw new Exception("该菜不允许加入套餐");
                }
            }

            #region 计算促销价差
            decimal pricePromotionDis = 0m;//活动菜品价差
            bool isPromotion = false;
            Guid pricePromotionId = Guid.Empty;
            // Promotion pricing applies only to specification "0", while promotions are active,
            // and when promotion dishes were loaded for this table's bill.
            if (SpecificationNo == "0" && MealEnvironment.IsPromotionFoodsActive)
            {
                if (MealEnvironment.diningPromotionFoods.ContainsKey(this.ArrangedTable.BillId))
                {
                    //查看当前点击的菜品是不是在活动中
                    MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable tableFoods;
                    // When a dish has several promotion rows, the first row from Select is used.
                    MealEnvironment.diningPromotionFoods.TryGetValue(this.ArrangedTable.BillId, out tableFoods);
                    DataRow[] drAllPromotionFoods = tableFoods.Select("FoodId='" + foodId + "'");
                    if (drAllPromotionFoods.Length > 0)
                    {
                        MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow row = (MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)drAllPromotionFoods[0];
                        decimal pricePromotion = 0.0m;
                        // Price specs 1 to 5 choose Price to Price5. Any other spec leaves the
                        // promotion price at 0, which makes the difference equal the full food
                        // price.
                        if (applicablePriceSpec == 1)
                        {
                            pricePromotion = row.Price;
                        }
                        if (applicablePriceSpec == 2)
                        {
                            pricePromotion = row.Price2;
                        }
                        if (applicablePriceSpec == 3)
                        {
                            pricePromotion = row.Price3;
                        }
                        if (applicablePriceSpec == 4)
                        {
                            pricePromotion = row.Price4;
                        }
                        if (applicablePriceSpec == 5)
                        {
                            pricePromotion = row.Price5;
                        }
                        // Example: food price 38 at spec 2 with Price2 30 gives a promotion
                        // difference of 8.
                        pricePromotionDis = foodprice - pricePromotion;
                        pricePromotionId = row.PromotionId;
                        isPromotion = true;
                    }
                }
            }
            #endregion

            // The dish is saved with the current operator as well as the orderer. A null result
            // means it was not added.
            MealBusinessDataSet.Meal_OrderFoodsRow re = dbDining.OrderAFood(
                meal_ArrangedTablesRow.Id, captainsOrderId, foodId, applicablePriceSpec, SpecificationNo, foodprice, quantity,
                tasteList, AvoidCertainFoodList, productionMethodList, comment, isServing, ordererId, HsHotelEnvironment.CurrentOperator.Id
                , isPromotion, pricePromotionDis, pricePromotionId
                );
            if (re != null)
            {
                //查找成功后，将点菜内容添加到点菜单
                MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrderRow = meal_CaptainsOrdersDataTable.FindById(captainsOrderId);
                if (captainsOrderRow != null)
                {
                    // ImportRow copies column values only, so the taste, avoid-food and
                    // production-method lists are set on the imported row separately.
                    captainsOrderRow.OrderFoods.ImportRow(re);
                    MealBusinessDataSet.Meal_OrderFoodsRow re2 = captainsOrderRow.OrderFoods.FindById(re.Id);
                    re2.AvoidCertainList = re.AvoidCertainList;
                    re2.TasteList = re.TasteList;
                    re2.ProductionMethodList = re.ProductionMethodList;
                    // AcceptChanges marks the slip's dish rows Unchanged, so the imported row is
                    // not counted as a pending insert by later change tracking.
                    captainsOrderRow.OrderFoods.AcceptChanges();
                }
                else
                {
                    throw new Exception("该台位未找到对应的点菜单！");
                }
                return re;
            }
            // Reached only when the save returned null.
            throw new Exception("加菜失败！");
        }

        /// <summary>
        /// Adds a dish to this table's gift slip. It reuses the gift slip if one is cached, creates
        /// one otherwise, and submits it when IsSubmit is true. Promotion pricing is always off
        /// here.
        /// </summary>
        public  MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(Guid foodId,
            byte applicablePriceSpec, string SpecificationNo, decimal foodprice, decimal quantity,
            MealBusinessBaseInfoDataSet.TastesRow[] tasteList, MealBusinessBaseInfoDataSet.AvoidCertainFoodsRow[] AvoidCertainFoodList, 
            FoodDataSet.ProductionMethodsRow[] productionMethodList, string comment, bool isServing, Guid ordererId, bool IsSubmit)
        { 
            Guid giftId = Guid.Empty;
            CaptainsOrder dbcOrder = new CaptainsOrder();
            // Loads every slip type; a cached slip counts as a gift slip when its CaptainsOrderId
            // matches a type flagged IsGratis.
            MealBusinessBaseInfoDataSet.CaptainsOrdersDataTable dbcaptainsOrdersRow = dbcOrder.GetCaptainsOrders();                                
            MealBusinessBaseInfoDataSet.CaptainsOrdersRow dbcaptainsOrdersRow1 = null;
            //首先判断是否已经有赠菜单
            foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow cpRow in meal_CaptainsOrdersDataTable)
            {
                // The loop does not stop at a match, so when several cached slips are gift slips
                // the last one in the table is used.
                dbcaptainsOrdersRow1 = dbcaptainsOrdersRow.FindById(cpRow.CaptainsOrderId);
                if (dbcaptainsOrdersRow1 != null && dbcaptainsOrdersRow1.IsGratis)
                {
                    //有则返回该赠菜单编号
                    giftId = cpRow.Id;

                }
            }
            //没有则创建
            if (giftId == Guid.Empty)
            {
                Guid captainsOrdersRow2Id = Guid.Empty;
                // The first slip type flagged IsGratis is used for the new slip; if no type is
                // flagged, Guid.Empty is passed.
                foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow row in dbcaptainsOrdersRow)
                {
                    if (row.IsGratis)
                    {
                        captainsOrdersRow2Id = row.Id;
                        break;
                    }
                }
                // The new gift slip's id becomes the target for the dish.
                giftId = this.AddCaptainsOrder(captainsOrdersRow2Id, string.Empty, ordererId).Id;
            }
            
            string _errormessage = string.Empty;
            // The sold-out check runs after the gift slip has been found or created.
            if (!IsOrderFood(foodId, quantity, out _errormessage))
            {
                throw new Exception(_errormessage);
            }

            // Gift dishes are saved with no promotion, a zero price difference and no promotion
            // id.
            MealBusinessDataSet.Meal_OrderFoodsRow re = dbDining.OrderAFood(
                meal_ArrangedTablesRow.Id, giftId, foodId, applicablePriceSpec, SpecificationNo, foodprice, quantity,
                tasteList, AvoidCertainFoodList, productionMethodList, comment, isServing, ordererId, HsHotelEnvironment.CurrentOperator.Id
                , false, 0, Guid.Empty);
            if (re != null)
            {
                //查找成功后，将点菜内容添加到对应单号
                MealBusinessDataSet.Meal_CaptainsOrdersRow captainsOrderRow = meal_CaptainsOrdersDataTable.FindById(giftId);
                // The gift slip must be in the cached slip table for the dish to be copied into
                // it; otherwise this method throws.
                if (captainsOrderRow != null)
                {
                    captainsOrderRow.OrderFoods.ImportRow(re);
                    MealBusinessDataSet.Meal_OrderFoodsRow re2 = captainsOrderRow.OrderFoods.FindById(re.Id);
                    re2.AvoidCertainList = re.AvoidCertainList;
                    re2.TasteList = re.TasteList;
                    re2.ProductionMethodList = re.ProductionMethodList;
                    captainsOrderRow.OrderFoods.AcceptChanges();
                }
                else
                {
                    throw new Exception("该台位未找到对应的赠菜单！");
                }
                // Submitting right away sends the whole gift slip, not just this dish.
                if (IsSubmit == true)
                {
                    this.SubmitOrderFoods(giftId);
                }
                return re;
            }
            throw new Exception("赠菜失败！");
        }
      
        /// <summary>
        /// Looks up the food by its number and passes it to the gift overload, so a dish ordered
        /// this way goes onto the gift slip and is submitted at once.
        /// </summary>
        public MealBusinessDataSet.Meal_OrderFoodsRow OrderAFood(string foodNo, decimal quantity, Guid ordererId)
        {            
            FoodDataSet.FoodsRow food = mFood.GetAFood(foodNo);
            // Uses price spec 1, specification "0", the food's list price, no tastes or other
            // options, serving set to true and IsSubmit set to true.
            return OrderAFood(food.Id, Convert.ToByte(1), "0", food.Price, quantity, null, null, null, string.Empty, true, ordererId, true);
        }
        /// <summary>
        /// 用户点菜时调用的方法(等于队长新开了一个点菜单其内容为送到OrderFoods的这些菜
        /// </summary>
        /// <param name="OrderedFoods">需要下单的菜品</param>
        /// <param name="SuitNo">需要下单的套餐</param>
        /// <param name="SuitQuantity">套餐数量</param>
        /// <returns></returns>
        private MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(string SerialNo, IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods, Guid ordererId, string SuitNo, int SuitQuantity, string PDANo)
        {
            // Creates a new slip holding the given dishes, optionally as a set meal. It saves the
            // slip, reloads the cached slips, submits the new slip, and with PDA checkout also
            // prints and pays the bill.
            MealBusinessBaseInfoDataSet.CaptainsOrdersRow captainsOrders = null;
            //套餐下单对象
            MealBusinessDataSet.Meal_CaptainsOrders4SuitsRow Meal_CaptainsOrders4SuitsRow = null;
            string _errormessage = string.Empty;
            // The whole batch is checked first, by total per dish, so nothing is saved when any
            // dish is short.
            if (!IsOrderFood(OrderedFoods, out _errormessage))
            {
                throw new Exception(_errormessage);
            }

            #region 计算促销价差
            decimal pricePromotionDis = 0m;//活动菜品价差
            bool isPromotion = false;
            Guid pricePromotionId = Guid.Empty;
            MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable dtActualFoods = new MealBusinessDataSet.Meal_ufnGetPromotionFoodsDataTable();
            // Promotion dishes are fetched for the table's arrange time only when promotions are
            // active; otherwise an empty table stays in place.
            bool haspromotionFoods = mealBusiness.IsPromotionFoodsActive();
            if (haspromotionFoods)
            {
                dtActualFoods = mealBusiness.GetPromotionFoods(this.ArrangedTable.ArrangeDatetime);
            }
            #endregion

            #region    如果是套餐产生的下单对象
            // A non-null SuitNo switches to set-meal mode: one set-meal row is attached, and only
            // the set meal, not its dishes, can carry a promotion.
            if (SuitNo != null)
            {
                //找到套餐的基本信息
                MealBusinessBaseInfoDataSet.SuitsRow row = mSuit.GetASuit(SuitNo);
                if (row == null)
                {
                    throw new Exception("没有找到对应的套餐基本信息。");
                }
                //建立套餐下单对象
                Meal_CaptainsOrders4SuitsRow = new MealBusinessDataSet.Meal_CaptainsOrders4SuitsDataTable().NewMeal_CaptainsOrders4SuitsRow();
                Meal_CaptainsOrders4SuitsRow.Id = Guid.NewGuid();
                Meal_CaptainsOrders4SuitsRow.NumberOfGuests = this.ArrangedTable.NumberOfAdults;
                Meal_CaptainsOrders4SuitsRow.Price4Suit = row.Price;
                Meal_CaptainsOrders4SuitsRow.PriceType = 0;//套餐的价格类型
                Meal_CaptainsOrders4SuitsRow.Quantity = SuitQuantity;
                Meal_CaptainsOrders4SuitsRow.SuitId = row.Id;
                Meal_CaptainsOrders4SuitsRow.SuitName = row.SuitName;
                Meal_CaptainsOrders4SuitsRow.ClubPriceDis = 0;//会员套餐价差设置为0
                Meal_CaptainsOrders4SuitsRow.IsScoreExchange = false;//暂时不支持积分购买套餐，默认为假

                #region 计算套餐促销价差
                if (haspromotionFoods)
                {
                    // The set meal's id is looked up in the promotion table's FoodId column, so
                    // set-meal promotions are listed there like dishes.
                    DataRow[] drAllPromotionFoods = dtActualFoods.Select("FoodId='" + Meal_CaptainsOrders4SuitsRow.SuitId + "'");
                    if (drAllPromotionFoods.Length > 0)
                    {
                        MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow row2 = (MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)drAllPromotionFoods[0];
                        // Example: set price 288 with promotion price 268 gives a difference of
                        // 20, stored on the set-meal row.
                        pricePromotionDis = Meal_CaptainsOrders4SuitsRow.Price4Suit - row2.Price;
                        pricePromotionId = row2.PromotionId;
                        isPromotion = true;
                    }
                }
                #endregion
                Meal_CaptainsOrders4SuitsRow.PricePromotionDis = pricePromotionDis;
                Meal_CaptainsOrders4SuitsRow.PricePromotionId = pricePromotionId;
                Meal_CaptainsOrders4SuitsRow.IsPromotion = isPromotion;

                //设置点菜单
                captainsOrders = mSuitCaptainsRow;

                //判断每道菜是否是套餐可用菜
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow orderFoods in OrderedFoods)
                {
                    // Every dish in a set-meal order must be in Foods4OrderForSuit; the first one
                    // that is not stops the order before anything is saved.
                    if (Foods4OrderForSuit.FindById(orderFoods.FoodId) == null)
                    {
                        throw new Exception(string.Format("“{0}”不能加入套餐", orderFoods.FoodName));
                    }
                }
            }
            #endregion
            //非套餐产生的下单对象
            else
            {
                // Ordinary orders use the slip type with code "01". If it is not found,
                // captainsOrders stays null and the final exception is thrown.
                captainsOrders = captainsOrder.GetACaptainsOrder("01");
            }
            //生成点菜单
            if (captainsOrders != null)
            {
                // The new row is created from the CaptainsOrders table but not added to it; it is
                // filled here and passed to the save call.
                MealBusinessDataSet.Meal_CaptainsOrdersRow insertCaptainsOrders = CaptainsOrders.NewMeal_CaptainsOrdersRow();
                insertCaptainsOrders.Id = Guid.NewGuid();//创建GUID
                insertCaptainsOrders.ArrangedTableId = meal_ArrangedTablesRow.Id;//设置台位ID
                insertCaptainsOrders.CaptainsOrderId = captainsOrders.Id;
                // The PDA number and serial number are joined so that slips sent from a PDA while
                // offline stay distinct.
                insertCaptainsOrders.PDANo = PDANo + SerialNo;//设置PDANo,这个PDANO用于区别断网时操作员的PDANO
                insertCaptainsOrders.OrdererId = ordererId;//点菜员设置
                insertCaptainsOrders.OperatorId = ordererId;//操作人设置
                insertCaptainsOrders.No = null;
                //PDA结账
                if (MealEnvironment.CheckOutByPDA && MealEnvironment.IsPrintBillWhenCheckout)
                {
                    // With PDA checkout printing on, a bill printer must be assigned to this
                    // dining table. This is checked before anything is saved.
                    Obneza.HsHotelDAL.MealDAL.ProductionDataSet.ConsumBillPrinterAssignDataTable table = new OrderFoodsPrint().GetATableBillPrinterById(this.diningTablesRow.Id);
                    if (table == null || table.Count == 0)
                    {
                        throw new Exception(string.Format("打印出错，请先在“打印监控”中设置{0}台位的“消费单打印机”。", this.diningTablesRow.DiningTableNo));
                    }
                }

                //设置点菜菜品的促销情况
                foreach (MealBusinessDataSet.Meal_OrderFoodsRow row in OrderedFoods)
                {
                    // Dish-level promotions apply only to ordinary orders; in set-meal orders
                    // every dish is reset to no promotion.
                    if (haspromotionFoods && SuitNo == null)
                    {
                        DataRow[] drAllPromotionFoods = dtActualFoods.Select("FoodId='" + row.FoodId + "'");
                        if (drAllPromotionFoods.Length > 0)
                        {
                            MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow row2 = (MealBusinessDataSet.Meal_ufnGetPromotionFoodsRow)drAllPromotionFoods[0];
                            row.IsPromotion = true;
                            // The difference uses the row's own Price against the promotion Price
                            // column. Example: 58 against 48 gives 10.
                            row.PricePromotionDis = row.Price - row2.Price;
                            row.PricePromotionId = row2.PromotionId;
                        }
                        else
                        {
                            row.IsPromotion = false;
                            row.PricePromotionDis = 0m;
                            row.PricePromotionId = Guid.Empty;
                        }
                    }
                    else
                    {
                        // Promotion fields are always written, so values sent in by the caller are
                        // overwritten.
                        row.IsPromotion = false;
                        row.PricePromotionDis = 0m;
                        row.PricePromotionId = Guid.Empty;
                    }
                }

                // The saved slip row returned here replaces the local one and is used for the
                // set-meal cost, the submit and the return value.
                insertCaptainsOrders = dbDining.OrderFoods4CaptainsOrder(insertCaptainsOrders, OrderedFoods, ordererId, ordererId, Meal_CaptainsOrders4SuitsRow);

                // The slip table is replaced with the slips of the primary table, and the slips of
                // combined tables are merged back in.
                meal_CaptainsOrdersDataTable = captainsOrder.GetMeal_CaptainsOrders(meal_ArrangedTablesRow.PrimaryArrangedTableId);
                if (OtherCombinedArrangedTablesRows != null)
                {
                    foreach (MealBusinessDataSet.Meal_ArrangedTablesRow combinedTableRow in OtherCombinedArrangedTablesRows)
                    {
                        MealBusinessDataSet.Meal_CaptainsOrdersDataTable combinedOrders = captainsOrder.GetMeal_CaptainsOrders(combinedTableRow.Id);
                        meal_CaptainsOrdersDataTable.Merge(combinedOrders);
                        foreach (MealBusinessDataSet.Meal_CaptainsOrdersRow combinedOrder in combinedOrders)
                        {
                            // Merge brings in the slip rows. Each merged row's OrderFoods is then
                            // set from the fetched combined row so it carries that slip's dishes.
                            meal_CaptainsOrdersDataTable.FindById(combinedOrder.Id).OrderFoods = combinedOrder.OrderFoods;
                        }
                    }
                }

                // Set-meal cost handling runs on the saved slip before the slip is submitted.
                ControlSuitCost(insertCaptainsOrders);
                SubmitOrderFoods(insertCaptainsOrders.Id);
                // PDA checkout pays the bill in full after every order. Printing happens outside
                // the try block, so a print error is not replaced by the checkout message.
                if (MealEnvironment.CheckOutByPDA)
                {
                    if (MealEnvironment.IsPrintBillWhenCheckout)
                    {
                        MealPrint.PrintBillByPDA(this.diningTablesRow.Id, this.ArrangedTable.BillId, ordererId, PDANo);
                    }
                    try
                    {
                     
                        // All existing payment rows are removed one by one from the front, leaving
                        // a single payment for the full amount.
                        if (meal_BillsRow.PaymentList != null)
                        {
                            while (meal_BillsRow.PaymentList.Count > 0)
                            {
                                meal_BillsRow.PaymentList.RemoveMeal_PaymentListRow(meal_BillsRow.PaymentList[0]);
                            }
                        }
                        MealBusinessDataSet.Meal_PaymentListRow mcheckoutRow = meal_BillsRow.PaymentList.NewMeal_PaymentListRow();
                        mcheckoutRow.BillId = meal_BillsRow.Id;
                        mcheckoutRow.Id = Guid.NewGuid();
                        // The one payment uses method id 1 and the current PayAmount on this
                        // table.
                        mcheckoutRow.PaymentMethodId = 1;
                        mcheckoutRow.ArrangedTableId = this.ArrangedTable.Id;
                        mcheckoutRow.PayAmount = this.PayAmount;
                        meal_BillsRow.PaymentList.AddMeal_PaymentListRow(mcheckoutRow);
                        // The bill is saved with the new payment before PayBill runs, with kitchen
                        // printing switched off at checkout.
                        SaveBill();
                        PayBill(EnumCheckoutAndCookRoomPrint.checkoutAndCookRoomPrintOff, 0m, ordererId);
                    }
                    catch
                    {
                        // Any failure while replacing payments, saving or paying comes out as this
                        // single message.
                        throw new Exception("结账出错，请到前台结账后，再点菜。");
                    }
                   
                   
                }
                // Returns the saved slip row from the database call, not the row built locally.
                return insertCaptainsOrders;
            }
            // Reached when no slip type was found: no set-meal slip row is held, or type "01" is
            // missing.
            throw new Exception("无点菜单，点菜失败！");            
        }

        /// <summary>
        /// 用户点菜时调用的方法
        /// </summary>
        /// <returns></returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(string SerialNo, Guid OrdererId, string SuitNo, int SuitQuantity, MealBusinessDataSet.Meal_TastesDataTable TastesDT, MealBusinessDataSet.Meal_AvoidCertainsDataTable AvoidDT, MealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable ProductionDT, string Comment,string PDANo)
        {
            // Builds the set meal's dish list from its details and passes it to the private
            // whole-slip method; a null SuitNo throws.
            if (SuitNo != null)
            {
                MealBusinessBaseInfoDataSet.SuitsRow row = mSuit.GetASuit(SuitNo);
                if(row==null)
                {
                     throw new Exception("没有找到对应的套餐基本信息。");
                }
                // Rows come from a detached table and are collected in a list, which is the form
                // the private method takes.
                IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods = new List<MealBusinessDataSet.Meal_OrderFoodsRow>();
                //遍历套餐明细生成点菜菜品集合
                MealBusinessDataSet.Meal_OrderFoodsRow insertOrderFoodRow;
                MealBusinessDataSet.Meal_OrderFoodsDataTable dtInitOrderFoods=new MealBusinessDataSet.Meal_OrderFoodsDataTable();
                // One order row is made per detail row, in the order of the details.
                foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow row1 in row.SuitDetails)
                {
                    insertOrderFoodRow = dtInitOrderFoods.NewMeal_OrderFoodsRow();
                    insertOrderFoodRow.Id = Guid.NewGuid();
                    insertOrderFoodRow.FoodId = row1.FoodId;
                    // Set-meal dishes always use price spec 1 and the price from the detail row.
                    insertOrderFoodRow.ApplicablePriceSpec = (byte)1;
                    insertOrderFoodRow.Price = row1.Price;
                    // A scaling dish gets its detail quantity times the number of set meals. A
                    // fixed dish is ordered at its detail quantity.
                    if (row1.IsChangeBySuitQuantity)
                    {
                        // Example: a detail quantity of 2 with SuitQuantity 3 is ordered as 6.
                        insertOrderFoodRow.Quantity = row1.Quantity * SuitQuantity;
                    }
                    else
                    {
                        insertOrderFoodRow.Quantity = row1.Quantity;
                    }
                    insertOrderFoodRow.IsServing = true;
                    insertOrderFoodRow.OrdererId = OrdererId;
                    insertOrderFoodRow.Comment = Comment;
                    // Every dish shares the same taste, avoid-food and production-method tables
                    // and the same comment.
                    insertOrderFoodRow.TasteList = TastesDT;
                    insertOrderFoodRow.AvoidCertainList = AvoidDT;
                    insertOrderFoodRow.ProductionMethodList = ProductionDT;
                    // The detail's SortOrder becomes the dish's sequence number.
                    insertOrderFoodRow.SequenceNo = row1.SortOrder;
                    OrderedFoods.Add(insertOrderFoodRow);
                }
                // The same SuitNo is passed on, so the set-meal row is built and the dishes are
                // checked against Foods4OrderForSuit.
                return OrderFoods4CaptainsOrder(SerialNo, OrderedFoods, OrdererId, SuitNo, SuitQuantity,PDANo);
            }
            throw new Exception("没有套餐编号，找不到套餐基本信息");
        }

        /// <summary>
        /// 用户点菜时调用的方法
        /// </summary>
        /// <param name="OrderedFoods">需要下单的菜品</param>
        /// <param name="SuitNo">需要下单的套餐</param>
        /// <param name="SuitNum">套餐数量</param>
        /// <returns></returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(string SerialNo, IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods, Guid ordererId, string SuitNo, string PDANo,int SuitNum)
        {
            // SuitNum is placed before PDANo here, so this call resolves to the private overload
            // and not to itself.
            return OrderFoods4CaptainsOrder(SerialNo, OrderedFoods, ordererId, SuitNo, SuitNum,PDANo);
        }

        /// <summary>
        /// 用户点菜时调用的方法
        /// </summary>
        /// <param name="OrderedFoods">需要下单的菜品</param>
        /// <returns></returns>
        public MealBusinessDataSet.Meal_CaptainsOrdersRow OrderFoods4CaptainsOrder(string SerialNo, IList<MealBusinessDataSet.Meal_OrderFoodsRow> OrderedFoods, Guid ordererId, string PDANo)
        {
            // A null SuitNo and a zero set-meal count make this an ordinary order with slip type
            // "01" and dish-level promotions.
            return OrderFoods4CaptainsOrder(SerialNo, OrderedFoods, ordererId, null,0, PDANo);
        }
    }
}

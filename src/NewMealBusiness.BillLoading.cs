/*
 * Loads one dining bill into the cached tables and rebuilds the ordered-food list that is shown.
 * GetBillInfo reloads the bill, its arranged tables, captain orders, suit orders and ordered foods
 * for a bill id, and picks the primary arranged table. It makes sure the current ordering unit has
 * a captain order, locks the dining table unless isPDAOrder or isWXOrder is set, and settles foods
 * and suits that have left the base data. It then builds dispayOrderFoodsDT: plain dishes,
 * production-method surcharge rows, one synthetic row per suit, and the suit detail rows, all
 * renumbered through SortFlag. PdaGetBillInfo is a lighter reload keyed by tableRow, and
 * ComputeBillSum totals whatever dispayOrderFoodsDT holds when it is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Messaging;
using Obneza.Common;
using Obneza.Generic;
using Microsoft.Reporting.WinForms;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using OrderFoodsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow;
using OrderFoodsDataTable = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsDataTable;
using FoodsDataTable = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.FoodsDataTable;

namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 获取指定账单，账单的基本信息包括：账单，台位，最高一级点菜单位，忌口口味做法
        /// </summary>
        /// <param name="mbillid"></param>
        public void GetBillInfo(Guid mbillid)
        {
            // Reset on every call. Every early return below sets it to true, so callers can tell
            // the load was abandoned part way.
            isIniBillHappenError = false;
            //清空账单信息
            billDT.Clear();
            arrDT.Clear();
            capDT.Clear();
            cap4suitDT.Clear();
            orderFoodsDT.Clear();
            // This reference is replaced once more at the end of the sort pass with tempDT, so
            // code holding this instance will not see the final ordering.
            dispayOrderFoodsDT = new OrderFoodsDataTable();//重新实例化一个新的表，避免在显示的同时被修改
            avoidDT.Clear();
            tastDT.Clear();
            ofProductionDT.Clear();
            operatelogDT.Clear();
            mAliPayLogsDT.Clear();
            mUseSuitCouponsDT.Clear();

            // Dining tables and the estimate-food list are reloaded on each call, the latter for
            // the current business hour and business date.
            this.diningTablesDT = this.GetDiningTables();
            this.mEstimateFoodsDT = esmatefoods.GetEstimateFoodList(MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate.Date);

            // All five loaders are keyed by the same bill id; the typed-table fields are
            // reassigned rather than filled in place.
            billDT = GetBill(mbillid);
            arrDT = GetArrangedTable(mbillid);
            capDT = GetCaptainsOrders(mbillid);
            cap4suitDT = GetCaptainsOrders4Suits(mbillid);
            orderFoodsDT = GetOrderFoods(mbillid);

            // The bill must exist: an empty billDT fails here, before any table lock is taken.
            BillRow = billDT[0];
            // The primary arranged table is the row whose Id equals its own
            // PrimaryArrangedTableId. If no row matches, mPrimaryArr keeps whatever value it held
            // before this call.
            foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in arrDT)
            {
                if (arr.Id == arr.PrimaryArrangedTableId)
                {
                    mPrimaryArr = arr;
                    break;
                }
            }
            // Serial number of the primary arranged table, or an empty string when it has none.
            serialnoDT = serianoTA.GetData(mPrimaryArr.Id);
            if (serialnoDT.Rows.Count > 0)
            {
                mSerialno = serialnoDT[0].SerialNo;
            }
            else
            {
                mSerialno = string.Empty;
            }
            // Looks for the captain order on the primary table that belongs to the current
            // ordering unit (mOrderCaptainRow); its Id becomes mOrderCaptionId.
            bool isFind = false;
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow capRow in capDT)
            {
                if (capRow.ArrangedTableId == mPrimaryArr.Id && capRow.CaptainsOrderId == this.mOrderCaptainRow.Id)
                {
                    isFind = true;
                    mOrderCaptionId = capRow.Id;
                    break;
                }
            }
            if (!isFind)
            {
                // When none exists, a new row is added to capDT in memory only; nothing here saves
                // it to the database.
                NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow newCapRow = capDT.NewMeal_Meal_CaptainsOrdersRow();
                newCapRow.Id = Guid.NewGuid();
                newCapRow.CaptainsOrderId = this.mOrderCaptainRow.Id;
                newCapRow.CaptainsOrderName = this.mOrderCaptainRow.CaptainsOrderName;
                newCapRow.No = string.Empty;
                newCapRow.ArrangedTableId = mPrimaryArr.Id;
                newCapRow.SequenceNo = 0;
                newCapRow.OrderDatetime = Obneza.Common.HsHotelEnvironment.GetServerDatetime();
                newCapRow.OperatorId = mOperRow.Id;
                // The orderer falls back to the operator when no ordering employee is set.
                if (mOrderEmRow != null)
                {
                    newCapRow.OrdererId = this.mOrderEmRow.Id;
                }
                else //无点菜人
                {
                    newCapRow.OrdererId = this.mOperRow.Id;
                }
                capDT.AddMeal_Meal_CaptainsOrdersRow(newCapRow);
                mOrderCaptionId = newCapRow.Id;
            }
            // tableRow comes from the freshly loaded dining tables and supplies the table number
            // used for the lock.
            this.tableRow = this.diningTablesDT.FindById(this.mPrimaryArr.DiningTableId);
            //如果是PDA点菜，去掉锁定操作
            if (!isPDAOrder && !isWXOrder)
            {
                // If the lock fails, the user sees the message and the method stops, leaving the
                // avoid, taste and production tables empty from the clear above.
                try
                {
                    this.LockDining(this.tableRow.DiningTableNo);
                }
                catch (Exception exp)
                {
                    HshotelMessage.CheckInformationMessage(exp.Message);
                    isIniBillHappenError = true;//初始化账单时发生错误，不需要解锁
                    return;
                }
            }
            // Avoid and taste rows are keyed by the primary arranged table, while production
            // methods are keyed by the whole bill.
            avoidDT = avoidTa.GetData(mPrimaryArr.Id);
            tastDT = tastTa.GetData(mPrimaryArr.Id);
            ofProductionDT = ofProductionTa.GetDataByBillId(mbillid);
            //生成台位设置字符串
            GenerateTableSettingString();
            List<string> notExitFoodNames = new List<string>();
            List<Guid> notExitFoodIds = new List<Guid>();
            // Any ordered food whose FoodId is missing from the cached foodDT is fetched on its
            // own. If found, it is imported into the cache; if not, the order row id and the food
            // name are recorded as deleted.
            foreach (NewMealBusinessDataSet.OrderFoodsRow ofRow in orderFoodsDT)
            {
                if (foodDT.FindById(ofRow.FoodId) == null)
                {
                    
                    FoodsDataTable tbFoods1 = foodTa.GetAfood(ofRow.FoodId);

                    if (tbFoods1.Rows.Count > 0)
                    {
                        foodDT.ImportRow(tbFoods1[0]);
                    }
                    else
                    {
                        notExitFoodIds.Add(ofRow.Id);
                        // Names are deduplicated so each deleted food appears once in the prompt,
                        // while every affected order row id is kept.
                        if (notExitFoodNames.Count <= 0 || !notExitFoodNames.Contains(ofRow.FoodName))
                        {
                            notExitFoodNames.Add(ofRow.FoodName);                       
                        }
                    }
                }
            }

            #region
            if (notExitFoodIds.Count > 0)
            {
                string foodNames = string.Empty;
                // Joins the names with "、", so A and B give "A、B".
                foreach (string foodName in notExitFoodNames)
                {
                    if (foodNames == string.Empty)
                    {
                        foodNames = foodName;
                    }
                    else
                    {
                        foodNames = foodNames + "、" + foodName;
                    }
                }
                bool isDel = false;

                // With isPDAOrder set, nothing is prompted: the exception goes to the caller and
                // isIniBillHappenError is left false.
                if (isPDAOrder)
                {
                    throw new Exception("有菜例被删除，请到前台处理");
                }
                else
                {
                    // If the user confirms, the affected order rows are deleted and saved.
                    // Declining ends the load.
                    isDel = HshotelMessage.DeleteQueryMessage("菜例 " + foodNames + "已经在基本信息中被删除，本台位也需要删除这些菜例，是否继续？");
                    if (isDel)
                    {
                        HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters.KitchenFoodsTableAdapter kitOfTa = new Obneza.HsHotelDAL.MealDAL.MealKitchenDataSetTableAdapters.KitchenFoodsTableAdapter();
                        try
                        {
                            foreach (Guid ofID in notExitFoodIds)
                            {
                                NewMealBusinessDataSet.OrderFoodsRow deleteRow = orderFoodsDT.FindById(ofID);
                                // Submitted rows also have their kitchen records removed by order
                                // food id before the order row is marked deleted.
                                if (deleteRow.IsSubmitted)
                                {
                                    kitOfTa.DeleteByOrderFoodId(ofID);
                                }
                                deleteRow.Delete();
                            }
                            // Update writes the deletions, and the reload replaces orderFoodsDT so
                            // it no longer holds rows in the Deleted state.
                            orderfoodsTa.Update(orderFoodsDT);
                            orderFoodsDT = orderfoodsTa.GetData(mbillid);
                        }
                        catch (Exception exp)
                        {
                            isIniBillHappenError = true;//初始化账单时发生错误，不需要解锁
                            HshotelMessage.CheckInformationMessage("删除菜例失败，错误原因:" + exp.Message);
                            return;
                        }
                    }
                    else
                    {
                        isIniBillHappenError = true;//初始化账单时发生错误，不需要解
                        return;
                    }
                }
            }
            #endregion


            // A suit order whose SuitId is no longer in suitDT has SuitId set to null, which turns
            // it into a custom suit. The table is saved and reloaded only if at least one row
            // changed.
            bool cap4suitRowChange = false;
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4suitRow in cap4suitDT)
            {
                if (!cap4suitRow.IsSuitIdNull())
                {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = suitDT.FindById(cap4suitRow.SuitId);
                    if (suitRow == null)
                    {
                        cap4suitRow.SetSuitIdNull();
                        cap4suitRowChange = true;
                    }
                }
            }
            if (cap4suitRowChange)
            {
                try
                {
                    cap4suit.Update(cap4suitDT);
                    cap4suitDT = cap4suit.GetDataByBillId(mbillid);
                }
                catch (Exception exp)
                {
                    // On a PDA order the failure is rethrown as a new exception, again without
                    // setting isIniBillHappenError.
                    if (isPDAOrder)
                    {
                        throw new Exception("套餐基本信息被删除或被停用");
                    }
                    isIniBillHappenError = true;//初始化账单时发生错误，不需要解锁
                    HshotelMessage.CheckInformationMessage("套餐基本信息被删除或被停用，置为自定义套餐时出错，错误原因:" + exp.Message);
                    return;
                }
            }
            try
            {
            #region 普通菜例加载

                // normaliIndex numbers rows in load order during this first pass; it is reset to 0
                // before the final sort.
                int normaliIndex = 0;
                bool isSuitDetail = false;
                OrderFoodsDataTable noDetailSuitDT = new OrderFoodsDataTable();
                OrderFoodsRow rowRow = null;
                OrderFoodsRow displayRowRow = null;
                //这里分隔开套餐菜和非套餐菜
                foreach (OrderFoodsRow ofRow in orderFoodsDT)
                {
                    isSuitDetail = false;

                    NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow capRow = capDT.FindById(ofRow.CaptainsOrderId);
                    if (capRow.CaptainsOrderId == SuitCaptainRow.Id)
                    {
                        isSuitDetail = true;
                    }
                    if (isSuitDetail)
                    {
                        noDetailSuitDT.ImportRow(ofRow);
                        // ImportRow copies the row, so the flags set below change the copy and not
                        // orderFoodsDT.
                        rowRow = noDetailSuitDT.FindById(ofRow.Id);
                    }
                    else
                    {
                        dispayOrderFoodsDT.ImportRow(ofRow);
                        rowRow = dispayOrderFoodsDT.FindById(ofRow.Id);
                    }
                    rowRow.IsSuit = false;
                    rowRow.IsSuitDetail = isSuitDetail;

                    normaliIndex++;
                    rowRow.SortFlag = normaliIndex;
                    rowRow.IsDisplay = !isSuitDetail;
                    #region 特殊做法
                    // Each production method linked to this row is applied. When it carries an
                    // increase and isBSTPad is false, a separate priced row is created. On
                    // isBSTPad the amount is added to the dish and written into the text. Methods
                    // without an increase only add text, with "X quantity" when the quantity is
                    // above 1.
                    if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                    {
                        string proStr = string.Empty;
                        foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow originprodRow in ofProductionDT)
                        {
                            if (originprodRow.OrderFoodId == rowRow.Id)
                            {

                                //如果有增加的金额，生成一行价格为附加金额的假菜
                                if (!originprodRow.IsIncreaseTypesNull() && originprodRow.IncreaseTypes > 0)
                                {
                                    //生成一行表示这种做法的增加金额，然后从原先方式取,添加时候赋新做法金额为0
                                    if (!this.isBSTPad)
                                    {
                                        if (isSuitDetail)
                                        {
                                            displayRowRow = noDetailSuitDT.NewOrderFoodsRow();
                                        }
                                        else
                                        {
                                            displayRowRow = dispayOrderFoodsDT.NewOrderFoodsRow();
                                        }
                                        displayRowRow.Id = Guid.NewGuid();
                                        displayRowRow.CaptainsOrderId = rowRow.CaptainsOrderId;
                                        displayRowRow.SequenceNo = 0;
                                        // FoodTypeId carries the parent dish Id; the sort pass
                                        // uses it to place this surcharge row directly under its
                                        // dish.
                                        displayRowRow.FoodTypeId = rowRow.Id;
                                        displayRowRow.FoodTypeName = "做法";
                                        displayRowRow.FoodId = displayRowRow.Id;//增加金额的特殊做法菜例的新菜例编号与菜例ID相同
                                        displayRowRow.FoodNo = originprodRow.ProductionNo;
                                        displayRowRow.FoodName = originprodRow.ProductionMethodName;
                                        displayRowRow.Spell = originprodRow.Spell;
                                        displayRowRow.Specification = "";
                                        displayRowRow.ApplicablePriceSpec = 1;
                                        //如果是金额方式，增加的价格为原做法记录的金额,如果以百分比方式，增加的单价为菜例价格乘以百分比
                                        if (originprodRow.IncreaseTypes == 1)
                                        {
                                            displayRowRow.Price = originprodRow.ProcessCharge;
                                        }
                                        else
                                        {
                                            displayRowRow.Price = Math.Round(rowRow.Price * originprodRow.Percentage / 100, 2);
                                        }
                                        displayRowRow.IsBasis = true;
                                        displayRowRow.IsDisableDiscount = false;
                                        displayRowRow.Commission = 0;
                                        displayRowRow.Quantity = originprodRow.ProductionQuantity;
                                        displayRowRow.CountUnitQuantity = 0;
                                        displayRowRow.OrderFoodCategory = rowRow.OrderFoodCategory;
                                        displayRowRow.IsDeleted = false;
                                        displayRowRow.IsReturnSale = rowRow.IsReturnSale;
                                        displayRowRow.ReactOnId = displayRowRow.Id;
                                        displayRowRow.Comment = string.Empty;
                                        // Discount is 100, so Charge4Food equals Dues4Food; for
                                        // example 3.80 × quantity 2 gives 7.60 for both.
                                        displayRowRow.Dues4Food = displayRowRow.Price * displayRowRow.Quantity;
                                        displayRowRow.Discount = 100;
                                        displayRowRow.Charge4Food = displayRowRow.Dues4Food;
                                        displayRowRow.OrderDatetime = originprodRow.OrderDatetime;
                                        displayRowRow.IsServing = true;
                                        //为了能在做法的记录在菜例状态里不显示，暂时把IsSubmitted状态置在和原有的菜相同状态
                                        displayRowRow.IsSubmitted = rowRow.IsSubmitted;
                                        displayRowRow.IsPrinted = false;
                                        displayRowRow.IsHurried = false;
                                        displayRowRow.IsServed = false;
                                        displayRowRow.OrdererId = originprodRow.OrderId;
                                        displayRowRow.OperatorId = originprodRow.OrderId;
                                        displayRowRow.SpecificationNo = "0";
                                        displayRowRow.ConsumptionRatio = 0;
                                        displayRowRow.IsConsignment = false;
                                        displayRowRow.ClubPriceDis = 0;
                                        displayRowRow.IsScoreExchange = false;
                                        displayRowRow.IsPromotion = false;
                                        displayRowRow.IsSuit = false;
                                        displayRowRow.IsSuitDetail = rowRow.IsSuitDetail;
                                        displayRowRow.PricePromotionDis = 0;
                                        displayRowRow.IsProduction = true;
                                        // The next index keeps the surcharge row right after its
                                        // dish in load order.
                                        normaliIndex++;
                                        displayRowRow.SortFlag = normaliIndex;
                                        displayRowRow.IsDisplay = rowRow.IsDisplay;
                                        displayRowRow.IsGroupBuyFood = rowRow.IsGroupBuyFood;
                                        if (isSuitDetail)
                                        {
                                            noDetailSuitDT.AddOrderFoodsRow(displayRowRow);
                                        }
                                        else
                                        {
                                            dispayOrderFoodsDT.AddOrderFoodsRow(displayRowRow);
                                        }
                                    }
                                    else
                                    {
                                        // Appends ",name X quantity amount元". The amount is also
                                        // added to the dish's Dues4Food, so on isBSTPad the
                                        // surcharge lives inside the dish row instead of a row of
                                        // its own.
                                        proStr += "," + originprodRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(originprodRow.ProductionQuantity) + " " + MealEnvironment.GetDecString(originprodRow.ProductionAmount) + "元";
                                        /* 电子平板上，价格加上附加金额*/
                                        rowRow.Dues4Food += originprodRow.ProductionAmount;
                                    }
                                    
                                }
                                else if (originprodRow.ProductionQuantity > 1)
                                {
                                    proStr += "," + originprodRow.ProductionMethodName + "X" + MealEnvironment.GetDecString(originprodRow.ProductionQuantity);
                                }
                                else
                                {
                                    proStr += "," + originprodRow.ProductionMethodName;
                                }
                            }
                        }
                        // The leading comma is dropped, and the text is cut to 40 characters on
                        // isBSTPad or to 100 otherwise. It is then put in front of any existing
                        // comment, separated by a comma.
                        if (proStr != string.Empty)
                        {
                            proStr = proStr.Substring(1);
                            if (this.isBSTPad)
                            {
                                if (proStr.Length > 40)
                                {
                                    proStr = proStr.Substring(0,40);
                                }
                            }
                            else
                            {
                                if (proStr.Length > 100)
                                {
                                    proStr = proStr.Substring(0, 100);
                                }
                            }
                            if (rowRow.Comment != string.Empty)
                            {
                                rowRow.Comment = proStr + "," + rowRow.Comment;
                            }
                            else
                            {
                                rowRow.Comment = proStr;
                            }
                        }
                    }
                    #endregion



                }
                #endregion　
                #region 套餐点菜
                // Builds one display row for each suit order that belongs to a suit captain order.
                // Its Id and ReactOnId reuse the suit order's Id.
                foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow capRow in this.CapDT)
                {
                    if (capRow.CaptainsOrderId == SuitCaptainRow.Id)
                    {
                        foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4sRow in cap4suitDT)
                        {
                            if (cap4sRow.Meal_CaptainsOrderId == capRow.Id)
                            {
                                OrderFoodsRow displayOfRow = dispayOrderFoodsDT.NewOrderFoodsRow();
                                displayOfRow.Id = cap4sRow.Id;
                                displayOfRow.CaptainsOrderId = capRow.Id;
                                displayOfRow.SequenceNo = 0;
                                displayOfRow.FoodTypeId = capRow.Id;
                                displayOfRow.FoodTypeName = "套餐";
                                // A null SuitId marks a custom suit; its display row gets
                                // Guid.Empty as FoodId.
                                if (cap4sRow.IsSuitIdNull())
                                {
                                    displayOfRow.FoodId = Guid.Empty;  //自定义套餐的账单，菜品信息赋为全0的ID，可以表示为自定义套餐
                                }
                                else
                                {
                                    displayOfRow.FoodId = cap4sRow.SuitId;   //基本套餐的账单，菜品编号赋为套餐编号
                                }
                                displayOfRow.FoodNo = "";
                                if (cap4sRow.IsSuitNameNull() || cap4sRow.SuitName == "") //为空时显示为 
                                {
                                    // When there is no suit name, the name is built from the guest
                                    // count and Price4Suit, followed by the fixed words "人",
                                    // "元套餐".
                                    displayOfRow.FoodName = cap4sRow.NumberOfGuests.ToString() + "人" + cap4sRow.Price4Suit.ToString() + "元套餐";
                                }
                                else
                                {
                                    displayOfRow.FoodName = cap4sRow.SuitName;
                                }
                                displayOfRow.Spell = "";  //拼音字头暂时为空
                                displayOfRow.Specification = "套";  //默认规格为套
                                displayOfRow.ApplicablePriceSpec = 1;
                                displayOfRow.Price = cap4sRow.Price4Suit;
                                displayOfRow.IsBasis = true;
                                displayOfRow.IsDisableDiscount = false;
                                displayOfRow.Commission = 0;   //提成比例暂时全赋为0 
                                displayOfRow.Quantity = cap4sRow.Quantity;
                                displayOfRow.CountUnitQuantity = 0;
                                displayOfRow.OrderFoodCategory = 1;  //全部赋为点菜菜例
                                displayOfRow.IsDeleted = false;
                                displayOfRow.IsReturnSale = false; //全部赋为点菜菜例
                                displayOfRow.ReactOnId = cap4sRow.Id;
                                displayOfRow.Comment = string.Empty;
                                // Dues is quantity × suit price, and Charge applies the percentage
                                // discount; for example 1 × 388 at discount 90 gives 388 and
                                // 349.2.
                                displayOfRow.Dues4Food = cap4sRow.Quantity * cap4sRow.Price4Suit;
                                displayOfRow.Discount = cap4sRow.Discount;
                                displayOfRow.Charge4Food = displayOfRow.Dues4Food * cap4sRow.Discount / 100;
                                displayOfRow.OrderDatetime = capRow.OrderDatetime;
                                displayOfRow.IsServing = true;
                                displayOfRow.IsSubmitted = true;   //因为套餐下菜例已经在入座或转台时做落货操作，所以此处赋为已落
                                displayOfRow.IsPrinted = false;
                                displayOfRow.IsHurried = false;
                                displayOfRow.IsServed = false;
                                displayOfRow.OrdererId = capRow.OrdererId;
                                displayOfRow.OperatorId = capRow.OperatorId;
                                displayOfRow.SpecificationNo = "0";
                                displayOfRow.ConsumptionRatio = 0;
                                displayOfRow.IsConsignment = false;
                                displayOfRow.ClubPriceDis = cap4sRow.ClubPriceDis;
                                displayOfRow.IsScoreExchange = cap4sRow.IsScoreExchange;
                                displayOfRow.IsPromotion = cap4sRow.IsPromotion;
                                displayOfRow.IsSuit = true; //是套餐
                                displayOfRow.IsSuitDetail = false;
                                if (!cap4sRow.IsPricePromotionIdNull())
                                {
                                    displayOfRow.PricePromotionDis = cap4sRow.PricePromotionDis;
                                }
                                if (!cap4sRow.IsPricePromotionIdNull())
                                {
                                    displayOfRow.PricePromotionId = cap4sRow.PricePromotionId;
                                }
                                displayOfRow.PricePromotionDis = cap4sRow.PricePromotionDis;
                                // Each suit moves the index forward by 500, leaving a wide gap
                                // after the dish rows and between suits.
                                normaliIndex += 500;
                                displayOfRow.SortFlag = normaliIndex;
                                displayOfRow.IsDisplay = true;
                                displayOfRow.IsGroupBuyFood = cap4sRow.IsGroupBuySuit;
                                dispayOrderFoodsDT.AddOrderFoodsRow(displayOfRow);
                                // The true set just above is recomputed here. The suit counts as
                                // submitted only if its captain order has ordered foods and every
                                // one is submitted. With no such foods it is false, and with any
                                // unsubmitted one it is false.
                                bool tempCheck = true;
                                bool isOrderFood = false;
                                foreach (NewMealBusinessDataSet.OrderFoodsRow cofRow in orderFoodsDT)
                                {
                                    if (cofRow.CaptainsOrderId == capRow.Id)
                                    {
                                        isOrderFood = true;
                                        if (!cofRow.IsSubmitted)
                                        {
                                            tempCheck = false;
                                            break;
                                        }
                                    }
                                }
                                if (isOrderFood)
                                {
                                    displayOfRow.IsSubmitted = tempCheck;
                                }
                                else
                                {
                                    displayOfRow.IsSubmitted = false;
                                }
                            }
                        }
                    }
                }
                #endregion
            



            #region 把做法记录和菜例记录同时显示
            // Second pass: it repeatedly picks the earliest dish or suit still in
            // dispayOrderFoodsDT. It moves that row into tempDT, then its production rows, or for
            // a suit its detail rows and their production rows, and removes the picked row from
            // the source until the source is empty.
            normaliIndex = 0;
            OrderFoodsDataTable tempDT = new OrderFoodsDataTable();
            OrderFoodsRow minSortRow = null;
            noDetailSuitDT.DefaultView.Sort = ("SequenceNo");//获得有序的套餐菜例列表
            while (dispayOrderFoodsDT.Rows.Count > 0) //将排序后的所有记录逐条移到临时表
            {

                // Row 0 starts as the candidate. Production and suit-detail rows are never chosen
                // over it by the scan.
                minSortRow = dispayOrderFoodsDT[0];

                normaliIndex += 30;

                for (int i = 0; i < dispayOrderFoodsDT.Rows.Count; i++)//从未排序的表提取最早的记录
                {
                    if (i != 0)
                    {
                        OrderFoodsRow tempRow = dispayOrderFoodsDT[i];
                        if (!tempRow.IsSuitDetail && !tempRow.IsProduction) //套餐明细和做法行跳过
                        {
                            //30就是一个点菜单位内，每个菜之间的最大差距
                            if (tempRow.IsSuit && minSortRow.IsSuitDetail)
                            {
                                minSortRow = tempRow;
                            }
                            else if (tempRow.OrderDatetime < minSortRow.OrderDatetime)
                            {
                                minSortRow = tempRow;
                            }
                            else if (tempRow.OrderDatetime == minSortRow.OrderDatetime && !tempRow.IsSuit && tempRow.SequenceNo < minSortRow.SequenceNo)
                            {
                                minSortRow = tempRow;
                            }
                        }
                    }
                }
                // Numbering example: the first pick gets 30, its two production rows 31 and 32,
                // then +500 gives 532, so the next pick gets 562.
                minSortRow.SortFlag = normaliIndex;
                if (minSortRow.IsSuit == false)
                {
                    // For non-suit rows, submitted and sent to the kitchen shows "已落", and
                    // submitted but not sent shows "不打印". Unsubmitted rows keep their existing
                    // SubmitStatus.
                    if (minSortRow.IsSubmitted == true && minSortRow.IsSendKitChen == true)
                    {
                        minSortRow.SubmitStatus = "已落";
                    }
                    else if (minSortRow.IsSubmitted == true && minSortRow.IsSendKitChen == false)
                    {
                        minSortRow.SubmitStatus = "不打印";
                    }
                }
                // ImportRow copies the row, so removing the original from dispayOrderFoodsDT later
                // does not affect tempDT.
                tempDT.ImportRow(minSortRow);
                //如果是菜例加上对应的已经被排序的做法记录
                if (minSortRow.IsSuit == false)
                {
                    // The production rows of the picked dish are moved and removed. j--
                    // compensates for the removal so the next row is not skipped.
                    for (int j = 0; j < dispayOrderFoodsDT.Rows.Count; j++)
                    {
                        OrderFoodsRow proRow = dispayOrderFoodsDT[j];
                        if (proRow.IsProduction == true && proRow.FoodTypeId == minSortRow.Id)
                        {
                            normaliIndex++;
                            proRow.SortFlag = normaliIndex;
                            tempDT.ImportRow(proRow);
                            dispayOrderFoodsDT.RemoveOrderFoodsRow(proRow);
                            j--;
                        }
                    }
                }
                //加上套餐的内部菜例及其做法
                if (minSortRow.IsSuit == true)
                {
                    // Detail rows are read in SequenceNo order through the sorted DefaultView.
                    // Each gets +50, and each of its production rows +1. They stay in
                    // noDetailSuitDT and are only copied.
                    foreach (DataRowView detailDrv in noDetailSuitDT.DefaultView)
                    {
                        OrderFoodsRow detailRow = detailDrv.Row as OrderFoodsRow;
                        if (detailRow.IsProduction == false && detailRow.CaptainsOrderId == minSortRow.CaptainsOrderId)
                        {
                            normaliIndex += 50;
                            detailRow.SortFlag = normaliIndex;
                            tempDT.ImportRow(detailRow);
                            foreach (DataRowView detailProductRowView in noDetailSuitDT.DefaultView)
                            {
                                OrderFoodsRow detailProductRow = detailProductRowView.Row as OrderFoodsRow;
                                if (detailProductRow.IsProduction == true && detailProductRow.FoodTypeId == detailRow.Id)
                                {
                                    normaliIndex++;
                                    detailProductRow.SortFlag = normaliIndex;
                                    tempDT.ImportRow(detailProductRow);
                                }
                            }
                        }
                    }
                }

                // After each group the index jumps by 500 so groups stay far apart.
                normaliIndex += 500;
                //移除已排序的表
                dispayOrderFoodsDT.RemoveOrderFoodsRow(minSortRow);
            }

            // The ordered copy becomes the display table.
            dispayOrderFoodsDT = tempDT;
            #endregion
            }
            catch (Exception exp)
            {
                // A failure while building the display rows only shows a message.
                // isIniBillHappenError stays false and the method continues with whatever
                // dispayOrderFoodsDT holds.
                HshotelMessage.CheckInformationMessage(exp.Message);
            }

            #region 获取操作人
            //获取操作人
            if (TempOperator == null)
            {
                this.mOperRow = Obneza.Common.HsHotelEnvironment.CurrentOperator;
                this.mOrderEmRow = mOperRow;
            }
            else
            {
                this.mOrderEmRow = mOperRow;
            }
            #endregion

            #region 一些与账单绑定数据
            // The card amount limit is checked only when the environment option is on and the bill
            // has a club card number.
            if (MealEnvironment.IsFoodDuesLimitCardMoney && !this.BillRow.IsClubCardNoNull())
            {
                this.IsCheckCardAmountLimit = true;
            }
            else
            {
                this.IsCheckCardAmountLimit = false;
            }
            #endregion

            #region 套餐使用团购券信息
            // The coupon table is recreated, and only the first coupon row found for each suit
            // order is imported.
            mUseSuitCouponsDT = new NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4sRow in cap4suitDT)
            {
                NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable tempTB = useCouponsTa.GetDataByCapId(cap4sRow.Id);
                if (tempTB != null && tempTB.Rows.Count > 0)
                {
                    mUseSuitCouponsDT.ImportRow(tempTB[0]);
                }
            }
            #endregion
        }

        

        /// <summary>
        /// PDA和微信获取台位账单
        /// </summary>
        public void PdaGetBillInfo()
        {
            // Unlike GetBillInfo, the display table is cleared in place, and no table lock, food
            // reconciliation or display building happens here.
            billDT.Clear();
            arrDT.Clear();
            capDT.Clear();
            cap4suitDT.Clear();
            orderFoodsDT.Clear();
            dispayOrderFoodsDT.Clear();
            avoidDT.Clear();
            tastDT.Clear();
            ofProductionDT.Clear();
            operatelogDT.Clear();

            // A fresh load starts with no pending save requirement.
            isMustSaveBill = false;

            this.mEstimateFoodsDT = esmatefoods.GetEstimateFoodList(MealEnvironment.BusinessHour.Id, MealEnvironment.BusinessDate.Date);

            // tableRow must already be set; the bill is looked up by its dining table, and the
            // first returned bill is used.
            billDT=billTa.GetDataByDiningTableId(tableRow.Id);
            BillRow = billDT[0];
            Guid billId = BillRow.Id;
            
            // Only arranged tables and captain orders are reloaded, so cap4suitDT, orderFoodsDT
            // and the other cleared tables stay empty after this call.
            arrDT = GetArrangedTable(billId);
            capDT = GetCaptainsOrders(billId);

            foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arr in arrDT)
            {
                if (arr.Id == arr.PrimaryArrangedTableId)
                {
                    mPrimaryArr = arr;
                    break;
                }
            }

            // If no captain order matches the current ordering unit, none is created and
            // mOrderCaptionId keeps its previous value.
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow capRow in capDT)
            {
                if (capRow.ArrangedTableId == mPrimaryArr.Id && capRow.CaptainsOrderId == this.mOrderCaptainRow.Id)
                {
                    mOrderCaptionId = capRow.Id;
                    break;
                }
            }

            //获取微信支付专用流水号
            serialnoDT = serianoTA.GetData(mPrimaryArr.Id);
            // Same serial number rule as in GetBillInfo: an empty string when the primary table
            // has none.
            if (serialnoDT.Rows.Count > 0)
            {
                mSerialno = serialnoDT[0].SerialNo;
            }
            else
            {
                mSerialno = string.Empty;
            }
        }


        /// <summary>
        /// 计算账单菜费、赠送菜费和点菜份数
        /// </summary>
        public void ComputeBillSum()
        {
            // Totals are rebuilt from zero on each call, from whatever dispayOrderFoodsDT
            // currently holds.
            mFoodGiftSum = 0;

            mFoodDues = 0;
            //台位点菜份数初始化
            mOrderFoodCount = 0;
            foreach (OrderFoodsRow orderFood in this.dispayOrderFoodsDT)
            {
                // Portions count every row that is neither a suit row nor a production row, so
                // suit detail dishes count while surcharge rows do not.
                if (!orderFood.IsSuit && !orderFood.IsProduction)
                {
                    mOrderFoodCount += orderFood.Quantity;
                }
                // Money skips suit details, because the suit row already carries their price.
                // Category 2 goes to the gift total and everything else to the dues. For example,
                // a dish 2 × 19, its 3.80 surcharge and a category 2 dish at 10 give dues 41.80,
                // gifts 10 and a count of 3.
                if (!orderFood.IsSuitDetail)
                {
                    if (orderFood.OrderFoodCategory == 2)
                    {
                        mFoodGiftSum += orderFood.Dues4Food;
                    }
                    else
                    {
                        mFoodDues += orderFood.Dues4Food;
                    }
                }
            }
            // Called after the totals are rebuilt.
            SetDisplayOrderFoodsFoodNum();
        }

    }
}

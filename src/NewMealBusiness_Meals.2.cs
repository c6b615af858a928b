/*
 * Takes a whole order passed in as DataTables and applies it to the current bill, and also holds
 * several helpers that work on the class's shared tables. OrderFoods runs its input in a fixed
 * order: set meals with their detail lists, listed set meals with their dishes, single dishes,
 * temporary dishes, gifted dishes, then payment log rows. SaveBill and iniNewMealBusiness run only
 * after every section has passed, and the first bad row returns false with a reason in failMs. The
 * other methods read or change shared state: ofProductionDT for production methods,
 * dispayOrderFoodsDT for on-screen numbering, mUseSuitCouponsDT for group-buy coupons, and billTa
 * for bills. IniMKBaseInfo fills the takeaway fields (operator, table, three food rows and a
 * placeholder suit) from configuration, falling back to rows by position.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL;
using System.Transactions;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.Common.Meal;
using Obneza.Common;
using Obneza.Meal.CommonClasses;
using Obneza.HsHotelDAL.MealDAL.MealTableDataSetTableAdapters;
using Obneza.Common.SalesChannel;
using Obneza.Common.CRM;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 新输入菜例逻辑
        /// </summary>
        /// <param name="mSuitDt">套餐数组</param>
        /// <param name="mFoodDT">可能带套餐中的菜例和套餐自己的菜例</param>
        /// <param name="mSuitListDT">独立套餐</param>
        /// <param name="mGiftFoods">赠菜</param>
        /// <param name="mTempFoods">临时菜</param>
        /// <param name="mBillCommon">一单整体备注</param>
        /// <param name="failMs"></param>
        /// <returns></returns>
        public bool OrderFoods(Guid mOrderBillId, DataTable mSuitDt, DataTable mFoodDT, DataTable mSuitListDT, DataTable mGiftFoods, DataTable mTempFoods, string mBillCommon, DataTable mPayList, out string failMs)
        {
            // Runs before anything else, because the status check right after it reads mPrimaryArr
            // and the later sections read BillRow, tableRow, CapDT and the display tables.
            PdaGetBillInfo();
            // Success returns an empty failMs. Every failure message set below ends with "\r\n",
            // so callers can join several of them.
            failMs = string.Empty;
            string mFoodNo = string.Empty;
            string suitNo = string.Empty;
            decimal mQuantity = 0;
            string MCommon = string.Empty;
            string MWait = string.Empty;
            bool mIsPrint = false;
            // Ordering goes ahead only while the arranged table's Status is 4 or
            // EnumTable.Approch. Any other status returns false before any row is read, so nothing
            // is ordered and SaveBill is never reached.
            if (mPrimaryArr.Status != 4 && mPrimaryArr.Status != (int)EnumTable.Approch)
            {
                failMs = "点菜失败，台位已结账或取消预定。\r\n";
                return false;
            }
            #region 套餐
            int mNumberOfGuests = 0;
            // The bill-wide remark is converted once here and later put in front of each item's
            // own converted remark. For example, a bill remark X and an item remark Y give the
            // item the text X followed by Y. An empty bill remark adds nothing and is not passed
            // to GenerFoodSetting.
            if (mBillCommon != string.Empty)
            {
                mBillCommon = GenerFoodSetting(mBillCommon);
            }
            #endregion
            #region 套餐
            // Each row orders one set meal together with its configured detail list. The row's
            // quantity goes to OrderSuit as the guest count, while the suit's own NumberOfGuests
            // and Price come from the suitDT entry.
            if (mSuitDt != null && mSuitDt.Rows.Count > 0)
            {
                foreach (DataRow r in mSuitDt.Rows)
                {
                    mFoodNo = r["foodno"].ToString();
                    try
                    {
                        // The quantity must convert to Int32. A text such as "1.5" throws
                        // FormatException, which is caught and reported with the value as
                        // received.
                        mNumberOfGuests = Convert.ToInt32(r["quantity"]);
                    }
                    catch
                    {
                        failMs = "点菜失败，套餐“" + mFoodNo + "”数量必须为整数，不能点菜。数量为" + r["quantity"].ToString() + "\r\n";
                        return false;
                    }
                    MCommon = r["foodcommon"].ToString();
                    if (MCommon != string.Empty)
                    {
                        MCommon = GenerFoodSetting(MCommon);
                    }
                    MCommon = mBillCommon + MCommon;
                    MWait = r["foodwait"].ToString();
                    // The suit number is the food code without its first three characters: "abc12"
                    // becomes "12". A code shorter than three characters makes Substring throw
                    // ArgumentOutOfRangeException, and no try here catches it, so it leaves
                    // OrderFoods.
                    suitNo = mFoodNo.Substring(3);
                    MealBusinessBaseInfoDataSet.SuitsRow mSuitRow = null;
                    // This is a linear search of suitDT by exact, case-sensitive SuitNo, and the
                    // first match wins. No match fails the whole call with the row's full food
                    // code in the message.
                    foreach (MealBusinessBaseInfoDataSet.SuitsRow lsRow in suitDT)
                    {
                        if (lsRow.SuitNo == suitNo)
                        {
                            mSuitRow = lsRow;
                            break;
                        }
                    }
                    if (mSuitRow == null)
                    {
                        failMs = "点菜失败，套餐“" + mFoodNo + "”不存在。\r\n";
                        return false;
                    }
                    // A suit with no detail rows is refused here, because this section hands
                    // mSuitRow.SuitDetails to OrderSuit as the list of dishes to order.
                    if (mSuitRow.SuitDetails == null || mSuitRow.SuitDetails.Rows.Count < 1)
                    {
                        failMs = "点菜失败，套餐“" + mFoodNo + "”下无菜例，不能点菜。\r\n";
                        return false;
                    }
                    Guid OrderId = Guid.Empty;
                    try
                    {
                        // The price type is always 明细设置摊派 and the operator is mOperRow. A
                        // Guid.Empty result counts as failure. Any exception from OrderSuit, the
                        // CapDT lookup or SetPdaSuitCommon becomes failMs through the catch below.
                        OrderId = OrderSuit(mSuitRow.NumberOfGuests, mSuitRow.Price, EnumSuitPriceType.明细设置摊派, mOperRow.Id, mNumberOfGuests, mSuitRow, mSuitRow.SuitDetails, null);
                        if (OrderId == Guid.Empty)
                        {
                            failMs = "点菜失败，套餐“" + mFoodNo + "”失败。\r\n";
                            return false;
                        }
                        // The captain order row created for this suit has PDANo cleared. Then
                        // SetPdaSuitCommon is called with the same order id, this row's wait flag
                        // and its combined remark.
                        NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow mmcRow = CapDT.FindById(OrderId);
                        mmcRow.PDANo = string.Empty;
                        SetPdaSuitCommon(OrderId, MWait, MCommon, null);
                    }
                    catch (Exception msg)
                    {
                        failMs = "点菜失败，" + msg.Message + "\r\n";
                        return false;
                    }
                }
            }
            #endregion
            #region 已定套餐
            // Listed suits name the suit directly by SuitNo, with no prefix removed. OrderSuit
            // gets null instead of a detail list, and the dishes are then ordered one by one from
            // mFoodDT under the suit's display row.
            if (mSuitListDT != null && mSuitListDT.Rows.Count > 0)
            {
                foreach (DataRow r in mSuitListDT.Rows)
                {
                    suitNo = r["foodno"].ToString();
                    // Unlike the first section, this conversion is not inside a try. A value
                    // Convert.ToInt32 cannot handle throws out of OrderFoods instead of setting
                    // failMs.
                    int quantity = Convert.ToInt32(r["quantity"]);
                    // With IsPdaSuitQuantity on, the suit count comes from the first mFoodDT row
                    // whose catalogue Price is 0, floored. A quantity of 2.7 gives 2 and ends the
                    // scan, while 0.5 gives 0 and fails. Rows before that one are still checked
                    // for a numeric quantity and a known food. With no zero-priced row, the listed
                    // quantity stays.
                    if (MealEnvironment.IsPdaSuitQuantity)
                    {
                        foreach (DataRow d in mFoodDT.Rows)
                        {
                            mFoodNo = d["foodno"].ToString();
                            try
                            {
                                mQuantity = Convert.ToDecimal(d["quantity"]);
                            }
                            catch
                            {
                                failMs = "点菜失败，菜例“" + mFoodNo + "”数量必须为数字，不能点菜。\r\n";
                                return false;
                            }
                            NewMealBusinessDataSet.FoodsRow foodRow = FoodDT.FindByFoodNo(mFoodNo);
                            if (foodRow == null)
                            {
                                failMs = "点菜失败，菜例 " + mFoodNo + "不存在\r\n";
                                return false;
                            }
                            if (foodRow.Price == 0)
                            {
                                quantity = Convert.ToInt32(Math.Floor(mQuantity));
                                if (quantity >= 1)
                                {
                                    break;
                                }
                                else
                                {
                                    failMs = "点菜失败，菜例 " + mFoodNo + "数量不能小于1\r\n";
                                    return false;
                                }
                            }
                        }
                    }
                    MealBusinessBaseInfoDataSet.SuitsRow mSuitRow = null;
                    foreach (MealBusinessBaseInfoDataSet.SuitsRow lsRow in suitDT)
                    {
                        if (lsRow.SuitNo == suitNo)
                        {
                            mSuitRow = lsRow;
                            break;
                        }
                    }
                    if (mSuitRow == null)
                    {
                        failMs = "点菜失败，套餐“" + suitNo + "”不存在。\r\n";
                        return false;
                    }
                    Guid OrderId = Guid.Empty;
                    try
                    {
                        // Here OrderSuit is passed null details, so the dishes ordered below are
                        // the suit's content rather than suitDT's detail list.
                        OrderId = OrderSuit(mSuitRow.NumberOfGuests, mSuitRow.Price, EnumSuitPriceType.明细设置摊派, mOperRow.Id, quantity, mSuitRow, null, null);
                        if (OrderId == Guid.Empty)
                        {
                            failMs = "点菜失败，点套餐“" + suitNo + "”失败。\r\n";
                            return false;
                        }
                    }
                    catch (Exception msg)
                    {
                        failMs = "点菜失败，" + msg.Message + "\r\n";
                        return false;
                    }
                    // CapDT and DispayOrderFoodsDT are both looked up by the id OrderSuit
                    // returned. The display row found here is the parent that every dish below is
                    // passed to OrderAFood with.
                    NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow mmcRow = CapDT.FindById(OrderId);
                    mmcRow.PDANo = string.Empty;
                    NewMealBusinessDataSet.OrderFoodsRow OrderFoodRow = DispayOrderFoodsDT.FindById(OrderId);
                    foreach (DataRow d in mFoodDT.Rows)
                    {
                        // With IsPdaSuitQuantity on, every mFoodDT row is ordered under this suit
                        // whatever its suitno. Otherwise only rows whose suitno equals this suit
                        // number are ordered. In that mode, two listed suits order each dish
                        // twice, once under each.
                        if (MealEnvironment.IsPdaSuitQuantity || d["suitno"].ToString() == suitNo)
                        {
                            mFoodNo = d["foodno"].ToString();
                            try
                            {
                                mQuantity = Convert.ToDecimal(d["quantity"]);
                            }
                            catch
                            {
                                failMs = "点菜失败，菜例“" + mFoodNo + "”数量必须为数字，不能点菜。\r\n";
                                return false;
                            }
                            MCommon = d["foodcommon"].ToString();
                            if (MCommon != string.Empty)
                            {
                                MCommon = GenerFoodSetting(MCommon);
                            }
                            MCommon = mBillCommon + MCommon;
                            MWait = d["foodwait"].ToString();
                            NewMealBusinessDataSet.FoodsRow foodRow = FoodDT.FindByFoodNo(mFoodNo);
                            if (foodRow == null)
                            {
                                failMs = "点菜失败，菜例 " + mFoodNo + "不存在\r\n";
                                return false;
                            }
                            // Print flag from foodwait: "1" or "!" never prints, and "2" or "V"
                            // prints only when the catalogue food has IsServing set. Any other
                            // value, including empty, prints. Single and temporary dishes use the
                            // same rule.
                            mIsPrint = true;
                            if (MWait == "1" || MWait == "!")
                            {
                                mIsPrint = false;
                            }
                            else if (MWait == "2" || MWait == "V")
                            {
                                if (foodRow.IsServing)
                                {
                                    mIsPrint = true;
                                }
                                else
                                {
                                    mIsPrint = false;
                                }
                            }
                            Guid mOrderId = Guid.Empty;
                            try
                            {
                                // The display row of the new line is fetched by the returned id,
                                // so SetFoodComment keeps its current price spec, price and
                                // quantity while the print flag and remark are applied.
                                mOrderId = OrderAFood(foodRow, OrderFoodRow, mQuantity, false);
                                if (mOrderId == Guid.Empty)
                                {
                                    failMs = "点菜失败，点菜例“" + mFoodNo + "”失败。\r\n";
                                    return false;
                                }
                                NewMealBusinessDataSet.OrderFoodsRow dispOrderFoodRow = DispayOrderFoodsDT.FindById(mOrderId);
                                SetFoodComment(dispOrderFoodRow, dispOrderFoodRow.ApplicablePriceSpec, dispOrderFoodRow.Price, dispOrderFoodRow.Quantity, mIsPrint, MCommon);
                            }
                            catch (Exception msg)
                            {
                                failMs = "点菜失败，" + msg.Message + "\r\n";
                                return false;
                            }
                        }
                    }
                }
            }
            #endregion
            #region 单点菜
            // Single dishes are skipped when IsPdaSuitQuantity is on and suits were listed,
            // because the section above already ordered every mFoodDT row under each suit, and
            // doing it again would order them twice. They are also skipped when mFoodDT is null or
            // empty.
            bool mIsPdaCaptionOrder = true;
            if (MealEnvironment.IsPdaSuitQuantity && mSuitListDT != null && mSuitListDT.Rows.Count > 0)
            {
                mIsPdaCaptionOrder = false;
            }
            if (mIsPdaCaptionOrder)
            {
                if (mFoodDT == null || mFoodDT.Rows.Count < 1)
                {
                    mIsPdaCaptionOrder = false;
                }
            }
            if (mIsPdaCaptionOrder)
            {
                // PdaAddCaptionOrder is called once, just before the first row whose suitno is
                // empty. It is not called at all when every row belongs to a suit.
                bool isFirstOrder = true;
                #region 单点菜
                foreach (DataRow r in mFoodDT.Rows)
                {
                    // Rows with a non-empty suitno belong to a listed suit and were handled, or
                    // deliberately left out, by the section above.
                    if (r["suitno"].ToString() == string.Empty)
                    {
                        mFoodNo = r["foodno"].ToString();
                        try
                        {
                            mQuantity = Convert.ToDecimal(r["quantity"]);
                        }
                        catch
                        {
                            failMs = "点菜失败，菜例“" + mFoodNo + "”数量必须为数字，不能点菜。\r\n";
                            return false;
                        }
                        MCommon = r["foodcommon"].ToString();
                        if (MCommon != string.Empty)
                        {
                            MCommon = GenerFoodSetting(MCommon);
                        }
                        MCommon = mBillCommon + MCommon;
                        MWait = r["foodwait"].ToString();
                        NewMealBusinessDataSet.FoodsRow foodRow = FoodDT.FindByFoodNo(mFoodNo);
                        if (foodRow == null)
                        {
                            failMs = "点菜失败，菜例 " + mFoodNo + "不存在\r\n";
                            return false;
                        }
                        mIsPrint = true;
                        if (MWait == "1" || MWait == "!")
                        {
                            mIsPrint = false;
                        }
                        else if (MWait == "2" || MWait == "V")
                        {
                            if (foodRow.IsServing)
                            {
                                mIsPrint = true;
                            }
                            else
                            {
                                mIsPrint = false;
                            }
                        }
                        Guid mOrderId = Guid.Empty;
                        try
                        {
                            if (isFirstOrder)
                            {
                                PdaAddCaptionOrder(mOperRow.Id, string.Empty);
                                isFirstOrder = false;
                            }
                            // The parent is null here, so these dishes are not attached to any
                            // suit display row.
                            mOrderId = OrderAFood(foodRow, null, mQuantity, false);
                            if (mOrderId == Guid.Empty)
                            {
                                failMs = "点菜失败，点菜例“" + mFoodNo + "”失败。\r\n";
                                return false;
                            }
                            NewMealBusinessDataSet.OrderFoodsRow dispOrderFoodRow = DispayOrderFoodsDT.FindById(mOrderId);
                            SetFoodComment(dispOrderFoodRow, dispOrderFoodRow.ApplicablePriceSpec, dispOrderFoodRow.Price, dispOrderFoodRow.Quantity, mIsPrint, MCommon);
                        }
                        catch (Exception msg)
                        {
                            failMs = "点菜失败，" + msg.Message + "\r\n";
                            return false;
                        }
                    }
                }
                #endregion
            }
            #endregion
            #region 临时菜
            // A temporary dish is first created in the catalogue through PdaAddTempFood from the
            // row's code, name, unit and price, then ordered like a single dish. The quantity and
            // price must be numeric, and the name and unit must be non-empty.
            if (mTempFoods != null && mTempFoods.Rows.Count > 0)
            {
                decimal foodPrice = 0;
                string foodName = string.Empty;
                string foodUnit = string.Empty;
                foreach (DataRow r in mTempFoods.Rows)
                {
                    mFoodNo = r["foodno"].ToString();
                    try
                    {
                        mQuantity = Convert.ToDecimal(r["quantity"]);
                    }
                    catch
                    {
                        failMs = "点菜失败，菜例“" + mFoodNo + "”数量必须为数字，不能点菜。\r\n";
                        return false;
                    }
                    try
                    {
                        foodPrice = Convert.ToDecimal(r["foodprice"]);
                    }
                    catch
                    {
                        failMs = "点菜失败，菜例“" + mFoodNo + "”价格必须为数字，不能点菜。\r\n";
                        return false;
                    }
                    foodName = r["foodname"].ToString();
                    if (foodName == string.Empty)
                    {
                        failMs = "点菜失败，临时菜名字不能为空。\r\n";
                        return false;
                    }
                    foodUnit = r["foodunit"].ToString();
                    if (foodUnit == string.Empty)
                    {
                        failMs = "点菜失败，临时菜规格不能为空。\r\n";
                        return false;
                    }
                    MCommon = r["foodcommon"].ToString();
                    if (MCommon != string.Empty)
                    {
                        MCommon = GenerFoodSetting(MCommon);
                    }
                    MCommon = mBillCommon + MCommon;
                    MWait = r["foodwait"].ToString();
                    NewMealBusinessDataSet.FoodsRow foodRow = null;
                    try
                    {
                        foodRow = PdaAddTempFood(mFoodNo, foodName, foodUnit, foodPrice);
                    }
                    catch (Exception msg)
                    {
                        // The exception text is searched for the constraint names
                        // UK_Foods_FoodName and UK_Foods_No to tell a duplicate name from a
                        // duplicate code. Any other failure, or a null row returned, gets the
                        // generic message.
                        if (msg.Message.Contains("UK_Foods_FoodName"))
                        {
                            failMs = "点菜失败，添加临时菜失败，菜例名称重复。\r\n";
                        }
                        else if (msg.Message.Contains("UK_Foods_No"))
                        {
                            failMs = "点菜失败，添加临时菜编号重复，请更换编号。\r\n";
                        }
                        else
                        {
                            failMs = "点菜失败，添加临时菜失败。\r\n";
                        }
                        return false;
                    }
                    if (foodRow == null)
                    {
                        failMs = "点菜失败，添加临时菜失败。\r\n";
                        return false;
                    }
                    mIsPrint = true;
                    if (MWait == "1" || MWait == "!")
                    {
                        mIsPrint = false;
                    }
                    else if (MWait == "2" || MWait == "V")
                    {
                        if (foodRow.IsServing)
                        {
                            mIsPrint = true;
                        }
                        else
                        {
                            mIsPrint = false;
                        }
                    }
                    Guid mOrderId = Guid.Empty;
                    try
                    {
                        mOrderId = OrderAFood(foodRow, null, mQuantity, false);
                        if (mOrderId == Guid.Empty)
                        {
                            failMs = "点菜失败，点菜例“" + mFoodNo + "”失败。\r\n";
                            return false;
                        }
                        NewMealBusinessDataSet.OrderFoodsRow dispOrderFoodRow = DispayOrderFoodsDT.FindById(mOrderId);
                        SetFoodComment(dispOrderFoodRow, dispOrderFoodRow.ApplicablePriceSpec, dispOrderFoodRow.Price, dispOrderFoodRow.Quantity, mIsPrint, MCommon);
                    }
                    catch (Exception msg)
                    {
                        failMs = "点菜失败，" + msg.Message + "\r\n";
                        return false;
                    }
                }
            }
            #endregion
            #region 赠菜
            // Gift rows are ordered with no parent and then passed to GiftAFood with the operator
            // id. GiftAFood is called here instead of SetFoodComment, so the remark built from
            // foodcommon is not applied to the gifted line.
            if (mGiftFoods != null && mGiftFoods.Rows.Count > 0)
            {
                foreach (DataRow r in mGiftFoods.Rows)
                {
                    mFoodNo = r["foodno"].ToString();
                    try
                    {
                        mQuantity = Convert.ToDecimal(r["quantity"]);
                    }
                    catch
                    {
                        failMs = "点菜失败，菜例“" + mFoodNo + "”数量必须为数字，不能点菜。\r\n";
                        return false;
                    }
                    MCommon = r["foodcommon"].ToString();
                    if (MCommon != string.Empty)
                    {
                        MCommon = GenerFoodSetting(MCommon);
                    }
                    MCommon = mBillCommon + MCommon;
                    MWait = r["foodwait"].ToString();
                    NewMealBusinessDataSet.FoodsRow foodRow = FoodDT.FindByFoodNo(mFoodNo);
                    if (foodRow == null)
                    {
                        failMs = "点菜失败，菜例 " + mFoodNo + "不存在\r\n";
                        return false;
                    }
                    mIsPrint = true;
                    Guid mOrderId = Guid.Empty;
                    try
                    {
                        mOrderId = OrderAFood(foodRow, null, mQuantity, false);
                        if (mOrderId == Guid.Empty)
                        {
                            failMs = "点菜失败，点菜例“" + mFoodNo + "”失败。\r\n";
                            return false;
                        }
                        NewMealBusinessDataSet.OrderFoodsRow dispOrderFoodRow = DispayOrderFoodsDT.FindById(mOrderId);
                        GiftAFood(dispOrderFoodRow, mOperRow.Id);
                    }
                    catch (Exception msg)
                    {
                        failMs = "点菜失败，" + msg.Message + "\r\n";
                        return false;
                    }
                }
            }
            #endregion
            #region 微信支付
            // Payment rows are accepted only when mWxPayMothodRow is set; otherwise the whole call
            // fails before SaveBill. Each row becomes one Meal_AliPayLogsRow in mAliPayLogsDT with
            // status 已付款 and IsPhonePay true. The arranged table, bill, table and operator are
            // taken from the current state.
            if (mPayList != null && mPayList.Rows.Count > 0)
            {
                if (mWxPayMothodRow == null)
                {
                    failMs = "点菜失败，未设置微信付款结算方式\r\n";
                    return false;
                }
                string mBillNo = string.Empty;
                decimal mPayAmount = 0;
                // The server time is only a starting value. Every row overwrites it with its own
                // PayDateTime.
                DateTime mPayDateTime = HsHotelEnvironment.GetServerDatetime();
                string payType = string.Empty;
                foreach (DataRow r in mPayList.Rows)
                {
                    mBillNo = r["BillNo"].ToString();
                    try
                    {
                        mPayAmount = Convert.ToDecimal(r["PayAmount"]);
                    }
                    catch
                    {
                        failMs = "点菜失败，付款“" + r["PayAmount"].ToString() + "”必须为数字。\r\n";
                        return false;
                    }
                    // PayDateTime is converted outside any try, so a value that cannot be
                    // converted throws out of OrderFoods rather than setting failMs.
                    mPayDateTime = Convert.ToDateTime(r["PayDateTime"]);
                    payType = r["PayType"].ToString();
                    NewMealBusinessDataSet.Meal_AliPayLogsRow alipayRow = mAliPayLogsDT.NewMeal_AliPayLogsRow();
                    alipayRow.ArrangedTableId = mPrimaryArr.Id;
                    alipayRow.BillId = BillRow.Id;
                    alipayRow.BillNo = mBillNo;
                    alipayRow.PayAmount = mPayAmount;
                    alipayRow.PayText = string.Empty;
                    alipayRow.Status = (int)EnumAliPayStatus.已付款;
                    alipayRow.OperatorId = mOperRow.Id;
                    alipayRow.OperateDatetime = mPayDateTime;
                    alipayRow.DiningTableId = tableRow.Id;
                    alipayRow.DiningTableNo = tableRow.DiningTableNo;
                    alipayRow.DiningTableName = tableRow.DiningTableName;
                    alipayRow.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
                    // VolumeOfConsumption takes mFoodDues as it stands after all the ordering
                    // above.
                    alipayRow.VolumeOfConsumption = mFoodDues;
                    alipayRow.SerialNo = mSerialno;
                    alipayRow.MealBillNo = BillRow.No;
                    alipayRow.IsPhonePay = true;
                    // WaiterId is copied only when the arranged table has one, so otherwise the
                    // log row leaves that column unset.
                    if (!mPrimaryArr.IsWaiterIdNull())
                    {
                        alipayRow.WaiterId = mPrimaryArr.WaiterId;
                    }
                    alipayRow.PayType = "微信";
                    alipayRow.PaymentMethodId = mWxPayMothodRow.Id;
                    mAliPayLogsDT.AddMeal_AliPayLogsRow(alipayRow);
                }
            }
            #endregion
            // Saving happens only here, after every section has passed, and any earlier return of
            // false skips it. SaveBill's second argument is true only when the status is
            // EnumTable.OnTable. iniNewMealBusiness follows the save, and an exception from either
            // one becomes failMs.
            try
            {
                if (mPrimaryArr.Status == (int)EnumTable.OnTable)
                {
                    SaveBill(null, true);
                }
                else
                {
                    SaveBill(null, false);
                }
                iniNewMealBusiness();
            }
            catch (Exception msg)
            {
                failMs = "点菜失败，" + msg.Message + "\r\n";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 记录微信点餐会员信息
        /// </summary>
        /// <param name="mBillId"></param>
        /// <param name="mCardNo"></param>
        public void RecordWxCustomer(Guid mBillId, string mCardNo)
        {
            // The bill is loaded by id and the club card by number. Only when both are found are
            // the card type and number copied to the first bill row, then each company and
            // customer field that is non-null on the card. Null card fields keep the bill's own
            // values. When either lookup is empty, nothing is written.
            NewMealBusinessDataSet.Meal_BillsDataTable billDT = billTa.GetDataByBillId(mBillId);
            if (billDT != null && billDT.Rows.Count > 0)
            {
                Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters.ClubCardInfoTableAdapter cardAdapter = new Obneza.HsHotelDAL.MealDAL.WeixinReservedTableAdapters.ClubCardInfoTableAdapter();
                Obneza.HsHotelDAL.MealDAL.WeixinReserved.ClubCardInfoDataTable cardDT = cardAdapter.GetData(mCardNo);
                if (cardDT != null && cardDT.Rows.Count > 0)
                {
                    billDT[0].ClubCardTypeId = cardDT[0].ClubCardTypeId;
                    billDT[0].ClubCardNo = mCardNo;
                    if (!cardDT[0].IsCompanyIdNull())
                    {
                        billDT[0].CompanyId = cardDT[0].CompanyId;
                    }
                    if (!cardDT[0].IsCompanyNameNull())
                    {
                        billDT[0].MealCompanyName = cardDT[0].CompanyName;
                    }
                    if (!cardDT[0].IsCustomerIdNull())
                    {
                        billDT[0].CustomerId = cardDT[0].CustomerId;
                    }
                    if (!cardDT[0].IsCustomerNameNull())
                    {
                        billDT[0].MealCustomerName = cardDT[0].CustomerName;
                    }
                    billTa.Update(billDT);
                }
            }
        }

        /// <summary>
        /// 是否可以退菜
        /// </summary>
        /// <param name="oRow"></param>
        /// <param name="mRtnQty">退菜数量，修改数量时的退菜数量和项目</param>
        /// <returns></returns>
        public bool CheckFoodCanReturn(NewMealBusinessDataSet.OrderFoodsRow oRow, decimal mRtnQty)
        {
            #region 检测是否满足退菜条件
            // The adapter answers with a string. Exactly "1" means the return may go ahead; any
            // other text is shown to the user as the reason, and the method returns false.
            string backOrderMsg = billTa.CheckFoodCanReturn(oRow.Id, tableRow.Id, mRtnQty);
            if (backOrderMsg == "1")
            {
                bool mHaveProductionMethod = false;
                // A partial return of a dish that has a production method with ProductionAmount
                // above 0 only shows a notice, and the method still returns true. For example,
                // with quantity 3, returning 1 gives the notice and then true, while returning 3
                // gives no notice.
                if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
                {
                    foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofProduction in ofProductionDT)
                    {
                        if (ofProduction.OrderFoodId == oRow.Id && !ofProduction.IsProductionAmountNull() && ofProduction.ProductionAmount > 0)
                        {
                            mHaveProductionMethod = true;
                        }
                    }
                }
                if (mHaveProductionMethod && oRow.Quantity != mRtnQty)
                {
                    HshotelMessage.CheckInformationMessage(oRow.FoodName + " 设置了加价做法，如果要退掉做法，请将菜例全部退掉");
                }
            }
            else
            {
                HshotelMessage.CheckInformationMessage(backOrderMsg + "，不能退菜，请关闭点菜界面并重新进入，刷新点菜信息");
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// 是否属于团购卷菜例
        /// </summary>
        public bool isGroupBuySuit(NewMealBusinessDataSet.OrderFoodsRow mRow)
        {
            // A suit row matches a coupon whose CaptainsOrders4SuitId equals the row's own Id, and
            // a suit-detail row matches through its CaptainsOrderId. Coupons with a null suit id
            // never match, and a null or empty coupon table gives false.
            bool flag = false;
            #region 是否是团购卷的套餐
            if (mUseSuitCouponsDT != null && mUseSuitCouponsDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow r in mUseSuitCouponsDT)
                {
                    if (!r.IsCaptainsOrders4SuitIdNull() && mRow.IsSuit && r.CaptainsOrders4SuitId == mRow.Id)
                    {
                        flag = true;
                        break;
                    }
                    else if (!r.IsCaptainsOrders4SuitIdNull() && mRow.IsSuitDetail && r.CaptainsOrders4SuitId == mRow.CaptainsOrderId)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            #endregion
            return flag;
        }
        /// <summary>
        /// 设置点菜界面要显示的菜例条数
        /// </summary>
        public void SetDisplayOrderFoodsFoodNum()
        {
            // OrderFoodNum is renumbered from 1 in table order, and production rows are skipped. A
            // suit row gets no number itself; its details are numbered right after it, sorted by
            // SequenceNo. For example, dish A, then suit S with details of SequenceNo 2 and 1,
            // then dish B gives A=1, the detail with 1 =2, the detail with 2 =3 and B=4.
            if (dispayOrderFoodsDT == null || dispayOrderFoodsDT.Rows.Count < 1)
            {
                return;
            }
            int mFoodNum = 0;
            foreach (NewMealBusinessDataSet.OrderFoodsRow fr in dispayOrderFoodsDT)
            {
                if (!fr.IsProduction)
                {
                    if (fr.IsSuit)
                    {
                        // The details are imported into a scratch table only so they can be
                        // sorted. FindById then maps each copy back to the row in
                        // dispayOrderFoodsDT, and that original row is the one updated.
                        NewMealBusinessDataSet.OrderFoodsDataTable sDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
                        foreach (NewMealBusinessDataSet.OrderFoodsRow sr in dispayOrderFoodsDT)
                        {
                            if (sr.IsSuitDetail && sr.CaptainsOrderId == fr.CaptainsOrderId && !sr.IsProduction)
                            {
                                sDT.ImportRow(sr);
                            }
                        }
                        if (sDT.Rows.Count > 0)
                        {
                            sDT.DefaultView.Sort = "SequenceNo";
                            foreach (DataRowView r in sDT.DefaultView)
                            {
                                NewMealBusinessDataSet.OrderFoodsRow nr = r.Row as NewMealBusinessDataSet.OrderFoodsRow;
                                NewMealBusinessDataSet.OrderFoodsRow pr = dispayOrderFoodsDT.FindById(nr.Id);
                                mFoodNum++;
                                // The field is written only when the text differs, so rows whose
                                // number is already right are left untouched.
                                if (pr.OrderFoodNum != mFoodNum.ToString())
                                {
                                    pr.OrderFoodNum = mFoodNum.ToString();
                                }
                            }
                        }
                    }
                    else if (!fr.IsSuitDetail)
                    {
                        mFoodNum++;
                        if (fr.OrderFoodNum != mFoodNum.ToString())
                        {
                            fr.OrderFoodNum = mFoodNum.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取选定菜例的做法
        /// </summary>
        public void GetAFoodProductions(Guid mOrderFoodId)
        {
            // oneFoodProductionDT is cleared first, so afterwards it holds only copies of the
            // production rows for the given order-food id. With no production rows it stays empty.
            oneFoodProductionDT.Clear();
            if (ofProductionDT != null && ofProductionDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow ofpr in ofProductionDT)
                {
                    if (ofpr.OrderFoodId == mOrderFoodId)
                    {
                        oneFoodProductionDT.ImportRow(ofpr);
                    }
                }
            }
        }
        /// <summary>
        /// 是否存在菜例做法
        /// </summary>
        /// <param name="mOrderFoodId"></param>
        /// <returns></returns>
        public bool CheckHaveFoodProduction(Guid mOrderFoodId)
        {
            return false;
        }

        /// <summary>
        /// 试算订单菜例
        /// </summary>
        public void TrialOrderFoods()
        {
            orderfoodsTa.GetData(Guid.NewGuid());
        }

        /// <summary>
        /// 初始化小卖场配置
        /// </summary>
        public void IniMKBaseInfo()
        {
            // Takeaway mode is switched on, then each takeaway field is resolved from
            // configuration with a fallback. Each fallback runs only while its field is still
            // null, so a value set before this call stays when the lookup finds nothing.
            EnvironmentClass.IsTakeAwayPlat = true;
            isPDAOrder = true;
            foreach (EmployeeDataSet.EmployeesRow eRow in emDT)
            {
                // The operator is the employee whose EmployeeNo is "001", or else the first
                // employee. An empty emDT makes the indexer throw.
                if (eRow.EmployeeNo == "001")
                {
                    mOperRow = eRow;
                    break;
                }
            }
            if (mOperRow == null)
            {
                mOperRow = emDT[0];
            }
            // Payment methods are reloaded. mTakeAwayPayMethodRow is set only on an exact name
            // match and has no fallback, so it can stay null.
            mPaymentMethodsDT = new PaymentMethod().GetPaymentMethods();
            foreach (Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow r in mPaymentMethodsDT)
            {
                if (r.PaymentMethodName == "外卖支付")
                {
                    mTakeAwayPayMethodRow = r;
                    break;
                }
            }
            if (MealEnvironment.TakeAwayDiningTableId != string.Empty)
            {
                foreach (AreasManageDataSet.DiningTablesRow dt in diningTablesDT)
                {
                    // Ids are compared as upper-cased strings, so a configured id in either letter
                    // case matches. An empty setting skips the search, and the first dining table
                    // is used.
                    if (dt.Id.ToString().ToUpper() == MealEnvironment.TakeAwayDiningTableId.ToUpper())
                    {
                        mTakeAwayTableRow = dt;
                        break;
                    }
                }
            }
            if (mTakeAwayTableRow == null)
            {
                mTakeAwayTableRow = diningTablesDT[0];
            }
            // The takeaway table becomes the current tableRow, and its name becomes the default
            // table name.
            tableRow = mTakeAwayTableRow;
            mDefaultTableName = tableRow.DiningTableName;
            NewMealBusinessDataSet.FoodsDataTable dt1 = new NewMealBusinessDataSet.FoodsDataTable();
            if (MealEnvironment.TakeAwayTmpFoodId != string.Empty)
            {
                foreach (NewMealBusinessDataSet.FoodsRow r in foodDT)
                {
                    if (r.Id.ToString().ToUpper() == MealEnvironment.TakeAwayTmpFoodId.ToUpper())
                    {
                        mTakeAwayTmpFoodRow = r;
                        break;
                    }
                }
            }
            if (mTakeAwayTmpFoodRow == null)
            {
                mTakeAwayTmpFoodRow = foodDT[0];
            }
            // The chosen row is imported into its own FoodsDataTable, and the field is pointed at
            // that copy, so later changes to it leave foodDT alone. The fallbacks are by position:
            // foodDT[0] here, foodDT[1] for packing and foodDT[2] for delivery. A foodDT with
            // fewer rows makes the indexer throw.
            dt1.ImportRow(mTakeAwayTmpFoodRow);
            mTakeAwayTmpFoodRow = dt1.FindById(mTakeAwayTmpFoodRow.Id);
            NewMealBusinessDataSet.FoodsDataTable dt2 = new NewMealBusinessDataSet.FoodsDataTable();
            if (MealEnvironment.Pack4FoodId != string.Empty)
            {
                foreach (NewMealBusinessDataSet.FoodsRow r in foodDT)
                {
                    if (r.Id.ToString().ToUpper() == MealEnvironment.Pack4FoodId.ToUpper())
                    {
                        mTakeAwayPackFoodRow = r;
                        break;
                    }
                }
            }
            if (mTakeAwayPackFoodRow == null)
            {
                mTakeAwayPackFoodRow = foodDT[1];
            }
            dt2.ImportRow(mTakeAwayPackFoodRow);
            mTakeAwayPackFoodRow = dt2.FindById(mTakeAwayPackFoodRow.Id);
            NewMealBusinessDataSet.FoodsDataTable dt3 = new NewMealBusinessDataSet.FoodsDataTable();
            if (MealEnvironment.Delivery4FoodId != string.Empty)
            {
                foreach (NewMealBusinessDataSet.FoodsRow r in foodDT)
                {
                    if (r.Id.ToString().ToUpper() == MealEnvironment.Delivery4FoodId.ToUpper())
                    {
                        mTakeAwayDeliveryFoodRow = r;
                        break;
                    }
                }
            }
            if (mTakeAwayDeliveryFoodRow == null)
            {
                mTakeAwayDeliveryFoodRow = foodDT[2];
            }
            dt3.ImportRow(mTakeAwayDeliveryFoodRow);
            mTakeAwayDeliveryFoodRow = dt3.FindById(mTakeAwayDeliveryFoodRow.Id);
            // A placeholder suit is built with a Guid.Empty id, empty texts and every count, price
            // and score set to 1. It is added to a local SuitsDataTable so the row belongs to a
            // table instead of staying detached.
            MealBusinessBaseInfoDataSet.SuitsDataTable sDT = new MealBusinessBaseInfoDataSet.SuitsDataTable();
            mTakeAwaySuitRow = sDT.NewSuitsRow();
            mTakeAwaySuitRow.Id = Guid.Empty;
            mTakeAwaySuitRow.SuitNo = string.Empty;
            mTakeAwaySuitRow.SuitName = string.Empty;
            mTakeAwaySuitRow.SuitNameEng = string.Empty;
            mTakeAwaySuitRow.SuitNameOther = string.Empty;
            mTakeAwaySuitRow.Spell = string.Empty;
            mTakeAwaySuitRow.NumberOfGuests = 1;
            mTakeAwaySuitRow.Price4OneGuest = 1;
            mTakeAwaySuitRow.Price = 1;
            mTakeAwaySuitRow.Price2 = 1;
            mTakeAwaySuitRow.Price3 = 1;
            mTakeAwaySuitRow.Price4 = 1;
            mTakeAwaySuitRow.Price5 = 1;
            mTakeAwaySuitRow.Description = string.Empty;
            mTakeAwaySuitRow.IsDisableDiscount = false;
            mTakeAwaySuitRow.IsInActive = false;
            mTakeAwaySuitRow.IsNeedSubmit = false;
            mTakeAwaySuitRow.OnTouchScreen = false;
            mTakeAwaySuitRow.IsFixed = false;
            mTakeAwaySuitRow.FoodsTotal = 1;
            mTakeAwaySuitRow.MaxFoodsTotal = 1;
            mTakeAwaySuitRow.Scores = 1;
            sDT.AddSuitsRow(mTakeAwaySuitRow);

            // The platform types are loaded into mTakeAwayPlatTypesDT.
            mTakeAwayPlatTypesDT = new Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters.Meal_TakeAwayPlatTypesTableAdapter().GetAllTakeAwayPlatTypes();
        }
    }
}

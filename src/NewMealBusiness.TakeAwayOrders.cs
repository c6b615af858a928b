/*
 * Accepts one take-away or mobile order into the meal business state and saves it as a bill. The
 * order's platform is found first. For platform 5 the order goes onto an open or newly opened real
 * dining table. Any other platform gets a new, already closed bill and arrangement on the shared
 * take-away table. Dishes, set meals, pack and delivery charges are then ordered, and payments are
 * sorted into pay lists and mobile or card logs, with AddMobilePayLog reading the shared BillRow,
 * mPrimaryArr, tableRow and mOperRow fields. SaveBill runs last, and flags and texts for later
 * steps are left in EnvironmentClass.
 */
using System;
using System.Data;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.CommonActionDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// 餐饮新就餐业务类
    /// </summary>
    public partial class NewMealBusiness
    {
        /// <summary>
        /// 外卖订单接单业务
        /// </summary>
        public void TakeAwayOrderFoods(MKTakeAwayDataSet.Meal_MKTakeAwayOrderRow mTKOrderRow,
            MKTakeAwayDataSet.Meal_MKBillDishDataTable mTKOrderDT, MKTakeAwayDataSet.Meal_MKSuitDetialDataTable mTKSuitDetialDT,
            MKTakeAwayDataSet.Meal_MobileOrederPayListDataTable mTKPayListDT)
        {
            // Called before any of the instance tables used below, such as mTakeAwayPlatTypesDT
            // and diningTablesDT, are read.
            iniNewMealBusiness();
            MKTakeAwayDataSet.Meal_TakeAwayPlatTypesRow takeAwayPlateRow = null;
            int mPlateId = 0;
            // TakeAwayType is text that may hold either a numeric platform id or a platform name.
            // Convert.ToInt32 turns "6" into 6 and throws on a name, so the catch falls back to an
            // exact name match. If no name matches, mPlateId stays 0.
            try
            {
                mPlateId = Convert.ToInt32(mTKOrderRow.TakeAwayType);
            }
            catch
            {
                foreach (MKTakeAwayDataSet.Meal_TakeAwayPlatTypesRow truTakeAwayPlateRow in mTakeAwayPlatTypesDT)
                {
                    if (truTakeAwayPlateRow.TakeAwayPaltName == mTKOrderRow.TakeAwayType)
                    {
                        mPlateId = truTakeAwayPlateRow.Id;
                        break;
                    }
                }
            }
            // A 0 or unknown id finds no row and ends the method with an exception, before any
            // table, bill or dish is touched.
            takeAwayPlateRow = mTakeAwayPlatTypesDT.FindById(mPlateId);
            if (takeAwayPlateRow == null)
            {
                throw new Exception("未找到对应的平台信息");
            }
            // Stored for later reads, including the auto-close check in the platform 5 branch
            // below.
            EnvironmentClass.PlatTypeId = takeAwayPlateRow.Id;
            MealBusinessDataSet.V_DiningTablesRow dinningtablerow;
            string mTableNo;
            EnumDiningTableStatus dinningstatus;
            int mNumOfAult;
            string sysNo;
            MKTakeAwayDataSet.Meal_MKBillDishRow mTKOrderRow1 = null;
            MKTakeAwayDataSet.Meal_MKSuitDetialRow mTKSuitDetialRow = null;
            MealBusinessBaseInfoDataSet.SuitsRow suitrow;
            Guid currsuitid;
            NewMealBusinessDataSet.OrderFoodsRow suitorderrow;
            NewMealBusinessDataSet.FoodsRow suitfoodrow;
            NewMealBusinessDataSet.FoodsDataTable suitfood;
            DateTime businessdatetime = System.DateTime.Now.Date;
            MealBusinessBaseInfoDataSet.BussinessHoursRow businesshourrow = null;
            // The business date and business hour are taken from the order's creation time, not
            // from the current clock. The .Date then drops the time part. The hour row is needed
            // when a new bill is built below.
            MealEnvironment.GetADatetimeBusinessDateAndHours(mTKOrderRow.CreateTime, out businessdatetime, out businesshourrow);
            businessdatetime = businessdatetime.Date;
            // Starts as the order's own id. Platform 5 replaces it with the id of the table's
            // current bill, so later payment rows link to that bill.
            Guid billguid = mTKOrderRow.MKDisheDetailsId;
            string mbillNo = string.Empty;
            string mKey = string.Empty;
            // An eight-digit year-month-day string built from MealEnvironment.BusinessDate, not
            // from the order date computed above. It is passed to GetCurrentNo when a bill number
            // is drawn.
            sysNo = MealEnvironment.BusinessDate.ToString("yyyyMMdd");
            NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow captainsOrderRow = null;
            // Platform 5 orders are placed on a real dining table named in the order. Every other
            // platform uses the shared take-away table and a bill built here.
            if (takeAwayPlateRow.Id == 5)
            {
                mTableNo = mTKOrderRow.DiningTableNo;
                // Linear search by table number; the first matching table is used.
                foreach (AreasManageDataSet.DiningTablesRow treRow in diningTablesDT)
                {
                    if (treRow.DiningTableNo == mTableNo)
                    {
                        tableRow = treRow;
                        break;
                    }
                }
                if (tableRow == null)
                {
                    throw new Exception("未找到对应的台位信息");
                }
                // When the named table is the shared take-away table, its display name is reset to
                // the default before it is copied into mTakeAwayTableName. AddMobilePayLog later
                // writes that name.
                if (tableRow.Id == mTakeAwayTableRow.Id)
                {
                    tableRow.DiningTableName = mDefaultTableName;
                }
                mTakeAwayTableName = tableRow.DiningTableName;
                dinningtablerow = diningtable.GetAV_DiningTable(tableRow.Id);
                dinningstatus = (EnumDiningTableStatus)dinningtablerow.TableStatus;
                // A table that is already open is reused as is. Otherwise it is opened with the
                // order's people count, where a null or 0 count becomes 1. For example, 0 gives 1
                // and 3 gives 3.
                if (dinningstatus != EnumDiningTableStatus.已开台)
                {
                    mNumOfAult = 1;
                    if (!mTKOrderRow.IsPeopleNumberNull())
                    {
                        mNumOfAult = mTKOrderRow.PeopleNumber;
                    }
                    if (mNumOfAult == 0)
                    {
                        mNumOfAult = 1;
                    }
                    OpenTable(mTableNo, mNumOfAult, 0, 0, mOperRow.Id, (byte)1);
                }
                // Reads the table's current bill into BillRow; from here billguid follows that
                // bill rather than the order id.
                PdaGetBillInfo();
                billguid = BillRow.Id;
                // PlatTypeId was set from this same platform row, so inside this branch only the
                // setting decides. A combined table, or a bill that already has ordered food,
                // turns both clear-table flags off. Otherwise both are on and the amount to check
                // is the order's receivable price. The payment loop reads these flags.
                if (MealEnvironment.GoodEsayOrderTSAutoCloseBill && EnvironmentClass.PlatTypeId == 5)
                {
                    GetBillInfo(billguid);
                    if (diningtable.IsCombinedDiningTable(tableRow.Id) || orderFoodsDT.Rows.Count > 0)
                    {
                        EnvironmentClass.EasyOrderAutoClearTable = false;
                        IsPermitCashPayClearTable = false;
                    }
                    else
                    {
                        IsPermitCashPayClearTable = true;
                        EnvironmentClass.EasyOrderAutoClearTable = true;
                        EnvironmentClass.PdaCheckAmount = mTKOrderRow.ReceivablePrice;
                    }
                }
                mbillNo = BillRow.No;
                // A detached row that is not added to capDT here. captainsOrderRow is therefore
                // not null on this path, even when the existing captains order is reused below.
                captainsOrderRow = capDT.NewMeal_Meal_CaptainsOrdersRow();
                if (!mTKOrderRow.IsRemarkNull() && (!mTKOrderRow.Remark.Equals(string.Empty)))
                {
                    mPrimaryArr.Comment = mTKOrderRow.Remark;
                }
            }
            else
            {
                // The shared take-away table is used, and a new bill number comes from
                // GetCurrentNo with type 13. The number is returned through the ref arguments.
                tableRow = mTakeAwayTableRow;
                mTakeAwayTableName = mDefaultTableName;
                CommonTableAdapter.GetCurrentNo(sysNo, "dbo.Meal_ArrangedTables", string.Empty, (byte)13, ref mbillNo, ref mKey);
                // The bill is created already checked out and closed, with sale type 10 and
                // discount category 16. Its amounts come straight from the order: a total of 50
                // with a discount of 8 and a receivable of 42 fills those three fields. Every
                // other adjustment is zeroed. businesshourrow must not be null here.
                BillRow = billDT.NewMeal_BillsRow();
                BillRow.Id = billguid;
                BillRow.No = mbillNo;
                BillRow.OperatorId = mOperRow.Id;
                BillRow.BusinessDate = businessdatetime;
                BillRow.BusinessHourId = businesshourrow.Id;
                BillRow.SaleType = 10;
                BillRow.PayDatetime = mTKOrderRow.CreateTime;
                BillRow.TakeAwayPlatTypeId = mPlateId;
                BillRow.VolumeOfConsumption = mTKOrderRow.OrderTotalAmount;
                BillRow.DiscountValue = mTKOrderRow.DiscountPrice;
                BillRow.PayAmount = mTKOrderRow.ReceivablePrice;
                BillRow.GratisValue = 0;
                BillRow.Oddment = 0;
                BillRow.PricePromotionDis = 0;
                BillRow.DiscountCategory = 16;
                BillRow.DerateValue = 0;
                BillRow.Charge4Room = 0;
                BillRow.ChargeLimit = 0;
                BillRow.ServiceCharge = 0;
                BillRow.OvertimePremium = 0;
                BillRow.IsCheckedOut = true;
                BillRow.IsInvoiced = false;
                BillRow.IsCloseOut = true;
                BillRow.PrintedTimes = 0;
                BillRow.IsOwnDrinks = false;
                BillRow.ConsumeValue = 0;
                BillRow.ConsumeDiscountValue = 0;
                BillRow.IsPartPay = false;
                BillRow.FoodClubDis = 0;
                BillRow.ConsumeClubDis = 0;
                BillRow.ScoreCompensateAmount = 0;
                BillRow.ScoreExchangeFoodAmount = 0;
                BillRow.InvoiceAmount = 0;
                BillRow.IsInvoiced = false;
                billDT.AddMeal_BillsRow(BillRow);
                // The arrangement uses billguid as its Id, PrimaryArrangedTableId and BillId, so
                // bill and arrangement share one id. A null people count gives 0 adults here,
                // unlike the 1 used on the platform 5 path.
                mPrimaryArr = arrDT.NewMeal_ArrangedTablesRow();
                mPrimaryArr.Id = billguid;
                mPrimaryArr.No = mbillNo;
                mPrimaryArr.ArrangeDatetime = mTKOrderRow.CreateTime;
                mPrimaryArr.DiningTableId = mTakeAwayTableRow.Id;
                mPrimaryArr.PrimaryArrangedTableId = billguid;
                if (!mTKOrderRow.IsPeopleNumberNull())
                {
                    mPrimaryArr.NumberOfAdults = mTKOrderRow.PeopleNumber;
                }
                else
                {
                    mPrimaryArr.NumberOfAdults = 0;
                }
                mPrimaryArr.BusinessDate = BillRow.BusinessDate;
                mPrimaryArr.BusinessHourId = BillRow.BusinessHourId;
                mPrimaryArr.Comment = string.Empty;
                mPrimaryArr.OperatorId = mOperRow.Id;
                mPrimaryArr.BillId = billguid;
                mPrimaryArr.Status = 1;
                arrDT.AddMeal_ArrangedTablesRow(mPrimaryArr);
            }
            // Renames the table row in place to the platform name, the order's daily sequence and
            // the 号单 suffix. Sequence 12 gives the platform name followed by 12号单. On the platform
            // 5 path this renames the real table's row in diningTablesDT. The name later becomes
            // TableAwayBillNo and, for non-5 platforms, the bill no in mobile pay logs.
            tableRow.DiningTableName = takeAwayPlateRow.TakeAwayPaltName + mTKOrderRow.daySeq.ToString() + "号单";
            string mTileString = string.Empty;
            if (!mTKOrderRow.IsRemarkNull() && (!mTKOrderRow.Remark.Equals(string.Empty)))
            {
                mPrimaryArr.Comment = mTKOrderRow.Remark;
            }
            string mCommentString = string.Empty;
            // Builds a title and a comment for platforms 6, 7, 8 and 10 to 12. Other ids leave
            // both strings empty.
            switch (takeAwayPlateRow.Id)
            {
                case 6:
                    #region 秒吃
                    mTileString = "秒吃";
                    // A DeliveryTime equal to the fixed timestamp gives the immediate wording. Any
                    // other time is written as HH:mm, such as 18:30. That time is added to the
                    // title only when CheckBillTime returns true.
                    if (mTKOrderRow.DeliveryTime == Convert.ToDateTime("1977-10-19 00:00:00"))
                    {
                        mCommentString += "就餐时间：立即就餐";
                    }
                    else
                    {
                        mCommentString += "就餐时间：" + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        if (CheckBillTime(mTKOrderRow.DeliveryTime))
                        {
                            mTileString += " " + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        }
                    }
                    #endregion
                    break;
                case 7:
                    #region 自取
                    mTileString = "自取";
                    if (mTKOrderRow.DeliveryTime == Convert.ToDateTime("1977-10-19 00:00:00"))
                    {
                        mCommentString += "自取时间：立即自取";
                    }
                    else
                    {
                        mCommentString += "自取时间：" + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        if (CheckBillTime(mTKOrderRow.DeliveryTime))
                        {
                            mTileString += " " + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        }
                    }
                    #endregion
                    break;
                case 8:
                    #region 外送
                    mTileString = "外送";
                    if (mTKOrderRow.DeliveryTime == Convert.ToDateTime("1977-10-19 00:00:00"))
                    {
                        mCommentString += "外送时间：立即外送";
                    }
                    else
                    {
                        mCommentString += "外送时间：" + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        if (CheckBillTime(mTKOrderRow.DeliveryTime))
                        {
                            mTileString += " " + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                        }
                    }
                    #endregion
                    break;
                case 10:
                case 11:
                case 12:
                    #region 外卖
                    mTileString = "外卖";
                    // Unlike cases 6 to 8, these platforms never add the time to the title.
                    if (mTKOrderRow.DeliveryTime == Convert.ToDateTime("1977-10-19 00:00:00"))
                    {
                        mCommentString += "配送时间：立即配送";
                    }
                    else
                    {
                        mCommentString += "配送时间：" + mTKOrderRow.DeliveryTime.ToString("HH:mm");
                    }
                    #endregion
                    break;
                default:
                    break;
            }
            // Empty strings are not assigned, so these settings keep whatever values they already
            // held.
            if (mCommentString != string.Empty)
            {
                EnvironmentClass.AddCommentString = mCommentString;
            }
            if (mTileString != string.Empty)
            {
                EnvironmentClass.AddTitleString = mTileString;
            }
            // When capDT holds exactly one captains order and its CaptainsOrderId matches the
            // fixed id (compared in upper case), that row is reused. Otherwise a new captains
            // order is built from mOrderCaptainRow, linked to the arrangement and timed by the
            // server clock. In both cases its Id becomes mOrderCaptionId.
            if (capDT.Rows.Count.Equals(1) && capDT[0].CaptainsOrderId.ToString().ToUpper().Equals("BEFF7D4C-DBA0-4E1E-8F52-4CB974120D9D"))
            {
                mOrderCaptionId = capDT[0].Id;
            }
            else
            {
                captainsOrderRow = capDT.NewMeal_Meal_CaptainsOrdersRow();
                captainsOrderRow.Id = Guid.NewGuid();
                captainsOrderRow.CaptainsOrderId = mOrderCaptainRow.Id;
                captainsOrderRow.CaptainsOrderName = mOrderCaptainRow.CaptainsOrderName;
                captainsOrderRow.No = string.Empty;
                captainsOrderRow.ArrangedTableId = mPrimaryArr.Id;
                captainsOrderRow.SequenceNo = 0;
                captainsOrderRow.OrderDatetime = HsHotelEnvironment.GetServerDatetime();
                captainsOrderRow.OperatorId = mOperRow.Id;
                captainsOrderRow.OrdererId = mOperRow.Id;
                capDT.AddMeal_Meal_CaptainsOrdersRow(captainsOrderRow);
                mOrderCaptionId = captainsOrderRow.Id;
            }
            // Dish lines and set-meal details are read through their default views sorted by the
            // Sort column. The details view is scanned in full for every set-meal line.
            mTKOrderDT.DefaultView.Sort = "Sort";
            mTKSuitDetialDT.DefaultView.Sort = "Sort";
            foreach (DataRowView truTKOrderRow in mTKOrderDT.DefaultView)
            {
                mTKOrderRow1 = (MKTakeAwayDataSet.Meal_MKBillDishRow)truTKOrderRow.Row;
                // A set meal is matched by name against the dish comment. With no match, the
                // shared mTakeAwaySuitRow is used and its SuitName is overwritten.
                if (mTKOrderRow1.IsSuit)
                {
                    suitrow = null;
                    foreach (MealBusinessBaseInfoDataSet.SuitsRow tresuitrow in suitDT)
                    {
                        if (tresuitrow.SuitName == mTKOrderRow1.Comment)
                        {
                            suitrow = tresuitrow;
                            break;
                        }
                    }
                    if (suitrow == null)
                    {
                        suitrow = mTakeAwaySuitRow;
                        suitrow.SuitName = mTKOrderRow1.Comment;
                    }
                    // When the platform price differs, the set-meal price is overwritten and the
                    // per-guest price recomputed, for example 120 over 4 guests gives 30;
                    // NumberOfGuests must not be 0 here. The row is copied first, as the dishes
                    // below are, so that the menu's set meal in suitDT keeps its price.
                    if (suitrow.Price != mTKOrderRow1.Price)
                    {
                        MealBusinessBaseInfoDataSet.SuitsDataTable suit = new MealBusinessBaseInfoDataSet.SuitsDataTable();
                        suit.ImportRow(suitrow);
                        suitrow = suit[0];
                        suitrow.Price = mTKOrderRow1.Price;
                        suitrow.Price4OneGuest = suitrow.Price / suitrow.NumberOfGuests;
                    }
                    // The quantity is converted to int for OrderSuit. The returned id locates the
                    // new set-meal line in dispayOrderFoodsDT, and that line becomes the parent of
                    // the detail dishes.
                    currsuitid = OrderSuit(suitrow.NumberOfGuests, suitrow.Price, EnumSuitPriceType.AfterDiscount, mOperRow.Id,
                        Convert.ToInt32(mTKOrderRow1.Amount), suitrow, null, null);
                    suitorderrow = dispayOrderFoodsDT.FindById(currsuitid);
                    foreach (DataRowView truTKSuitDetialRow in mTKSuitDetialDT.DefaultView)
                    {
                        mTKSuitDetialRow = (MKTakeAwayDataSet.Meal_MKSuitDetialRow)truTKSuitDetialRow.Row;
                        // Only details whose BillDishId equals this line's SuitDetailsId belong to
                        // this set meal.
                        if (mTKSuitDetialRow.BillDishId == mTKOrderRow1.SuitDetailsId)
                        {
                            suitfoodrow = null;
                            foreach (NewMealBusinessDataSet.FoodsRow tresuitfoodrow in foodDT)
                            {
                                if (tresuitfoodrow.FoodName == mTKSuitDetialRow.Comment)
                                {
                                    suitfoodrow = tresuitfoodrow;
                                    break;
                                }
                            }
                            // An unknown dish name falls back to the temporary take-away food row.
                            if (suitfoodrow == null)
                            {
                                suitfoodrow = mTakeAwayTmpFoodRow;
                            }
                            // The food row is copied into its own table, so the name and price
                            // overrides below leave foodDT and the fallback row unchanged.
                            // FindById then gets the copy by its Id.
                            suitfood = new NewMealBusinessDataSet.FoodsDataTable();
                            suitfood.ImportRow(suitfoodrow);
                            suitfoodrow = suitfood.FindById(suitfoodrow.Id);
                            suitfoodrow.FoodName = mTKSuitDetialRow.Comment;
                            suitfoodrow.Price = mTKSuitDetialRow.Price;
                            // mTakeAwayRemark is reassigned before every OrderAFood call in this
                            // method, so each call sees that line's Tag.
                            mTakeAwayRemark = mTKSuitDetialRow.Tag;
                            OrderAFood(suitfoodrow, suitorderrow, mTKSuitDetialRow.Amount, false);
                        }
                    }
                    mIsReCalcSuit = true;
                }
                else
                {
                    // A plain dish uses the same name lookup, fallback and copying as the set-meal
                    // details.
                    suitfoodrow = null;
                    foreach (NewMealBusinessDataSet.FoodsRow truSuitFoodRow in foodDT)
                    {
                        if (truSuitFoodRow.FoodName == mTKOrderRow1.Comment)
                        {
                            suitfoodrow = truSuitFoodRow;
                            break;
                        }
                    }
                    if (suitfoodrow == null)
                    {
                        suitfoodrow = mTakeAwayTmpFoodRow;
                    }
                    suitfood = new NewMealBusinessDataSet.FoodsDataTable();
                    suitfood.ImportRow(suitfoodrow);
                    suitfoodrow = suitfood.FindById(suitfoodrow.Id);
                    suitfoodrow.FoodName = mTKOrderRow1.Comment;
                    // Platforms 5 and 10 to 12 charge the dish's Price; every other platform
                    // charges Custprice.
                    if (takeAwayPlateRow.Id == 5 || takeAwayPlateRow.Id == 10 || takeAwayPlateRow.Id == 11 || takeAwayPlateRow.Id == 12)
                    {
                        suitfoodrow.Price = mTKOrderRow1.Price;
                    }
                    else
                    {
                        suitfoodrow.Price = mTKOrderRow1.Custprice;
                    }
                    // An empty specification keeps the menu row's own specification.
                    if (!mTKOrderRow1.Specification.Equals(string.Empty))
                    {
                        suitfoodrow.Specification = mTKOrderRow1.Specification;
                    }
                    mTakeAwayRemark = mTKOrderRow1.Tag;
                    Guid orderguid = OrderAFood(suitfoodrow, null, mTKOrderRow1.Amount, false);
                    // A dish remark is written onto the ordered line, which is found in
                    // orderFoodsDT by the id OrderAFood returned.
                    if (!mTKOrderRow1.Remark.Equals(string.Empty))
                    {
                        NewMealBusinessDataSet.OrderFoodsRow orderfoodrow = orderFoodsDT.FindById(orderguid);
                        orderfoodrow.Comment = mTKOrderRow1.Remark;
                    }
                }
            }
            // Pack and delivery charges are each ordered as one unit of a dedicated food row
            // priced at the charge. These rows are changed directly, not copied. A charge of 0 or
            // less adds nothing.
            if (mTKOrderRow.PackAmount > 0)
            {
                mTakeAwayPackFoodRow.Price = mTKOrderRow.PackAmount;
                OrderAFood(mTakeAwayPackFoodRow, null, 1, false);
            }
            if (mTKOrderRow.DeliveryAmount > 0)
            {
                mTakeAwayDeliveryFoodRow.Price = mTKOrderRow.DeliveryAmount;
                OrderAFood(mTakeAwayDeliveryFoodRow, null, 1, false);
            }
            // Platforms 10 to 12 replace PaymentListDT with a single paid row for the restaurant
            // income, under the take-away pay method and with billguid as its id. All other
            // platforms build payments from mTKPayListDT.
            switch (takeAwayPlateRow.Id)
            {
                case 10:
                case 11:
                case 12:
                    EnvironmentClass.PaymentListDT = new NewMealBusinessDataSet.Meal_PaymentListDataTable();
                    NewMealBusinessDataSet.Meal_PaymentListRow payedlist;
                    payedlist = EnvironmentClass.PaymentListDT.NewMeal_PaymentListRow();
                    payedlist.Id = billguid;
                    payedlist.BillId = billguid;
                    payedlist.PaymentMethodId = mTakeAwayPayMethodRow.Id;
                    payedlist.PayAmount = mTKOrderRow.RestaurantIncome;
                    payedlist.OperatorId = mOperRow.Id;
                    // The payment time is taken from captainsOrderRow, so this line needs that row
                    // to be set.
                    payedlist.PayDateTime = captainsOrderRow.OrderDatetime;
                    payedlist.CardNo = string.Empty;
                    payedlist.IsPayed = true;
                    payedlist.ArrangedTableId = mPrimaryArr.Id;
                    EnvironmentClass.PaymentListDT.AddMeal_PaymentListRow(payedlist);
                    break;
                default:
                    decimal mCashAmount = 0;
                    decimal mWXAmount = 0;
                    decimal mZFBAmount = 0;
                    decimal mDDXXZFAmount = 0;
                    decimal mJFZFAmount = 0;
                    decimal mZSZFAmount = 0;
                    decimal mSjzfAmount = 0;
                    // Totals are kept per payment kind. Cash, WeChat, Alipay and named methods add
                    // paidcost plus orgdiscount, so 30 and 5 add 35. Card pay adds only paidcost,
                    // while score and coupon add only orgdiscount.
                    if (mTKPayListDT != null && mTKPayListDT.Rows.Count > 0)
                    {
                        if (EnvironmentClass.PaymentListDT == null)
                        {
                            EnvironmentClass.PaymentListDT = new NewMealBusinessDataSet.Meal_PaymentListDataTable();
                        }
                        MKTakeAwayDataSet.Meal_MobileOrederPayListRow lastHocCardPay = null;
                        foreach (MKTakeAwayDataSet.Meal_MobileOrederPayListRow truTAPayRow in mTKPayListDT)
                        {
                            switch (truTAPayRow.paytype)
                            {
                                // Cash sets the auto-clear flag when clearing the table is
                                // permitted, and the cash part-pay flag otherwise.
                                case "CASH":
                                    if (IsPermitCashPayClearTable)
                                    {
                                        EnvironmentClass.EasyOrderAutoClearTable = true;
                                    }
                                    else
                                    {
                                        EnvironmentClass.WaiterAPPByCashPartPay = true;
                                    }
                                    mCashAmount = mCashAmount + truTAPayRow.paidcost + truTAPayRow.orgdiscount;
                                    break;
                                case "WECHAT":
                                    string wepayType = null;
                                    // When the WeChat card row is inactive, the amount is counted
                                    // as mobile payment instead of WeChat card payment. The log
                                    // type changes to match.
                                    if (mWXCardRow.IsInActive)
                                    {
                                        wepayType = "手机支付";
                                        mSjzfAmount = mSjzfAmount + truTAPayRow.paidcost + truTAPayRow.orgdiscount;
                                    }
                                    else
                                    {
                                        wepayType = "微信刷卡";
                                        mWXAmount = mWXAmount + truTAPayRow.paidcost + truTAPayRow.orgdiscount;
                                    }
                                    // Platform 5 logs under the bill number and the real table.
                                    // Other platforms log under the order's display name and the
                                    // shared take-away table.
                                    if (takeAwayPlateRow.Id == 5)
                                    {
                                        AddMobilePayLog(truTAPayRow.paytime, truTAPayRow.paidcost + truTAPayRow.orgdiscount, BillRow.No,
                                                 truTAPayRow.paidcost, truTAPayRow.orgdiscount, truTAPayRow.buyerpay, truTAPayRow.platformdiscount, wepayType, truTAPayRow.uuid, tableRow);
                                    }
                                    else
                                    {
                                        AddMobilePayLog(truTAPayRow.paytime, truTAPayRow.paidcost + truTAPayRow.orgdiscount, tableRow.DiningTableName,
                                                truTAPayRow.paidcost, truTAPayRow.orgdiscount, truTAPayRow.buyerpay, truTAPayRow.platformdiscount, wepayType, truTAPayRow.uuid, mTakeAwayTableRow);
                                    }
                                    break;
                                case "ALIPAY":
                                    string alipayType = null;
                                    // Same split for Alipay: an inactive Alipay card row sends the
                                    // amount to the mobile payment total.
                                    if (mAliCardRow.IsInActive)
                                    {
                                        alipayType = "手机支付";
                                        mSjzfAmount = mSjzfAmount + truTAPayRow.paidcost + truTAPayRow.orgdiscount;
                                    }
                                    else
                                    {
                                        alipayType = "支付宝刷卡";
                                        mZFBAmount = mZFBAmount + truTAPayRow.paidcost + truTAPayRow.orgdiscount;
                                    }
                                    if (takeAwayPlateRow.Id == 5)
                                    {
                                        AddMobilePayLog(truTAPayRow.paytime, truTAPayRow.paidcost + truTAPayRow.orgdiscount, BillRow.No,
                                                truTAPayRow.paidcost, truTAPayRow.orgdiscount, truTAPayRow.buyerpay, truTAPayRow.platformdiscount, alipayType, truTAPayRow.uuid, tableRow);
                                    }
                                    else
                                    {
                                        AddMobilePayLog(truTAPayRow.paytime, truTAPayRow.paidcost + truTAPayRow.orgdiscount, tableRow.DiningTableName,
                                                truTAPayRow.paidcost, truTAPayRow.orgdiscount, truTAPayRow.buyerpay, truTAPayRow.platformdiscount, alipayType, truTAPayRow.uuid, mTakeAwayTableRow);
                                    }
                                    break;
                                // Card, score and coupon payments each get their own log row. The
                                // one with the latest paytime is also tracked; a tie keeps the
                                // earlier row. Only that latest row is passed once to
                                // AddHocCardInfo after the loop.
                                case "CARDPAY":
                                    mDDXXZFAmount = mDDXXZFAmount + truTAPayRow.paidcost;
                                    AddHocCardPayLog(truTAPayRow);
                                    if (lastHocCardPay == null || truTAPayRow.paytime > lastHocCardPay.paytime)
                                    {
                                        lastHocCardPay = truTAPayRow;
                                    }
                                    break;
                                case "SCORE":
                                    AddHocCardPayLog(truTAPayRow);
                                    mJFZFAmount = mJFZFAmount + truTAPayRow.orgdiscount;
                                    if (lastHocCardPay == null || truTAPayRow.paytime > lastHocCardPay.paytime)
                                    {
                                        lastHocCardPay = truTAPayRow;
                                    }
                                    break;
                                case "COUPON":
                                    AddHocCardPayLog(truTAPayRow);
                                    mZSZFAmount = mZSZFAmount + truTAPayRow.orgdiscount;
                                    if (lastHocCardPay == null || truTAPayRow.paytime > lastHocCardPay.paytime)
                                    {
                                        lastHocCardPay = truTAPayRow;
                                    }
                                    break;
                                default:
                                    // Any other pay type is looked up by method name. The
                                    // clear-table flags are set even when the lookup fails. An
                                    // unknown name is logged and skipped, and a known one is added
                                    // to the pay list at once.
                                    mOtherPayMethodRow = mPaymentMethodsDT.FindbyPaymentMethodsName(truTAPayRow.paytype);
                                    if (IsPermitCashPayClearTable)
                                    {
                                        EnvironmentClass.EasyOrderAutoClearTable = true;
                                    }
                                    else
                                    {
                                        EnvironmentClass.WaiterAPPByCashPartPay = true;
                                    }
                                    if (mOtherPayMethodRow == null)
                                    {
                                        OperateLog("好易点", "线上:“" + truTAPayRow.paytype + "”结算方式不存在");
                                        continue;
                                    }
                                    AddPayList(mOtherPayMethodRow, truTAPayRow.paidcost + truTAPayRow.orgdiscount);
                                    break;
                            }
                        }
                        if (lastHocCardPay != null)
                        {
                            AddHocCardInfo(lastHocCardPay);
                        }
                        // Collected totals become pay list rows only on platforms 6, 7 and 8, or
                        // on platform 5 when one of the two clear-table flags is set. Each total
                        // is added only when above 0 and its method row is not null.
                        if ((takeAwayPlateRow.Id == 5 && EnvironmentClass.EasyOrderAutoClearTable) || (takeAwayPlateRow.Id == 5 && EnvironmentClass.WaiterAPPByCashPartPay) || (takeAwayPlateRow.Id == 6 || takeAwayPlateRow.Id == 7 || takeAwayPlateRow.Id == 8))
                        {
                            if (mCashAmount > 0)
                            {
                                AddPayList(mCashPayMethodRow, mCashAmount);
                            }
                            if (takeAwayPlateRow.Id != 5)
                            {
                                if (mWXAmount > 0 && mWXCardRow != null)
                                {
                                    AddPayList(mWXCardRow, mWXAmount);
                                }
                                if (mZFBAmount > 0 && mAliCardRow != null)
                                {
                                    AddPayList(mAliCardRow, mZFBAmount);
                                }
                                if (mDDXXZFAmount > 0 && mWhyCardRow != null)
                                {
                                    AddPayList(mWhyCardRow, mDDXXZFAmount);
                                }
                                if (mJFZFAmount > 0 && mWhyScoreRow != null)
                                {
                                    AddPayList(mWhyScoreRow, mJFZFAmount);
                                }
                                if (mZSZFAmount > 0 && mWhyTickedRow != null)
                                {
                                    AddPayList(mWhyTickedRow, mZSZFAmount);
                                }
                                if (mSjzfAmount > 0 && mSjzfCardRow != null)
                                {
                                    AddPayList(mSjzfCardRow, mSjzfAmount);
                                }
                            }
                            else
                            {
                                // On platform 5, non-cash totals are recorded only when auto-clear
                                // is on. With only the cash part-pay flag set, cash alone is
                                // added.
                                if (EnvironmentClass.EasyOrderAutoClearTable && mWXAmount > 0 && mWXCardRow != null)
                                {
                                    AddPayList(mWXCardRow, mWXAmount);
                                }
                                if (EnvironmentClass.EasyOrderAutoClearTable && mZFBAmount > 0 && mAliCardRow != null)
                                {
                                    AddPayList(mAliCardRow, mZFBAmount);
                                }
                                if (EnvironmentClass.EasyOrderAutoClearTable && mDDXXZFAmount > 0 && mWhyCardRow != null)
                                {
                                    AddPayList(mWhyCardRow, mDDXXZFAmount);
                                }
                                if (EnvironmentClass.EasyOrderAutoClearTable && mJFZFAmount > 0 && mWhyScoreRow != null)
                                {
                                    AddPayList(mWhyScoreRow, mJFZFAmount);
                                }
                                if (EnvironmentClass.EasyOrderAutoClearTable && mZSZFAmount > 0 && mWhyTickedRow != null)
                                {
                                    AddPayList(mWhyTickedRow, mZSZFAmount);
                                }
                                if (EnvironmentClass.EasyOrderAutoClearTable && mSjzfAmount > 0 && mSjzfCardRow != null)
                                {
                                    AddPayList(mSjzfCardRow, mSjzfAmount);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without any pay rows, both clear-table flags are turned off.
                        EnvironmentClass.EasyOrderAutoClearTable = false;
                        IsPermitCashPayClearTable = false;
                    }
                    break;
            }
            // Records the order's display name, its id and its bill id for later use. SaveBill
            // runs last, after every row above has been added.
            EnvironmentClass.TableAwayBillNo = tableRow.DiningTableName;
            EnvironmentClass.TakeAwayOrderId = mTKOrderRow.Id;
            AddMobileOrderIdList(mTKOrderRow.BillId);
            SaveBill(null, true);
        }

        /// <summary>
        /// 产生手机支付流水记录
        /// </summary>
        /// <param name="mPayTime">支付时间</param>
        /// <param name="mOnePayAmount">账单金额</param>
        /// <param name="mTakeAwayNo">手机点餐单号</param>
        /// <param name="mReceiptAmount">实收金额</param>
        /// <param name="mSellerDiscount">商家优惠</param>
        /// <param name="mBuyerPayAmount">买家实付金额</param>
        /// <param name="mPlatformDiscount">平台优惠</param>
        /// <param name="mPayType">付款方式</param>
        /// <param name="mPayBillNo">受理网点流水号</param>
        /// <param name="mPayTableRow">台位信息</param>
        private void AddMobilePayLog(DateTime mPayTime, decimal mOnePayAmount, string mTakeAwayNo, decimal mReceiptAmount, decimal mSellerDiscount, decimal mBuyerPayAmount,
                decimal mPlatformDiscount, string mPayType, string mPayBillNo, AreasManageDataSet.DiningTablesRow mPayTableRow)
        {
            // Appends one log row to EnvironmentClass.AliPayLogsDT. The arrangement, bill,
            // operator and time come from the shared fields, so BillRow, mPrimaryArr and mOperRow
            // must already be set. The given amount fills both PayAmount and VolumeOfConsumption.
            // mPayBillNo becomes BillNo and mTakeAwayNo becomes MealBillNo. The table name is
            // always mTakeAwayTableName, not the name on the passed row. Status is 100, and the
            // point amount and payment method id are 0.
            NewMealBusinessDataSet.Meal_AliPayLogsRow alipaylog = EnvironmentClass.AliPayLogsDT.NewMeal_AliPayLogsRow();
            alipaylog.ArrangedTableId = mPrimaryArr.Id;
            alipaylog.AliPayDateTime = mPayTime;
            alipaylog.BillId = BillRow.Id;
            alipaylog.BillNo = mPayBillNo;
            alipaylog.PayAmount = mOnePayAmount;
            alipaylog.PayText = string.Empty;
            alipaylog.Status = 100;
            alipaylog.OperatorId = mOperRow.Id;
            alipaylog.OperateDatetime = HsHotelEnvironment.GetServerDatetime();
            alipaylog.DiningTableId = mPayTableRow.Id;
            alipaylog.DiningTableNo = mPayTableRow.DiningTableNo;
            alipaylog.DiningTableName = mTakeAwayTableName;
            alipaylog.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
            alipaylog.VolumeOfConsumption = mOnePayAmount;
            alipaylog.SerialNo = "手机点餐";
            alipaylog.MealBillNo = mTakeAwayNo;
            alipaylog.ReceiptAmount = mReceiptAmount;
            alipaylog.BuyerPayAmount = mBuyerPayAmount;
            alipaylog.PointAmount = 0;
            alipaylog.SellerDiscount = mSellerDiscount;
            alipaylog.PlatformDiscount = mPlatformDiscount;
            alipaylog.PaymentMethodId = 0;
            alipaylog.PayType = mPayType;
            alipaylog.TelCreateNo = "";
            EnvironmentClass.AliPayLogsDT.AddMeal_AliPayLogsRow(alipaylog);
        }
    }
}

/*
 * Loads the data a meal checkout works on, in two steps that share state through the class's
 * fields. IniMealBusiness fills lookup tables once: employees, foods, food types, dining areas and
 * tables, captain orders, active suits with their detail rows, charge items, tastes, avoid lists,
 * coupons and payment methods. IniPayInfo then clears all per-bill fields and loads one dining
 * table's bill, its arranged tables, orders, payments and serial numbers. It also copies in rows
 * from any combined tables, checks that the bill can be settled, and prepares the promotion and
 * WeChat-interface state. IniPayInfo looks foods up in foodDT and suits in suitDT, so
 * IniMealBusiness must run first. When a step fails, IniPayInfo either throws (when
 * isDontShowMessage is set) or shows a message, sets isCanntRun and returns early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;

using Obneza.Generic;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealIDAL;
using MealBusinessBaseInfoDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using System.Runtime.InteropServices;
using ListViewItem = System.Windows.Forms.ListViewItem;
namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        
        /// <summary>
        /// Fills the shared reference tables from the data adapters; it does not depend on any
        /// bill, so one call serves many IniPayInfo calls.
        /// </summary>
        public void IniMealBusiness()
        {
            FoodCostCartsDT = new Obneza.HsHotelDAL.MealDAL.FoodsCostCartsDataSetTableAdapters.V_FoodsCostCartsTableAdapter().QueryFoodsCostCarts("2");
            employeeDT = employee.GetEmployees();
            foodDT = GetFoods();
            foodtypeDT = GetFoodTypes();
            mFoodTypeDiscountInfo = new FoodType().QueryDiscountType();
            diningAreasDT = GetDiningAreas();
            diningTablesDT = GetDiningTables();
            capinfoDT = capinfo.GetCaptainsOrders();
            mDerationDT = deration.GetDerations();
            dtParentFoodType = parentFoodType.GetParentFoodTypeDisPlay();
            // If several captain-order rows share code "01" or "06", the last one wins; with no
            // match, the field keeps whatever it held before.
            foreach (MealBusinessBaseInfoDataSet.CaptainsOrdersRow coRow in capinfoDT)
            {
                if (coRow.CaptainsOrderNo == "01")
                {
                    mOrderCaptainRow = coRow;
                }
                if (coRow.CaptainsOrderNo == "06")
                {
                    mSuitCaptainRow = coRow;
                }
            }
            // Only the detail adapter is local; suitTA is a field that IniPayInfo reuses later to
            // reload suits.
            MealBusinessBaseInfoDataSetTableAdapters.SuitDetailsTableAdapter suitdetailTA = new MealBusinessBaseInfoDataSetTableAdapters.SuitDetailsTableAdapter();
            suitDT = suitTA.GetSuitsByIsInActive(false);
            suitdetailDT = suitdetailTA.GetData();

            // Gives each active suit its own SuitDetails table holding only its detail rows,
            // matched on SuitId. For example, a suit with three matching detail rows ends up with
            // a three-row table. ImportRow copies rows, so the per-suit tables are separate from
            // suitdetailDT. When there are no detail rows at all, SuitDetails is never assigned.
            if (suitdetailDT.Rows.Count > 0)
            {
                foreach (MealBusinessBaseInfoDataSet.SuitsRow suitRow in suitDT)
                {
                    MealBusinessBaseInfoDataSet.SuitDetailsDataTable newSuitDetailDT = new MealBusinessBaseInfoDataSet.SuitDetailsDataTable();
                    foreach (MealBusinessBaseInfoDataSet.SuitDetailsRow suitdetailRow in suitdetailDT)
                    {
                        if (suitRow.Id == suitdetailRow.SuitId)
                        {
                            newSuitDetailDT.ImportRow(suitdetailRow);
                        }
                    }
                    suitRow.SuitDetails = newSuitDetailDT;
                }
            }

            // Picks the first charge item whose No is "ct"; without one, SuitChargeItemRow keeps
            // its earlier value.
            ChargeItemsDataSet.ChargeItemsDataTable chargeItemTable = chargeitems.GetChargeItems();
            foreach (ChargeItemsDataSet.ChargeItemsRow chargeItemRow in chargeItemTable)
            {
                if (chargeItemRow.No == "ct")
                {
                    SuitChargeItemRow = chargeItemRow;
                    break;
                }
            }

            mTasteTable = new Taste().GetTastes();
            mAvoidTable = new AvoidCertainFood().GetAvoidCertainFoods();

            //微生活npc,订云小票接口
            if (MealEnvironment.IsUseWshInterface||MealEnvironment.IsUseDingYunInterfase||Obneza.Common.HsHotelEnvironment.IsRegionWeiXin)
            {
                // The WeChat interface and club-card types are loaded only when at least one of
                // the three interface flags is on.
                mWshInterface.IniWeiShengHuoInterface();
                mClubCardTypesDT = new Obneza.CRM.ClubCardType().GetClubCardTypes();

            }
            mGBCouponsInfo = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters.Meal_GroupBuyCouponsTableAdapter().GetCashCoupons();

            mMKpaymentMethodDT = mMKpaymentTA.GetData();
        }
        

        /// <summary>
        /// Loads everything needed to settle the bill on mDiningTableId. otherTableRows lists the
        /// tables combined into it and may be null. Callers should check isCanntRun after the call,
        /// because several early returns leave the state only partly loaded.
        /// </summary>
        public void IniPayInfo(Guid mDiningTableId, List<MealBusinessDataSet.V_DiningTablesRow> otherTableRows)
        {
            #region 初始化属性信息

            // Every per-bill collection and value is reset first, so a previous bill's amounts,
            // discounts, approvers or invoice data cannot carry into this one.
            OtherCombinedBills.Clear();
            mFoodTypeDiscountList.Clear();

            // The dining tables are reloaded here, not taken from IniMealBusiness, so the lookup
            // of the primary table sees current table rows.
            diningTablesDT = GetDiningTables();
            billDT.Clear();
            arrDT.Clear();
            capDT.Clear();
            cap4suitDT.Clear();
            orderFoodsDT.Clear();
            dispayOrderFoodsDT.Clear();
           
            avoidDT.Clear();
            tastDT.Clear();
            AliPayDT.Clear();
            billDepositDT.Clear();
            ofProductionDT.Clear();
            mMobilePayLogDT.Clear();
            WhyClubPriceDT.Clear();

            mDiscountApprover = null;
            mDerateApprover = null;
            mDerateValue = 0;
            mDerateReason = null;
            clubcardrow = null;
            mVolumeOfConsumption = 0;
            mSuitDisAmount = 0;
            mAfterDiscountedValue = 0;
            mDiscountCategory = EnumDiscountCategory.Empty;
            mPayAmount = 0;
            mUnDeratePayAmount=0;
            mDiscountCategory = EnumDiscountCategory.Empty;
            mDiscountValue = 0;
            mGratisValue = 0;
            mFoodClubDis = 0;
            mConsumeValue = 0;
            mPaiedAmount = 0;//应收账款
            mUnDeratePayAmount = 0;//合计金额
            mBillPricePromotionDis = 0;

            isPartPay = false;
            isExchangeFood = false;
            mExchangeFoodAmount = 0;
            mSerialNo = string.Empty;
            mBalanceSerialNo = string.Empty;
            isInvoiced = false;
            mInVoiceNo = string.Empty;
            mInVoiceAmount = 0;
            isOwnDrinks = false;
            iTimeTableCount = 0;
            
            mFoodSum = 0;
            mWineSum = 0;
            isCanntRun = false;
            mDingYunText = string.Empty;
            mGroupBuyInfo = string.Empty;
            mGBSuitCouponName = string.Empty;
            mGBCouponName = string.Empty;
            isReversed = false;
            isUseWhyPay = false;
            isUsePayAmountService = false;
            mBillProductionAmount = 0;
            mBalacePeopleNum = 0;
            mMobileZiFuString = string.Empty;
            isUseClubPrice = false;
            mDispalyClubPriceAmount = 0;
            mPlatOrderIdList = string.Empty;
            mBillRemark = string.Empty;
            #endregion

            // Only the first bill row returned for the table is used.
            billDT = billTa.GetDataByDiningTableId(mDiningTableId);
            // In silent mode a table with no bill throws. Otherwise the empty case falls to the
            // else branch below, which shows a message and stops.
            if (isDontShowMessage && billDT != null && billDT.Rows.Count < 1)
            {
                throw new Exception("台位已结账，不能重复结账");
            }
            //因为会被转台挪走。所以做这个判断
            if (billDT.Rows.Count > 0)
            {
                mbillRow = billDT[0];
            }
            else
            {
                HshotelMessage.CheckInformationMessage("台位已结账，不能重复结账");
                isCanntRun = true;
                return;
            }
            // A bill that is already checked out is refused in the same two ways: throw when
            // silent, message plus isCanntRun otherwise.
            if (mbillRow.IsCheckedOut)
            {
                if (isDontShowMessage)
                {
                    throw new Exception("台位已结账，不能重复结账");
                }
                HshotelMessage.CheckInformationMessage("台位已结账，不能重复结账");
                isCanntRun = true;
                return;
            }
            arrDT = arrTa.GetDataByBillId(mbillRow.Id);
            // The primary arranged table is the row whose Id equals its own
            // PrimaryArrangedTableId, and tableRow is found from it. Adults are summed over all
            // rows. For example, rows with 4 and 2 adults give mBalacePeopleNum 6.
            foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arrRow in arrDT)
            {
                if (arrRow.Id == arrRow.PrimaryArrangedTableId)
                {
                    mPrimaryArr = arrRow;
                    tableRow = diningTablesDT.FindById(mPrimaryArr.DiningTableId);
                }
                mBalacePeopleNum += arrRow.NumberOfAdults;

            }
            
            isReversed = CheckTableReversed();
            capDT = captainTa.GetDataByBillId(mbillRow.Id);
            cap4suitDT = cap4suit.GetDataByBillId(mbillRow.Id);
            orderFoodsDT = orderfoodsTa.GetData(mbillRow.Id);
            //新需求：台位结账不用顺序号都可以成功结账。
            serialnoDT = serianoTA.GetData(mPrimaryArr.Id);

            if (serialnoDT.Rows.Count > 0)
            {
                mSerialNo = serialnoDT[0].SerialNo;
            }
            else
            {
                //有些特殊功能要顺序号，如果不管，就随便给一个
                mSerialNo = string.Empty;
            }


            // The balance serial number follows the same rule: the first row if any, otherwise
            // empty.
            balanceserialnoDT = bserialnoTA.GetData(mbillRow.Id);

            if (balanceserialnoDT.Rows.Count > 0)
            {
                mBalanceSerialNo = balanceserialnoDT[0].SerialNo;
            }
            else
            {
                //有些特殊功能要顺序号，如果不管，就随便给一个
                mBalanceSerialNo = string.Empty;
            }

            mBillRemark = GetBillRemark(mbillRow.Id);


            GetWhyClubPrice();
            avoidDT = avoidTa.GetData(mPrimaryArr.Id);
            tastDT = tastTa.GetData(mPrimaryArr.Id);
            GenerateTableSettingString();
            //如果是转桌时，就不要锁定台位了。
            if (!isDontShowMessage)
            {
                try
                {
                    // Any exception from LockDining counts as "cannot lock"; loading stops but the
                    // rows already read stay in the fields.
                    LockDining(tableRow.DiningTableNo);
                }
                catch
                {
                    isCanntRun = true;
                }
                //如果不能锁定台位
                if (isCanntRun)
                {
                    return;
                }
            }

            // The per-table service charge is added only when both settings are on and
            // CheckTableServiceCharge returns true. Its out value chooses which charge
            // AddMealServiceCharges writes for this bill.
            if (MealEnvironment.IsUseFw && MealEnvironment.IsConsumByPayAmountPercent)  //启用按结算金额（+T台费）的百分比收取服务费
            {
                int whichService = 0;
                isUsePayAmountService = chargeitems.CheckTableServiceCharge(mPrimaryArr.DiningTableId, out whichService);
                if (isUsePayAmountService)
                {
                    chargeitems.AddMealServiceCharges(mbillRow.Id, whichService);
                }
            }
            //挂账转台时，运用些参数进行数值计算 2012-3-5
            OtherCombinedTableRows = otherTableRows;
            // The coupon tables are created fresh on each call; the loops further down fill them.
            mUseGBCouponsDT = new NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
            mUseGBSuitDT = new NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable();
            // The payment lists are read after the service-charge step above.
            PayListDT = payTA.GetData(mbillRow.Id);
            PayedListDT = payedTA.GetData(mbillRow.Id);

            serialnoDT = serianoTA.GetData(mPrimaryArr.Id);
            balanceserialnoDT = bserialnoTA.GetData(mbillRow.Id);

            mMealFoodDiscontDT = fooddisTA.GetData(mbillRow.Id);
            billDepositDT = billDepositTa.GetDataByBillId(mbillRow.Id);
            ofProductionDT = orderFoodProductionTa.GetDataByBillId(mbillRow.Id);
            GetPlatOrderIdList();
            if (MealEnvironment.MKOrderAfterPayment)
            {
                // The MK payment list is built from this bill's arranged tables and payments, and
                // again for each combined bill below.
                SetMKPayList(arrDT, PayedListDT);
            }
            isCombineOrderFoods = false;
            #region 组合点菜并台，拿到其他台位中的数据
            // Each combined table's bill rows are copied into this bill's tables, so the checks,
            // display and coupon steps below treat all tables as one bill. Tables with no bill are
            // skipped. Their adults are added to mBalacePeopleNum, and each bill is kept in
            // OtherCombinedBills for the combined-amount step.
            if (otherTableRows != null)
            {
                NewMealBusinessDataSet.Meal_BillsDataTable tempBillDT = new NewMealBusinessDataSet.Meal_BillsDataTable();
                NewMealBusinessDataSet.Meal_ArrangedTablesDataTable tempArrDT = new NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
                NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable tempCapDT = new NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersDataTable();
                NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable tempCap4SuitDT =
                    new NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsDataTable();
                NewMealBusinessDataSet.OrderFoodsDataTable tempOFDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
                NewMealBusinessDataSet.Meal_BillsRow tempBillRow = null;
                NewMealBusinessDataSet.PayedListDataTable tempPDT = new NewMealBusinessDataSet.PayedListDataTable();
                NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable tempOFPDT = new NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsDataTable();
                isCombineOrderFoods = true;
                foreach (MealBusinessDataSet.V_DiningTablesRow otherTableRow in otherTableRows)
                {
                    tempBillDT = billTa.GetDataByDiningTableId(otherTableRow.Id);
                    if (tempBillDT == null || tempBillDT.Rows.Count < 1)
                    {
                        continue;
                    }
                    tempBillRow = tempBillDT[0];
                    tempArrDT = arrTa.GetDataByBillId(tempBillRow.Id);
                    tempCapDT = captainTa.GetDataByBillId(tempBillRow.Id);
                    tempCap4SuitDT = cap4suit.GetDataByBillId(tempBillRow.Id);
                    tempOFDT = orderfoodsTa.GetData(tempBillRow.Id);
                    tempPDT = payedTA.GetData(tempBillRow.Id);
                    OtherCombinedBills.Add(tempBillRow);
                    tempOFPDT = orderFoodProductionTa.GetDataByBillId(tempBillRow.Id);
                    if (MealEnvironment.MKOrderAfterPayment)
                    {
                        SetMKPayList(tempArrDT, tempPDT);
                    }
                    foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow tempRow in tempArrDT)
                    {
                        arrDT.ImportRow(tempRow);
                        mBalacePeopleNum += tempRow.NumberOfAdults;
                    }
                    foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrdersRow tempRow in tempCapDT)
                    {
                        capDT.ImportRow(tempRow);
                    }
                    foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow tempRow in tempCap4SuitDT)
                    {
                        cap4suitDT.ImportRow(tempRow);
                    }
                    foreach (NewMealBusinessDataSet.OrderFoodsRow tempRow in tempOFDT)
                    {
                        orderFoodsDT.ImportRow(tempRow);
                    }
                    foreach (NewMealBusinessDataSet.PayedListRow tempRow in tempPDT)
                    {
                        PayedListDT.ImportRow(tempRow);
                    }
                    foreach (NewMealBusinessDataSet.Meal_OrderFoodProductionMethodsRow tempRow in tempOFPDT)
                    {
                        ofProductionDT.ImportRow(tempRow);
                    }

                }
            }
            #endregion

            // Starts true and turns false as soon as any ordered food, including those from
            // combined tables, is not submitted.
            bool isAllSubmitted = true;

            #region 如果本台有未落单的菜，需要检查

            string orderCaption=string.Empty;
            bool haveNeedWeightPayAmount = false;
            foreach (NewMealBusinessDataSet.OrderFoodsRow orderRow in orderFoodsDT)
            {
                if (!orderRow.IsSubmitted)
                {
                    isAllSubmitted = false;
                }
                // A food missing from the cached foodDT is fetched on its own and added to the
                // cache. If the database no longer has it, the bill cannot be shown or settled.
                NewMealBusinessDataSet.FoodsRow foodRow = foodDT.FindById(orderRow.FoodId);
                if (foodRow == null)
                {
                    NewMealBusinessDataSet.FoodsDataTable foodDT2 = foodTa.GetAfood(orderRow.FoodId);
                    if (foodDT2.Rows.Count > 0)
                    {
                        foodDT.ImportRow(foodDT2[0]);
                        foodRow = foodDT.FindById(orderRow.FoodId);
                    }
                    else
                    {
                        if (isDontShowMessage)
                        {
                            throw new Exception(string.Format("菜例{0} 已经被删除,不能结账", orderRow.FoodName));
                        }
                        else
                        {
                            HshotelMessage.CheckInformationMessage(string.Format("菜例{0} 已经被删除，本台位不能正常显示", orderRow.FoodName));
                            isCanntRun = true;
                            return;
                        }
                    }
                }
                // A food needs a weight when the setting is on, the food requires its quantity on
                // submit, the line is not a return and its CountUnitQuantity is 0. Having a return
                // line whose ReactOnId points at it also clears the need.
                if (MealEnvironment.IsPayCheckWeigh && foodRow != null && !orderRow.IsReturnSale && foodRow.ModifyQuantity4Submit && orderRow.CountUnitQuantity == 0)
                {
                    bool isHaveReturnSaldRow=false;
                    foreach (NewMealBusinessDataSet.OrderFoodsRow subOrderRow in orderFoodsDT)
                    {
                        if (orderRow.Id == subOrderRow.ReactOnId && subOrderRow.IsReturnSale)
                        {
                            isHaveReturnSaldRow = true;
                            break;
                        }
                    }
                    if (!isHaveReturnSaldRow)
                    {
                        haveNeedWeightPayAmount = true;
                        // Names are joined with the full-width comma, so foods A and B give "A，B"
                        // in the prompt.
                        if (orderCaption == string.Empty)
                        {
                            orderCaption = orderRow.FoodName;
                        }
                        else
                        {
                            orderCaption = orderCaption + "，" + orderRow.FoodName;
                        }
                        
                    }

                    
                }
            }

            // The must-submit rule is skipped for fast food.
            if (!MealEnvironment.IsFastFood && MealEnvironment.IsSaveFoodsMustSubmit && !isAllSubmitted)
            {
                if (isDontShowMessage)
                {
                    throw new Exception("必须落单所有菜例才能进行本操作");
                }
                HshotelMessage.CheckInformationMessage("必须落单所有菜例才能进行本操作");
                isCanntRun = true;
                return;
            }

            // No prompt appears in silent mode. Answering yes means the user wants to set the
            // weights first, so loading stops.
            if (haveNeedWeightPayAmount && !isDontShowMessage)
            {
                if (HshotelMessage.DeleteQueryMessage(string.Format("菜例 {0} 未设置称重数量，是否要设置称重？", orderCaption)))
                {
                    isCanntRun = true;
                    return;
                }
            }
            #endregion
            // Every suit named on a suit captain order must still be active. On a cache miss,
            // suitDT is replaced by a fresh read of active suits and checked once more before
            // giving up.
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4suRow in cap4suitDT)
            {
                if (!cap4suRow.IsSuitIdNull())
                {
                    MealBusinessBaseInfoDataSet.SuitsRow suitRow = suitDT.FindById(cap4suRow.SuitId);
                    if (suitRow == null)
                    {
                        suitDT = suitTA.GetSuitsByIsInActive(false);
                        suitRow = suitDT.FindById(cap4suRow.SuitId);
                        if (suitRow == null)
                        {
                            if (isDontShowMessage)
                            {
                                throw new Exception(string.Format("套餐{0}被其他收银台停用、新建，本台位不能正常显示，请重新进入本软件", cap4suRow.SuitName));
                            }
                            else
                            {
                                HshotelMessage.CheckInformationMessage(string.Format("套餐{0}被其他收银台停用、新建，本台位不能正常显示，请重新进入本软件", cap4suRow.SuitName));
                                isCanntRun = true;
                                return;
                            }
                        }
                    }
                }
            }
            // Promotion foods and promotion discounts are looked up by the primary table's
            // arrangement time.
            mPromotionFoodsDT = promotionFoodsTa.GetData(mPrimaryArr.ArrangeDatetime);
            mPromotionDiscountDT = fdsTa.GetPromotionDiscount(mPrimaryArr.ArrangeDatetime);

            #region 获取团购券信息
            NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable useGBDt;
            // Coupon rows are gathered from every arranged table, including those copied from
            // combined bills.
            foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow arrRow in arrDT)
            {
                useGBDt = useGBCouponsTa.GetDataByArrId(arrRow.Id);
                if (useGBDt != null && useGBDt.Rows.Count > 0)
                {
                    foreach (NewMealBusinessDataSet.Meal_UseGroupBuyCouponsRow row in useGBDt)
                    {
                        mUseGBCouponsDT.ImportRow(row);
                    }
                }
            }
            NewMealBusinessDataSet.Meal_UseGroupBuyCouponsDataTable useGBDt2;
            // Only the first coupon row found for each suit captain order is kept.
            foreach (NewMealBusinessDataSet.Meal_Meal_CaptainsOrders4SuitsRow cap4suitRow in cap4suitDT)
            {
                useGBDt2 = useGBCouponsTa.GetDataByCapId(cap4suitRow.Id);
                if (useGBDt2 != null && useGBDt2.Rows.Count > 0)
                {
                    mUseGBSuitDT.ImportRow(useGBDt2[0]);
                }


            }
            #endregion
            #region createDisplayTable
            // The display table is built after all combined rows have been merged in.
            CreateDisplayTable();
            //合并台位计算金额
            dtCba.Clear();
            // The combined-table amounts for this bill come first; each combined bill's amounts
            // are then merged into the same table with DataTable.Merge.
            dtCba = dbMealBusiness.GetCombinedTablesAmount(BillRow.Id);
            foreach (NewMealBusinessDataSet.Meal_BillsRow billRow in OtherCombinedBills)
            {
                dtCba.Merge(dbMealBusiness.GetCombinedTablesAmount(billRow.Id));
            }

            #endregion
            #region 计算点菜优惠和菜品促销优惠
            // MealPromotionClass keeps a bill row between calls. A detached row, or any exception
            // while reading it, clears that row so the check below starts over.
            try
            {
                if (MealPromotionClass.BillRow != null && MealPromotionClass.BillRow.RowState == DataRowState.Detached)
                {
                    MealPromotionClass.BillRow = null;
                }
            }
            catch
            {
                MealPromotionClass.BillRow = null;
            }
            // Promotion data is set up again only when the cached bill differs from this one;
            // reloading the same bill keeps its existing promotion state.
            if (MealPromotionClass.BillRow == null || MealPromotionClass.BillRow.Id != BillRow.Id)
            {
                MealPromotionClass.ClearThisClassInfo();
                MealPromotionClass.BillRow = BillRow;
                MealPromotionClass.ArrTableRow = mPrimaryArr;
                MealPromotionClass.OrderFoodsDT = dispayOrderFoodsDT;
                MealPromotionClass.IniCustomerInfo();
                MealPromotionClass.IniPromotionInfo();
            }
            #endregion
            #region 微生活处理
            // The ticket and card strings are cleared on every call, even when the interface is
            // off.
            mWhyTicketList = string.Empty;
            mWhyCardInfo = string.Empty;
            if (MealEnvironment.IsUseWshInterface|| Obneza.Common.HsHotelEnvironment.IsRegionWeiXin)
            {
                // The interface receives the merged arranged tables and the primary row before it
                // loads card information for this bill.
                mWshInterface.ArrDT = arrDT;
                mWshInterface.PrimaryArrRow = mPrimaryArr;
                mWshInterface.BillId = mbillRow.Id;
                mWshInterface.BillNo = mbillRow.No;
                mWshInterface.IniCardInfo(mbillRow.Id);

                //核销“微生活葡告优惠项目”
                if (Obneza.Common.HsHotelEnvironment.IsRegionWeiXin)
                {
                    // The pay amount is computed here only for the WeChat region with interface
                    // type 2.
                    if (mWshInterface.InterFaceType == 2)
                    {
                        mWshInterface.ComputeWhyPayAmount();
                    }
                }

                // The WeChat payment is marked as used when either of its two result collections
                // has entries.
                if ((mWshInterface.WhyCPDt != null && mWshInterface.WhyCPDt.Rows.Count > 0) || (mWshInterface.WhyUCDT != null && mWshInterface.WhyUCDT.Count > 0))
                {
                    isUseWhyPay = true;
                }
            }
            // The info string is built whenever the interface object exists, whether or not the
            // interface flags are on.
            if (mWshInterface != null)
            {
                mWshInterface.CreateWhyInfoString(isMaoJiaModel);
            }

            #endregion

        }
    }
}

/*
 * Part of the checkout class that applies per-dish discounts, creates and lists mobile payment
 * records, tracks group-buy coupon use, imports externally paid scan orders and checks whether a
 * handheld device may settle the bill. The methods share the class's tables: dispayOrderFoodsDT
 * for displayed dishes, mPayedListDT for paid entries, mUseGBCouponsDT and mUseGBSuitDT for
 * coupons, and mPaymentMethodsDT for payment methods. SetPayMethods must run before
 * CreatAliPayInfo and CreatePayedRow, because they read the rows and table it fills. Most changes
 * end by calling ComputeBillPro, ComputeGbCouponValue or ReSetCheckOutPro so the bill totals are
 * recomputed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using System.Data;
using static Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet;
using static Obneza.HsHotelDAL.HotelBaseInfoDataSet;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;
using Obneza.Common;
using Obneza.Generic;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;
using static Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSet;
using static Obneza.HsHotelDAL.EmployeeDataSet;
using Obneza.HsHotelDAL.MealDAL.FoodDataSetTableAdapters;
using static Obneza.HsHotelDAL.MealDAL.FoodDataSet;
using Meal_GroupBuyCouponsRow = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_GroupBuyCouponsRow;
using System.Security.Policy;
using ThoughtWorks.QRCode.Codec;

namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        //设置单品打折菜例信息
        public void SetSingleDiscountFood()
        {
            // First pass clears the flag and approver of every displayed dish that is discounted
            // now, and logs each one. The state is then rebuilt from mSingleDiscountFoodDt alone,
            // so a dish missing from that table stays undiscounted. The Discount value itself is
            // left as it was.
            foreach (OrderFoodsRow or in dispayOrderFoodsDT)
            {
                if (or.IsSingleDiscount)
                {
                    or.IsSingleDiscount = false;
                    or.SetSingleDiscountApproverIdNull();
                    log.Log("前台收银", "单品打折", "菜例：" + or.FoodName + "取消单品打折");
                }
            }
            // With no selected dishes the method stops here: all single discounts stay cleared and
            // mDiscountCategory is not touched.
            if (mSingleDiscountFoodDt == null || mSingleDiscountFoodDt.Rows.Count < 1)
            {
                return;
            }

            OrderFoodsRow onrow;
                bool isMounted = false;
                EmployeesRow AppRow = null;
                string appName = string.Empty;
                string myLogInfo = string.Empty;
                // The log suffix is chosen once. When checkout settings are held, the discount is
                // also written to the database below and the text says it was saved. Otherwise the
                // text warns that leaving checkout drops the discount.
                myLogInfo = MealEnvironment.IsHoldCheckoutSettings ? "，已保存至数据库" : "，未保存至数据库，退出结账界面，折扣将取消";
                foreach(OrderFoodsRow orFood in mSingleDiscountFoodDt)
                {
                    if (orFood.IsSingleDiscount)
                    {
                        foreach (OrderFoodsRow dr in dispayOrderFoodsDT)
                        {
                            // The discount goes to the dish itself and to rows whose ReactOnId
                            // points at it. Every matching displayed row is changed and logged.
                            if (dr.Id == orFood.Id || dr.ReactOnId == orFood.Id)
                            {
                                dr.IsSingleDiscount = true;
                                dr.SingleDiscountApproverId = orFood.SingleDiscountApproverId;
                                dr.Discount = orFood.Discount;

                                // When settings are held, the same Id is found in OrderFoodsDT,
                                // which is a separate table from the displayed one. That row is
                                // given the same values and saved on its own through orderfoodsTa.
                                if (MealEnvironment.IsHoldCheckoutSettings)
                                {
                                    onrow = OrderFoodsDT.FindById(dr.Id);
                                    onrow.IsSingleDiscount = true;
                                    onrow.SingleDiscountApproverId = orFood.SingleDiscountApproverId;
                                    onrow.Discount = orFood.Discount;
                                    orderfoodsTa.Update(onrow);
                                }
                                if (!isMounted)
                                {
                                    isMounted = true;
                                }
                                // The approver's employee row is looked up again only when the
                                // approver differs from the last one found, so repeated rows with
                                // one approver cost one lookup. An unknown approver is logged with
                                // an empty name.
                                if (AppRow == null || AppRow.Id != dr.SingleDiscountApproverId)
                                {
                                    AppRow = employeeDT.FindById(dr.SingleDiscountApproverId);
                                    if (AppRow != null)
                                    {
                                        appName = AppRow.EmployeeName;
                                    }
                                    else
                                    {
                                        appName = string.Empty;
                                    }
                                }
                                log.Log("前台收银", "单品打折", "菜例：" + orFood.FoodName + "打" + orFood.Discount + "折，折扣批准人：" + appName + myLogInfo);
                            }
                        }

                    }
                }
                // The bill-level category changes only if at least one row was discounted and no
                // category was set. Example: with a member discount already active, the category
                // and approver are kept.
                if (isMounted && mDiscountCategory == EnumDiscountCategory.NoDiscount)
                {
                    mDiscountCategory = EnumDiscountCategory.FoodDiscount;
                    mDiscountApprover = HsHotelEnvironment.CurrentOperator;
                }
        }
        public string CreatAliPayInfo(string mPayType,decimal mMobilePayAmount)
        {
            // The card pay types need their payment-method rows, loaded by SetPayMethods. These
            // checks run before the service settings check, so a missing method throws even when
            // the mobile service is not configured.
            if (mPayType == "支付宝刷卡" && mAliCardRow == null)
            {
               throw new Exception("缺少支付宝刷卡结算方式，需要先增加结算方式");
            }
            if (mPayType == "微信刷卡" && mWXCardRow == null)
            {
                throw new Exception("缺少微信刷卡结算方式，需要先增加结算方式");
            }

            // If either the service customer code or the server address is empty, no log row is
            // built and an empty string is returned. This is the same value returned by the error
            // paths when messages are shown.
            if (HsHotelEnvironment.ZHFBCustomers == string.Empty || HsHotelEnvironment.ZHFBServerAddress == string.Empty)
            {
                return string.Empty; 
            }
            Meal_AliPayLogsDataTable datable = new Meal_AliPayLogsDataTable();
            Meal_AliPayLogsRow aliRow = datable.NewMeal_AliPayLogsRow();
            // myTime feeds OperateDatetime. AliPayDateTime makes its own server time call, so the
            // two stamps can differ slightly.
            DateTime myTime = HsHotelEnvironment.GetServerDatetime();
            aliRow.ArrangedTableId = mPrimaryArr.Id;
            aliRow.BillId = mbillRow.Id;
            // A GUID without dashes gives a 32-character hex bill number that is new on every
            // call, so each attempt is a separate payment bill.
            aliRow.BillNo = Guid.NewGuid().ToString().Replace("-","");        
            aliRow.PayAmount = mMobilePayAmount;
            aliRow.PayText = string.Empty;
            aliRow.TelCreateNo = string.Empty;
            aliRow.AliPayDateTime = HsHotelEnvironment.GetServerDatetime();
            aliRow.Status = 0;
            aliRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
            aliRow.OperateDatetime = myTime;
            aliRow.DiningTableId = tableRow.Id;
            aliRow.DiningTableNo = tableRow.DiningTableNo;
            aliRow.DiningTableName = tableRow.DiningTableName;
            aliRow.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
            aliRow.VolumeOfConsumption = mVolumeOfConsumption;
            aliRow.SerialNo = mSerialNo;
            aliRow.MealBillNo = mbillRow.No;
            aliRow.PayType = mPayType;
            // Any pay type containing the WeChat word uses the WeChat card method. Every other
            // type is stored under the Alipay card method's Id.
            if (mPayType.Contains("微信"))
            {
                aliRow.PaymentMethodId = mWXCardRow.Id;
            }
            else
            {
                aliRow.PaymentMethodId = mAliCardRow.Id;
            }
           
            if (!mPrimaryArr.IsWaiterIdNull())
            {
                aliRow.WaiterId = mPrimaryArr.WaiterId;
            }
            datable.AddMeal_AliPayLogsRow(aliRow);
            AliPayClass apClass = new AliPayClass();
            // Only Alipay pay types send the dish list JSON with the bill request.
            if (mPayType.Contains("支付宝"))
            {
                apClass.FoodListJson = GetMobilePayJson();
            }
            string result = apClass.CreateAliPayBill(aliRow);
            // The literal result "出错" marks failure, and the log row is then never saved. In
            // silent mode the caller gets an exception whose message is the row's PayText.
            // Otherwise a message box is shown and an empty string is returned.
            if (result == "出错")
            {
                if(isDontShowMessage){
                     throw new Exception(aliRow.PayText);
                }
                HshotelMessage.CheckInformationMessage("生成支付宝支付信息出错,请检查网络和支付宝接口登记信息是否正确");
                return string.Empty;
            }
            // The payment log row is stored only after bill creation succeeded. A save failure
            // follows the same throw-or-show pattern. On success the method returns the row's
            // PayText, which starts empty in this method.
            try
            {
                apClass.UpdateAliPayDT(datable);
            }
            catch (Exception ex)
            {
                if (isDontShowMessage)
                {
                    throw new Exception("保存支付记录出错");
                }
                HshotelMessage.CheckInformationMessage("保存支付宝支付记录失败，错误原因：" + ex.Message);
                return string.Empty;
            }
            return aliRow.PayText;
        }

        //检查结账方式（支付方式）集合中是否包含支付宝代扫模式
        public bool CheckAliReturnPay(int mPayMentId)
        {
            // Returns true when any already-paid entry uses the given payment-method Id, and false
            // for an empty list.
            foreach (PayedListRow payRow in mPayedListDT)
            {
                if (payRow.PaymentMethodId == mPayMentId)
                {
                    return true;
                }
            }
            return false;
        }
        //取消已付款刷新
        public void RefreshAfterCancelPaied(Guid mPaiedId)
        {
            // An empty Id returns at once, with no recompute. Otherwise the first paid row with
            // that Id is removed from the in-memory list. The break stops the loop right after
            // removal, so the enumeration does not continue over a changed table. Totals are
            // recomputed even when nothing matched.
            if (mPaiedId == Guid.Empty) return;
            foreach (PayedListRow pRow in mPayedListDT)
            {
                if (pRow.Id == mPaiedId)
                {
                    mPayedListDT.RemovePayedListRow(pRow);
                    break;
                }

            }
            ComputeBillPro();
        }
        //生成手机结账二维码(静态)
        public static Bitmap CreateAliQCode(string url)
        {

            // Fixed settings: byte mode with UTF-8 text, error correction level M, 5 pixels per
            // module and symbol version 7. Version 7 is 45×45 modules, about 225 pixels per side
            // at this scale, and at level M it holds up to 122 bytes in byte mode.
            QRCodeEncoder sv = new QRCodeEncoder();
            sv.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            sv.QRCodeScale = 5;
            sv.QRCodeVersion = 7;
            sv.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            return sv.Encode(url.ToString(), Encoding.UTF8);
        }
        public Guid GetBillIdByDiningTableNo(string mTableNo)
        {
            // A null query result, meaning no bill for that table number, is mapped to Guid.Empty,
            // so callers test for Guid.Empty.
            Guid? mBillId = arrTa.GetBillIdByTableNo(mTableNo);
            if (mBillId == null)
            {
                return Guid.Empty;
            }
            else
            {
                return (Guid)mBillId;
            }
        }
        /// <summary>
        /// Spreads a set-meal price over its component rows by writing a whole-number "newprice"
        /// into each row of mDT. The sort on mDT's DefaultView is left in place for the caller. It
        /// returns false if the rounding remainder cannot be placed. foodTotal is used as the
        /// divisor of the ratio.
        /// </summary>
        private bool CheckSuitFoodPrice(DataTable mDT, decimal suitPrice, decimal foodTotal)
        {
            decimal other = suitPrice;
            mDT.DefaultView.Sort = "price DESC,qty DESC";
            foreach (DataRowView dr in mDT.DefaultView)
            {
                if (Convert.ToDecimal(dr["qty"]) == 0)
                {
                    continue;
                }
                // Each row gets its list price scaled by suitPrice/foodTotal, truncated toward
                // zero. Example: suit 100, rows 80×1 and 40×1, total 120: newprices 66 and 33,
                // leaving other = 1. Rows with quantity zero are skipped and keep their newprice.
                dr["newprice"] =Math.Truncate( Convert.ToDecimal(dr["price"]) * (suitPrice / foodTotal));
                other -= Convert.ToDecimal(dr["newprice"]) * Convert.ToDecimal(dr["qty"]);
            }

            bool isfirst = true;
            // Rows are taken highest price first. Each pass adds 1 to every row whose quantity
            // still fits in the remainder, and passes repeat while any row changed. In the example
            // the 80 row becomes 67 and other reaches 0. A remainder smaller than every row's
            // quantity, or a negative one, is left for the next step.
            while (other != 0 && isfirst)
            {
                isfirst = false;
                foreach (DataRowView dr in mDT.DefaultView)
                {
                    if (Convert.ToDecimal(dr["qty"]) > 0 && Convert.ToDecimal(dr["newprice"]) > 0)
                    {
                        if ((other / Convert.ToDecimal(dr["qty"])) >= 1)
                        {

                            dr["newprice"] = Convert.ToDecimal(dr["newprice"]) + 1;
                            other -= Convert.ToDecimal(dr["qty"]);
                            isfirst = true;
                        }
                    }
                }
            }
            // A remainder that is left over, including a negative one, is added whole to the first
            // row in sort order whose quantity is exactly 1. If no such row exists, other stays
            // nonzero and the method returns false.
            if (other != 0)
            {
                foreach (DataRowView dr in mDT.DefaultView)
                {
                    if (Convert.ToDecimal(dr["qty"]) == 1)
                    {
                        dr["newprice"] = Convert.ToDecimal(dr["newprice"]) + other;
                        other = 0;
                        break;
                    }
                }
            }
            if (other != 0)
            {
                return false;
            }
            return true;

        }
        //增加团券
        public decimal AddNewUseGroupBuyCoupon(Meal_GroupBuyCouponsRow cRow)
        {
            // The coupon table is created on first use.
            if (mUseGBCouponsDT == null)
            {
                mUseGBCouponsDT = new Meal_UseGroupBuyCouponsDataTable();
            }
            decimal shiyong = 0;
            Meal_UseGroupBuyCouponsRow shiyongRow = null;
            // Sums value × quantity over the coupons already used, and remembers the row for the
            // same coupon if there is one.
            foreach (Meal_UseGroupBuyCouponsRow row in mUseGBCouponsDT)
            {
                shiyong += row.CouponValue * row.CouponQuantity;
                if (row.GroupBuyId == cRow.Id)
                {
                    shiyongRow = row;
                }
            }
            // One more coupon may not push the total above the bill amount less the set-meal
            // coupon amount. Example: payable 200, set meal 50, used 100, new coupon 60: 160 >
            // 150, so it is refused and 100 is returned unchanged.
            if (shiyong + cRow.CouponValue > mPayAmount - mGBSuitPayAmount)
            {
                HshotelMessage.CheckInformationMessage("团券金额不能大于可结账金额");
                return shiyong;
            }
            shiyong += cRow.CouponValue;         
            // A repeated coupon raises the quantity on its existing row instead of adding a row.
            // The whole table is then saved and the coupon value recomputed, and the new used
            // total is returned.
            if (shiyongRow == null)
            {
                Meal_UseGroupBuyCouponsRow newRow = mUseGBCouponsDT.NewMeal_UseGroupBuyCouponsRow();
                newRow.Id = Guid.NewGuid();
                newRow.ArrangedTableId = mPrimaryArr.Id;
                newRow.GroupBuyId = cRow.Id;
                newRow.No = cRow.No;
                newRow.GroupBuyingName = cRow.GroupBuyingName;
                newRow.PlatFormsName = cRow.PlatFormsName;
                newRow.ItemType = cRow.ItemType;
                newRow.CouponValue = cRow.CouponValue;
                newRow.BalanceAmount = cRow.BalanceAmount;
                newRow.CouponQuantity = 1;
                newRow.CouponCode = string.Empty;
                newRow.OperateDatetime = HsHotelEnvironment.GetServerDatetime();
                newRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                newRow.IsSelfSign = cRow.IsSelfSign;
                newRow.IsReturnSale = false;
                newRow.IsCheckedout = false;
                mUseGBCouponsDT.AddMeal_UseGroupBuyCouponsRow(newRow);
            }
            else
            {
                shiyongRow.CouponQuantity += 1;
            }
            useGBCouponsTa.Update(mUseGBCouponsDT);

            ComputeGbCouponValue();
            return shiyong;
        }

        //删除团券
        public void DeleteUseGroupBuyCoupon()
        {
            if (mUseGBCouponsDT != null && mUseGBCouponsDT.Rows.Count > 0)
            {
                // Every row is marked deleted, in reverse index order, so that Update sends the
                // deletes to the database. The recompute runs only when rows existed. The field is
                // then replaced by a fresh empty table in every case.
                for (int i = mUseGBCouponsDT.Rows.Count - 1; i >= 0; i--)
                {
                    mUseGBCouponsDT[i].Delete();
                }
                useGBCouponsTa.Update(mUseGBCouponsDT);
                ComputeGbCouponValue();
            }
            mUseGBCouponsDT = new Meal_UseGroupBuyCouponsDataTable();
        }

        public string CreateGroupBuyInfo()
        {
            // The three text fields are rebuilt from scratch on each call. The header is added
            // once, before the first entry from either table. Coupon entries use " X" with a space
            // and set-meal entries use "X" without one. Example: coupon A with quantity 2 gives
            // "团购信息\r\nA X2". The result is empty when neither table has rows.
            mGroupBuyInfo = string.Empty;
            mGBSuitCouponName = string.Empty;
            mGBCouponName = string.Empty;
            if (mUseGBCouponsDT != null && mUseGBCouponsDT.Rows.Count > 0)
            {
                foreach (Meal_UseGroupBuyCouponsRow row in mUseGBCouponsDT)
                {
                    if (mGroupBuyInfo == string.Empty)
                    {
                        mGroupBuyInfo += "团购信息";
                    }
                    if (mGBCouponName != string.Empty)
                    {
                        mGBCouponName += ",";
                    }
                    if (row.CouponQuantity == 1)
                    {
                        mGroupBuyInfo += "\r\n" + row.GroupBuyingName;
                        mGBCouponName += row.GroupBuyingName;
                    }
                    else
                    {
                        mGroupBuyInfo += "\r\n" + row.GroupBuyingName + " X" + row.CouponQuantity.ToString("0");
                        mGBCouponName += row.GroupBuyingName + " X" + row.CouponQuantity.ToString("0");
                    }
                }
            }
            if (mUseGBSuitDT != null && mUseGBSuitDT.Rows.Count > 0)
            {
                foreach (Meal_UseGroupBuyCouponsRow row in mUseGBSuitDT)
                {
                    if (mGroupBuyInfo == string.Empty)
                    {
                        mGroupBuyInfo += "团购信息";
                    }
                    if (mGBSuitCouponName != string.Empty)
                    {
                        mGBSuitCouponName += ",";
                    }
                    if (row.CouponQuantity == 1)
                    {
                        mGroupBuyInfo += "\r\n" + row.GroupBuyingName;
                        mGBSuitCouponName += row.GroupBuyingName;
                    }
                    else
                    {
                        mGroupBuyInfo += "\r\n" + row.GroupBuyingName + "X" + row.CouponQuantity.ToString("0");
                        mGBSuitCouponName += row.GroupBuyingName + "X" + row.CouponQuantity.ToString("0");
                    }
                }
            }
            return mGroupBuyInfo;
        }
        //检查账单是否转台
        public bool CheckTableReversed()
        {
            // A null or zero count from the query means the arranged table was not moved, and the
            // method returns false.
            int? n = arrTa.CheckTableReversed(mPrimaryArr.Id);
            if (n != null && n >= 1)
            {
                return true;
            }
            return false;
        }
        //写导致折扣的会员卡折扣信息
        public void WhyDiscount(HsHotelDAL.CRMDAL.CustomersRelationsDataSet.ClubCardTypesRow mCardTypeRow)
        {
            // A card type marks the bill as club-card discounted and records the type. A null
            // argument clears only a club-card category, so other categories are kept, and the
            // recompute then runs only if something changed.
            if (mCardTypeRow != null)
            {
                BillRow.DiscountCategory = (byte)EnumDiscountCategory.ClubCard;
                BillRow.ClubCardTypeId = mCardTypeRow.Id;
                ReSetCheckOutPro();
            }
            else
            {
                if (BillRow.DiscountCategory == (byte)EnumDiscountCategory.ClubCard)
                {
                    BillRow.DiscountCategory = (byte)EnumDiscountCategory.NoDiscount;
                    BillRow.SetClubCardTypeIdNull();
                    ReSetCheckOutPro();
                }
            }
        }
        //取消导致折扣的原因（会员卡折扣）
        public void WhyUnDiscount()
        {
            // Unlike WhyDiscount(null), this always resets the category to no discount, whatever
            // it was before, and then recomputes.
            BillRow.DiscountCategory = (byte)EnumDiscountCategory.NoDiscount;
            BillRow.SetClubCardTypeIdNull();
            ReSetCheckOutPro();
        }   
        //设置明空结算方式
        private void SetMKPayList(Meal_ArrangedTablesDataTable mArrDT, PayedListDataTable PadListDT)
        {
            // A null argument is replaced by a new table that is local to this call. With no
            // external payment methods configured, the method returns before any database update.
            List<PayListDetail> payListData = new List<PayListDetail>();
            if (PadListDT == null)
            {
                PadListDT = new PayedListDataTable();
            }
            if (mMKpaymentMethodDT.Rows.Count <= 0)
            {
                return;
            }
            foreach(Meal_ArrangedTablesRow ta in mArrDT.Rows){
                // Only arranged tables registered with the external ordering service are queried.
                // Their payments are fetched by the arranged table's No.
                int count = mMKArrangeTA.IsExistsArrangeTabelId(ta.Id).Value;
                if (count <= 0)
                {
                    continue;
                }
                payListData = WebHelper.GetPayInfoByBillId(ta.No);
                if (payListData == null || payListData.Count <= 0)
                {
                    continue;
                }

                for (int i = 0; i < payListData.Count; i++)
                {
                    // An order whose number already appears as a PaymentSN in the paid list is
                    // skipped, so calling this again does not import it twice.
                    mMKPayedListrow = PadListDT.FindByPaymentSN(payListData[i].OrderNo);
                   if (mMKPayedListrow== null)
                   {
                       PayedListRow row = null;
                       // Discounts become separate paid rows, and the main row carries the rest of
                       // BillPrice. Example: BillPrice 100, Alipay discount 5, scan discount 3
                       // gives rows of 5, 3 and 92. Without discounts, the Price field is used. A
                       // null from CreatePayedRow, meaning no payment method matched, drops that
                       // row.
                       if (payListData[i].AlipayDiscountPrice > 0 || payListData[i].DiscountAmount > 0)
                       {
                           if (payListData[i].AlipayDiscountPrice > 0)
                           {
                               row = CreatePayedRow(PadListDT, ta.Id, payListData[i].AlipayDiscountPrice, "支付宝优惠", payListData[i].paytime, payListData[i].payment.ToString(), payListData[i].OrderNo);
                               if (row != null)
                                   PadListDT.Rows.Add(row);
                           }
                           if (payListData[i].DiscountAmount > 0)
                           {
                               row = CreatePayedRow(PadListDT, ta.Id, payListData[i].DiscountAmount, "扫码优惠", payListData[i].paytime, payListData[i].payment.ToString(), payListData[i].OrderNo);
                               if (row != null)
                                   PadListDT.Rows.Add(row);
                           }
                           row = CreatePayedRow(PadListDT, ta.Id, payListData[i].BillPrice - payListData[i].AlipayDiscountPrice - payListData[i].DiscountAmount, "", payListData[i].paytime, payListData[i].payment.ToString(), payListData[i].OrderNo);
                           if (row != null)
                               PadListDT.Rows.Add(row);

                       }
                       else
                       {
                           row = CreatePayedRow(PadListDT, ta.Id, payListData[i].Price, "", payListData[i].paytime, payListData[i].payment.ToString(), payListData[i].OrderNo);
                           if (row != null)
                               PadListDT.Rows.Add(row);
                       }
                   }
                }
            }
            // All rows imported for every table are written in one update at the end.
            payedTA.Update(PadListDT);
        }
        //创建已结账数据行
        public PayedListRow CreatePayedRow(PayedListDataTable PadListDT,Guid ArrId,decimal PayAmount,string mPayMentType,DateTime PayDateTime,string mPaymentNo,string mPaymentSn)
        {
            // Builds a paid row without adding it to the table, and sets the mMKpaymentMethodRow
            // field as a side effect. The method is found from the external payment number.
            // Discount types first look for a method with the same name as the discount type and
            // otherwise fall back to the external method's name. An unknown external number maps
            // to "其他支付". If no name matches, it returns null. Single quotes are doubled so names
            // are valid inside the DataTable.Select expression.
            PayedListRow objRow = null;
            objRow = PadListDT.NewPayedListRow();
            objRow.Id = Guid.NewGuid();
            objRow.BillId = BillRow.Id;
            objRow.IsPayed = true;
            objRow.ArrangedTableId = ArrId;
            objRow.PayAmount = PayAmount;            
            objRow.PayDateTime = PayDateTime;                        
            objRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
            mMKpaymentMethodRow = mMKpaymentMethodDT.FindByPayMentNo(mPaymentNo);
            DataRow[] payRows=null;
            if (mMKpaymentMethodRow != null)
            {
                if (mPayMentType == "支付宝优惠")
                {
                    DataRow[] rrow = mPaymentMethodsDT.Select("PaymentMethodName = '支付宝优惠'");
                    if (rrow.Length < 1)
                    {
                        payRows = mPaymentMethodsDT.Select("PaymentMethodName = '" + mMKpaymentMethodRow.PaymentMethodName.Replace("'", "''") + "'");
                        if (payRows.Length < 1)
                        {
                            return null;
                        }
                        objRow.PaymentMethodId = (int)payRows[0]["Id"];
                    }
                    else
                    {
                        objRow.PaymentMethodId = (int)rrow[0]["Id"];
                    }
                    objRow.PaymentSN = mPaymentSn;
                    
                }
                else if (mPayMentType == "扫码优惠")
                {
                    DataRow[] rrow = mPaymentMethodsDT.Select("PaymentMethodName = '扫码优惠'");
                    if (rrow.Length < 1)
                    {
                        payRows = mPaymentMethodsDT.Select("PaymentMethodName = '" + mMKpaymentMethodRow.PaymentMethodName.Replace("'", "''") + "'");
                        if (payRows.Length < 1)
                        {
                            return null;
                        }
                        objRow.PaymentMethodId = (int)payRows[0]["Id"];
                    }
                    else
                    {
                        objRow.PaymentMethodId = (int)rrow[0]["Id"];
                    }
                    objRow.PaymentSN = mPaymentSn;
                }
                else
                {
                    payRows = mPaymentMethodsDT.Select("PaymentMethodName = '" + mMKpaymentMethodRow.PaymentMethodName.Replace("'", "''") + "'");
                    if (payRows.Length < 1)
                    {
                        return null;
                    }
                    objRow.PaymentMethodId = (int)payRows[0]["Id"];
                    objRow.PaymentSN = mPaymentSn;
                }
            }
            else
            {
                DataRow[] rrow = mPaymentMethodsDT.Select("PaymentMethodName = '其他支付'");
                if (rrow.Length < 1)
                {
                    return null;
                }
                objRow.PaymentMethodId = (int)rrow[0]["Id"];
                objRow.PaymentSN = mPaymentSn;
            }
            return objRow;
        }
        
        /// <summary>
        /// Reads only the first room-charge row for the bill and also overwrites the
        /// chargePaymentDT field. It returns false, with empty outputs, when there are none. A
        /// group row gives its guest name. A non-group row gives the room number. If that row has
        /// no guest name, the bill's group name is queried, and when found it is used with IsGroup
        /// set to true.
        /// </summary>
        public bool GetRoomChargePayment(string mbillId, out bool IsGroup, out string mRoomNo, out string mGuestName)
        {
            IsGroup = false;
            mRoomNo = string.Empty;
            mGuestName =string.Empty;
            chargePaymentDT = chargePaymentsTA.GetData(mbillId);
            if (chargePaymentDT.Rows.Count > 0)
            {
                if (chargePaymentDT[0].IsGroup)
                {
                    IsGroup = true;
                    if (!chargePaymentDT[0].IsGuestNameNull())
                    {
                        mGuestName = chargePaymentDT[0].GuestName;
                    }
                }
                else
                {
                    if (!chargePaymentDT[0].IsRoomNoNull())
                    {
                        mRoomNo = chargePaymentDT[0].RoomNo;
                    }
                    if (chargePaymentDT[0].IsGuestNameNull())
                    {
                        chargePaymentDT = chargePaymentsTA.GetGroupNameByBillId(mbillId);
                        if (chargePaymentDT.Rows.Count > 0)
                        {
                            if (!chargePaymentDT[0].IsGuestNameNull())
                            {
                                mGuestName = chargePaymentDT[0].GuestName;
                                IsGroup = true;
                            }
                            else
                            {
                                IsGroup = false;
                            }
                        }
                        else
                        {
                            IsGroup = false;
                        }
                    }
                    else
                    {
                        mGuestName = chargePaymentDT[0].GuestName;
                        IsGroup = false;
                    }

                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public void CreateMobileZiFuString()
        {
            // Gathers mobile payment logs for every arranged table, from history or current
            // records according to isHistoryBill, into mMobilePayLogDT. It then builds one text
            // block per log. Example: a WeChat log with 50 received and 48 paid gives
            // "微信刷卡\r\n商户实收：50.00\r\n顾客实付：48.00". A zero buyer amount omits the last line.
            mMobileZiFuString = string.Empty;
            mMobilePayLogDT.Clear();
            Meal_AliPayLogsDataTable ali = new Meal_AliPayLogsDataTable();
            foreach(Meal_ArrangedTablesRow dr in arrDT){
                if(isHistoryBill){
                    ali=aliPayTa.GetHisDataByArrangedTableId(dr.Id);
                }else{
                    ali = aliPayTa.GetDataByArrangedTableId(dr.Id);
                }
                if(ali!=null&&ali.Rows.Count>0){
                    foreach(Meal_AliPayLogsRow row in ali){
                        mMobilePayLogDT.ImportRow(row);
                    }
                }
            }
            if (mMobilePayLogDT != null && mMobilePayLogDT.Rows.Count > 0)
            {
                foreach (Meal_AliPayLogsRow row in mMobilePayLogDT)
                {
                    if (mMobileZiFuString == string.Empty)
                    {
                        mMobileZiFuString += row.PayType;
                    }
                    else
                    {
                        mMobileZiFuString += "\r\n" +row.PayType ;
                    }
                    mMobileZiFuString += "\r\n商户实收：" + row.ReceiptAmount.ToString("0.00");
                    if (row.BuyerPayAmount != 0)
                    {
                        mMobileZiFuString += "\r\n顾客实付：" + row.BuyerPayAmount.ToString("0.00");
                    }
                }
            }
          
        }

        public FoodDiscountsDataTable GetFoodDiscountInfo()
        {
            // Loads every food discount and attaches its settings through a separate query for
            // each discount.
            FoodDiscountsTableAdapter frdt = new FoodDiscountsTableAdapter();
            FoodDiscountSettingTableAdapter frs = new FoodDiscountSettingTableAdapter();
            FoodDiscountsDataTable fds = frdt.GetData();
            if (fds != null && fds.Count > 0)
            {
                foreach (FoodDiscountsRow frd in fds)
                {
                    frd.FoodDiscountSetting = frs.GetDiscountSettingByDiscountId(frd.Id);
                }
            }
            return fds;
        }

        public void SetPayMethods()
        {
            // Reloads the payment methods. The row with Id 1 becomes the cash row, and the card
            // rows are found by exact name. These fields are only assigned here and never cleared,
            // so a name missing from the new list leaves the earlier row in place.
            PaymentMethod ff = new PaymentMethod();
            mPaymentMethodsDT = ff.GetPaymentMethods();
            foreach (PaymentMethodsRow row in mPaymentMethodsDT)
            {
                if (row.Id == 1)
                {
                    mCashPayRow = row;
                }
                if (row.PaymentMethodName == "微信刷卡")
                {
                    this.mWXCardRow = row;
                }else   if (row.PaymentMethodName == "支付宝刷卡")
                {
                    this.mAliCardRow = row;
                }else   if (row.PaymentMethodName == "手机支付")
                {
                    this.mSJCardRow = row;
                }
            }
        }

        /// <summary>
        /// Checks are made in order, and the first failing rule returns false with its message:
        /// member discount, any single-discounted dish, coupons, set-meal coupons, then membership
        /// cards. The mobile payment check is skipped when IsPdaUnCheckOut is set. It fails only
        /// when the mobile total is positive, and the three breakdown outputs are not used here.
        /// </summary>
        public bool CheckPdaCanCheckOut(out string mErrText)
        {
            mErrText = string.Empty;
            if (mDiscountCategory == EnumDiscountCategory.Member)
            {
                mErrText = "已使用会员卡打折，请到前台结账";
                return false;
            }
            foreach (OrderFoodsRow ot in dispayOrderFoodsDT)
            {
                if (ot.IsSingleDiscount)
                {
                    mErrText = "含有单品打折菜例，请到前台结账";
                    return false;
                }
            }
            if (mUseGBCouponsDT != null && mUseGBCouponsDT.Rows.Count > 0)
            {
                mErrText = "使用了团券，请到前台结账";
                return false;
            }
            if (mUseGBSuitDT != null && mUseGBSuitDT.Rows.Count > 0)
            {
                mErrText = "使用了团餐，请到前台结账";
                return false;
            }
            if (mWshInterface != null)
            {
                if ((mWshInterface.WshCardDT != null && mWshInterface.WshCardDT.Rows.Count > 0)||(mWshInterface.WhyCPDt!=null&&mWshInterface.WhyCPDt.Rows.Count>0))
                {
                    mErrText = "使用了好会员，请到前台结账";
                    return false;
                }
            }
            if (!MealEnvironment.IsPdaUnCheckOut)
            {
                decimal z1 = 0;
                decimal z2 = 0;
                decimal z3 = 0;
                decimal z = GetMobilePaySum(out z2, out z1, out z3);
                if (z > 0)
                {
                    mErrText = "已经使用微信或支付宝进行支付，请到前台结账";
                    return false;
                }
            }
            return true;
            
        }
    }

}

/*
 * Mobile payments for a meal bill, plus small bill helpers for payed-list rows, bill remarks,
 * member prices and order checks. MobileCardPay creates a payment-log row with status 0, sends the
 * scanned code to mMobilePayments and saves the row whatever the outcome. CheckMobilePaymentStatus
 * later asks mMobilePayments for one row's current status and stores it through billTa.
 * CheckMobilePayLogInfo and GetMobilePaySum reload every log row of mbillRow and total the amounts
 * by status. All methods work on fields set elsewhere in the partial class, such as mbillRow,
 * BillRow, aliPayTa, mMobilePayments and the order and payed-list tables.
 */
using System;
using Obneza.Common;
using System.Data;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        /// <summary>
        /// Queries the gateway for the current state of one payment-log row and writes the state
        /// back into that row. It returns the gateway code and sets mErrText to a readable message.
        /// A result of 0 means either "created, waiting for the customer" or an exception or null
        /// row, so callers that need to tell these apart must read mErrText.
        /// </summary>
        public int CheckMobilePaymentStatus(Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsRow rowAliPay, out string mErrText)
        {
            int result = 0;
            mErrText = string.Empty;
            // The parameter object is passed by ref, so CheckAliPayStatus can fill the receipt,
            // discount and TelCreateNo fields that the case-100 branch copies back.
            Obneza.Common.MovePayParamClass dChannelParam = new MovePayParamClass();
            if (rowAliPay != null)
            {
                dChannelParam.MobilePaymentId = rowAliPay.BillNo;
                dChannelParam.PayType = rowAliPay.PayType;
                dChannelParam.PayAmount = rowAliPay.PayAmount;
                dChannelParam.ErrCode = "";
                dChannelParam.ErrText = "";
                dChannelParam.TelCreateNo = rowAliPay.TelCreateNo;

                try
                {
                    result = mMobilePayments.CheckAliPayStatus(ref dChannelParam);
                    // The status is stored on the row before the switch. If a later step throws,
                    // the in-memory row keeps the new status but the method returns 0.
                    rowAliPay.Status = result;
                    try
                    {
                        switch (result)
                        {
                            case 0: mErrText = "交易创建,等待顾客付款"; break;
                            // Only a successful payment copies the gateway's actual amounts back.
                            // On other codes the row keeps the values set when it was created,
                            // which are the requested amount and zero discounts.
                            case 100: mErrText = "交易支付成功";
                                rowAliPay.TelCreateNo = dChannelParam.TelCreateNo;
                                rowAliPay.ReceiptAmount = dChannelParam.ReceiptAmount;
                                rowAliPay.BuyerPayAmount = dChannelParam.BuyerPayAmount;
                                rowAliPay.PointAmount = dChannelParam.PointAmount;
                                rowAliPay.SellerDiscount = dChannelParam.SellerDiscount;
                                rowAliPay.PlatformDiscount = dChannelParam.PlatformDiscount;
                                rowAliPay.IsUpdate = false;
                                break;
                            case -101: mErrText = "订单异常,需要顾客再次支付"; break;
                            case -102: mErrText = "支付失败(其他原因，如银行返回失败)"; break;
                            case -103: mErrText = "暂无可用的支付方式,请绑定其它银行卡完成支付"; break;
                            case -104: mErrText = "订单已关闭,需要顾客再次支付"; break;
                            case -105: mErrText = "订单已转入退款"; break;
                            case -106: mErrText = "订单已撤销"; break;
                            case -107: mErrText = "未支付(输入密码或确认支付超时)"; break;
                            case -108: mErrText = "交易结束，不可退款"; break;
                            // Any code not listed, for example -1, gets the generic "payment
                            // failed, pay again" text.
                            default: mErrText = "支付失败，请顾客重新支付"; break;
                        }
                        // The row is saved for every status, not only for success, so the stored
                        // Status always follows the latest query.
                        this.billTa.WXCardCheckOut(rowAliPay);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from saving and from the gateway call are both reduced to
                        // result 0 with the exception message after a prefix.
                        result = 0;
                        mErrText = "发生异常：" + ex.Message;
                    }
                }
                catch (Exception ex)
                {
                    result = 0;
                    mErrText = "发生异常：" + ex.Message;
                }
            }
            else
            {
                result = 0;
                // A null row yields 0 and a "order not found" message without calling the gateway.
                mErrText = "未能找到相应订单，请要求顾客出示手机查看";
            }
            return result;
        }

        /// <summary>
        /// 检查手机支付单支付情况
        /// </summary>
        /// <param name="mPayText">支付凭证</param>
        /// <param name="mMobilePayAmount">支付成功的金额</param>
        /// <param name="mUnPayAmont">处理中未支付的金额</param>
        /// <param name="mErrPayAmount">支付失败的金额</param>
        /// <param name="mErrText">提示信息</param>
        public int CheckMobilePayLogInfo(string mPayText, string mPayCode, bool isCheck, out decimal mMobilePayAmount, out
                                            decimal mUnPayAmont, out decimal mErrPayAmount, out string mErrText,
                                            out string mPayInfo)
        {
            // Every out value starts at zero or empty, so a bill with no log rows returns 0 with
            // all totals at 0.
            mMobilePayAmount = 0;
            mUnPayAmont = 0;
            mErrPayAmount = 0;
            mErrText = string.Empty;
            mPayInfo = string.Empty;
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable
                rptPayDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
            // The log rows are reloaded from the database for mbillRow on each call. Changes made
            // by CheckMobilePaymentStatus below go to these fresh rows, not to any cached table.
            rptPayDT = aliPayTa.GetABillPayData(mbillRow.Id);
            int result = 0;
            if (rptPayDT == null)
            {
                // A null table is the only case that throws out of this method. An empty table
                // just skips the loop.
                throw new Exception("未找到支付记录");
            }
            int mWXNum = 0;
            int mWXCheckNum = 0;
            decimal mWXCheckAmount = 0;
            int mWXNoPayNum = 0;
            decimal mWXNoPayAmont = 0;

            int mZFBNum = 0;
            int mZFBCheckNum = 0;
            decimal mZFBCheckAmount = 0;
            int mZFBNoPayNum = 0;
            decimal mZFBNoPayAmont = 0;

            if (rptPayDT.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsRow Row in rptPayDT)
                {
                    // Rows are matched by PayText when mPayCode is empty and mPayText is not, and
                    // by BillNo when mPayCode is given. Matching ignores case through ToUpper. If
                    // both are empty, the result stays 0. When several rows match, the last one in
                    // the loop wins.
                    if (mPayCode == string.Empty && mPayText != string.Empty)
                    {
                        if (Row.PayText.ToUpper() == mPayText.ToUpper())
                        {
                            result = Row.Status;
                        }
                    }
                    else if (mPayCode != string.Empty && Row.BillNo.ToUpper() == mPayCode.ToUpper())
                    {
                        result = Row.Status;
                    }
                    //-100手机不能付款,101账单完成手机付款,100为成功,0为交易创建,-1为正在支付
                    if (Row.Status != -100 && Row.Status != 101)
                    {
                        // An example: rows of 50 at status 100, 30 at status 0 and 20 at status
                        // -102, with isCheck false, give mMobilePayAmount 50, mUnPayAmont 0 and
                        // mErrPayAmount 20.
                        if (Row.Status == 100)
                        {
                            mMobilePayAmount += Row.PayAmount;
                            if (Row.PayType.Contains("微信"))
                            {
                                mWXNum++;
                                mWXCheckAmount += Row.PayAmount;
                            }
                            else
                            {
                                mZFBNum++;
                                mZFBCheckAmount += Row.PayAmount;
                            }
                            if (mPayInfo != string.Empty)
                            {
                                mPayInfo = mPayInfo + "\r\n";
                            }
                            // Each paid row adds a line made of its PayType, two spaces, the
                            // amount formatted by GetDecString and 元. Lines are joined with CRLF
                            // and none is left at the end.
                            mPayInfo = mPayInfo + Row.PayType + "  " + MealEnvironment.GetDecString(Row.PayAmount) + "元";
                        }
                        else if (Row.Status == 0 || Row.Status == -1)
                        {
                            // With isCheck, each pending row (status 0 or -1) is queried live.
                            // This writes its new status to the database. mErrText ends up as the
                            // message of the last row queried.
                            if (isCheck)
                            {
                                int mPayResult = CheckMobilePaymentStatus(Row, out mErrText);
                                if (mPayCode == string.Empty && mPayText != string.Empty)
                                {
                                    if (Row.PayText.ToUpper() == mPayText.ToUpper())
                                    {
                                        // The live result replaces the stored status for the row
                                        // the caller asked about, so the caller sees the state
                                        // after the refresh.
                                        result = mPayResult;
                                    }
                                }
                                else if (mPayCode != string.Empty && Row.BillNo.ToUpper() == mPayCode.ToUpper())
                                {
                                    result = mPayResult;
                                }
                                if (mPayResult == 100)
                                {
                                    mMobilePayAmount += Row.PayAmount;
                                    if (Row.PayType.Contains("微信"))
                                    {
                                        mWXNum++;
                                        mWXCheckAmount += Row.PayAmount;
                                    }
                                    else
                                    {
                                        mZFBNum++;
                                        mZFBCheckAmount += Row.PayAmount;
                                    }
                                    if (mPayInfo != string.Empty)
                                    {
                                        mPayInfo = mPayInfo + "\r\n";
                                    }
                                    mPayInfo = mPayInfo + Row.PayType + "  " + MealEnvironment.GetDecString(Row.PayAmount) + "元";
                                }
                                else if (mPayResult == 0 || mPayResult == -1)
                                {
                                    // mUnPayAmont grows only on this path. When isCheck is false,
                                    // pending rows go only into the local per-type counters and
                                    // mUnPayAmont stays 0.
                                    mUnPayAmont += Row.PayAmount;
                                    if (Row.PayType.Contains("微信"))
                                    {
                                        mWXNoPayNum++;
                                        mWXNoPayAmont += Row.PayAmount;
                                    }
                                    else
                                    {
                                        mZFBNoPayNum++;
                                        mZFBNoPayAmont += Row.PayAmount;
                                    }
                                }
                                else
                                {
                                    // Any other live result, including a negative failure code,
                                    // counts the row's amount as failed.
                                    mErrPayAmount += Row.PayAmount;
                                }
                            }
                            else
                            {
                                if (Row.PayType.Contains("微信"))
                                {
                                    mWXNoPayNum++;
                                    mWXNoPayAmont += Row.PayAmount;
                                }
                                else
                                {
                                    mZFBNoPayNum++;
                                    mZFBNoPayAmont += Row.PayAmount;
                                }
                            }
                        }
                        else
                        {
                            // Stored statuses other than 100, 0, -1, -100 and 101 count as failed
                            // amounts.
                            mErrPayAmount += Row.PayAmount;
                        }
                    }
                }
            }
            // Non-mobile payments in mPayedListDT are added to mPayInfo after the mobile ones.
            // They are named through mPaymentMethodsDT and do not change any amount total.
            if (mPayedListDT != null && mPayedListDT.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow Row in this.mPayedListDT)
                {
                    if (mPayInfo != string.Empty)
                    {
                        mPayInfo = mPayInfo + "\r\n";
                    }
                    Obneza.HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow row
                        = this.mPaymentMethodsDT.FindById(Row.PaymentMethodId);
                    mPayInfo = mPayInfo + row.PaymentMethodName + "  " + MealEnvironment.GetDecString(Row.PayAmount) + "元";
                }
            }
            return result;
        }

        /// <summary>
        /// 手机卡支付
        /// </summary>
        /// <param name="mMobliePayType">支付方式</param>
        /// <param name="mMobilePayAmount">支付金额</param>
        /// <param name="mMobilePayCode">手机付款码</param>
        /// <param name="mPayBillNo">返回手机支付订单号</param>
        public int MobileCardPay(string mMobliePayType, decimal mMobilePayAmount, string mMobilePayCode, out string mPayBillNo)
        {
            // Returns -1 if the log row could not be built (nothing is saved then). It returns -2
            // when the gateway reply contains 出错, -3 on a gateway exception, 1 while waiting for
            // the payer's password, and 0 on 成功 or on any other reply.
            Obneza.Common.MovePayParamClass parparm = new MovePayParamClass();
            Guid gd = Guid.NewGuid();
            // The bill number is a new GUID with the hyphens removed, so 32 hex characters. It is
            // returned to the caller and stored as BillNo, which CheckMobilePayLogInfo matches
            // against mPayCode.
            string mPayNo = gd.ToString().Replace("-", "");
            mPayBillNo = mPayNo;
            parparm.MobilePaymentId = mPayNo;
            parparm.PayType = mMobliePayType;
            parparm.PayAmount = mMobilePayAmount;
            parparm.ErrCode = "";
            parparm.ErrText = "";
            parparm.TelCreateNo = mMobilePayCode;
            if (mMobliePayType.Contains("支付宝"))
            {
                // Only types containing 支付宝 carry the goods list built by GetMobilePayJson. That
                // list is an empty string when no goods qualify.
                parparm.FoodList = GetMobilePayJson();
            }
            string mPayResult = string.Empty;
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable aliDT
                = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsRow aliRow
                = aliDT.NewMeal_AliPayLogsRow();
            try
            {
                aliRow.ArrangedTableId = mPrimaryArr.Id; //主桌台Id
                aliRow.AliPayDateTime = HsHotelEnvironment.GetServerDatetime(); //支付时间
                aliRow.BillId = BillRow.Id; //账单Id
                aliRow.BillNo = parparm.MobilePaymentId;
                aliRow.PayAmount = mMobilePayAmount; //支付金额
                aliRow.PayText = string.Empty;//支付编码
                // The row starts at status 0. Success and password-wait replies leave it at 0
                // until CheckMobilePaymentStatus refreshes it.
                aliRow.Status = 0; //支付状态
                // An operator id set by the handheld takes priority. Guid.Empty falls back to the
                // logged-in operator.
                if (pdaCurrentOperatorId == Guid.Empty)
                {
                    aliRow.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                }
                else
                {
                    aliRow.OperatorId = pdaCurrentOperatorId;
                }

                aliRow.OperateDatetime = HsHotelEnvironment.GetServerDatetime(); //操作时间
                aliRow.DiningTableId = tableRow.Id;
                aliRow.DiningTableNo = this.tableRow.DiningTableNo;
                aliRow.DiningTableName = this.tableRow.DiningTableName;
                aliRow.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;//记录定台时间
                aliRow.VolumeOfConsumption = this.VolumeOfConsumption;
                aliRow.SerialNo = this.SerialNo;
                aliRow.MealBillNo = BillRow.No;//记录账单编号
                // Receipt and buyer amounts are filled in with the requested amount, and the
                // discounts with zero. A later status check overwrites them only when the status
                // becomes 100.
                aliRow.ReceiptAmount = parparm.PayAmount;
                aliRow.BuyerPayAmount = parparm.PayAmount;
                aliRow.PointAmount = 0;
                aliRow.SellerDiscount = 0;
                aliRow.PlatformDiscount = 0;
                // The payment method follows a 微信 substring test. The gateway choice further down
                // needs the exact text 微信刷卡, so a different 微信 type gets the 微信 payment method but
                // the other gateway call.
                if (parparm.PayType.Contains("微信"))
                {
                    aliRow.PaymentMethodId = this.mWXCardRow.Id;
                }
                else
                {
                    aliRow.PaymentMethodId = this.mAliCardRow.Id;
                }
                aliRow.PayType = parparm.PayType;
                aliRow.TelCreateNo = parparm.TelCreateNo;
                // The row is only added to a local table here. It reaches the database through the
                // Update in the finally block.
                aliDT.AddMeal_AliPayLogsRow(aliRow);
                TxtLogs.WriteMobilePayment(mMobliePayType + "发起点菜器支付请求", "支付金额：" + mMobilePayAmount.ToString("0.00") + mMobliePayType + "支付码：" + mMobilePayCode);
            }
            catch (Exception ex)
            {
                TxtLogs.WriteMobilePayment("生成支付记录失败", ex.Message);
                return -1;
            }
            try
            {
                try
                {
                    if (mMobliePayType == "微信刷卡")
                    {
                        mPayResult = mMobilePayments.CheckWXCard(parparm);

                    }
                    else
                    {
                        mPayResult = mMobilePayments.CheckAliPayCardDetail(ref parparm);
                    }
                    // Every error reply contains 出错. The more specific substrings are then checked
                    // in order to pick the stored failure code: -103 for insufficient balance,
                    // -104 for a closed trade, and -101 for everything else.
                    if (mPayResult.Contains("出错"))
                    {
                        if (mPayResult.Contains("请检查微信代理设置"))
                        {
                            aliRow.Status = -101;
                        }
                        else if (mPayResult.Contains("支付宝配置信息获取失败"))
                        {
                            aliRow.Status = -101;
                        }
                        else if (mPayResult.Contains("出错，余额不足，请绑定其他支付方式。"))
                        {
                            aliRow.Status = -103;
                        }
                        else if (mPayResult.Contains("本笔交易已关闭"))
                        {
                            aliRow.Status = -104;
                        }
                        else
                        {
                            aliRow.Status = -101;
                        }
                        return -2;
                    }
                    else if (mPayResult == "成功")
                    {
                        TxtLogs.WriteMobilePayment(mMobliePayType + "发起支付请求", "提交" + mMobliePayType + "支付信息成功");
                        return 0;
                    }
                    else if (mPayResult == "等待用户输入支付密码")
                    {
                        TxtLogs.WriteMobilePayment(mMobliePayType + "发起支付请求", mPayResult);
                        return 1;
                    }
                }
                catch (Exception ex)
                {
                    TxtLogs.WriteMobilePayment(mMobliePayType + "发起支付请求", ex.Message + mMobliePayType + "号:" + parparm.MobilePaymentId + ",手机提供付款码号：" + parparm.TelCreateNo + "支付金额:" + mMobilePayAmount.ToString("0.00"));
                    return -3;
                }
            }
            finally
            {
                // The finally block saves the row on each exit after the gateway call, including
                // the -2 and -3 returns. Failed attempts therefore stay in the log with their
                // status.
                this.aliPayTa.Update(aliRow);
            }
            return 0;
        }


        /// <summary>
        /// 获取手机支付总金额
        /// </summary>
        public decimal GetMobilePaySum(out decimal mZFBPayAmount, out decimal mWXPayAmount, out decimal mSJPayAmount)
        {
            // Only rows at status 100 are counted. For example, 30 with 微信, 20 with 支付宝 and 10 of
            // another type return 60, with mWXPayAmount 30, mZFBPayAmount 20 and mSJPayAmount 10.
            // A PayType containing both substrings counts as 微信, since that test comes first.
            mZFBPayAmount = 0;
            mWXPayAmount = 0;
            mSJPayAmount = 0;
            decimal result = 0;
            try
            {
                Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable
                    rptPayDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
                rptPayDT = aliPayTa.GetABillPayData(mbillRow.Id);
                if (rptPayDT != null && rptPayDT.Rows.Count > 0)
                {
                    foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsRow Row in rptPayDT)
                    {
                        if (Row.Status == 100)
                        {
                            result += Row.PayAmount;
                            if (Row.PayType.Contains("微信"))
                            {
                                mWXPayAmount += Row.PayAmount;
                            }
                            else if (Row.PayType.Contains("支付宝"))
                            {
                                mZFBPayAmount += Row.PayAmount;
                            }
                            else
                            {
                                mSJPayAmount += Row.PayAmount;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// 检查手机支付码是否存在
        /// </summary>
        /// <param name="mPayCode">手机支付码</param>
        public bool CheckMobilePayCode(string mPayCode)
        {
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable
                rptPayDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsDataTable();
            // TelCreateNo is compared without regard to case across all of the bill's log rows,
            // whatever their status. The first match returns true.
            rptPayDT = aliPayTa.GetABillPayData(mbillRow.Id);
            if (rptPayDT == null)
            {
                return false;
            }
            if (rptPayDT.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_AliPayLogsRow Row in rptPayDT)
                {
                    if (Row.TelCreateNo.ToUpper() == mPayCode.ToUpper())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 删除PDA传入支付记录
        /// </summary>
        public void DeleteAPdaPay(string mPayText)
        {
            // Deletion is delegated to aliPayTa by bill id and PayText. Any exception is ignored.
            try
            {
                this.aliPayTa.DeleteAPdaPay(mbillRow.Id, mPayText);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Fills mPlatOrderIdList with the OrderId of every mobile order linked to any arranged
        /// table in arrDT, joined by commas. Ids A and B on one table and C on another give
        /// "A,B,C". With no rows the list is the empty string.
        /// </summary>
        public void GetPlatOrderIdList()
        {
            Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters.Meal_MobileOrederIdListTableAdapter
                    mobileOrderIdTa = new
                        Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSetTableAdapters.Meal_MobileOrederIdListTableAdapter();
            Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable
                    mobileOrderIdDT = new Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSet.Meal_MobileOrederIdListDataTable();

            mPlatOrderIdList = string.Empty;
            if (arrDT != null && arrDT.Rows.Count > 0)
            {
                foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_ArrangedTablesRow tempRow in arrDT)
                {
                    mobileOrderIdDT = mobileOrderIdTa.GetDataByArrangedTableId(tempRow.Id);
                    if (mobileOrderIdDT != null && mobileOrderIdDT.Rows.Count > 0)
                    {
                        foreach (Obneza.HsHotelDAL.MealDAL.MKTakeAwayDataSet.Meal_MobileOrederIdListRow rowListRow in mobileOrderIdDT)
                        {
                            if (mPlatOrderIdList != string.Empty)
                            {
                                mPlatOrderIdList = mPlatOrderIdList + "," + rowListRow.OrderId;
                            }
                            else
                            {
                                mPlatOrderIdList = rowListRow.OrderId;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A payment that carries a card number is removed only after RefundCardPayment returns
        /// true. A payment without one is removed at once. The database row goes first, then the
        /// row in PayedListDT. An id not found in PayedListDT leaves row null, and the exception
        /// that follows is caught and logged like any other.
        /// </summary>
        public void DeletePayedListById(Guid mPayedId)
        {
            try
            {
                Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow row = this.PayedListDT.FindById(mPayedId);
                if (!row.IsCardNoNull() && row.CardNo != "")
                {
                    if (dbMealBusiness.RefundCardPayment(this.BillRow.No, row.CardNo, row.PayAmount))
                    {
                        this.payedTA.DeleteById(mPayedId);
                        this.PayedListDT.RemovePayedListRow(this.PayedListDT.FindById(mPayedId));
                    }
                }
                else
                {
                    this.payedTA.DeleteById(mPayedId);
                    this.PayedListDT.RemovePayedListRow(this.PayedListDT.FindById(mPayedId));
                }
            }
            catch (Exception ex)
            {
                TxtLogs.Write("NewCheckOut.cs中，方法DeletePayedListById", ex.Message);
            }
        }
        /// <summary>
        /// Reads straight from the database, not from PayedListDT. It returns the first row found
        /// for the id, or null if there is none.
        /// </summary>
        public Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListRow GetPayedRow(Guid mPayedId)
        {
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable
                    payDT = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.PayedListDataTable();
            payDT = payedTA.GetPayedById(mPayedId);
            if (payDT.Rows.Count > 0)
            {
                return payDT[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns only the first remark row of the bill, or the empty string when the bill has
        /// none.
        /// </summary>
        public string GetBillRemark(Guid mBillId)
        {
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillRemarksDataTable remarkDT
                = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillRemarksDataTable();
            remarkDT = remarkTa.GetDataByBillId(mBillId);
            if (remarkDT == null || remarkDT.Rows.Count < 1)
            {
                return string.Empty;
            }
            else
            {
                return remarkDT[0].BillRemark;
            }
        }
        /// <summary>
        /// Inserts a remark row when the bill has none. Otherwise it updates the stored remark by
        /// bill id through the adapter's own query.
        /// </summary>
        public void UpdateBillRemark(Guid mBillId, string mRemarks)
        {
            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillRemarksDataTable remarkDT
                = new Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillRemarksDataTable();
            remarkDT = remarkTa.GetDataByBillId(mBillId);
            if (remarkDT == null || remarkDT.Rows.Count < 1)
            {
                Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_BillRemarksRow
                    remarkRow = remarkDT.NewMeal_BillRemarksRow();
                remarkRow.BIllId = mBillId;
                remarkRow.BillRemark = mRemarks;
                remarkDT.AddMeal_BillRemarksRow(remarkRow);
                remarkTa.Update(remarkDT);
            }
            else
            {
                remarkTa.UpdateBillRemark(mRemarks, mBillId);
            }
        }
        /// <summary>
        /// The member price table is loaded only when IsRegionWeiXin is set. Otherwise
        /// WhyClubPriceDT keeps whatever it held before.
        /// </summary>
        public void GetWhyClubPrice()
        {
            if (HsHotelEnvironment.IsRegionWeiXin)
            {
                this.WhyClubPriceDT = whyClubPriceTa.GetDataByBillId(mbillRow.Id);
            }
        }
        /// <summary>
        /// Replaces the bill's member prices by deleting them all and then saving WhyClubPriceDT.
        /// Every row still in the table is marked as added first, so all of them are inserted
        /// again.
        /// </summary>
        public void UpdateWhyClubPrice()
        {
            // The loop runs backwards because AcceptChanges on a deleted row removes it from Rows,
            // which would shift later indexes in a forward loop.
            for (int i = WhyClubPriceDT.Rows.Count - 1; i >= 0; i--)
            {
                DataRow priceRow = WhyClubPriceDT.Rows[i];
                if (priceRow.RowState == DataRowState.Added) continue;
                bool isDeleted = priceRow.RowState == DataRowState.Deleted;
                // AcceptChanges first moves Modified or Unchanged rows to Unchanged, which
                // SetAdded requires. Deleted rows are dropped here and so are not inserted again.
                priceRow.AcceptChanges();
                if (!isDeleted) priceRow.SetAdded();
            }
            // The delete must come before Update, or the re-added rows would be inserted next to
            // the old ones.
            whyClubPriceTa.DeleteDataByBillId(BillRow.Id);
            whyClubPriceTa.Update(WhyClubPriceDT);
        }

        public string GetMobilePayJson()
        {
            string mResult = string.Empty;

            // The DataTable is serialized by Json.NET as a JSON array with one object per row,
            // keyed by these column names.
            DataTable goods_detail = new DataTable();

            goods_detail.Columns.Add("goods_id", typeof(string));
            goods_detail.Columns.Add("goods_name", typeof(string));
            goods_detail.Columns.Add("quantity", typeof(int));
            goods_detail.Columns.Add("price", typeof(decimal));
            goods_detail.Columns.Add("goods_category", typeof(string));
            goods_detail.Columns.Add("body", typeof(string));
            goods_detail.Columns.Add("show_url", typeof(string));

            foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow orderFoodRow
                        in DispayOrderFoodsDT)
            {
                // Suit detail lines, category 2 items and score-exchange items are left out. Each
                // remaining food is listed with quantity 1 at its row Price, and the category,
                // body and URL are empty.
                if (!orderFoodRow.IsSuitDetail 
                    && orderFoodRow.OrderFoodCategory != 2 && !orderFoodRow.IsScoreExchange)
                {
                    goods_detail.Rows.Add(new object[] { orderFoodRow.FoodNo, orderFoodRow.FoodName, 1, orderFoodRow.Price, "", "", "" });
                }
            }
            // No qualifying food gives an empty string rather than "[]".
            if (goods_detail != null && goods_detail.Rows.Count > 0)
            {
                mResult = Newtonsoft.Json.JsonConvert.SerializeObject(goods_detail);
            }

            return mResult;
        }

        /// <summary>
        /// 检查用户已点的菜品是否已下单
        /// </summary>
        public bool CheckFoodsSubmit()
        {
            // Deleted rows are skipped before IsSubmitted is read, because reading fields of a
            // deleted row throws. An empty table returns true.
            foreach (Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow orderRow in orderFoodsDT.Rows)
            {
                if (orderRow.RowState != DataRowState.Deleted && !orderRow.IsSubmitted)
                {
                    return false;
                }
            }

            return true;
        }
    }
}

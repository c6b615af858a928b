/*
 * Records payments against the open meal bill: a part payment with room, guest and folio details,
 * and mobile scan payments kept as rows in a payment-log table. PayPartAmount hands the payment to
 * the bill adapter, merges freshly loaded paid rows into the in-memory paid list, reloads the bill
 * and recomputes it. The two scan methods either update the first log row found for the payment or
 * build a new row from the current table, arrangement and bill, then pass the whole log table to
 * billTa.WXCardCheckOut. Both replace the shared AliPayDT on each call and dereference
 * mPrimaryArr, so the arrangement must be set before either is called.
 */
using System;
using System.Data;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Meal
{
    public partial class NewCheckOut
    {
        /// <summary>
        /// Passes the payment to billTa.PayPartAmount along with the bill, arrangement, pay list,
        /// operator and the promotion's club card list. The card pay info is cleared only after
        /// that call has received the list.
        /// </summary>
        public void PayPartAmount(string roomNo, Guid registrationGuestId, Guid masterFolioId, string ChargeReceiptNo, int chargeId, decimal Amount, string Description, bool isGroup)
        {
            billTa.PayPartAmount(BillRow, mPrimaryArr, PayListDT, HsHotelEnvironment.CurrentOperator.Id, roomNo, registrationGuestId, masterFolioId, ChargeReceiptNo, chargeId, Amount, Description, BillRow.Id.ToString(), isGroup, MealPromotionClass.UseClubCardsList);
            MealPromotionClass.ClearCardPayInfo();
            // Paid rows are reloaded for the bill, and a row is imported only when its Id is not
            // already in mPayedListDT, so rows already held are kept as they are. Example: the
            // local list holds A and B and the database returns A, B and C, so only C is imported.
            NewMealBusinessDataSet.PayedListDataTable DetailPrivilegesInBillDataTable = payedTA.GetData(mbillRow.Id);
            foreach (NewMealBusinessDataSet.PayedListRow PayedRow in DetailPrivilegesInBillDataTable)
            {
                NewMealBusinessDataSet.PayedListRow temprow = mPayedListDT.FindById(PayedRow.Id);
                if (temprow == null)
                {
                    mPayedListDT.ImportRow(PayedRow);
                }
            }
            // The bill is re-read by id and its first row replaces mbillRow, so ComputeBillPro
            // works from the totals the payment just wrote. An empty result makes billDT[0] throw.
            billDT = billTa.GetDataByBillId(mbillRow.Id);
            mbillRow = billDT[0];
            ComputeBillPro();
            
        }


        /// <summary>
        /// Logs a WeChat scan payment at face value. The received and buyer-paid amounts both equal
        /// amount, and the point amount and both discounts are zero.
        /// </summary>
        public void WXCardCheckOut(string wxbillno, string wxCreateTelNo, decimal amount)
        {
            AliPayDT.Clear();
            // The log is looked up by bill id, so an earlier row for this bill is overwritten
            // rather than a second one added. When several rows exist, only the first is changed.
            AliPayDT = new AliPayClass().GetAliPayDTByBillId(BillRow.Id);
            if (AliPayDT.Rows.Count > 0)
            {
                // The existing row keeps its bill id, table and arrangement data. PayAmount is not
                // set on this branch, so it keeps its stored value.
                AliPayDT[0].BillNo = wxbillno;
                AliPayDT[0].Status = 100;    //支付成功
                AliPayDT[0].ReceiptAmount = amount;
                AliPayDT[0].BuyerPayAmount = amount;
                AliPayDT[0].PointAmount = 0;
                AliPayDT[0].SellerDiscount = 0;
                AliPayDT[0].PlatformDiscount = 0;
                AliPayDT[0].PayType = "微信刷卡";
                AliPayDT[0].TelCreateNo = wxCreateTelNo;
                AliPayDT[0].IsUpdate = false;

                if (!mPrimaryArr.IsWaiterIdNull())
                {
                    AliPayDT[0].WaiterId = mPrimaryArr.WaiterId;
                }
                // PaymentMethodId is set only when the WeChat card method appears in mPayListDT,
                // and the value is then equal to mWXCardRow.Id. If the method row is null or
                // absent, an existing row keeps its old method and a new row gets none.
                if (mWXCardRow != null)
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                    {
                        if (r.PaymentMethodId == mWXCardRow.Id)
                        {
                            AliPayDT[0].PaymentMethodId = r.PaymentMethodId;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Example: amount 88.00 gives PayAmount, ReceiptAmount and BuyerPayAmount of 88.00
                // with zero points and discounts. Table, arrangement, serial number and bill
                // number are copied from the current checkout state.
                NewMealBusinessDataSet.Meal_AliPayLogsRow tmp = AliPayDT.NewMeal_AliPayLogsRow();
                tmp.ArrangedTableId = mPrimaryArr.Id;
                tmp.AliPayDateTime = HsHotelEnvironment.GetServerDatetime();
                tmp.BillId = mbillRow.Id;
                tmp.BillNo = wxbillno;
                tmp.PayAmount = amount;
                tmp.PayText = string.Empty;
                tmp.Status = 100;    //支付成功
                tmp.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                tmp.OperateDatetime = HsHotelEnvironment.GetServerDatetime();
                tmp.DiningTableId = tableRow.Id;
                tmp.DiningTableNo = tableRow.DiningTableNo;
                tmp.DiningTableName = tableRow.DiningTableName;
                tmp.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
                tmp.VolumeOfConsumption = mVolumeOfConsumption;
                tmp.SerialNo = mSerialNo;
                tmp.MealBillNo = mbillRow.No;
                tmp.ReceiptAmount = amount;
                tmp.BuyerPayAmount = amount;
                tmp.PointAmount = 0;
                tmp.SellerDiscount = 0;
                tmp.PlatformDiscount = 0;

                if (!mPrimaryArr.IsWaiterIdNull())
                {
                    tmp.WaiterId = mPrimaryArr.WaiterId;
                }
                if (mWXCardRow != null)
                {
                    foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                    {
                        if (r.PaymentMethodId == mWXCardRow.Id)
                        {
                            tmp.PaymentMethodId = r.PaymentMethodId;
                            break;
                        }
                    }
                }
                tmp.PayType = "微信刷卡";
                tmp.TelCreateNo = wxCreateTelNo;
                AliPayDT.AddMeal_AliPayLogsRow(tmp);
            }
            // Both branches end here, and the adapter receives the whole table with its row either
            // modified or newly added.
            billTa.WXCardCheckOut(AliPayDT);
        }


        /// <summary>
        /// Follows the same flow as WXCardCheckOut, but the log row is looked up by the mobile
        /// payment id instead of the bill id. Amounts, points, discounts and pay type come from
        /// mppc rather than being fixed.
        /// </summary>
        public void AliCardCheckOut(MovePayParamClass mppc)
        {
            AliPayDT = new AliPayClass().GetMobilePayByMobilBillNo(mppc.MobilePaymentId);
            if (AliPayDT.Rows.Count > 0)
            {
                AliPayDT[0].BillNo = mppc.MobilePaymentId;
                AliPayDT[0].PayText = string.Empty;
                AliPayDT[0].Status = 100;    //支付成功
                // Unlike the WeChat path, this existing-row branch also clears PayText and
                // refreshes VolumeOfConsumption. PayAmount is still left unchanged.
                AliPayDT[0].VolumeOfConsumption = mVolumeOfConsumption;
                AliPayDT[0].ReceiptAmount = mppc.ReceiptAmount;
                AliPayDT[0].BuyerPayAmount = mppc.BuyerPayAmount;
                AliPayDT[0].PointAmount = mppc.PointAmount;
                AliPayDT[0].SellerDiscount = mppc.SellerDiscount;
                AliPayDT[0].PlatformDiscount = mppc.PlatformDiscount;
                AliPayDT[0].PayType = mppc.PayType;
                AliPayDT[0].TelCreateNo = mppc.TelCreateNo;
                AliPayDT[0].IsUpdate = false;    //是否已经更新过，一笔交易是否更新过一次，不然统计时，同一笔账被多次统计

                if (!mPrimaryArr.IsWaiterIdNull())
                {
                    AliPayDT[0].WaiterId = mPrimaryArr.WaiterId;
                }
                // The pay type decides which method row is searched for. The same literal that
                // WXCardCheckOut writes selects mWXCardRow, and any other value, including null,
                // selects mAliCardRow.
                if (mppc.PayType == "微信刷卡")
                {
                    if (mWXCardRow != null)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                        {
                            if (r.PaymentMethodId == mWXCardRow.Id)
                            {
                                AliPayDT[0].PaymentMethodId = r.PaymentMethodId;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (mAliCardRow != null)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                        {
                            if (r.PaymentMethodId == mAliCardRow.Id)
                            {
                                AliPayDT[0].PaymentMethodId = r.PaymentMethodId;
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                // The looked-up table has no rows on this branch and is reused to hold the new
                // row. PayAmount comes from mppc.PayAmount, separately from the received and
                // buyer-paid amounts, and nothing is recomputed. Example: PayAmount 100,
                // ReceiptAmount 90 and PlatformDiscount 10 are stored exactly as given.
                AliPayDT.Clear();
                NewMealBusinessDataSet.Meal_AliPayLogsRow tmp = AliPayDT.NewMeal_AliPayLogsRow();
                tmp.ArrangedTableId = mPrimaryArr.Id;
                tmp.AliPayDateTime = HsHotelEnvironment.GetServerDatetime();
                tmp.BillId = mbillRow.Id;
                tmp.BillNo = mppc.MobilePaymentId;
                tmp.PayAmount = mppc.PayAmount;
                tmp.PayText = string.Empty;
                tmp.Status = 100;    //支付成功
                tmp.OperatorId = HsHotelEnvironment.CurrentOperator.Id;
                tmp.OperateDatetime = HsHotelEnvironment.GetServerDatetime();
                tmp.DiningTableId = tableRow.Id;
                tmp.DiningTableNo = tableRow.DiningTableNo;
                tmp.DiningTableName = tableRow.DiningTableName;
                tmp.ArrangedDateTime = mPrimaryArr.ArrangeDatetime;
                tmp.VolumeOfConsumption = mVolumeOfConsumption;
                tmp.SerialNo = mSerialNo;
                tmp.MealBillNo = mbillRow.No;
                tmp.ReceiptAmount = mppc.ReceiptAmount;
                tmp.BuyerPayAmount = mppc.BuyerPayAmount;
                tmp.PointAmount = mppc.PointAmount;
                tmp.SellerDiscount = mppc.SellerDiscount;
                tmp.PlatformDiscount = mppc.PlatformDiscount;

                if (!mPrimaryArr.IsWaiterIdNull())
                {
                    tmp.WaiterId = mPrimaryArr.WaiterId;
                }
                // The method choice repeats the rule above for the new row. When no matching
                // method is found, PaymentMethodId stays unset.
                if (mppc.PayType == "微信刷卡")
                {
                    if (mWXCardRow != null)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                        {
                            if (r.PaymentMethodId == mWXCardRow.Id)
                            {
                                tmp.PaymentMethodId = r.PaymentMethodId;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (mAliCardRow != null)
                    {
                        foreach (NewMealBusinessDataSet.Meal_PaymentListRow r in mPayListDT)
                        {
                            if (r.PaymentMethodId == mAliCardRow.Id)
                            {
                                tmp.PaymentMethodId = r.PaymentMethodId;
                                break;
                            }
                        }
                    }
                }
                tmp.PayType = mppc.PayType;
                tmp.TelCreateNo = mppc.TelCreateNo;
                AliPayDT.AddMeal_AliPayLogsRow(tmp);
            }
            // Scan payments of either kind are saved through the same adapter method that the
            // WeChat path uses.
            billTa.WXCardCheckOut(AliPayDT);
        }
    }
}

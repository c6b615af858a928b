/*
 * Wraps the return-sale data access in DBReturnSale and holds the bill reversal workflow.
 * ReverseBill authorises the operator directly, by card through UseCard, or by an approver dialog.
 * It then checks the bill, asks for a reason, and either cancels a takeaway bill or reverses a
 * dine-in one with its club card saving adjustment. UseCard stores the card holder in a field that
 * ReverseBill reads afterwards to name the approver in its log.
 */
using System;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.Generic;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    public class ReturnSale  
    {
        /// <summary>
        /// The cast in GetCurrentNo requires this object to also implement IAutoIncrease; otherwise
        /// that call throws InvalidCastException.
        /// </summary>
        IReturnSale returnSale = new DBReturnSale();

        public Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales()
        {
            return returnSale.GetReturnSales();
        }

        public int Update(Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.ReturnSalesDataTable returnSales)
        {
            return returnSale.Update(returnSales);
        }

        /// <summary>
        /// Returns the data layer's result; CurrentValue is passed by ref and ErrorMsg is filled as
        /// an out value.
        /// </summary>
        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            return ((IAutoIncrease)returnSale).GetCurrentNo(ref CurrentValue,out ErrorMsg);
        }

        public Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSet.ReturnSalesDataTable GetReturnSales(bool IsActive)
        {
            return returnSale.GetReturnSales(IsActive);
        }

        public int DeleteReturnSaleById(int ReturnSaleId)
        {
            return returnSale.DeleteReturnSaleById(ReturnSaleId);
        }

        public MealBusinessBaseInfoDataSet.ReturnSalesRow GetReturnSaleById(int ReturnSaleId)
        {
            return returnSale.GetReturnSaleById(ReturnSaleId);
        }

        private void ReverseBill(string mBillId, Guid fastFoodTableId)
        {
            // Authorisation is skipped when the operator's EmployeeNo is "001" or the operator's
            // permits include ReverseApprover; otherwise one of the two paths below must succeed,
            // or the method returns without changes.
            if (HsHotelEnvironment.CurrentOperator.EmployeeNo != "001" && !HsHotelEnvironment.Permit.Keys.Contains("ReverseApprover"))
            {
                if (MealEnvironment.IsUseCard4Empower)
                {
                    // The first argument is the action label used in UseCard's messages and log;
                    // the second is the control name that the card holder's actions must contain.
                    bool UsedCard = UseCard("返位", "ReverseApprover");
                    if (UsedCard == false)
                        return;
                }
                else
                {
                    FrmReverseApprover ReverseApprover = new FrmReverseApprover();
                    ReverseApprover.ShowDialog();
                    // Any result other than OK, including closing the dialog, ends the reversal.
                    if (ReverseApprover.DialogResult != System.Windows.Forms.DialogResult.OK)
                        return;
                }
            }

            MealBusiness mealBusiness = new MealBusiness();
            DiningTable diningTable = new DiningTable();
            // mBillId must be a GUID string; the constructor throws FormatException otherwise.
            Guid BillId = new Guid(mBillId);
            var bill = mealBusiness.GetABill(BillId);
            DateTime bizDate = bill.BusinessDate;

            //修改：不管什么账单，只要已经下账了，就不让返位了（因为日结的时候会自动将已关闭和废弃的账单下账）
            if (!bill.IsCheckedOut)
            {
                HshotelMessage.CheckInformationMessage("账单结账状态错误，不能返位，请重新查询");
                return;
            }

            // Only a non-null, non-zero result lets the reversal go on; null or 0 is treated as a
            // bill already closed by day end.
            int? rr = new Meal_BillsTableAdapter().CheckBillNotDayMove(BillId);
            if (rr == null || rr == 0)
            {
                HshotelMessage.CheckInformationMessage("已经日结的账单不能返位");
                return;
            }

            // A locked business date blocks reversal of any bill from that date.
            if (MealEnvironment.IsBusinessDateLock(bizDate))
            {
                HshotelMessage.CheckInformationMessage(bizDate.ToString("yyyy-MM-dd") + "的数据已进入财务系统，不能再返位!\r\n如果确实要返位，请联系总部。");
                return;
            }

            //如果要返位的账单是外卖账单，则提示体现不可恢复
            if (bill.SaleType == (int)EnumSaleType.TakeAway)
            {
                bool deleteconfirm = HshotelMessage.DeleteQueryMessage("单据将被删除，不能恢复，是否继续？");
                if (deleteconfirm == false)
                    return;
            }

            //获取返位原因
            FrmReverseBill FrmReverseBill = new FrmReverseBill();
            // The reason is asked for only after the bill-level checks pass; for dine-in bills the
            // table and payment checks still follow and can abort after it was entered.
            FrmReverseBill.ShowDialog();
            if (FrmReverseBill.DialogResult != System.Windows.Forms.DialogResult.OK)
                return;

            string strReason = FrmReverseBill.Reason;
            //外卖不返位
            if (bill.SaleType == (int)EnumSaleType.TakeAway)
            {
                try
                {
                    int? takeAwayReasonReturnId = null;
                    // takeAwayReasonReturnId is passed by ref for the adapter to fill and is not
                    // read afterwards.
                    new Meal_BillsTableAdapter().CancelATakeAwayBill(BillId, strReason, HsHotelEnvironment.CurrentOperator.Id, ref takeAwayReasonReturnId);
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this text is not reported; control falls
                    // through to the success message and log as if the cancel had worked.
                    if (!ex.Message.Contains("的计算列 'Dues4Food' 存储的元数据与列定义不匹配"))
                    {
                        HshotelMessage.CheckInformationMessage("返位出错，" + ex.Message);
                        return;
                    }
                }
                HshotelMessage.CheckInformationMessage("返位成功");
                new OperateLog().Log(HsHotelEnvironment.CurrentOperator.EmployeeNo, "餐饮前台", "返位", "外卖账单，账单号：" + bill.BillNo + "，返位原因：" + strReason);
                return;
            }

            // Dine-in bills need their table from the view; null stops the reversal.
            MealBusinessDataSet.V_DiningTablesRow drDiningTable = diningTable.GetAV_DiningTable(bill.DiningTableId);
            if (drDiningTable == null)
            {
                HshotelMessage.CheckInformationMessage("账单对应的台位停用或者不存在");
                return;
            }

            MealReportsDataSet.V_PaymentListDataTable mPaymentLists = new MealReportsDataSet.V_PaymentListDataTable();
            mPaymentLists = mealBusiness.GetPaymentList(BillId);
            //如果使用挂账，将不可返位
            if (MealEnvironment.IsUseSpiritInterFace)
            {
                bool UseSpiritForInterface = false;
                // Any payment line using the configured Spirit payment method blocks the reversal;
                // the scan stops at the first match.
                foreach (MealReportsDataSet.V_PaymentListRow mPaymentList in mPaymentLists)
                {
                    if (mPaymentList.PaymentMethodId == MealEnvironment.SpiritPaymentMethodId)
                    {
                        UseSpiritForInterface = true;
                        break;
                    }
                }
                if (UseSpiritForInterface)
                {
                    HshotelMessage.CheckInformationMessage("结算方式中使用了挂账，不能返位");
                    return;
                }
            }

            //如果是快餐最后做一次清台，修改状态为“预订”
            if (MealEnvironment.IsFastFood)
            {
                // For fast food, only the table passed in as fastFoodTableId, and only while it is
                // Reserved, is cleared back to Reserved before the reversal; a failure here aborts
                // before anything is reversed.
                if (drDiningTable.Id.Equals(fastFoodTableId))
                {
                    if ((EnumDiningTableStatus)drDiningTable.TableStatus == EnumDiningTableStatus.Reserved)
                    {
                        try
                        {
                            mealBusiness.ClearATable(drDiningTable.Id, EnumDiningTableStatus.Reserved);
                        }
                        catch (Exception ex)
                        {
                            HshotelMessage.CheckInformationMessage(string.Format("台位“{0}（{1}）”返位失败，", drDiningTable.DiningTableNo, drDiningTable.DiningTableName) + ex.Message);
                            return;
                        }
                    }
                }
            }


            // Savings stays 0 when the bill has no club card number or no saving log is found for
            // it.
            decimal Savings = 0;
            string BillNo = bill.BillNo;

            try
            {
                //如果是会员账单，则获取积分的调整值
                CRMBLLDataSet.V_ClubCardSavingLogsDataTable dtAdjustment = new Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSet.V_ClubCardSavingLogsDataTable();
                Obneza.CRM.SavingAdjustment s = new Obneza.CRM.SavingAdjustment();
                if (!bill.IsClubCardNoNull())
                {
                    // The latest saving log for this bill number supplies the adjustment value
                    // handed to ReverseABill.
                    CRMBLLDataSet.V_ClubCardSavingLogsRow drAdjustment = s.GetlastSavingLog(bill.BillNo);
                    if (drAdjustment != null)
                    {
                        Savings = drAdjustment.AdjustmentValue;
                    }
                }

                bool ret = false;

                // A false result shows a failure message and writes no log; exceptions go to the
                // catch below.
                ret = mealBusiness.ReverseABill(BillId, strReason, Savings);

                if (ret)
                {
                    HshotelMessage.CheckInformationMessage("返位成功");
                    // DrowEmployee4Card is set only by UseCard and is not cleared here, so it
                    // names whichever card was last read on this instance.
                    if (DrowEmployee4Card == null)
                    {
                        new OperateLog().Log(HsHotelEnvironment.CurrentOperator.EmployeeNo, "餐饮前台", "返位", "台位号：" + drDiningTable.DiningTableNo + "，账单号：" + bill.BillNo + "，返位原因："+strReason);
                    }
                    else
                    {
                        new OperateLog().Log(HsHotelEnvironment.CurrentOperator.EmployeeNo, "餐饮前台", "返位", "台位号：" + drDiningTable.DiningTableNo + "，账单号：" + bill.BillNo +
                            "，返位原因：" + strReason + "，批准人：" + DrowEmployee4Card.EmployeeNo + DrowEmployee4Card.EmployeeName);
                    }
                }
                else
                {
                    HshotelMessage.CheckInformationMessage("返位失败");
                }
            }
            catch (Exception ex)
            {
                // Database errors are mapped by message text: the truncation text means the table
                // has an open bill, and the Cnst_DiningTables_No constraint name means an open
                // reversed bill; any other message is shown as is.
                if (ex.Message.Contains("将截断字符串或二进制数据"))
                {
                    HshotelMessage.CheckInformationMessage("台位有未结账单据，请结账后再返位");
                }
                else if (ex.Message.Contains("Cnst_DiningTables_No"))
                {
                    HshotelMessage.CheckInformationMessage("台位有未结账的返位账单，请结账后再返位");
                }
                else
                {
                    HshotelMessage.CheckInformationMessage(ex.Message);
                }

                return;
            }
        }

        /// <summary>
        /// Set by UseCard to the card holder, or to null when the card number is not registered;
        /// read by ReverseBill for the log.
        /// </summary>
        Obneza.HsHotelDAL.EmployeeDataSet.EmployeesRow DrowEmployee4Card;
        /// <summary>
        /// Actions of the last card holder, filled in UseCard and scanned there for the required
        /// permit.
        /// </summary>
        Obneza.HsHotelDAL.EmpowermentDataSet.ActionsDataTable mpermit4Card;


        /// <summary>
        /// Returns true only when the card dialog ends with OK, the card number belongs to an
        /// employee, and that employee's actions include permit; each failure shows a message,
        /// except a cancelled dialog, which returns false silently.
        /// </summary>
        private bool UseCard(string oper, string permit)
        {
            string authCardSerialnumber = string.Empty;
            HshotelMessage.CheckInformationMessage("没有" + oper + "权限，请使用授权卡！");
            frmCardLogin frmLogin = new frmCardLogin();
            frmLogin.ShowDialog();
            if (frmLogin.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                authCardSerialnumber = frmLogin.txtEmployeeCardNo.Text.Trim();
                DrowEmployee4Card = new Employee().GetAnEmployeeByCardNo(authCardSerialnumber);
                if (DrowEmployee4Card == null)
                {
                    HshotelMessage.CheckInformationMessage("授权卡未登记！");
                    return false;
                }

                mpermit4Card = new Operator().GetActionsByOperator(DrowEmployee4Card.EmployeeNo);
                bool flag = false;

                foreach (EmpowermentDataSet.ActionsRow row in mpermit4Card)
                {
                    if (row.ControlName == permit)
                    {
                        flag = true;
                        break;
                    }
                }

                if (!flag)
                {
                    HshotelMessage.CheckInformationMessage("授权卡没有" + oper + "权限");
                    return false;
                }

                //记录操作日志
                new OperateLog().Log("前台收银", oper, 
                    HsHotelEnvironment.CurrentOperator.EmployeeName + "使用授权卡" + authCardSerialnumber);
                return true;

            }
            return false;
        }

        //外卖取消
        public void CancelATakeAwayBill(Guid mBillId, string mReason, ref int? MrrId)
        {
            // The three strings start empty and are filled by GetCancelBillString for this bill;
            // the first two go to the adapter with the reason and the current operator's id, and
            // MrrId is passed by ref for the adapter to set.
            string ChangedByHsOther = string.Empty;
            string ChangedByWmOther = string.Empty;
            string ChangedByKdsOther = string.Empty;
            new WXMessage().GetCancelBillString(mBillId, out ChangedByHsOther, out ChangedByWmOther, out ChangedByKdsOther);

            new Meal_BillsTableAdapter().CancelATakeAwayBill(mBillId, mReason, ChangedByHsOther, ChangedByWmOther, HsHotelEnvironment.CurrentOperator.Id, ref MrrId);
        }
    }
}

/*
 * Links meal checkout to an external waiter program kept under the application folder. It decides
 * whether that program can be used, starts it, and swaps values with it through the config section
 * of an INI file. It can also post a message to a window whose handle is read from that file, and
 * it settles table bills from payment text. CheckJKSettings must run after PaymentMethodsDT is
 * assigned, because it picks the payment rows and the executable path that the later calls rely
 * on. JkPayBill turns the text into rows through AddPayRow and drives one NewCheckOut instance;
 * failures are logged through RunTimeLogs and nothing is returned to the caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace Obneza.Meal
{
    public class JKCloudClass
    {
        #region ini配置文件访问函数
        /// <summary>
        /// Win32 profile API; CharSet.Unicode binds the wide-character variant, and SetLastError
        /// makes failures readable through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString,
            string lpFileName);

        /// <summary>
        /// Returns the number of characters copied into lpReturnedString, which is cut to fit
        /// nSize.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
            StringBuilder lpReturnedString, int nSize, string lpFileName);
        #endregion

        /// <summary>
        /// Queues the message on the target window's thread and returns without waiting for it to
        /// be handled; the void declaration drops the BOOL result.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        #region 属性定义部分
        /// <summary>
        /// Starts false and is raised by CheckJKSettings once all its checks pass; callers may also
        /// change it through IsUseJKCloud.
        /// </summary>
        private bool isUseJKCloud;

        public bool IsUseJKCloud
        {
            get { return isUseJKCloud; }
            set { isUseJKCloud = value; }
        }

        /// <summary>
        /// 餐饮付款方式集合
        /// </summary>
        private HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable mPaymentMethodsDT;

        /// <summary>
        /// Must be assigned before CheckJKSettings, which scans it, and before JkPayBill, which
        /// hands it to NewCheckOut.
        /// </summary>
        public HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsDataTable PaymentMethodsDT
        {
            get { return mPaymentMethodsDT; }
            set { mPaymentMethodsDT = value; }
        }

        /// <summary>
        /// Row used for payment code 21; stays null until CheckJKSettings finds a matching name.
        /// </summary>
        private HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow mWeiTicketPayMethodRow = null;

        public HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow WeiTicketPayMethodRow
        {
            get { return mWeiTicketPayMethodRow; }
            set { mWeiTicketPayMethodRow = value; }
        }

        /// <summary>
        /// Row used for payment code 22; CheckJKSettings requires it together with the code 21 row.
        /// </summary>
        private HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow mWeiZhifuPayMethodRow = null;

        public HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow WeiZhifuPayMethodRow
        {
            get { return mWeiZhifuPayMethodRow; }
            set { mWeiZhifuPayMethodRow = value; }
        }


        /// <summary>
        /// Row used for payment code 23; CheckJKSettings does not require it, so JkPayBill drops
        /// the whole settlement if code 23 appears while this is null.
        /// </summary>
        private HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow mWeiChuZiPayMethodRow = null;

        public HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow WeiChuZiPayMethodRow
        {
            get { return mWeiChuZiPayMethodRow; }
            set { mWeiChuZiPayMethodRow = value; }
        }

        /// <summary>
        /// Filled by CheckJKSettings only after the code 21 and 22 rows are found; stays empty
        /// otherwise.
        /// </summary>
        private string mJinKangCloudExe = string.Empty;

        public string JinKangCloudExe
        {
            get { return mJinKangCloudExe; }
            set { mJinKangCloudExe = value; }
        }

        #endregion

        #region 成员函数
        /// <summary>
        /// Turns the integration on only when the MealEnvironment switch is set, the payment table
        /// holds the rows for codes 21 and 22, and KingCome\KingComeWaiter.exe exists under the
        /// base directory. Any failed check returns early and leaves isUseJKCloud as it was.
        /// </summary>
        public void CheckJKSettings()
        {
            if (!MealEnvironment.IsUseJKCloud)//没有启用锦康配置，直接返回
                return;
            if (this.mPaymentMethodsDT != null && this.mPaymentMethodsDT.Rows.Count > 0)
            {
                // Each match overwrites its field, so if several rows share a name the last one in
                // table order is kept.
                foreach (HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow payMethodRow in this.mPaymentMethodsDT)
                {
                    if (payMethodRow.PaymentMethodName == "微卡券")
                        this.mWeiTicketPayMethodRow = payMethodRow;
                    if (payMethodRow.PaymentMethodName == "微支付")
                        this.mWeiZhifuPayMethodRow = payMethodRow;
                    if (payMethodRow.PaymentMethodName == "微储值")
                        this.mWeiChuZiPayMethodRow = payMethodRow;
                }

                // The code 23 row is optional here; only these two must be present.
                if (this.mWeiTicketPayMethodRow == null || this.mWeiZhifuPayMethodRow == null)
                    return;
            }
            else
                return;
            // BaseDirectory normally ends with a separator, which is why the relative path is
            // appended without adding one.
            this.mJinKangCloudExe = AppDomain.CurrentDomain.BaseDirectory;
            this.mJinKangCloudExe += @"KingCome\KingComeWaiter.exe";
            if (!File.Exists(mJinKangCloudExe))
                return;
            this.isUseJKCloud = true;
        }

        /// <summary>
        /// Launches the path built by CheckJKSettings, so call it only after that method has set
        /// the path; Process.Start throws when the file name is empty.
        /// </summary>
        public void RunJkCloudExe()
        {
            Process.Start(this.mJinKangCloudExe);
        }

        /// <summary>
        /// Stores mFormId as text under key mFormType in the config section; for example, id 5
        /// becomes mFormType=5. Exceptions are swallowed, and the Win32 result is ignored.
        /// </summary>
        public void RegisterFormId(string mFormType, int mFormId)
        {
            try
            {
                WritePrivateProfileString("config", mFormType, mFormId.ToString(), "C:\\Windows\\kingcome_v8.ini");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads a key from the config section into a 255-character buffer. A missing key yields
        /// the default "空", longer values come back cut short, and the result is never null.
        /// </summary>
        public string GetIniParaValue(string mParaItem)
        {
            StringBuilder sbIniValue = new StringBuilder(255);
            // The returned character count is not used; the value comes from the buffer.
            int iniSize = GetPrivateProfileString("config", mParaItem, "空", sbIniValue, 255, "C:\\Windows\\kingcome_v8.ini");
            return sbIniValue.ToString();
        }

        /// <summary>
        /// Writes to the same file and section as GetIniParaValue, but unlike RegisterFormId it
        /// does not catch exceptions.
        /// </summary>
        public void SetIniParaValue(string mParaItem, string mParaValue)
        {
            WritePrivateProfileString("config", mParaItem, mParaValue, "C:\\Windows\\kingcome_v8.ini");
        }

        /// <summary>
        /// Reads the window handle stored under handle_kingcome and posts message 1282 to it with
        /// zero parameters. When the key is absent, the default text fails to parse and the method
        /// returns without posting.
        /// </summary>
        public void SendMessage()
        {
            string handle_text = this.GetIniParaValue("handle_kingcome");
            long handle_value = 0;
            try
            {
                handle_value = Convert.ToInt64(handle_text);
            }
            catch (Exception)
            {
                return;
            }
            PostMessage((IntPtr)handle_value, 1282, 0, 0);
        }

        /// <summary>
        /// Settles one table's bill from text such as C210;21,20;22,5, meaning table C210 pays 20
        /// by code 21 and 5 by code 22. A malformed pair, unknown code or unreadable amount aborts
        /// everything before any payment is made, while empty segments and non-positive amounts are
        /// skipped.
        /// </summary>
        public void JkPayBill(string mPayText)
        {
            //收银记录格式：台号;付款方式id,付款金额;付款方式id,付款金额;...
            //如：C210;21,20 表示台号C210用付款方式21付款20

            string[] payRecords = mPayText.Split(';');
            // The text needs the table number plus at least one payment segment; text without ';'
            // splits into a single element.
            if (payRecords.Length < 2)//付款信息不足2行，取消结账
                return;
            string diningTableNo = string.Empty;
            diningTableNo = payRecords[0];
            string invoiceNo = string.Empty;
            // Stays zero and is passed to PayBill as the counter discount rate.
            decimal counterDiscountRate = 0.0M;

            if (diningTableNo == string.Empty)
                return;

            // This one instance serves the bill lookup, the pay-info setup and the final payment,
            // so those calls share its state and run in that order.
            NewCheckOut mNewCheckOut = new NewCheckOut();
            mNewCheckOut.PaymentMethodsDT = this.mPaymentMethodsDT;
            mNewCheckOut.IsDontShowMessage = true;
            //获取台位账单信息
            Guid billId = mNewCheckOut.GetBillIdByDiningTableNo(diningTableNo);
            // Guid.Empty means no bill was found for the table number, so nothing is paid.
            if (billId == Guid.Empty)
                return;

            HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable paylistDT = new HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable();
            // Starts at 1 because element 0 is the table number; a trailing ';' leaves an empty
            // segment, which is skipped.
            for (int i = 1; i < payRecords.Length; i++)
            {
                if (payRecords[i] == string.Empty)
                    continue;
                string[] payRecord = payRecords[i].Split(',');
                // A segment without a comma cannot give both method and amount, so the whole
                // settlement is dropped rather than paying a partial list.
                if (payRecord.Length < 2)
                    return;

                decimal payAmount = 0.00M;
                try
                {
                    // Convert.ToDecimal uses the current culture, so "20.5" reads as 20.5 only
                    // where '.' is the decimal separator.
                    payAmount = Convert.ToDecimal(payRecord[1]);
                }
                catch (Exception)
                {
                    return;
                }
                // Non-positive amounts add no row instead of aborting; for example, "21,0" is
                // skipped.
                if (payAmount <= 0)
                    continue;
                if (payRecord[0] == "21")//微卡券
                {
                    AddPayRow(paylistDT, this.mWeiTicketPayMethodRow, payAmount, billId);
                }
                else if (payRecord[0] == "22")//微支付
                {
                    AddPayRow(paylistDT, this.mWeiZhifuPayMethodRow, payAmount, billId);
                }
                else if (payRecord[0] == "23")//微储值
                {
                    // Because CheckJKSettings leaves this row optional, its absence ends the
                    // settlement here.
                    if (this.mWeiChuZiPayMethodRow == null)
                        return;
                    AddPayRow(paylistDT, this.mWeiChuZiPayMethodRow, payAmount, billId);
                }
                else
                    return;
            }

            // Zero stands for success; the error paths replace it with a 50xx code.
            int mReturnBillCode = 0;
            string mBillText = "";
            try
            {
                mNewCheckOut.IniMealBusiness();
                HsHotelDAL.MealDAL.MealReportsDataSet.V_BillsDataTable billsPaidDT = new HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters.V_BillsTableAdapter().GetDataByBillId(billId);
                // If V_Bills has no row for this bill id, the bill is taken as already settled, so
                // the method logs that and stops.
                if (billsPaidDT == null || billsPaidDT.Rows.Count < 1)
                {
                    Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", "已结账");
                    return;
                }

                Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", "初始化账单");
                // Prepares pay info for the bill's dining table; mPrimaryArr, which the loop below
                // reads, is used only after this call.
                mNewCheckOut.IniPayInfo(billsPaidDT[0].DiningTableId, null);
                foreach (HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListRow payRow in paylistDT)
                {
                    // AddPayRow set ArrangedTableId to the bill id; here each row gets the primary
                    // arrangement's id before the list is handed over.
                    payRow.ArrangedTableId = mNewCheckOut.mPrimaryArr.Id;
                }
                mNewCheckOut.PayListDT = paylistDT;
                Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", "统计账单信息");
                mNewCheckOut.SetCheckOutPro();
                Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", "统计账单信息完成");
            }
            catch (Exception ex)
            {
                // The code is picked by matching substrings of the exception message, so it
                // follows the exact wording thrown; on this path the method returns right after
                // choosing it.
                Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", ex.Message);
                if (ex.Message.Contains("台位已结账"))
                    mReturnBillCode = 5006;//台位已结账
                else if (ex.Message.Contains("已经被删除"))
                    mReturnBillCode = 5007;//账单已经被删除
                else if (ex.Message.Contains("落单所有菜例"))
                    mReturnBillCode = 5008;//菜例未落单
                else if (ex.Message.Contains("被其他收银台停用"))
                    mReturnBillCode = 5009;//服务器停用
                else if (ex.Message.Contains("有空套餐或者菜例价格全为零的套餐"))
                    mReturnBillCode = 5010;//有空套餐
                else
                    mReturnBillCode = 5011;//其它错误
                return;
            }

            mBillText = "";
            try
            {
                // Pays using the rows assigned to PayListDT, with an empty bill text, empty Guids,
                // zero for the fifth argument and the zero discount rate.
                mNewCheckOut.PayBill(mBillText, System.Guid.Empty, Guid.Empty, "", 0, counterDiscountRate, "餐饮挂客房账", false);
            }
            catch (Exception ex)
            {
                Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", ex.Message);

                // Same mapping as the earlier catch plus 5012 and 5014, with shorter match texts
                // for 5008 and 5010.
                if (ex.Message.Contains("台位已结账"))
                    mReturnBillCode = 5006;//台位已结账
                else if (ex.Message.Contains("已经被删除"))
                    mReturnBillCode = 5007;//账单已经被删除
                else if (ex.Message.Contains("菜例未落单"))
                    mReturnBillCode = 5008;//菜例未落单
                else if (ex.Message.Contains("被其他收银台停用"))
                    mReturnBillCode = 5009;//服务器停用
                else if (ex.Message.Contains("有空套餐"))
                    mReturnBillCode = 5010;//有空套餐
                else if (ex.Message.Contains("付款金额与结账金额不等"))
                    mReturnBillCode = 5012;//金额不等
                else if (ex.Message.Contains("有新菜例上传"))
                    mReturnBillCode = 5014;//有新菜例上传
                else
                    mReturnBillCode = 5011;//其它错误
            }
            // Logs 0 when PayBill succeeded, otherwise the code chosen in the catch.
            Obneza.HsHotelDAL.RunTimeLogs.RunLog("JinKang", "JinKang", mReturnBillCode.ToString());
        }

        /// <summary>
        /// Appends one payment row with a new Id, the bill id, the method row's Id and the amount.
        /// mPayMethodRow must not be null, because its Id is read.
        /// </summary>
        private void AddPayRow(HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListDataTable mPayDT,
            HsHotelDAL.HotelBaseInfoDataSet.PaymentMethodsRow mPayMethodRow, decimal mPayAmount, System.Guid mBillId)
        {
            HsHotelDAL.MealDAL.NewMealBusinessDataSet.Meal_PaymentListRow mPayRow = mPayDT.NewMeal_PaymentListRow();
            mPayRow.Id = Guid.NewGuid();
            mPayRow.BillId = mBillId;
            mPayRow.PaymentMethodId = mPayMethodRow.Id;
            mPayRow.PayAmount = mPayAmount;
            mPayRow.ArrangedTableId = mBillId;
            mPayDT.AddMeal_PaymentListRow(mPayRow);
        }
        #endregion
    }
}

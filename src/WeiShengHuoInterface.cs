/*
 * Links meal checkout to a member-card service. It finds a card and its coupons through one of
 * several backends, holds them in shared in-memory DataTables, saves or resets them against the
 * current bill, and builds the signed requests and receipt texts used when paying. InterFaceType
 * picks the backend for card lookups: 1 and 2 go through WXMessage, other values use a signed HTTP
 * query whose XML reply AskNet parses, and WshClass handles phone lookups, cashier matching and
 * deal previews. The card, coupon, card-payment and used-coupon tables, together with mBillId and
 * mArrDT, are state shared by all methods. A typical sequence is IniWeiShengHuoInterface, then
 * GetBillInfo or IniCardInfo for a bill, then GetCardInfo, CreatePayInfo and SaveWshCardCoupons.
 * Many methods show a message box and return false on failure, while WshQueryAward, CreatePayInfo
 * and GetWshCashier throw to the caller instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters;
using Obneza.Generic;
using System.Net;
using System.IO;
using WeiShengHuoDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;
using NewMealBusinessDataSetTableAdapters = Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Meal {
    /// <summary>
    /// One instance holds the card session of one bill at a time; each loading method replaces the
    /// shared tables, so using an instance for a second bill overwrites what was kept for the
    /// first.
    /// </summary>
    public class WeiShengHuoInterface {
        
        /// <summary>
        /// Store number sent as store_no in the legacy query, config and reverse strings;
        /// IniWeiShengHuoInterface copies it from MealEnvironment.WshStoreNo.
        /// </summary>
        private string mStoreNo = string.Empty;

        public string StoreNo {
            get { return mStoreNo; }
            set { mStoreNo = value; }
        }
       
        /// <summary>
        /// POS number sent as pos_no in the same legacy query, config and reverse strings.
        /// </summary>
        private string mPosNo = string.Empty;

        public string PosNo {
            get { return mPosNo; }
            set { mPosNo = value; }
        }

        /// <summary>
        /// Plain POS password; the requests use only its hash, which is kept in mMd5Pwd.
        /// </summary>
        private string mPosPwd = string.Empty;
        private string mMd5Pwd = string.Empty;

        public string PosPwd {
            get { return mPosPwd; }
            set { 
                mPosPwd = value;
                // Writing the property recomputes the hash, so PosPwd must be set before
                // CreateActString signs a request; writing mPosPwd directly would leave the old
                // hash in place.
                mMd5Pwd = GetMd5String(mPosPwd);
            }
        }
        
        /// <summary>
        /// Base address of the legacy query API. IniWeiShengHuoInterface and
        /// CheckWeiShengHuoInterface read it from environment settings and fall back to a built-in
        /// default; CreateActString puts it in front of every signed request.
        /// </summary>
        private string mWshAddress = string.Empty;
        /// <summary>
        /// Stored-value amount to charge; ValidationBalanceCode sends it to WXMessage and then
        /// writes it as text into the card row.
        /// </summary>
        private decimal mUseAmount;

        public decimal UseAmount {
            get { return mUseAmount; }
            set { mUseAmount = value; }
        }

        /// <summary>
        /// Receipt text that lists used coupons, rebuilt by CreateWhyInfoString.
        /// </summary>
        private string mWhyTicketList = string.Empty;

        public string WhyTicketList {
            get { return mWhyTicketList; }
            set { mWhyTicketList = value; }
        }

        /// <summary>
        /// Receipt text with the card number or mobile, balances and points, rebuilt by
        /// CreateWhyInfoString.
        /// </summary>
        private string mWhyCardInfo = string.Empty;

        public string WhyCardInfo {
            get { return mWhyCardInfo; }
            set { mWhyCardInfo = value; }
        }

        /// <summary>
        /// Card rows of the current bill; the payment, save, validation and bill methods read only
        /// row 0 as the active card.
        /// </summary>
        private WeiShengHuoDataSet.Meal_WshCardsDataTable mWshCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
        private WeiShengHuoDataSet.Meal_WshCouponsDataTable mWshCouponDT = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
        /// <summary>
        /// Starts as null, unlike the two tables above. IniCardInfo and DeleteWshCard create it,
        /// and ComputeWhyPayAmount calls FindById on it, so one of those must run first.
        /// </summary>
        private WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable mWhyCPDt;
        /// <summary>
        /// Same lifecycle as mWhyCPDt; it holds the coupons already used on each arranged table.
        /// </summary>
        private WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable mWhyUCDT;

        public WeiShengHuoDataSet.Meal_WshCardsDataTable WshCardDT {
            get { return mWshCardDT; }
            set { mWshCardDT = value; }
        }

        public WeiShengHuoDataSet.Meal_WshCouponsDataTable WshCouponDT {
            get { return mWshCouponDT; }
            set { mWshCouponDT = value; }
        }

        public WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable WhyCPDt
        {
            get { return mWhyCPDt; }
            set { mWhyCPDt = value; }
        }

        public WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable WhyUCDT
        {
            get { return mWhyUCDT; }
            set { mWhyUCDT = value; }
        }

        /// <summary>
        /// Key used to load, save and delete card rows; while it is Guid.Empty, CreateWhyInfoString
        /// produces no text.
        /// </summary>
        private Guid mBillId = Guid.Empty;

        public Guid BillId {
            get { return mBillId; }
            set { mBillId = value; }
        }

        /// <summary>
        /// Bill number passed with the SMS code by ValidationBalanceCode.
        /// </summary>
        private string mBillNo = string.Empty;

        public string BillNo {
            get { return mBillNo; }
            set { mBillNo = value; }
        }
        /// <summary>
        /// Card number from the last GetCardInfo(string, string) call, put into the legacy query
        /// string.
        /// </summary>
        private string mCardNo = string.Empty;
        /// <summary>
        /// Used coupon ids joined by semicolons, e.g. "c1;c2;c3", rebuilt by CreatePayInfo,
        /// GetBillInfo and CreateWhyInfoString.
        /// </summary>
        private string mUseCouponList = string.Empty;
        /// <summary>
        /// Points the service will award, kept as text; empty or "0" means no award message is
        /// shown.
        /// </summary>
        private string mPayPoint = string.Empty;

        /// <summary>
        /// Used coupons grouped by name with counts, built together with mUseCouponList.
        /// </summary>
        public string mUseCouponInfo=string.Empty;

        /// <summary>
        /// Arranged tables of the bill. When it is filled, IniCardInfo and ComputeWhyPayAmount
        /// gather payments and coupons per table id, and CreateWhyInfoString skips reloading them
        /// by bill id.
        /// </summary>
        private NewMealBusinessDataSet.Meal_ArrangedTablesDataTable mArrDT;

        public NewMealBusinessDataSet.Meal_ArrangedTablesDataTable ArrDT {
            get { return mArrDT; }
            set { mArrDT = value; }
        }
        /// <summary>
        /// The arranged table whose Id equals its own PrimaryArrangedTableId, found by GetBillInfo.
        /// </summary>
        private NewMealBusinessDataSet.Meal_ArrangedTablesRow mPrimaryArrRow;

        public NewMealBusinessDataSet.Meal_ArrangedTablesRow PrimaryArrRow {
            get { return mPrimaryArrRow; }
            set { mPrimaryArrRow = value; }
        }
        /// <summary>
        /// 微生活在线支付
        /// </summary>
        public bool IsWshPay = false;

        /// <summary>
        /// Chooses the lookup path in GetCardInfo: 1 reads card info with an SMS code, 2 reads
        /// customer info, and other values use the signed legacy query; CreateWhyInfoString also
        /// branches on 2. Save and reset copy it into row 0, and IniCardInfo reads it back from the
        /// stored row.
        /// </summary>
        public int InterFaceType = 0;
        /// <summary>
        /// 微生活的一些信息
        /// </summary>
        public string mWshCardInfo = string.Empty;
        /// <summary>
        /// Legacy request sent by WshQueryAward; CreatePayInfo clears it, so the caller has to fill
        /// it again after that.
        /// </summary>
        public string QueryAwardString = string.Empty;
        /// <summary>
        /// Filled by CreatePayInfo with app id, key, shop id and deal number joined by commas, and
        /// only for cards that are not stored-value (IsDingYun) cards.
        /// </summary>
        public string ConsumerString = string.Empty;
        /// <summary>
        /// Cleared by CreatePayInfo; CreateReverseString returns its result instead of storing it
        /// here.
        /// </summary>
        public string ReverseString = string.Empty;

        /// <summary>
        /// 会员卡是否可更改
        /// </summary>
        public bool IsCantChange
        {
            get { return mIsCantChange; }
            set { mIsCantChange = value; }
        }

        private bool mIsCantChange = false; 
        /// <summary>
        /// Loads card rows by bill and saves, resets or deletes them together with the payment and
        /// coupon tables.
        /// </summary>
        private WeiShengHuoDataSetTableAdapters.Meal_WshCardsTableAdapter cardTa = new WeiShengHuoDataSetTableAdapters.Meal_WshCardsTableAdapter();

        private WeiShengHuoDataSetTableAdapters.Meal_WshCouponsTableAdapter couponTa = new WeiShengHuoDataSetTableAdapters.Meal_WshCouponsTableAdapter();

        /// <summary>
        /// Writes the single used-coupon row built by SaveWhyCoupon.
        /// </summary>
        private WeiShengHuoDataSetTableAdapters.Meal_WhyUseCouponsTableAdapter wucTa = new WeiShengHuoDataSetTableAdapters.Meal_WhyUseCouponsTableAdapter();

        private WeiShengHuoDataSetTableAdapters.UseCouponsListTableAdapter mUCLTa = new WeiShengHuoDataSetTableAdapters.UseCouponsListTableAdapter();
        private WeiShengHuoDataSetTableAdapters.UseWhyCardPayMentsTableAdapter mWCPTa = 
            new WeiShengHuoDataSetTableAdapters.UseWhyCardPayMentsTableAdapter();

        /// <summary>
        /// This adapter and the next one load card payments and used coupons, per arranged table in
        /// IniCardInfo and ComputeWhyPayAmount, or per bill in CreateWhyInfoString.
        /// </summary>
        private WeiShengHuoDataSetTableAdapters.Meal_WhyCardPayMentsTableAdapter mWCardPTa = new WeiShengHuoDataSetTableAdapters.Meal_WhyCardPayMentsTableAdapter();
        private WeiShengHuoDataSetTableAdapters.Meal_WhyUseCouponsTableAdapter mWUCTa = new WeiShengHuoDataSetTableAdapters.Meal_WhyUseCouponsTableAdapter();


        /// <summary>
        /// Totals of the merged card payments from ComputeWhyPayAmount: sums of deltaAmount,
        /// UseAmount and consumeAmount.
        /// </summary>
        private decimal mWhyTicketAmount = 0;
        private decimal mWhyWxamount = 0;
        private decimal mWhyScoreAmount = 0;

        public decimal WhyTicketAmount {
            get { return mWhyTicketAmount; }
            set { mWhyTicketAmount = value; }
        }

        public decimal WhyWxamount {
            get { return mWhyWxamount; }
            set { mWhyWxamount = value; }
        }

        public decimal WhyScoreAmount {
            get { return mWhyScoreAmount; }
            set { mWhyScoreAmount = value; }
        }

        /// <summary>
        /// 微生活接口初始化
        /// </summary>
        /// <returns></returns>
        public bool IniWeiShengHuoInterface() {
            // Only reads configuration and returns true in every case, because an empty address
            // setting falls back to the default.
            mStoreNo = MealEnvironment.WshStoreNo;
            mWshAddress = new Meal_EnvironmentSettingsTableAdapter().GetWshAddress();
            // A null or empty setting gets the built-in default, so CreateActString always has a
            // base address.
            if (mWshAddress == null || mWshAddress == string.Empty) { 
                mWshAddress = "http://scapi.tongcard.net/api_url";
            }
            return true;
        }

        /// <summary>
        /// 结帐时调用界面上的卡信息
        /// </summary>
        /// <param name="mbillid"></param>
        public void IniCardInfo(Guid mbillid)
        {
            // All four tables are replaced before loading so rows from an earlier bill never mix
            // in; the payment and used-coupon tables are created here even when no arranged tables
            // exist.
            mBillId = mbillid;
            mWshCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
            mWshCouponDT = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
            mWhyCPDt = new WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable();
            mWhyUCDT = new WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable();

            mWshCardDT = cardTa.GetDataByBillId(mBillId);
            mWshCouponDT = couponTa.GetDataByBillId(mBillId);

            // A stored card row of type 0 ends the method here. Per-table payments are then not
            // gathered, and IsWshPay keeps its previous value because the reset at the end is
            // skipped. Any other stored type is set to 2 for now and then replaced by the row's
            // own value further down.
            if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
            {
                if (mWshCardDT[0].InterfaceType == 0)
                {
                    InterFaceType = 0;
                    return;
                }
                else {
                    InterFaceType = 2;
                }
            }

            // Gathers the card payments and used coupons of every arranged table into the
            // bill-level tables. mArrDT must already be set; GetBillInfo sets it only when
            // IsRegionWeiXin is true. Unlike ComputeWhyPayAmount, rows are imported without
            // checking for duplicate Ids.
            if (mArrDT != null && mArrDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow mTRow in mArrDT)
                {
                    WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable lTWhyCPDt = mWCardPTa.GetDataByArrangedTableId(mTRow.Id);
                    if (lTWhyCPDt != null && lTWhyCPDt.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow lTRow in lTWhyCPDt)
                        {
                            mWhyCPDt.ImportRow(lTRow);
                        }
                    }

                    WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable lTWhyUCDT = mWUCTa.GetDataByArrangedTableId(mTRow.Id);
                    if (lTWhyUCDT != null && lTWhyUCDT.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WhyUseCouponsRow lTRow in lTWhyUCDT)
                        {
                            mWhyUCDT.ImportRow(lTRow);
                        }
                    }
                }
                // When there are payments but no stored card row, a card row is built from the
                // latest payment so the other methods still see a card.
                if (mWhyCPDt != null && mWhyCPDt.Rows.Count > 0 && mWshCardDT.Rows.Count < 1)
                {
                    WeiShengHuoDataSet.Meal_WhyCardPayMentsRow mWhyCPRow = null;
                    foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow lTRow in mWhyCPDt)
                    {
                        // Keeps the payment with the greatest PayDateTime: with payments at 10:00
                        // and 10:05 the 10:05 row wins, and on equal times the row seen first
                        // stays.
                        if (mWhyCPRow == null || mWhyCPRow.PayDateTime < lTRow.PayDateTime)
                        {
                            mWhyCPRow = lTRow;
                        }
                    }

                    WeiShengHuoDataSet.Meal_WshCardsRow tNewWSCRow = mWshCardDT.NewMeal_WshCardsRow();
                    // The payment Id becomes the card row Id. Nullable columns are copied only
                    // when set; the others stay null in the new row.
                    tNewWSCRow.Id = mWhyCPRow.Id;
                    tNewWSCRow.CardNo = mWhyCPRow.CardNo;
                    tNewWSCRow.CustomerName = mWhyCPRow.CustomerName;
                    if (!mWhyCPRow.IsCardPossWordNull())
                    {
                        tNewWSCRow.CardPossWord = mWhyCPRow.CardPossWord;
                    }
                    if (!mWhyCPRow.IsCustomerGradeNull())
                    {
                        tNewWSCRow.CustomerGrade = mWhyCPRow.CustomerGrade;
                    }
                    if (!mWhyCPRow.IspointNull())
                    {
                        tNewWSCRow.point = mWhyCPRow.point;
                    }
                    if (!mWhyCPRow.IsCustomerStoreNull())
                    {
                        tNewWSCRow.CustomerStore = mWhyCPRow.CustomerStore;
                    }
                    if (!mWhyCPRow.IsNeedPassWordNull())
                    {
                        tNewWSCRow.NeedPassWord = mWhyCPRow.NeedPassWord;
                    }
                    if (!mWhyCPRow.IsCardNumNull())
                    {
                        tNewWSCRow.CardNum = mWhyCPRow.CardNum;
                    }
                    if (!mWhyCPRow.IsCustomerMobileNull())
                    {
                        tNewWSCRow.CustomerMobile = mWhyCPRow.CustomerMobile;
                    }
                    tNewWSCRow.IsPay = mWhyCPRow.IsPay;
                    if (!mWhyCPRow.IsWshBillNoNull())
                    {
                        tNewWSCRow.WshBillNo = mWhyCPRow.WshBillNo;
                    }
                    if (!mWhyCPRow.IsAddPointNull())
                    {
                        tNewWSCRow.AddPoint = mWhyCPRow.AddPoint;
                    }
                    tNewWSCRow.IsDingYun = mWhyCPRow.IsDingYun;
                    // Carrying InterfaceType over lets the final step below take the backend from
                    // this payment.
                    tNewWSCRow.InterfaceType = mWhyCPRow.InterfaceType;
                    tNewWSCRow.totalBalance = mWhyCPRow.totalBalance;
                    tNewWSCRow.score = mWhyCPRow.score;
                    tNewWSCRow.deltaAmount = mWhyCPRow.deltaAmount;
                    tNewWSCRow.consumeAmount = mWhyCPRow.consumeAmount;
                    tNewWSCRow.deltaTimes = mWhyCPRow.deltaTimes;
                    tNewWSCRow.consumeTimes = mWhyCPRow.consumeTimes;
                    if (!mWhyCPRow.IslastDeltaDateNull())
                    {
                        tNewWSCRow.lastDeltaDate = mWhyCPRow.lastDeltaDate;
                    }
                    if (!mWhyCPRow.IslastConsumeDateNull()) {
                        tNewWSCRow.lastConsumeDate = mWhyCPRow.lastConsumeDate;
                    }
                    if (!mWhyCPRow.IsvalidDateNull()) {
                        tNewWSCRow.validDate = mWhyCPRow.validDate;
                    }
                    if (!mWhyCPRow.IsopenChannelNull()) {
                        tNewWSCRow.openChannel = mWhyCPRow.openChannel;
                    }
                    if (!mWhyCPRow.IscardstatusNull()) {
                        tNewWSCRow.cardstatus = mWhyCPRow.cardstatus;
                    }
                    if (!mWhyCPRow.IsstatusRemarkNull()) {
                        tNewWSCRow.statusRemark = mWhyCPRow.statusRemark;
                    }

                    tNewWSCRow.UseAmount = mWhyCPRow.UseAmount;
                    tNewWSCRow.PayMoney = mWhyCPRow.PayMoney;
                    if (!mWhyCPRow.IsArrangedTableIdNull())
                    {
                        tNewWSCRow.ArrangedTableId = mWhyCPRow.ArrangedTableId;
                    }
                    if (!mWhyCPRow.IsWhyPayNoNull())
                    {
                        tNewWSCRow.WhyPayNo = mWhyCPRow.WhyPayNo;
                    }
                    mWshCardDT.AddMeal_WshCardsRow(tNewWSCRow);
                }

            }
            // The final InterFaceType comes from row 0, whether that row was loaded or built
            // above.
            if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
            {
                WeiShengHuoDataSet.Meal_WshCardsRow r = mWshCardDT[0];
                InterFaceType = r.InterfaceType;
                
            }


            // Cleared so that only CreatePayInfo or GetBillInfo sets the payment flag.
            IsWshPay = false;
        }
        /// <summary>
        /// 结帐退出时判断微生活卡信息
        /// </summary>
        /// <returns></returns>
        public bool CheckWeiShengHuoInterface() {
            // Reads the address again on each call, so setting changes made after
            // IniWeiShengHuoInterface take effect. The result only says whether query_config
            // answered with status code 00.
            mWshAddress = new Meal_EnvironmentSettingsTableAdapter().GetWshAddress();
            if (mWshAddress == null || mWshAddress == string.Empty)
            {
                mWshAddress = "http://scapi.tongcard.net/api_url";
            }
            // The reply DataSet is discarded; AskNet already showed any error.
            string tStr = "act=query_config&pos_no=" + mPosNo + "&store_no=" + mStoreNo;
            DataSet tDS = new DataSet();
            if (!AskNet(tStr, out tDS)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获得微生活卡信息
        /// </summary>
        /// <param name="mcardno">卡号</param>
        /// <returns></returns>
        public bool GetCardInfo(string mcardno,string mSmsValitionCode) {
            // mCardNo is overwritten before the empty check, so an empty number returns true and
            // leaves the current card and coupon tables as they are.
            mCardNo = mcardno;
            WeiShengHuoDataSet.Meal_WshCardsDataTable tDt = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
            WeiShengHuoDataSet.Meal_WshCouponsDataTable tCDt = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
            if (mCardNo == string.Empty) {
                return true;
            }
            if (InterFaceType == 1)
            {
                string errretstr = string.Empty;
                bool ret = false;
                try
                {
                    // Type 1 passes the shared tables by ref, so WXMessage writes straight into
                    // them, while type 2 uses temporary tables.
                    ret = new WXMessage().GetWxCardInfo(mcardno, mBillId, mSmsValitionCode, 
                        ref mWshCardDT, ref mWshCouponDT, out errretstr);
                }
                catch (Exception err) {
                    HshotelMessage.CheckInformationMessage(err.Message);
                    return false;
                }
                if (!ret)
                {
                    HshotelMessage.CheckInformationMessage(errretstr);
                    return false;
                }
            }
            else if (InterFaceType == 2)
            {
                string errretstr = string.Empty;
                bool ret = false;
                try
                {
                    
                    // Type 2 fills temporary tables and replaces the shared ones only after a
                    // non-empty card table comes back, so a failed lookup keeps the previous card.
                    ret =  new WXMessage().GetWxCustomerInfo(mcardno, mBillId, ref tDt, ref tCDt, out errretstr);
                }
                catch (Exception err)
                {
                    HshotelMessage.CheckInformationMessage(err.Message);
                    return false;
                }
                if (!ret)
                {
                    // An error containing the card-opening text starts the opening flow: the
                    // operator needs the WhyOpenCard power, a web form is shown to open the card,
                    // and then the lookup runs once more.
                    if (errretstr.Contains("开卡"))
                    {
                        bool isHavePower = MealEnvironment.IsHaveActionPower("WhyOpenCard",
        HsHotelEnvironment.CurrentOperator.EmployeeNo);
                        if (!isHavePower)
                        {
                            HshotelMessage.CheckInformationMessage("会员卡需要开卡才能使用，但没有开卡权限，请更换操作员");
                            return false;
                        }

                        // This message only informs the operator; the form is shown right after
                        // it.
                        HshotelMessage.CheckInformationMessage("会员卡需要开卡才能使用，请先开卡");
                        string mStroeNomeber = string.Empty;
                        string mPhonenumber = string.Empty;
                        if (errretstr.Length > 2)
                        {
                            try
                            {
                                // Error text is split as ...P<store>|<phone>: "P12|345" gives
                                // store "12" and phone "345". With no '|' the first Substring
                                // throws and both stay empty; with no 'P' the store part is all
                                // the text before '|'.
                                mStroeNomeber = errretstr.Substring(errretstr.IndexOf("P") + 1, errretstr.IndexOf("|") - errretstr.IndexOf("P") - 1);
                                mPhonenumber = errretstr.Substring(errretstr.IndexOf("|") + 1);
                            }
                            catch
                            {

                            }
                        }
                        // Only the phone part goes to the form; the dialog blocks until it is
                        // closed.
                        FrmShowWebForm frm = new FrmShowWebForm("WhyOpenCard", string.Empty, mPhonenumber);
                        frm.ShowDialog();

                        try
                        {
                            ret = new WXMessage().GetWxCustomerInfo(mcardno, mBillId, ref tDt, ref tCDt, out errretstr);
                        }
                        catch (Exception err)
                        {
                            HshotelMessage.CheckInformationMessage(err.Message);
                            return false;
                        }

                    }
                    // Reached after the retry, or directly when the error was about something
                    // else; any remaining failure is shown and returns false.
                    if (!ret)
                    {
                        if (errretstr.Contains("开卡"))
                        {
                            HshotelMessage.CheckInformationMessage("会员卡需要开卡才能使用，请先开卡");
                            return false;
                        }
                        HshotelMessage.CheckInformationMessage(errretstr);
                        return false;
                    }
                }
                // An empty result returns false with no message and keeps the previous tables.
                if (tDt == null || tDt.Rows.Count < 1)
                {
                    return false;
                }
                mWshCardDT = tDt;
                mWshCouponDT = tCDt;
            }
            else
            {
                // Legacy path: AskNet signs the query and parses the XML reply. This branch
                // returns by itself, so the InterfaceType stamp at the end of the method is never
                // applied to its row.
                string tStr = "act=query&card_no=" + mCardNo + "&pos_no=" + mPosNo + "&store_no=" + mStoreNo;

                DataSet tDS = new DataSet();
                if (AskNet(tStr, out tDS))
                {
                    try
                    {
                        // The first row of the first table holds the customer fields; a missing
                        // table, row or column throws and is reported by the catch below.
                        DataRow r = tDS.Tables[0].Rows[0];
                       
                        mWshCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
                        WeiShengHuoDataSet.Meal_WshCardsRow tRow = mWshCardDT.NewMeal_WshCardsRow();
                        // The card row Id is the bill id, so the bill has a single card row.
                        tRow.Id = mBillId;
                        tRow.CardNo = mCardNo;
                        tRow.CustomerName = r["customer-name"].ToString();
                        tRow.CardPossWord = r["card_pwd"].ToString();
                        tRow.CustomerGrade = r["customer-grade"].ToString();
                        tRow.NeedPassWord = r["need-password"].ToString();
                        tRow.CardNum = r["card-num"].ToString();
                        tRow.CustomerMobile = r["customer-mobile"].ToString();
                        tRow.CustomerStore = r["customer-store"].ToString();
                        tRow.IsPay = false;
                        // Empty point text becomes 0; text that is not a number throws into the
                        // catch.
                        string tPointStr = r["point"].ToString();
                        if (tPointStr == string.Empty)
                        {
                            tRow.point = 0;
                        }
                        else
                        {
                            tRow.point = Convert.ToInt32(tPointStr);
                        }
                        tRow.IsDingYun = false;
                        mWshCardDT.AddMeal_WshCardsRow(tRow);

                        mWshCouponDT = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
                        // Coupons come from a table named coupon in the reply, and only entries
                        // whose coupon-type is exactly "coupon" are kept.
                        DataTable tCouponDt = tDS.Tables["coupon"];
                        if (tCouponDt != null) {
                            foreach (DataRow tR in tCouponDt.Rows)
                            {
                                string tCouponType = tR["coupon-type"].ToString();
                                if (tCouponType != "coupon")
                                {
                                    continue;
                                }
                                WeiShengHuoDataSet.Meal_WshCouponsRow tCRow = mWshCouponDT.NewMeal_WshCouponsRow();
                                // Each coupon row gets a fresh Id; the service's own id goes into
                                // CouponId.
                                tCRow.Id = Guid.NewGuid();
                                tCRow.BillId = mBillId;
                                tCRow.CouponId = tR["coupon-id"].ToString();
                                tCRow.CouponName = tR["name"].ToString();
                                tCRow.EndDatetime = tR["end-date"].ToString();
                                tCRow.CouponTypeId = tR["coupon-type-id"].ToString();
                                if (tCouponType == "gift_coupon")
                                {
                                    tCRow.CouponTypeName = "礼品券";
                                }
                                else if (tCouponType == "coupon")
                                {
                                    tCRow.CouponTypeName = "代金券";
                                }
                                else {
                                    tCRow.CouponTypeName = "其他";
                                }
                                // The available column is optional; when it is missing the text is
                                // left empty.
                                if (IsDataTableExistColumn(tCouponDt, "available"))
                                {
                                    tCRow.CouponAvailable = tR["available"].ToString();
                                }
                                else
                                {
                                    tCRow.CouponAvailable = string.Empty;
                                }
                                // A missing or empty money value counts as 0.
                                if (IsDataTableExistColumn(tCouponDt, "money"))
                                {
                                    if (tR["money"].ToString() == string.Empty)
                                    {
                                        tCRow.CouponMoney = 0;
                                    }
                                    else
                                    {
                                        tCRow.CouponMoney = Convert.ToDecimal(tR["money"].ToString());
                                    }
                                }
                                else
                                {
                                    tCRow.CouponMoney = 0;
                                }
                                if (IsDataTableExistColumn(tCouponDt, "limitedmoney"))
                                {
                                    if (tR["limitedmoney"].ToString() == string.Empty)
                                    {
                                        tCRow.LimitedMoney = 0;
                                    }
                                    else
                                    {
                                        // limitedmoney is divided by 100, so "2500" becomes 25;
                                        // money is stored as it is.
                                        tCRow.LimitedMoney = Convert.ToDecimal(tR["limitedmoney"].ToString()) / 100;
                                    }
                                }
                                else
                                {
                                    tCRow.LimitedMoney = 0;
                                }
                                tCRow.IsUse = false;
                                mWshCouponDT.AddMeal_WshCouponsRow(tCRow);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        HshotelMessage.CheckInformationMessage(er.Message);
                        return false;
                    }
                    return true;
                }
                return false;
            }

            // For types 1 and 2, row 0 gets the current InterFaceType so that it is saved with the
            // card.
            if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
            {
                WeiShengHuoDataSet.Meal_WshCardsRow r = mWshCardDT[0];
                r.InterfaceType = InterFaceType;

            }
            return true;
        }
        /// <summary>
        /// 通过手机号得到线上微生活卡信息（为微信提供）
        /// </summary>
        /// <param name="mcardno">卡号</param>
        /// <returns></returns>
        public bool GetCardInfo(string mcardno)
        {
            // Looks a member up through WshClass with the app id, key and shop id from
            // MealEnvironment; the argument goes to QueryUserInfo unchanged.
            WshClass tel = new WshClass(MealEnvironment.WshAppId, MealEnvironment.WshAppKey, MealEnvironment.WshShopId);
            WshBLL.NewWshDataSet.WshCardRow n = null;
            try
            {
                string jsonstr = tel.QueryUserInfo(mcardno);
                WshBLL.NewWshDataSet.WshCardDataTable memberDT = tel.SerializerUserInfoJson(jsonstr);
                if(memberDT != null && memberDT.Rows.Count>0)
                { 
                  // Only the first member returned is used.
                  n = memberDT[0] ;
                 }
                else
                {
                    HshotelMessage.CheckInformationMessage("未查询到客户信息，请重新查询");
                    return false;
                }
            }
            catch (Exception err)
            {
                HshotelMessage.CheckInformationMessage(err.Message+"，请重新查询");
                return false;
            }
            try
            {
                // The shared tables are replaced only after a member is found, but an error later
                // in this block leaves them new and partly filled.
                mWshCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
                WeiShengHuoDataSet.Meal_WshCardsRow tRow = mWshCardDT.NewMeal_WshCardsRow();
                tRow.Id = mBillId;
                tRow.CardNo = n.cardnum;
                tRow.CustomerName = n.customername;
                tRow.CardPossWord = n.cardpwd;
                tRow.CustomerGrade = n.gradeame;
                tRow.NeedPassWord = n.needpassword;
                tRow.CardNum = n.cardnum;
                tRow.CustomerMobile = n.customermobile;
                tRow.CustomerStore = n.customerstore;
                tRow.IsPay = false;
                // Each lookup gets a new deal number: a GUID in lower case with the dashes
                // removed, 32 hex characters.
                tRow.WshBillNo = Guid.NewGuid().ToString().ToLower().Replace("-", "");
                string tPointStr = n.point;
                if (tPointStr == string.Empty)
                {
                    tRow.point = 0;
                }
                else
                {
                    // Empty point text becomes 0; any other text that is not a number throws into
                    // the catch.
                    tRow.point = Convert.ToInt32(tPointStr);
                }
                tRow.IsDingYun = false;
                mWshCardDT.AddMeal_WshCardsRow(tRow);

                mWshCouponDT = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
                // Every coupon of the member is taken, with no type filter, empty availability,
                // and limitedmoney not divided by 100.
                WshBLL.NewWshDataSet.wshcouponsDataTable tDt =n.CountsDT;
                if (tDt != null)
                {
                    foreach (WshBLL.NewWshDataSet.wshcouponsRow tR in tDt.Rows)
                    {
                        string tCouponType = tR.coupontype;
                        WeiShengHuoDataSet.Meal_WshCouponsRow tCRow = mWshCouponDT.NewMeal_WshCouponsRow();
                        tCRow.Id = Guid.NewGuid();
                        tCRow.BillId = mBillId;
                        tCRow.CouponId = tR.couponid;
                        tCRow.CouponName = tR.name;
                        tCRow.EndDatetime = tR.enddate;
                        tCRow.CouponTypeId = tR.coupontypeid;
                        tCRow.CouponAvailable = string.Empty;
                        if (IsDataTableExistColumn(tDt, "money"))
                        {
                            if (tR["money"].ToString() == string.Empty)
                            {
                                tCRow.CouponMoney = 0;
                            }
                            else
                            {
                                tCRow.CouponMoney = Convert.ToDecimal(tR["money"].ToString());
                            }
                        }
                        else
                        {
                            tCRow.CouponMoney = 0;
                        }
                        if (IsDataTableExistColumn(tDt, "limitedmoney"))
                        {
                            if (tR["limitedmoney"].ToString() == string.Empty)
                            {
                                tCRow.LimitedMoney = 0;
                            }
                            else
                            {
                                tCRow.LimitedMoney = Convert.ToDecimal(tR["limitedmoney"].ToString());
                            }
                        }
                        else
                        {
                            tCRow.LimitedMoney = 0;
                        }
                        tCRow.IsUse = false;
                        mWshCouponDT.AddMeal_WshCouponsRow(tCRow);
                    }
                }
            }
            catch (Exception er)
            {
                HshotelMessage.CheckInformationMessage(er.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存微生活卡和卡券信息
        /// </summary>
        /// <returns></returns>
        public bool SaveWshCardCoupons() {
            // Row 0 gets InterFaceType before saving so IniCardInfo can restore the backend later.
            // The adapter then stores the payments, cards and coupons of mBillId in one call.
            if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
            {
                WeiShengHuoDataSet.Meal_WshCardsRow r = mWshCardDT[0];
                r.InterfaceType = InterFaceType;
            }
            try
            {
                cardTa.SaveWshCards(mBillId, WhyCPDt, mWshCardDT, mWshCouponDT);
            }
            catch (Exception err) {
                HshotelMessage.CheckInformationMessage(err.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like SaveWshCardCoupons but stores the data through ReSetWshCardsByHKY.
        /// </summary>
        public bool ReSetWshCardCoupons()
        {
            if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
            {
                WeiShengHuoDataSet.Meal_WshCardsRow r = mWshCardDT[0];
                r.InterfaceType = InterFaceType;
            }
            try
            {
                cardTa.ReSetWshCardsByHKY(mBillId, WhyCPDt, mWshCardDT, mWshCouponDT);
            }
            catch (Exception err)
            {
                HshotelMessage.CheckInformationMessage(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 清除微生活卡和卡券临时存储
        /// </summary>
        /// <returns></returns>
        public bool DeleteWshCard() {

            // The stored rows of mBillId are deleted first; the in-memory tables are replaced only
            // if that delete succeeds.
            try
            {
                cardTa.DeleteWshCards(mBillId);
                mWshCouponDT = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
                mWshCardDT = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
                mWhyCPDt = new WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable();
                mWhyUCDT = new WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable();
            }
            catch (Exception er)
            {
                HshotelMessage.CheckInformationMessage(er.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查询微生活结账优惠
        /// </summary>
        public void WshQueryAward()
        {
            // Sends QueryAwardString as it stands. AskNet failures have already shown a message
            // and simply end the method, while parse errors are thrown to the caller.
            DataSet tDS = new DataSet();
            try
            {
                if (AskNet(QueryAwardString, out tDS))
                {
                    try
                    {
                        DataTable tDt = tDS.Tables[0];
                        if (IsDataTableExistColumn(tDt, "award-point"))
                        {
                            DataRow tR = tDt.Rows[0];
                            // Without an award-point column, mPayPoint keeps its earlier value.
                            mPayPoint = tR["award-point"].ToString();
                        }
                        if (mPayPoint != string.Empty && mPayPoint != "0")
                        {
                            HshotelMessage.CheckInformationMessage("本次结账微生活将发放积分" + mPayPoint + "分");
                        }
                    }
                    catch (Exception er)
                    {
                        throw er;
                    }
                }
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// 结账时生成明细数据
        /// </summary>
        /// <param name="mWshBillNo"></param>
        public void CreatePayInfo(string mWshBillNo, decimal mPayAmount, decimal mCashAmount, decimal mScoreAmount) {
            // The request strings and IsWshPay are cleared first, so a bill without a card leaves
            // them empty and false.
            QueryAwardString = string.Empty;
            ConsumerString = string.Empty;
            ReverseString = string.Empty;
            
            IsWshPay = false;

            WeiShengHuoDataSet.Meal_WshCardsRow r = null;
            if (mWshCardDT.Rows.Count < 1)
            {
                return;
            }
            IsWshPay = true;
            r = mWshCardDT[0];
            List<string> tCouponList = new List<string>();
            mUseCouponList = string.Empty;
            mUseCouponInfo = string.Empty;
            // Used coupons are joined into mUseCouponList and grouped by name into mUseCouponInfo:
            // used coupons named A, A and B give the lines "A  2张" and "B  1张" under the header.
            // tCouponList keeps the ids for DealPreview.
            if (mWshCouponDT.Rows.Count > 0)
            {
                DataTable tempDt = new DataTable();
                tempDt.Columns.Add("Couponname", System.Type.GetType("System.String"));
                tempDt.Columns.Add("qty", System.Type.GetType("System.Int32"));
                
                foreach (WeiShengHuoDataSet.Meal_WshCouponsRow tRow in mWshCouponDT)
                {
                    if (tRow.IsUse)
                    {
                        tCouponList.Add(tRow.CouponId);
                        if (mUseCouponList == string.Empty)
                        {
                            mUseCouponList = tRow.CouponId;
                        }
                        else
                        {
                            mUseCouponList += ";" + tRow.CouponId;
                        }
                        bool isContained = false;
                        foreach (DataRow tempDR in tempDt.Rows)
                        {
                            if (tempDR["Couponname"].ToString() == tRow.CouponName)
                            {
                                tempDR["qty"] = Convert.ToDecimal(tempDR["qty"]) + 1;
                                isContained = true;
                            }

                        }
                        if (!isContained)
                        {
                            DataRow newDr = tempDt.NewRow();
                            newDr["Couponname"] = tRow.CouponName;
                            newDr["qty"] = 1;

                            tempDt.Rows.Add(newDr);
                        }

                    }
                }
                if (tempDt.Rows.Count > 0)
                {
                    foreach (DataRow tempDR in tempDt.Rows)
                    {
                        if (mUseCouponInfo == string.Empty)
                        {
                            mUseCouponInfo = "使用代金券：\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";
                        }
                        else
                        {
                            mUseCouponInfo += "\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";
                        }
                    }
                }

            }

            // Reset to "0" so that a reply with no points shows no award message.
            mPayPoint = "0";
            WshClass tel = new WshClass(MealEnvironment.WshAppId, MealEnvironment.WshAppKey, MealEnvironment.WshShopId);
            try
            {
                // Amounts are sent as whole cents: 12.34 becomes 1234. Convert.ToInt32 rounds
                // halves to even, so 0.125 becomes 12.
                int tPayAmount = Convert.ToInt32(mPayAmount * 100);
                int tCashAmount = Convert.ToInt32(mCashAmount * 100);
                int tScoreAmount = Convert.ToInt32(mScoreAmount * 100);
                // Uses MealEnvironment.WshCashierId, which GetWshCashier sets by matching the
                // operator's name.
                string tDealview = tel.DealPreview(r.CardNo, MealEnvironment.WshCashierId, tPayAmount.ToString(), tCashAmount.ToString(), "1", tScoreAmount.ToString(), mWshBillNo, tCouponList);
                // The points are written into mPayPoint by ref; an error here goes to the caller
                // after mPayPoint was reset to "0".
                tel.SerializerDealViewJson(tDealview, ref mPayPoint);
            }
            catch (Exception er) {
                throw er;
            }
            if (mPayPoint != string.Empty && mPayPoint != "0")
            {
                HshotelMessage.CheckInformationMessage("本次结账微生活将发放积分" + mPayPoint + "分");
            }

            mWshCardInfo = string.Empty;
            // Stored-value (IsDingYun) cards get a fixed text, and no points or deal number are
            // written to their row.
            if (r.IsDingYun)
            {
                mWshCardInfo = "充值卡付款";
            }
            else {
                mWshCardInfo = "微生活卡：" + r.CardNo + "\r\n  积分数：" + r.point.ToString() + "\r\n本次积分：" + mPayPoint;
            }

            if (!r.IsDingYun)
            {
                // Text in mPayPoint that is not a number throws here, after the award message was
                // already shown.
                r.AddPoint = Convert.ToInt32(mPayPoint);
                r.WshBillNo = mWshBillNo;
                ConsumerString = MealEnvironment.WshAppId + "," + MealEnvironment.WshAppKey + "," + MealEnvironment.WshShopId + "," + mWshBillNo;
            }
        }

        /// <summary>
        /// 生成撤销参数
        /// </summary>
        /// <param name="mWshBillNo"></param>
        /// <param name="mcardno"></param>
        /// <returns></returns>
        public string CreateReverseString(string mWshBillNo,string mcardno)
        {
            string mString = string.Empty;
            // The branch number goes in front of the bill number to form the old deal number, and
            // the new one adds the current minutes and seconds: branch "01" and bill "A100" at
            // mm:ss 05:30 give old "01A100" and new "01A1000530".
            mWshBillNo = HsHotelEnvironment.HotelBaseInfo.BranchNo + mWshBillNo;
            string tBillNo = mWshBillNo + DateTime.Now.ToString("mmss");
            mString = "act=reverse&biz_no=" + tBillNo + "&card_no=" + mcardno + "&old_biz_no=" + mWshBillNo + "&pos_no=" + mPosNo + "&store_no=" + mStoreNo;
            // Returns the complete signed URL, not the bare query.
            mString = CreateActString(mString);
            return mString;
        }
        /// <summary>
        /// 获得单据信息
        /// </summary>
        /// <param name="billid"></param>
        public void GetBillInfo(Guid billid)
        {
            // Arranged tables are loaded only when IsRegionWeiXin is true, from the current tables
            // first and from history if none are found.
            if (HsHotelEnvironment.IsRegionWeiXin == true)
            {
                mArrDT = new NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter().GetDataByBillId(billid);
                if (mArrDT == null || mArrDT.Rows.Count < 1) {
                    mArrDT = new NewMealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter().GetHistoryDataByBillid(billid);
                }
                if (mArrDT != null && mArrDT.Rows.Count > 0) {
                    foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow tRow in mArrDT)
                    {
                        // The primary table is the one that points to itself; if none matches,
                        // mPrimaryArrRow keeps its earlier value.
                        if (tRow.Id == tRow.PrimaryArrangedTableId)
                        {
                            mPrimaryArrRow = tRow;
                            break;
                        }
                    }
                }

            }


            // Runs after mArrDT is set so that IniCardInfo can gather the per-table payments.
            IniCardInfo(billid);

            IsWshPay = false;

            WeiShengHuoDataSet.Meal_WshCardsRow r = null;
            // Without a card row the method ends with IsWshPay false and the coupon texts
            // unchanged.
            if (mWshCardDT.Rows.Count < 1)
            {
                return;
            }
            r = mWshCardDT[0];
            if (!r.IsPay)
            {
                return;
            }

            // IsWshPay becomes true only for a paid card row of interface type 0.
            if (r.InterfaceType != 0)
            {
                return;
            }

            IsWshPay = true;
            if (r.IsAddPointNull())
            {   
                // A null AddPoint is shown as 0 points awarded.
                mPayPoint = "0";
            }
            else 
            {
                mPayPoint = r.AddPoint.ToString();
            }

            // Builds the card text from stored values, unlike CreatePayInfo, which asks the
            // service for the points.
            mWshCardInfo = "微生活卡：" + r.CardNo + "\r\n  积分数：" + r.point.ToString() + "\r\n本次积分：" + mPayPoint;

            // Uses the same grouping of used coupons as CreatePayInfo, without collecting ids for
            // a request.
            mUseCouponList = string.Empty;
            mUseCouponInfo = string.Empty;
            if (mWshCouponDT.Rows.Count > 0)
            {
                DataTable tempDt = new DataTable();
                tempDt.Columns.Add("Couponname", System.Type.GetType("System.String"));
                tempDt.Columns.Add("qty", System.Type.GetType("System.Int32"));
                
                foreach (WeiShengHuoDataSet.Meal_WshCouponsRow tRow in mWshCouponDT)
                {
                    if (tRow.IsUse)
                    {
                        if (mUseCouponList == string.Empty)
                        {
                            mUseCouponList = tRow.CouponId;
                        }
                        else {
                            mUseCouponList += ";" + tRow.CouponId;
                        }
                        bool isContained = false;
                        foreach (DataRow tempDR in tempDt.Rows) {
                            if (tempDR["Couponname"].ToString() == tRow.CouponName)
                            {
                                tempDR["qty"] = Convert.ToDecimal(tempDR["qty"])+1;
                                isContained = true;
                            }

                        }
                        if (!isContained)
                        {
                            DataRow newDr = tempDt.NewRow();
                            newDr["Couponname"] = tRow.CouponName;
                            newDr["qty"] = 1;

                            tempDt.Rows.Add(newDr);
                        }

                    }
                }
                if (tempDt.Rows.Count > 0)
                {
                    foreach (DataRow tempDR in tempDt.Rows) {
                        if (mUseCouponInfo == string.Empty)
                        {
                            mUseCouponInfo = "使用代金券：\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";
                        }
                        else {
                            mUseCouponInfo += "\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";
                        }
                    }
                }

            }

        }
        /// <summary>
        /// 获得验证码
        /// </summary>
        /// <param name="mCardInfo"></param>
        /// <returns></returns>
        public bool GetSmsValitionCode(string mCardInfo)
        {
            // Returns true only when WXMessage reports success; exceptions and error texts are
            // shown with a fixed prefix.
            string errretstr = string.Empty;
            bool ret = false;
            try
            {
                ret = new WXMessage().GetSmsValitionCode(mCardInfo, out errretstr);
            }
            catch (Exception err)
            {
                HshotelMessage.CheckInformationMessage("获取验证码出错，" + err.Message);
                return false;
            }
            if (!ret)
            {
                HshotelMessage.CheckInformationMessage("获取验证码出错，" + errretstr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 校验储值验证码
        /// </summary>
        /// <param name="mSmsValitionCode"></param>
        /// <param name="mErrText"></param>
        public bool ValidationBalanceCode(string mSmsValitionCode, out string mErrText)
        {
            // Needs a card row. The amount, bill data and coupon table go to WXMessage with the
            // SMS code, and error text comes back through mErrText with no message box.
            mErrText = string.Empty;
            WeiShengHuoDataSet.Meal_WshCardsRow r = null;
            if (mWshCardDT.Rows.Count < 1)
            {
                mErrText = "获取卡信息失败，请重新刷卡";
                return false;
            }
            r = mWshCardDT[0];

            bool ret = false;
            try
            {
                // mErrText is also the out target here, so a failed call's own text replaces the
                // empty default.
                ret = new WXMessage().ValidationBalanceCode(mBillId,mBillNo,r.CardNo,mSmsValitionCode, mUseAmount, mWshCouponDT,out  mErrText);
            }
            catch (Exception err)
            {
                mErrText = err.Message;

                return false;
            }
            if (!ret)
            {
                return false;
            }
            // On success the row is marked paid, and CustomerGrade is overwritten with the amount
            // in two decimals: 35.5 becomes "35.50".
            r.IsPay = true;
            r.CustomerGrade = mUseAmount.ToString("0.00");
           
            return true;
  
        }
        /// <summary>
        /// 使用微会员功能生成的结账单信息
        /// </summary>
        public void CreateWhyInfoString(bool isDoubleNullRow)
        {
            // Both receipt texts are cleared first, so an early return leaves them empty.
            mWhyTicketList = string.Empty;
            mWhyCardInfo = string.Empty;
            if (mBillId == Guid.Empty) { //如果没传入单据Id,说明没有使用微会员功能
                return;
            }
            // For types other than 2 the text comes from the card and coupon tables. The card text
            // is rebuilt for every row, so with several rows only the last one remains.
            if (InterFaceType != 2)
            {
                mUseCouponList = string.Empty;
                mUseCouponInfo = string.Empty;
                DataTable tempDt = new DataTable();
                tempDt.Columns.Add("Couponname", System.Type.GetType("System.String"));
                tempDt.Columns.Add("qty", System.Type.GetType("System.Int32"));

                if (mWshCardDT != null && mWshCardDT.Rows.Count > 0)
                {
                    foreach (WeiShengHuoDataSet.Meal_WshCardsRow r in mWshCardDT)
                    {

                        // A null AddPoint is printed as 0.
                        int tMyPoint = 0;
                        if (!r.IsAddPointNull())
                        {
                            tMyPoint = r.AddPoint;
                        }
                        mWhyCardInfo = "微生活卡：" + r.CardNo + "\r\n  积分数：" + r.point.ToString() + "\r\n本次积分：" + tMyPoint;
                    }
                    // Coupons are read only when at least one card row exists, because this check
                    // sits inside the card check.
                    if (mWshCouponDT != null && mWshCouponDT.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WshCouponsRow tRow in mWshCouponDT)
                        {
                            if (tRow.IsUse)
                            {
                                if (mUseCouponList == string.Empty)
                                {
                                    mUseCouponList = tRow.CouponId;
                                }
                                else
                                {
                                    mUseCouponList += ";" + tRow.CouponId;
                                }
                                bool isContained = false;
                                foreach (DataRow tempDR in tempDt.Rows)
                                {
                                    if (tempDR["Couponname"].ToString() == tRow.CouponName)
                                    {
                                        tempDR["qty"] = Convert.ToDecimal(tempDR["qty"]) + 1;
                                        isContained = true;
                                    }

                                }
                                if (!isContained)
                                {
                                    DataRow newDr = tempDt.NewRow();
                                    newDr["Couponname"] = tRow.CouponName;
                                    newDr["qty"] = 1;

                                    tempDt.Rows.Add(newDr);
                                }

                            }
                        }
                        if (tempDt.Rows.Count > 0)
                        {
                            foreach (DataRow tempDR in tempDt.Rows)
                            {
                                if (mWhyTicketList == string.Empty)
                                {
                                    // Here the coupon text goes into mWhyTicketList, and
                                    // mUseCouponInfo stays empty.
                                    mWhyTicketList = "使用代金券：\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";

                                }
                                else
                                {
                                    mWhyTicketList += "\r\n" + tempDR["Couponname"].ToString() + "  " + tempDR["qty"].ToString() + "张";
                                }
                            }
                        }
                    }
                }
            }
            else {
                try
                {
                    // Without arranged tables, payments and coupons are loaded by bill and replace
                    // the tables; with arranged tables, the rows IniCardInfo gathered are used as
                    // they are.
                    if (mArrDT == null || mArrDT.Rows.Count < 1)
                    {
                        mWhyCPDt = mWCardPTa.GetDataByBillId(mBillId);
                        mWhyUCDT = mWUCTa.GetDataByBillId(mBillId);
                    }
                    if (mWhyCPDt != null && mWhyCPDt.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow r in mWhyCPDt)
                        {

                            // Payments after the first are separated by one line break, or by two
                            // when isDoubleNullRow is set.
                            if (mWhyCardInfo != string.Empty)
                            {
                                if (isDoubleNullRow)
                                {
                                    mWhyCardInfo += "\r\n\r\n";
                                }
                                else
                                {
                                    mWhyCardInfo += "\r\n";
                                }
                            }
                            
                            bool tIsPrint = false;
                            // The card number is preferred; the mobile is printed only when the
                            // card number is null or empty.
                            if (!r.IsCardNumNull() && r.CardNum != string.Empty)
                            {
                                mWhyCardInfo += "卡号：" + r.CardNum;
                                tIsPrint = true;
                            }
                            else if (!r.IsCustomerMobileNull() && r.CustomerMobile != string.Empty)
                            {
                                mWhyCardInfo += "手机号：" + r.CustomerMobile;
                                tIsPrint = true;
                            }
                            if (tIsPrint)
                            {
                                if (isDoubleNullRow)
                                {
                                    mWhyCardInfo += "\r\n\r\n";
                                }
                                else
                                {
                                    mWhyCardInfo += "\r\n";
                                }
                            }
                            if (isDoubleNullRow)
                            {
                                // Stored-value lines appear when either amount is non-zero, and
                                // point lines only when the value is positive. UseAmount 20,
                                // totalBalance 80, consumeAmount 0 and score 150 print use and
                                // balance, then the point balance.
                                if (r.UseAmount != 0 || r.totalBalance != 0)
                                {
                                    mWhyCardInfo += "储值消费：" + MealEnvironment.GetDecString(r.UseAmount) + "\r\n\r\n储值余额：" + MealEnvironment.GetDecString(r.totalBalance);

                                }
                                if (r.consumeAmount > 0)
                                {
                                    mWhyCardInfo += "\r\n\r\n积分抵扣：" + MealEnvironment.GetDecString(r.consumeAmount) + "\r\n\r\n使用积分：" + r.consumeTimes.ToString();
                                }
                                if (r.score > 0)
                                {
                                    mWhyCardInfo += "\r\n\r\n积分余额：" + MealEnvironment.GetDecString(r.score);
                                }
                            }
                            else
                            {
                                if (r.UseAmount != 0 || r.totalBalance != 0)
                                {
                                    mWhyCardInfo += "储值消费：" + MealEnvironment.GetDecString(r.UseAmount) + "\r\n储值余额：" + MealEnvironment.GetDecString(r.totalBalance);
                                }
                                if (r.consumeAmount > 0)
                                {
                                    mWhyCardInfo += "\r\n积分抵扣：" + MealEnvironment.GetDecString(r.consumeAmount) + "\r\n使用积分：" + r.consumeTimes.ToString();
                                }
                                if (r.score > 0)
                                {
                                    mWhyCardInfo += "\r\n积分余额：" + MealEnvironment.GetDecString(r.score);
                                }
                            }

                        }
                        // Used coupons are printed only when a payment row exists, since this
                        // check sits inside the payment check; each line shows the coupon's
                        // CouponTypeId.
                        if (mWhyUCDT != null && mWhyUCDT.Rows.Count > 0)
                        {
                            foreach (WeiShengHuoDataSet.Meal_WhyUseCouponsRow r in mWhyUCDT)
                            {
                                if (!r.IsUse)
                                {
                                    continue;
                                }
                                if (isDoubleNullRow)
                                {
                                    if (mWhyTicketList.Length > 0)
                                    {
                                        // The separator comes before each line except the first,
                                        // so the text never starts with a blank line.
                                        mWhyTicketList += "\r\n\r\n" + "卡券：" + r.CouponTypeId;
                                    }
                                    else
                                    {
                                        mWhyTicketList += "卡券：" + r.CouponTypeId;
                                    }
                                }
                                else
                                {
                                    if (mWhyTicketList.Length > 0)
                                    {
                                        mWhyTicketList += "\r\n卡券：" + r.CouponTypeId;
                                    }
                                    else
                                    {
                                        mWhyTicketList += "卡券：" + r.CouponTypeId;
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception err)
                {
                    // Errors are only logged, so the texts may stay partly built.
                    TxtLogs.WriteFile("好会员", "  CreateWhyInfoString函数,生成结账单信息出错 ", 
                        "     ex = " +  err.Message+ err.StackTrace);
                }
            }

        }

        /// <summary>
        /// 根据输入参数，生成最终的操作请求字符串
        /// </summary>
        /// <param name="askString"></param>
        /// <returns></returns>
        public string CreateActString(string askString) 
        {
            // The signature is the MD5 of the query plus "&sn=" and the password hash, and the URL
            // is address, "?", query and "&sign=". "act=query&card_no=1" is signed over
            // "act=query&card_no=1&sn=" plus the hash, in the caller's parameter order.
            string mString = string.Empty;
            string tString = askString + "&sn=" + mMd5Pwd;
            mString = GetMd5String(tString);
            mString = mWshAddress + "?" + askString + "&sign="+mString;
            return mString;
        }

        /// <summary>
        /// 生成Md5的接口方法
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string GetMd5String(string strValue)
        {
            // Bytes come from the system default code page, so the same text with non-ASCII
            // characters can give a different hash on machines set to another code page. The
            // result is 32 lowercase hex digits without dashes.
            byte[] tByte = System.Text.Encoding.Default.GetBytes(strValue);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(tByte);
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 调用方法进行WEB操作
        /// </summary>
        /// <param name="mAskString"></param>
        /// <param name="ds1"></param>
        /// <returns></returns>
        public bool AskNet(string mAskString, out DataSet ds1)
        {
            // The query is signed before sending. The reply is read as UTF-8 and loaded into ds1
            // as XML, with DTDs prohibited and no resolver.
            string tUriString = mAskString;
            tUriString = CreateActString(tUriString);
            ds1 = new DataSet();
            if (tUriString == string.Empty) {
                HshotelMessage.CheckInformationMessage("参数错误");
                return false;
            }
            try
            {


                System.Net.HttpWebRequest requ =
                            (System.Net.HttpWebRequest)System.Net.WebRequest.Create(tUriString);
                System.Net.HttpWebResponse respon =
                                    (System.Net.HttpWebResponse)requ.GetResponse();
                System.IO.StreamReader redStream =
                    new System.IO.StreamReader(respon.GetResponseStream(), Encoding.UTF8);
                string redString = redStream.ReadToEnd();
                redStream.Close();


                StringReader r = new StringReader(redString);

                XmlReaderSettings tSettings = new XmlReaderSettings();
                tSettings.DtdProcessing = DtdProcessing.Prohibit;
                tSettings.XmlResolver = null;
                ds1.ReadXml(XmlReader.Create(r, tSettings));

                // Success means status-code "00" in the first row of the first table; any other
                // code shows error-info and returns false. Either way ds1 keeps the parsed reply.
                DataRow tR = ds1.Tables[0].Rows[0];
                if (tR["status-code"].ToString() == "00")
                {
                    return true;
                }
                else
                {
                    HshotelMessage.CheckInformationMessage(tR["error-info"].ToString());
                    return false;
                }

            }
            catch(Exception err) {
                // Network, XML and missing-column errors all show as a message and return false.
                HshotelMessage.CheckInformationMessage(err.Message);
                return false;
            }
        }
        
        /// <summary>
        /// 判断DataTable是否存在Column
        /// </summary>
        /// <param name="mDT"></param>
        /// <param name="mColName"></param>
        /// <returns></returns>
        public bool IsDataTableExistColumn(DataTable mDT, string mColName)
        {
            // Names are compared with ==, so the match is exact and case-sensitive.
            bool result = false;
            foreach (DataColumn r in mDT.Columns)
            {
                if (r.ColumnName == mColName)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 完成微生活券的计算后保存
        /// </summary>
        /// <param name="mTRow"></param>
        public void SaveWhyCoupon(WeiShengHuoDataSet.Meal_WshCouponsRow mTRow)
        {
            // Copies the coupon into a new used-coupon row with the same Id and the server time.
            // Because the row is newly added, Update inserts it, and any exception goes to the
            // caller.
            WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable tempWUC = new WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable();
            WeiShengHuoDataSet.Meal_WhyUseCouponsRow tempRow = null;
            tempRow = tempWUC.NewMeal_WhyUseCouponsRow();
            tempRow.Id = mTRow.Id;
            tempRow.BillId = mTRow.BillId;
            tempRow.CouponId = mTRow.CouponId;
            tempRow.CouponName = mTRow.CouponName;
            tempRow.CouponTypeId = mTRow.CouponTypeId;
            tempRow.CouponTypeName = mTRow.CouponTypeName;
            tempRow.CouponAvailable = mTRow.CouponAvailable;
            tempRow.CouponMoney = mTRow.CouponMoney;
            tempRow.LimitedMoney = mTRow.LimitedMoney;
            tempRow.EndDatetime = mTRow.EndDatetime;
            tempRow.IsUse = mTRow.IsUse;
            tempRow.UseDatetime = HsHotelEnvironment.GetServerDatetime();
            tempWUC.AddMeal_WhyUseCouponsRow(tempRow);
            wucTa.Update(tempWUC);
        }

        /// <summary>
        /// 生成合并结账微信支付的相关说明文字信息
        /// </summary>
        public void ComputeWhyPayAmount()
        {
            // The totals are reset first so repeated calls do not add up; with no arranged tables
            // they stay 0.
            mWhyTicketAmount = 0;
            mWhyWxamount = 0;
            mWhyScoreAmount = 0;
            if (mArrDT != null && mArrDT.Rows.Count > 0)
            {
                foreach (NewMealBusinessDataSet.Meal_ArrangedTablesRow mTRow in mArrDT)
                {

                    WeiShengHuoDataSet.Meal_WhyCardPayMentsDataTable lTWhyCPDt = mWCardPTa.GetDataByArrangedTableId(mTRow.Id);
                    if (lTWhyCPDt != null && lTWhyCPDt.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow lTRow in lTWhyCPDt)
                        {
                            // Rows whose Id is already present are skipped, so calling this after
                            // IniCardInfo does not add the same payment or coupon twice.
                            if (mWhyCPDt.FindById(lTRow.Id) == null)
                            {
                                mWhyCPDt.ImportRow(lTRow);
                               
                            }
                        }
                    }
                    WeiShengHuoDataSet.Meal_WhyUseCouponsDataTable lTWhyUCDT = mWUCTa.GetDataByArrangedTableId(mTRow.Id);
                    if (lTWhyUCDT != null && lTWhyUCDT.Rows.Count > 0)
                    {
                        foreach (WeiShengHuoDataSet.Meal_WhyUseCouponsRow lTRow in lTWhyUCDT)
                        {
                            if (mWhyUCDT.FindById(lTRow.Id) == null)
                            {
                                mWhyUCDT.ImportRow(lTRow);
                            }
                        }
                    }
                }
                if (mWhyCPDt != null && mWhyCPDt.Rows.Count > 0)
                {
                    foreach (WeiShengHuoDataSet.Meal_WhyCardPayMentsRow lTWCPRow in mWhyCPDt)
                    {
                        // Payments with deltaAmount 10 and 5, UseAmount 30 and 0, and
                        // consumeAmount 2 and 0 give 15, 30 and 2. Every row in mWhyCPDt counts,
                        // including rows present before this call.
                        mWhyTicketAmount += lTWCPRow.deltaAmount;
                        mWhyWxamount += lTWCPRow.UseAmount;
                        
                        mWhyScoreAmount += lTWCPRow.consumeAmount;
                    }
                }
            }
        }
        /// <summary>
        /// 进行当前酒店账务与微生活帐务的匹配性处理，而不是直接使用字符串进行匹配
        /// </summary>
        /// <returns></returns>
        public bool GetWshCashier() {
            // Maps the current operator to a cashier id by exact employee name, and the first
            // match wins; CreatePayInfo sends this id with the deal preview.
            WshClass tel = new WshClass(MealEnvironment.WshAppId, MealEnvironment.WshAppKey, MealEnvironment.WshShopId);

            try
            {
                string tOpeString = tel.QueryOperatorInfo();
                Dictionary<string, string> dic = tel.SerializerOperatorJson(tOpeString);
                // An empty operator list is treated as a failure before any matching is tried.
                if (dic.Count < 1)
                {
                    throw new Exception("未能获得操作员信息");
                }
                bool isHaver = false;
                foreach (KeyValuePair<string, string> pair in dic)
                {
                    if (pair.Value == HsHotelEnvironment.CurrentOperator.EmployeeName)
                    {
                        MealEnvironment.WshCashierId = pair.Key;
                        MealEnvironment.WshCashierName = HsHotelEnvironment.CurrentOperator.EmployeeName;
                        isHaver = true;
                        break;
                    }
                }
                if (!isHaver)
                {
                    throw new Exception("当前操作员没有在微生活注册");
                }
            }
            catch (Exception err) {
                // Every failure is thrown again as a new exception with a fixed text added, so the
                // caller gets only the message.
                throw new Exception(err.Message + "，不能使用微生活结账");
            }
            return true;

        }

        

        /// <summary>
        /// 清空微生活相关变量
        /// </summary>
        public void ClearPayInfo()
        {
        
        }
    }
}

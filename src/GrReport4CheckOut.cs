/*
 * Prints a restaurant bill through a report engine. The bill can be a final checkout, a preview or
 * a partial-payment bill, and the engine's Initialize and FetchRecord events are wired to this
 * class in the constructor. Before the engine runs, the caller sets the order foods, payment list,
 * payment methods, amounts, flags, PrintType and ReportLocalName. ReportInitialize caches the
 * detail field handles, and ReportFetchRecord uses them to append one detail record per printed
 * food or bill charge. It then rebuilds the shared summary strings for totals, payment details,
 * cash change, club cards and sign bills. SetReportData wraps those strings with Linefeeds,
 * Set4ReportFooter fills or collapses each footer box according to PrintType, and SetFootHeight
 * resizes the footer. For a payment QR code, showPic encodes AlipayString into the byte buffer
 * that the Pay footer loads as a picture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using grproLib;
using System.Data;
using System.IO;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.Common;
using Obneza.CRM;
using Obneza.Meal;
using ThoughtWorks.QRCode.Codec;
using Obneza.Generic;


namespace Obneza.Meal
{
    /// <summary>
    /// Holds every input as a property or field set before printing and does all its work inside
    /// the report engine's event handlers, so one instance keeps its state between prints; most
    /// summary strings are reset at the start of their building step in each fetch.
    /// </summary>
    public class GrReport4CheckOut
    {
        /// <summary>
        /// Looks up club cards by number: GetAClubCard resolves pay-list cards on a reissue, and
        /// GetAClubCardFromCenter is used for every card whose balance and points are printed.
        /// </summary>
        ClubCard mclubcard = new ClubCard();
        GRReportDesign reportDesign = new GRReportDesign();
        /// <summary>
        /// Holds the latest club card lookup and is overwritten for each card number, so it only
        /// reflects the card currently being formatted.
        /// </summary>
        CRMBLLDataSet.V_ClubCardsRow mVclubcardsrow;

        /// <summary>
        /// m_roomNo, m_isGroup and m_GuestName receive the out values of GetRoomChargePayment when
        /// a room-charge payment is formatted; m_GuestName is printed as the group name when
        /// m_isGroup is true.
        /// </summary>
        string m_roomNo = "";
        Guid m_registrationGuestid = Guid.Empty;
        Guid m_MasterFolioid = Guid.Empty;
        string m_No = "";//IDCard or PassPort
        string groupName = string.Empty;
        string m_GuestName = string.Empty;
        bool m_isGroup;
        decimal chargeToRoomMoney;
        /// <summary>
        /// When true the title becomes "作废单" in red underlined text, taking precedence over every
        /// other title choice.
        /// </summary>
        bool isReversedBill;
        bool isReturnSaleBill;
        /// <summary>
        /// Payment detail text, rebuilt on every fetch from DTTemporaryPayList. Later steps also
        /// search it: "现金" in it enables the cash-change line and "签单" in it enables the sign-bill
        /// text.
        /// </summary>
        string mPartPayString = "";
        string payDetails = "";
        /// <summary>
        /// Summary totals text written to the 合计 parameter. It is built either as one
        /// space-separated line that Linefeeds wraps, or as newline-separated lines when the club
        /// discount display is on.
        /// </summary>
        string heji = "";
        string mStrFooter = string.Empty;
        /// <summary>
        /// Installment-only copy of ThisPayment, flattened and wrapped by SetReportData and printed
        /// after the earlier payments in the Installment footer.
        /// </summary>
        string mThePayment = "";
        /// <summary>
        /// Sign-bill text for the 签单消费 box, filled only when the payments include "签单"; the Pay
        /// footer may add the own-drink note after it.
        /// </summary>
        string SignBills = "";
        /// <summary>
        /// Filled only for PrintType "Pay" when cash is among the payments and the bill is not a
        /// reissue; only the Pay footer prints it.
        /// </summary>
        string mCashChange = "";//现金找零
        /// <summary>
        /// Club card balance, points and optional customer lines, rebuilt on each fetch for
        /// reissues and fully paid bills; it stays empty otherwise, which hides the 会员卡 box in the
        /// footers that show it.
        /// </summary>
        string clubcardString = "";

        /// <summary>
        /// The value is compared as a string, and any value other than "1" prints the "操作员:"
        /// caption.
        /// </summary>
        String  mDisplayOperator= "0";//0,显示操作员 ; 1,显示点菜员

        /// <summary>
        /// Used only to resolve the room or group account that a room-charge payment was posted to.
        /// </summary>
        NewCheckOut mNewCheckOut = new NewCheckOut();
        private Food mfoodTa = new Food();
        /// <summary>
        /// Lookup source for the alternative club prices shown when PayBillDisplayClubPrice is on
        /// and a food has no ClubPriceDis; a food missing from it gets a blank 会员价.
        /// </summary>
        private FoodDataSet.FoodsDataTable foodDT= new Obneza.HsHotelDAL.MealDAL.FoodDataSet.FoodsDataTable();
        private FoodDataSet.FoodsRow mFoodsRow;
        /// <summary>
        /// On a reissue the fetch rebuilds the club card text from the pay list and
        /// UseClubCardsList. It also skips the partial-payment totals and the cash-change line, so
        /// a reprint shows Receipts plus FoodDues as the final amount.
        /// </summary>
        public bool IsReissueReport { get; set; }
        /// <summary>
        /// 补打消费账单的正常会员卡的信息的表格
        /// </summary>
        public PromotionDataSet.UseClubCardsDataTable UseClubCardsList { get; set; }

        /// <summary>
        /// Adds company and contact lines under each club card. On reissues and fully paid bills it
        /// falls back to the sign-bill customer and person when no card supplied them and the
        /// payment is not a sign bill.
        /// </summary>
        public bool IsCustomerInfo { get; set; }
        /// <summary>
        /// Payment text for the current installment; only the Installment print type reads it,
        /// through SetReportData.
        /// </summary>
        public string ThisPayment
        {
            get { return mThisPayment; }
            set { mThisPayment = value; }
        }

        public string DisplayOperator
        {
            get { return mDisplayOperator; }
            set { mDisplayOperator = value; }
        }
        /// <summary>
        /// Prints the title "消费单". Unless IsReissueReport is set, it also prints the received and
        /// outstanding amounts in place of the final checkout amount.
        /// </summary>
        public bool IsPayPartPrint { get; set; }

        /// <summary>
        /// Extra charges, listed as "费用" detail records after the foods. A null or empty table adds
        /// nothing, and rows with a Dues4Cosume of zero or less are skipped.
        /// </summary>
        public ChargeItemsDataSet.V_BillTimeChargesDataTable DTVBillCharges { get; set; }

        /// <summary>
        /// When true, each set meal head is followed by its detail foods, matched by
        /// CaptainsOrderId; when false, detail rows are not printed at all.
        /// </summary>
        public bool IsPrintSuitDetails
        {
            get { return isPrintSuitDetails; }
            set { isPrintSuitDetails = value; }
        }

        /// <summary>
        /// With IsPrintSuitDetails off, keeps zero-priced set meal heads on the bill and adds a
        /// second record for each one with a receivable of 0.
        /// </summary>
        public bool IsReturnFoodsDisplayInBill
        {
            get { return mIsReturnFoodsDisplayInBill; }
            set { mIsReturnFoodsDisplayInBill = value; }
        }

        /// <summary>
        /// Names a set meal head by its price, for example "88元套餐", in place of its food name.
        /// </summary>
        public bool IsSuitNameByPrice
        {
            get { return mIsSuitNameByPrice; }
            set { mIsSuitNameByPrice = value; }
        }

        string mMarkNo = "";
        string mMarkName = "";
        string mPeople = "";
        string mOpenTable = "";

        /// <summary>
        /// Selects the footer layout: "Common", "Print", "Pay" or "Installment". Any other value
        /// matches no footer case, so no footer box is filled; only Common, Print and Installment
        /// get a recalculated footer height.
        /// </summary>
        public string PrintType
        {
            get { return mPrintType; }
            set { mPrintType = value; }
        }
        /// <summary>
        /// Together with IsPayOk, marks a partly paid bill. Such a bill gets "已收款:" before its
        /// payment details and prints the received and outstanding amounts.
        /// </summary>
        public bool IsPartPay
        {
            get { return mIsPartPay; }
            set { mIsPartPay = value; }
        }

        /// <summary>
        /// Per-category totals. When the dictionary is non-empty and the club discount layout is
        /// off, the totals line starts with "合计:" and lists each key with its amount in place of
        /// the food and drink totals.
        /// </summary>
        public Dictionary<string, decimal> dicParentFoodType = new Dictionary<string, decimal>();

        
        /// <summary>
        /// Template file name. "结账单120.grf" wraps four items per line and keeps the sign-bill text
        /// on one line, "结账单58.grf" gets the smaller footer padding, and the 58 and 76 templates
        /// break the verification note over two lines.
        /// </summary>
        public string ReportLocalName
        {
            get { return cReportLocalName; }
            set { cReportLocalName = value; }
        }

        public bool IsPrintBtn
        {
            get { return mIsPrintBtn; }
            set { mIsPrintBtn = value; }
        }
        /// <summary>
        /// Marks a fully paid bill. With IsPartPay it controls the partial totals, and on a
        /// non-reissue it makes the fetch print club card balances.
        /// </summary>
        public bool IsPayOk
        {
            get { return mIsPayOk; }
            set { mIsPayOk = value; }
        }
        /// <summary>
        /// Adds "自带酒水" to the 签单消费 box in the Pay footer; the note appears even when there is no
        /// sign-bill text.
        /// </summary>
        public bool IsOwnerDrink
        {
            get { return mIsOwnerDrink; }
            set { mIsOwnerDrink = value; }
        }
        public String MarkNo
        {
            get { return mMarkNo; }
            set { mMarkNo = value; }
        }
        public String MarkName
        {
            get { return mMarkName; }
            set { mMarkName = value; }
        }
        public String People
        {
            get { return mPeople; }
            set { mPeople = value; }
        }
        public String OpenTable
        {
            get { return mOpenTable; }
            set { mOpenTable = value; }
        }

        /// <summary>
        /// The decimal amounts below are only read while building the totals text, and an amount of
        /// zero is left out of it.
        /// </summary>
        decimal mRemission = 0m;
        /// <summary>
        /// Drinks total. When it is zero, the totals text falls back to printing the overall Total.
        /// </summary>
        decimal mvaluestring = 0;
        decimal mFoodsCheckOut = 0;//将套餐里面的菜价计算进去
        decimal mMembers = 0;//会员优惠
        decimal mFoodsPromotion = 0;
        decimal mreceipts = 0;
        decimal mTotal = 0;
        /// <summary>
        /// Printed as "打印次数:" only in the Pay footer, and only when it is not zero.
        /// </summary>
        int mPrintCount = 0;
        /// <summary>
        /// May be null or empty; the sign-bill text checks for both before using it.
        /// </summary>
        string mSignBillCustomer;
        string mSignBillPerson = "";//签单联系人
        decimal mCharge = 0;
        decimal mChargePrivilege = 0;
        decimal mChargeDiscount = 0;

        decimal mStateroonCharge = 0;

        decimal mCreditsRedeem = 0;
        decimal mCreditsDeductions = 0;

        /// <summary>
        /// Printed as the serial number parameter in the header.
        /// </summary>
        string mSerialNo = "";
        string mBillNo = "";
        /// <summary>
        /// When set, a room-charge payment is expanded with the room number and guest name, or with
        /// the group name, looked up for this bill. Guid.Empty prints only the method and amount.
        /// </summary>
        Guid mBillId = Guid.Empty;

        public decimal Remission
        {
            get { return mRemission; }
            set { mRemission = value; }
        }
        public decimal Drinkvaluestring
        {
            get { return mvaluestring; }
            set { mvaluestring = value; }
        }
        public decimal FoodsCheckOut
        {
            get { return mFoodsCheckOut; }
            set { mFoodsCheckOut = value; }
        }
        public decimal Members
        {
            get { return mMembers; }
            set { mMembers = value; }
        }
        public decimal FoodsPromotion
        {
            get { return mFoodsPromotion; }
            set { mFoodsPromotion = value; }
        }
        public decimal Receipts
        {
            get { return mreceipts; }
            set { mreceipts = value; }
        }
        public decimal Total
        {
            get { return mTotal; }
            set { mTotal = value; }
        }
        public int PrintCount
        {
            get { return mPrintCount; }
            set { mPrintCount = value; }
        }
        public string SignBillCustomer
        {
            get { return mSignBillCustomer; }
            set { mSignBillCustomer = value; }
        }
        public string SignBillPerson
        {
            get { return mSignBillPerson; }
            set { mSignBillPerson = value; }
        }
        public decimal Charge
        {
            get { return mCharge; }
            set { mCharge = value; }
        }
        public decimal ChargePrivilege
        {
            get { return mChargePrivilege; }
            set { mChargePrivilege = value; }
        }
        public decimal ChargeDiscount
        {
            get { return mChargeDiscount; }
            set { mChargeDiscount = value; }
        }
        public decimal StateroomCharge
        {
            get { return mStateroonCharge; }
            set { mStateroonCharge = value; }
        }
        public decimal CreditsRedeem
        {
            get { return mCreditsRedeem; }
            set { mCreditsRedeem = value; }
        }
        public decimal CreditsDeductions
        {
            get { return mCreditsDeductions; }
            set { mCreditsDeductions = value; }
        }
        public string SerialNo
        {
            get { return mSerialNo; }
            set { mSerialNo = value; }
        }
        public string BillNo
        {
            get { return mBillNo; }
            set { mBillNo = value; }
        }
        public Guid BillId
        {
            get { return mBillId; }
            set { mBillId = value; }
        }

        /// <summary>
        /// Food lines of the bill. The fetch sorts this table's DefaultView by FoodTypeNo and then
        /// FoodNo, and the caller sees that change on the same table; the outer loop and the set
        /// meal detail scan both read the sorted view.
        /// </summary>
        NewMealBusinessDataSet.OrderFoodsDataTable mOrderFoodDT = new NewMealBusinessDataSet.OrderFoodsDataTable();
        NewMealBusinessDataSet.Meal_PaymentListDataTable dtPaymentList = new NewMealBusinessDataSet.Meal_PaymentListDataTable();
        /// <summary>
        /// The constructor attaches the event handlers to the instance created here; an object
        /// assigned later through Report gets no handlers from this class.
        /// </summary>
        GridppReport mReport = new GridppReportClass();
        /// <summary>
        /// Must hold a row for every PaymentMethodId in DTTemporaryPayList, because the fetch reads
        /// PaymentMethodName directly from the row it finds.
        /// </summary>
        HotelBaseInfoDataSet.PaymentMethodsDataTable mPaymentMethodsTable = new HotelBaseInfoDataSet.PaymentMethodsDataTable();

        /// <summary>
        /// ReportFetchRecord relies on the field handles cached by ReportInitialize, so the engine
        /// must raise Initialize before FetchRecord on this report.
        /// </summary>
        public GrReport4CheckOut()
        {
            mReport.Initialize += new _IGridppReportEvents_InitializeEventHandler(ReportInitialize);
            mReport.FetchRecord += new _IGridppReportEvents_FetchRecordEventHandler(ReportFetchRecord);
        }

        /// <summary>
        /// PayedList的数据集
        /// </summary>
        public NewMealBusinessDataSet.PayedListDataTable DTTemporaryPayList { get; set; }
        public NewMealBusinessDataSet.OrderFoodsDataTable OrderFoodDT
        {
            get { return mOrderFoodDT; }
            set { mOrderFoodDT = value; }
        }
        public NewMealBusinessDataSet.Meal_PaymentListDataTable DtPaymentList
        {
            get { return dtPaymentList; }
            set { dtPaymentList = value; }
        }
        public string OperatorName
        {
            get { return operatorName; }
            set { operatorName = value; }
        }
        public GridppReport Report
        {
            get { return mReport; }
            set { mReport = value; }
        }
        public HotelBaseInfoDataSet.PaymentMethodsDataTable PaymentMethodsTable
        {
            get { return mPaymentMethodsTable; }
            set { mPaymentMethodsTable = value; }
        }

        /// <summary>
        /// Amount still to collect. Partial prints show it as 应收, and in all other cases it is
        /// added to Receipts to give the final amount.
        /// </summary>
        public decimal FoodDues
        {
            get { return mFoodDues; }
            set { mFoodDues = value; }
        }
        public decimal Oddment//抹零
        {
            get { return mOddment; }
            set { mOddment = value; }
        }
        public decimal DiscountAmount//折扣
        {
            get { return mDiscountAmount; }
            set { mDiscountAmount = value; }
        }
        /// <summary>
        /// Cash tendered, printed as "收款:" in the cash-change line; a value of zero suppresses that
        /// line.
        /// </summary>
        public decimal FoodCharge
        {
            get { return mFoodCharge; }
            set { mFoodCharge = value; }
        }

        public decimal FoodGiftSum
        {
            get { return mFoodGiftSum; }
            set { mFoodGiftSum = value; }
        }
        /// <summary>
        /// Change given back, appended as "找零:" only after a tendered amount has been printed.
        /// </summary>
        public decimal ZeroMoney
        {
            get { return mZeroMoney; }
            set { mZeroMoney = value; }
        }


        /// <summary>
        /// 结账时间
        /// </summary>
        public DateTime CheckOutDateTime
        {
            get { return checkOutDateTime; }
            set { checkOutDateTime = value; }
        }

        /// <summary>
        /// Combined-table text. Before printing, "\r\n─\r\n" separators are removed and runs of
        /// spaces, including full-width spaces, are squeezed down.
        /// </summary>
        public String CombinedTables
        {
            get { return mCombinedTables; }
            set { mCombinedTables = value; }
        }

        public decimal PromotionAmount
        {
            get { return mPromotionAmount; }
            set { mPromotionAmount = value; }
        }

        /// <summary>
        /// When true, the footers show MemoBoxScanQRPay filled with AliScanPayInfo; when false,
        /// that box is hidden.
        /// </summary>
        bool mIsScanQRCard = false;
        public bool IsScanQRCard
        {
            get { return mIsScanQRCard; }
            set { mIsScanQRCard = value; }
        }
        private String mAliScanPayInfo = string.Empty;
        public String AliScanPayInfo
        {
            get { return mAliScanPayInfo; }
            set { mAliScanPayInfo = value; }
        }
        /// <summary>
        /// When non-empty, the Pay footer encodes it into the QR picture and the Print footer
        /// leaves out its verification note; CreateAlipayCode needs it to be non-null.
        /// </summary>
        string mAlipayString;//支付宝条码
        /// <summary>
        /// Last bitmap produced by showPic; the printed picture is loaded from buffer, not from
        /// this field.
        /// </summary>
        Bitmap mAlipayCode;

        /// <summary>
        /// 支付宝条码
        /// </summary>
        public string AlipayString
        {
            get { return mAlipayString; }
            set { mAlipayString = value; }
        }

        /// <summary>
        /// 支付宝二维码图片
        /// </summary>
        public Bitmap AlipayCode
        {
            get { return mAlipayCode; }
            set { mAlipayCode = value; }
        }

        /// <summary>
        /// 二维码支付类型
        /// </summary>
        public string PayType { get; set; }
        #region//团购券的信息
        /// <summary>
        /// The Print, Pay and Installment footers put GroupBuyInfo in front of this text and store
        /// the merged result back in this field before printing it.
        /// </summary>
        private String mWhyTicketList = string.Empty;
        /// <summary>
        /// 卡券信息
        /// </summary>
        public String WhyTicketList
        {
            get { return mWhyTicketList; }
            set { mWhyTicketList = value; }
        }
        /// <summary>
        /// Shown in the 微会员储值 box; an empty value hides that box.
        /// </summary>
        private String mWhyCardInfo = string.Empty;
        /// <summary>
        /// 微会员储值信息
        /// </summary>
        public String WhyCardInfo
        {
            get { return mWhyCardInfo; }
            set { mWhyCardInfo = value; }
        }
        #endregion
        /// <summary>
        /// 团购信息
        /// </summary>
        private String mGroupBuyInfo = string.Empty;
        /// <summary>
        /// Group-buy text placed before the card coupon list, separated by a line break, in the
        /// Print, Pay and Installment footers; the Common footer ignores it.
        /// </summary>
        public String GroupBuyInfo
        {
            get { return mGroupBuyInfo; }
            set { mGroupBuyInfo = value; }
        }

        /// <summary>
        /// Chooses the totals layout with one item per line, which SetReportData does not wrap.
        /// Together with a ClubPriceDiscount above zero, it is also needed for the 会员价优惠 box to
        /// show.
        /// </summary>
        bool mIsDisPlayClubPriceDiscount = false;
        /// <summary>
        /// Printed through RemovePoint, so 15.00 shows as "15".
        /// </summary>
        decimal mClubPriceDiscount = 0;
        /// <summary>
        /// 显示会员折扣优惠
        /// </summary>
        public bool IsDisPlayClubPriceDiscount
        {
            get { return mIsDisPlayClubPriceDiscount; }
            set { mIsDisPlayClubPriceDiscount = value; }
        }

        /// <summary>
        /// 会员折扣优惠
        /// </summary>
        public decimal ClubPriceDiscount
        {
            get { return mClubPriceDiscount; }
            set { mClubPriceDiscount = value; }
        }



        /// <summary>
        /// 会员价
        /// </summary>
        public bool IsUseClubPrice
        {
            get { return mIsUseClubPrice; }
            set { mIsUseClubPrice = value; }
        }


        /// <summary>
        /// When true, every printed food gets a 会员价 of Price minus ClubPriceDis; for example, 38
        /// minus 8 gives 30.
        /// </summary>
        bool mIsUseClubPrice = false;

        /// <summary>
        /// 账单备注
        /// </summary>
        public String BillRemark
        {
            get { return mBillRemark; }
            set { mBillRemark = value; }
        }
        /// <summary>
        /// A non-empty remark fills 支付宝说明 and keeps AlipayComment visible; an empty remark hides
        /// that box and sets its height to zero.
        /// </summary>
        String mBillRemark = String.Empty;

        /// <summary>
        /// 服务员
        /// </summary>
        public string WaiterName
        {
            get { return mWaiterName; }
            set { mWaiterName = value; }
        }
        /// <summary>
        /// A non-empty name forces the 酒店地址 box to be visible and puts a "服务员:" line before the
        /// address.
        /// </summary>
        String mWaiterName = String.Empty;

        /// <summary>
        /// Looks fields up by name in the loaded template. Field售价 is checked for null before each
        /// write, so a template may lack it; the other fields are written without that check.
        /// </summary>
        void ReportInitialize()
        {
            Field名称 = Report.FieldByName("名称");
            Field单价 = Report.FieldByName("单价");
            Field售价 = Report.FieldByName("售价");
            Field会员价 = Report.FieldByName("会员价");
            Field数量 = Report.FieldByName("数量");
            Field单位 = Report.FieldByName("单位");
            Field金额 = Report.FieldByName("金额");
            Field折扣 = Report.FieldByName("折扣");
            Field应收 = Report.FieldByName("应收");
            Field赠退 = Report.FieldByName("赠退");
            Field菜例类别编号 = Report.FieldByName("菜例类别编号");
        }

        /// <summary>
        /// Handles of the detail grid fields, set by ReportInitialize and reused for every appended
        /// record.
        /// </summary>
        IGRField Field名称;
        IGRField Field单价;
        IGRField Field售价;
        IGRField Field会员价;
        IGRField Field数量;
        IGRField Field单位;
        IGRField Field金额;
        IGRField Field折扣;
        IGRField Field应收;
        IGRField Field赠退;
        IGRField Field菜例类别编号;

        /// <summary>
        /// Fills the header parameters, appends the detail records for foods and charges, and
        /// rebuilds every summary text from the current properties. It then calls SetReportData,
        /// Set4ReportFooter and, for Common, Print and Installment, SetFootHeight. This order
        /// matters, because the footer code reads the strings built here and the height sum reads
        /// the box heights the footer code sets.
        /// </summary>
        void ReportFetchRecord()
        {
            Report.ParameterByName("酒店名称").AsString = HsHotelEnvironment.HotelBaseInfo.HotelName;
            Report.ParameterByName("流水号").AsString = mSerialNo;
            if (mDisplayOperator == "1")
            {
                Report.ParameterByName("操作员标题").AsString = "点菜员:";
            }
            else
            {
                Report.ParameterByName("操作员标题").AsString = "操作员:";
            }
            Report.ParameterByName("操作员").AsString = OperatorName;
            Report.ParameterByName("台号").AsString = mMarkNo;

            // IndexByName returns -1 when the template has no such parameter, so the table name is
            // written only to templates that declare it.
            if (Report.Parameters.IndexByName("台位名") != -1)
            {
                Report.ParameterByName("台位名").AsString = mMarkName;
            }

            Report.ParameterByName("账单号").AsString = BillNo;
            Report.ParameterByName("开台时间").AsString = OpenTable;
            Report.ParameterByName("人数").AsString = People;
            // Checkout time to the minute, on a 24-hour clock.
            Report.ParameterByName("结账").AsString = CheckOutDateTime.ToString("yyyy-MM-dd HH:mm");

            // Title precedence: a reversed bill prints "作废单"; otherwise IsPayPartPrint prints
            // "消费单", a return sale prints "退菜单", and every other bill prints "结账单".
            if (!isReversedBill)
            {
                if (this.IsPayPartPrint)
                {
                    Report.ParameterByName("结账单").AsString = "消费单";
                }
                else if (!isReturnSaleBill)
                {
                    Report.ParameterByName("结账单").AsString = "结账单";
                }
                else
                {
                    Report.ParameterByName("结账单").AsString = "退菜单";
                }
            }
            else
            {
                Report.ParameterByName("结账单").AsString = "作废单";
                // ToWin32 returns the color in the 0x00BBGGRR form that the engine property takes,
                // so pure red becomes 255.
                Report.ControlByName("MemoBox2").AsMemoBox.ForeColor = (uint)ColorTranslator.ToWin32(Color.FromArgb(255, 0, 0));
                Report.ControlByName("MemoBox2").AsMemoBox.Font.Underline = true;
            }

            // Sorting groups the food lines by type and then by food number.
            mOrderFoodDT.DefaultView.Sort = "FoodTypeNo ASC,FoodNo ASC";
            // Set meal counter, used in the ".套餐" category label that ties a head to its detail
            // records. It only increases after a head has been printed with IsPrintSuitDetails on,
            // so with details off every head gets ".套餐1".
            int x = 1;

            foreach (DataRowView drv in mOrderFoodDT.DefaultView)
            {
                Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow row = drv.Row as Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow;
                // Zero-priced set meal heads are dropped unless the bill is to show either the set
                // meal details or the return foods.
                if (row.IsSuit && row.Price == 0 && !IsPrintSuitDetails && !IsReturnFoodsDisplayInBill)
                {
                    continue;
                }
                // Detail foods are not printed where they fall in the sorted view; they are only
                // written under their head in the IsPrintSuitDetails block below.
                if (row.IsSuitDetail)
                {
                    continue;
                }
                // Append opens a new record that the field writes below fill; one of the Post
                // calls at the end of the loop body commits it.
                Report.DetailGrid.Recordset.Append();
                Field单位.AsString = row.Specification;
                Field数量.AsCurrency = row.Quantity;
                Field金额.AsCurrency = row.Dues4Food;
                Field单价.AsCurrency = row.Price;
                // Templates without a 售价 field skip this value.
                if (Field售价 != null)
                {
                    Field售价.AsCurrency = row.Charge4Food;
                }
                // The PayBillDisplayClubPrice block below may overwrite this value; when
                // ClubPriceDis is not zero it writes the same figure.
                if (mIsUseClubPrice)
                {
                    Field会员价.AsCurrency = row.Price - row.ClubPriceDis;
                }
                if (MealEnvironment.PayBillDisplayClubPrice)//结账账单显示会员价
                {
                    if (row.ClubPriceDis != 0)
                    {
                        Field会员价.AsCurrency = row.Price - row.ClubPriceDis;
                    }
                    else
                    {
                        // Alternative prices come from foodDT by FoodId, and a food that is not
                        // found gets a blank 会员价.
                        mFoodsRow = foodDT.FindById(row.FoodId);
                        if (mFoodsRow != null)
                        {
                            // "无" blanks the club price and "单价2" to "单价5" pick Price2 to Price5;
                            // any other setting leaves 会员价 as it was.
                            switch (MealEnvironment.PayBillDisplayWhichOneClubPrice)//结账账单显示哪一个会员价
                            {
                                case "无":
                                    Field会员价.AsString = "";
                                    break;
                                case "单价2":
                                    Field会员价.AsCurrency = mFoodsRow.Price2;
                                    break;
                                case "单价3":
                                    Field会员价.AsCurrency = mFoodsRow.Price3;
                                    break;
                                case "单价4":
                                    Field会员价.AsCurrency = mFoodsRow.Price4;
                                    break;
                                case "单价5":
                                    Field会员价.AsCurrency = mFoodsRow.Price5;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            Field会员价.AsString = "";
                        }
                    }
                }
                // A value of 100 means no discount; the marker switch below treats any other value
                // as discounted.
                Field折扣.AsInteger = row.Discount;
                // Lines that are already settled print their ProductionAmount as 金额 and leave the
                // club price and receivable blank.
                if (row.IsProduction)
                {
                    Field金额.AsCurrency = row.ProductionAmount;
                    Field会员价.AsString = "";
                    Field应收.AsString = "";
                }
                // A set meal head takes the category ".套餐" plus the counter so that its details
                // can share it. A price of 88.00 becomes "88元套餐", while 88.50 keeps its decimals
                // as "88.50元套餐".
                if (row.IsSuit)
                {
                    decimal price = row.Price;
                    String strprice = price.ToString() + "元套餐";
                    strprice = strprice.Replace(".00", "");

                    Field菜例类别编号.AsString = ".套餐" + x.ToString();
                    if (this.IsSuitNameByPrice)
                    {

                        Field名称.AsString = '.' + strprice;
                    }
                    else
                    {
                        Field名称.AsString ='.'+ row.FoodName;
                    }
                }
                else
                {
                    Field菜例类别编号.AsString = row.FoodTypeName;
                    Field名称.AsString = row.FoodName;

                }
                // Only Normal and GiftFood lines get a marker; any other category leaves 赠退
                // unwritten on this record.
                EnumOrderFoodCategory orderfoodCategory = (EnumOrderFoodCategory)row.OrderFoodCategory;

                //已交款的菜不需要再作应收计算
                if (row.IsProduction)
                {
                    Field应收.AsString = "";
                }
                else
                {
                    Field应收.AsCurrency = row.Charge4Food;
                }

                switch (orderfoodCategory)
                {
                    // For Normal lines the first matching flag wins: score exchange prints "兑",
                    // then promotion "促", then return "退", and a discount prints "折" only when
                    // MarkDiscountFoodForPayBill is on.
                    case EnumOrderFoodCategory.Normal:
                        if (row.IsScoreExchange)
                        {
                            Field赠退.AsString = "兑";
                        }
                        else if (row.IsPromotion)
                        {
                            Field赠退.AsString = "促";
                        }
                        else if (row.IsReturnSale)
                        {
                            Field赠退.AsString = "退";
                        }
                        else if (row.Discount != 100)
                        {
                            if (MealEnvironment.MarkDiscountFoodForPayBill)
                            {
                                Field赠退.AsString = "折";
                            }
                            else
                            {
                                Field赠退.AsString = "";
                            }
                        }
                        else
                        {
                            Field赠退.AsString = "";
                        }
                        break;
                    case EnumOrderFoodCategory.GiftFood:
                        Field赠退.AsString = "赠";
                        break;
                    default:
                        break;
                }

                // With details off and return foods shown, a zero-priced set meal head gets a
                // second record under the same ".套餐" category, holding its own food name, a
                // receivable of 0 and its amount.
                if (!this.IsPrintSuitDetails && this.IsReturnFoodsDisplayInBill && row.Price == 0 && row.IsSuit)
                {
                    Report.DetailGrid.Recordset.Append();

                    Field单价.AsCurrency = row.Price;
                    if (Field售价 != null)
                    {
                        Field售价.AsCurrency = row.Charge4Food;
                    }
                    Field单位.AsString = row.Specification;
                    Field数量.AsCurrency = row.Quantity;
                    Field折扣.AsInteger = row.Discount;
                    Field会员价.AsCurrency = row.Price;
                    Field菜例类别编号.AsString = ".套餐" + x.ToString();
                    Field名称.AsString = '.' + row.FoodName;
                    Field应收.AsCurrency = 0;
                    Field金额.AsCurrency = row.Dues4Food;
                }

                // The head is posted first so that it prints before its details. Each detail row
                // with the same CaptainsOrderId is then appended with the head's discount and
                // category label, and the counter moves on to the next set meal.
                if (IsPrintSuitDetails)
                {
                    if (row.IsSuit)//套餐头
                    {
                        Report.DetailGrid.Recordset.Post();
                        // The whole sorted view is scanned again for every head, so the work grows
                        // with the number of set meals times the number of lines.
                        foreach (DataRowView drvD in mOrderFoodDT.DefaultView)
                        {
                            Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow rowD = drvD.Row as Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSet.OrderFoodsRow;
                            if (rowD.IsSuitDetail && rowD.CaptainsOrderId==row.CaptainsOrderId)
                            {
                                Report.DetailGrid.Recordset.Append();
                                Field菜例类别编号.AsString = ".套餐" + x.ToString();
                                Field单位.AsString = rowD.Specification;
                                Field数量.AsCurrency = rowD.Quantity;
                                Field折扣.AsInteger = row.Discount;
                                Field菜例类别编号.AsString = ".套餐" + x.ToString();
                                Field名称.AsString = rowD.FoodName;

                                // The allotted price is Price minus SuitPriceDis minus
                                // PricePromotionDis: 20 - 5 - 2 gives 13 per unit, and a quantity
                                // of 3 gives 39 for both 应收 and 金额. With the setting off, these
                                // three fields are not written for details.
                                if (MealEnvironment.IsBillDisplaySuitFoodAllotPrice)
                                {
                                    Field单价.AsCurrency = rowD.Price - rowD.SuitPriceDis - rowD.PricePromotionDis;
                                    Field应收.AsCurrency = (rowD.Price - rowD.SuitPriceDis - rowD.PricePromotionDis) * rowD.Quantity;
                                    Field金额.AsCurrency = (rowD.Price - rowD.SuitPriceDis - rowD.PricePromotionDis) * rowD.Quantity;
                                }

                                Report.DetailGrid.Recordset.Post();
                            }
                        }
                        x++;
                    }
                    else
                    {
                        Report.DetailGrid.Recordset.Post();
                    }
                }
                else  if (row.FoodTypeName != "套餐")
                {
                    Report.DetailGrid.Recordset.Post();
                }
                else  if (!this.IsPrintSuitDetails)
                {
                    Report.DetailGrid.Recordset.Post();
                }

            }


            if (DTVBillCharges != null && DTVBillCharges.Rows.Count > 0)
            {
                // Each charge becomes a one-unit record. Its club price is Dues4Cosume minus
                // ConsumeDis, so 100 with 20 off prints 80, while 金额 and 应收 take Charge4Consume.
                foreach (ChargeItemsDataSet.V_BillTimeChargesRow vBillChargesRow in DTVBillCharges)
                {
                    if (vBillChargesRow.Dues4Cosume <= 0) continue;
                    Report.DetailGrid.Recordset.Append();

                    Field菜例类别编号.AsString = "费用";
                    Field名称.AsString = vBillChargesRow.ChargeItemsName;
                    Field单价.AsCurrency = vBillChargesRow.Dues4Cosume;
                    if (Field售价 != null)
                    {
                        Field售价.AsCurrency = vBillChargesRow.Dues4Cosume;
                    }
                    Field单位.AsString = "";
                    Field数量.AsCurrency = 1;
                    Field折扣.AsInteger = vBillChargesRow.Discount;
                    Field会员价.AsCurrency = vBillChargesRow.Dues4Cosume - vBillChargesRow.ConsumeDis;
                    Field金额.AsCurrency = vBillChargesRow.Charge4Consume;
                    Field应收.AsCurrency = vBillChargesRow.Charge4Consume;
                    Report.DetailGrid.Recordset.Post();
                }
            }


            // Each payment adds "method:amount " with two decimals, so cash 120 and another method
            // 30 give "现金:120.00 微信:30.00 ". The spaces later act as break points for Linefeeds.
            String s = string.Empty;
            mPartPayString = "";
            if (DTTemporaryPayList != null && DTTemporaryPayList.Rows.Count > 0)
            {
                for (int i = 0; i < DTTemporaryPayList.Rows.Count; i++)
                {

                    HotelBaseInfoDataSet.PaymentMethodsRow paymentMethodsRow = this.PaymentMethodsTable.FindById(DTTemporaryPayList[i].PaymentMethodId);

                    s = paymentMethodsRow.PaymentMethodName;
                    // A room-charge payment gets guest details only when a bill id is known: a
                    // group account prints the group name, and an individual prints the room
                    // number and name.
                    if (s == "挂客房账")
                    {
                        if (mBillId != Guid.Empty)
                        {
                            mNewCheckOut.GetRoomChargePayment(mBillId.ToString(), out m_isGroup, out m_roomNo, out m_GuestName);
                            if (m_isGroup)
                            {
                                mPartPayString += s + ":" + DTTemporaryPayList[i].PayAmount.ToString("0.00") + "  " + string.Format("(团体名称:{0})  ", m_GuestName);
                            }
                            else
                            {
                                mPartPayString += s + ":" + DTTemporaryPayList[i].PayAmount.ToString("0.00") + "  " + string.Format("(房间号:{0} 姓名:{1}) ", m_roomNo, m_GuestName);
                            }
                        }
                        else
                        {
                            mPartPayString += s + ":" + DTTemporaryPayList[i].PayAmount.ToString("0.00") + " ";
                        }

                    }
                    else
                    {

                        mPartPayString += s + ":" + DTTemporaryPayList[i].PayAmount.ToString("0.00") + " ";


                    }

                }
                // A partly paid bill gets "已收款:" and a line break in front of the list.
                if (IsPartPay && !IsPayOk)
                {
                    mPartPayString = "已收款:\r\n" + mPartPayString;
                }


            }
            heji = "";
            // This layout writes one item per line and is not passed through Linefeeds later.
            if (mIsDisPlayClubPriceDiscount)//显示会员卡优惠
            {

                if (FoodsCheckOut != 0)
                {
                    heji += "菜例合计:" + FoodsCheckOut.ToString("0.00");
                }
                // When Drinkvaluestring is zero, a "门市价:" line with Total is written after any
                // food total.
                if (Drinkvaluestring != 0)
                {
                    heji += "酒水合计:" + Drinkvaluestring.ToString("0.00");
                }
                else
                {
                    heji += "门市价:  " + Total.ToString("0.00");
                }
                // Partial prints that are not reissues show the received and outstanding amounts,
                // or just the outstanding amount when there is no pay list. Every other case shows
                // Receipts plus FoodDues, so 50 received and 70 outstanding print 120.00.
                bool isClubWhenPayOk = true;
                if ((IsPartPay && !IsPayOk) || this.IsPayPartPrint)
                {
                    if (!IsReissueReport)
                    {
                        isClubWhenPayOk = false;
                        if (DTTemporaryPayList != null && DTTemporaryPayList.Rows.Count > 0)
                        {

                            heji += "\r\n已收款:  " + Receipts.ToString("0.00");
                            heji += "\r\n应收:    " + FoodDues.ToString("0.00");
                        }
                        else if (mIsDisPlayClubPriceDiscount && this.Members != 0)
                        {
                            // Inside this layout mIsDisPlayClubPriceDiscount is already true, so
                            // the choice of label depends only on Members being non-zero.
                            heji += "\r\n会员价:  " + FoodDues.ToString("0.00");
                        }
                        else
                        {
                            heji += "\r\n结账金额:" + FoodDues.ToString("0.00");
                        }
                    }
                }

                if (isClubWhenPayOk)
                {
                    if (mIsDisPlayClubPriceDiscount && this.Members != 0)
                    {
                        heji += "\r\n会员价:  " + (Receipts + FoodDues).ToString("0.00");
                    }
                    else
                    {
                        heji += "\r\n结账金额:" + (Receipts + FoodDues).ToString("0.00");
                    }
                }

                // Each adjustment below is appended only when it is non-zero, so the list shows
                // only the amounts that apply.
                if (this.Members != 0)
                {
                    heji += "\r\n会员优惠:" + Members.ToString("0.00");
                }
                if (this.FoodsPromotion != 0)
                {
                    heji += "\r\n菜例促销:" + FoodsPromotion.ToString("0.00");
                }
                if (this.DiscountAmount != 0)
                {
                    heji += "\r\n折扣:    " + DiscountAmount.ToString("0.00");
                }
                if (Charge != 0)
                {
                    heji += "\r\n费用:    " + Charge.ToString("0.00");
                }
                if (ChargePrivilege != 0)
                {
                    heji += "\r\n费用优惠:" + ChargePrivilege.ToString("0.00");
                }
                if (ChargeDiscount != 0)
                {
                    heji += "\r\n费用折扣:" + ChargeDiscount.ToString("0.00");
                }
                if (StateroomCharge != 0)
                {
                    heji += "\r\n包房费:  " + StateroomCharge.ToString("0.00");
                }
                if (this.FoodGiftSum != 0)
                {
                    heji += "\r\n赠送:    " + FoodGiftSum.ToString("0.00");
                }
                if (this.Oddment != 0)
                {
                    heji += "\r\n抹零:    " + Oddment.ToString("0.00");
                }
                if (Remission != 0)
                {
                    heji += "\r\n减免:    " + Remission.ToString("0.00");
                }
                if (CreditsRedeem != 0)//积分兑换
                {
                    heji += "\r\n积分兑换:" + CreditsRedeem.ToString("0.00");
                }
                if (CreditsDeductions != 0)//积分抵扣
                {
                    heji += "\r\n积分抵扣:" + CreditsDeductions.ToString("0.00");
                }
                if (mPromotionAmount != 0)
                {
                    heji += "\r\n促销:    " + mPromotionAmount.ToString("0.00");
                }
            }
            else
            {
                // Category totals replace the food and drink totals in this single-line layout;
                // items are separated by single spaces so that Linefeeds can break them.
                if (dicParentFoodType.Count > 0)
                {
                    heji = "合计:" + Total.ToString("0.00");
                    foreach (KeyValuePair<string, decimal> item in dicParentFoodType)
                    {
                        heji += " " + item.Key + ":" + item.Value.ToString("0.00");
                    }
                }
                else
                {
                    if (FoodsCheckOut != 0)
                    {
                        heji += "菜例合计:" + FoodsCheckOut.ToString("0.00");
                    }
                    if (Drinkvaluestring != 0)
                    {
                        heji += " 酒水合计:" + Drinkvaluestring.ToString("0.00");
                    }
                    else
                    {
                        // A zero drink total replaces the whole text with "合计:" and Total,
                        // discarding any food total written just above; food 200 with drinks 0
                        // therefore prints only "合计:" with Total.
                        heji = "合计:" + Total.ToString("0.00");
                    }
                }
                if (Members != 0)
                {
                    heji += " 会员优惠:" + Members.ToString("0.00");
                }
                if (this.FoodsPromotion != 0)
                {
                    heji += " 菜例促销:" + FoodsPromotion.ToString("0.00");
                }
                if (this.DiscountAmount != 0)
                {
                    heji += " 折扣:" + DiscountAmount.ToString("0.00");
                }
                if (Charge != 0)
                {
                    heji += " 费用:" + Charge.ToString("0.00");
                }
                if (ChargePrivilege != 0)
                {
                    heji += " 费用优惠:" + ChargePrivilege.ToString("0.00");
                }
                if (ChargeDiscount != 0)
                {
                    heji += " 费用折扣:" + ChargeDiscount.ToString("0.00");
                }
                if (StateroomCharge != 0)
                {
                    heji += " 包房费:" + StateroomCharge.ToString("0.00");
                }
                if (this.FoodGiftSum != 0)
                {
                    heji += " 赠送:" + FoodGiftSum.ToString("0.00");
                }
                if (this.Oddment != 0)
                {
                    heji += " 抹零:" + Oddment.ToString("0.00");
                }
                if (Remission != 0)
                {
                    heji += " 减免:" + Remission.ToString("0.00");
                }
                if (CreditsRedeem != 0)
                {
                    heji += " 积分兑换:" + CreditsRedeem.ToString("0.00");
                }
                if (CreditsDeductions != 0)
                {
                    heji += " 积分抵扣:" + CreditsDeductions.ToString("0.00");
                }
                if (mPromotionAmount != 0)
                {
                    heji += " 促销:" + mPromotionAmount.ToString("0.00");
                }
                // Same choice as in the other layout: partial prints that are not reissues show
                // the received and outstanding amounts, and every other case shows Receipts plus
                // FoodDues as the final amount.
                bool bIsCompanyPay = true;
                if ((IsPartPay && !IsPayOk) || this.IsPayPartPrint)
                {
                    if (!IsReissueReport)
                    {
                        bIsCompanyPay = false;
                        if (DTTemporaryPayList != null && DTTemporaryPayList.Rows.Count > 0)
                        {
                            heji += " 已收款:" + Receipts.ToString("0.00");
                            heji += " 应收:" + FoodDues.ToString("0.00");
                        }
                        else if (mIsDisPlayClubPriceDiscount && this.Members != 0)
                        {
                            heji += " 会员金额:" + FoodDues.ToString("0.00");
                        }
                        else
                        {
                            heji += " 结账金额:" + FoodDues.ToString("0.00");
                        }
                    }
                }
                if (bIsCompanyPay)
                {
                    if (mIsDisPlayClubPriceDiscount && this.Members != 0)
                    {
                        heji += " 会员金额:" + (Receipts + FoodDues).ToString("0.00");
                    }
                    else
                    {
                        heji += " 结账金额:" + (Receipts + FoodDues).ToString("0.00");
                    }
                }
            }

            // Cash change text. With FoodCharge 200 and ZeroMoney 12.5 it reads "收款:200.00
            // 找零:12.50", which SetReportData then wraps.
            mCashChange = "";
            bool bIsIncludeCash = false;
            if (this.mPartPayString.Contains("现金"))
            {
                bIsIncludeCash = true;
            }

            if (FoodCharge != 0)
            {
                // Requires a cash payment, PrintType "Pay" and a bill that is not a reissue; the
                // change part additionally needs a non-zero ZeroMoney.
                if (bIsIncludeCash && mPrintType == "Pay" && !IsReissueReport)
                {
                    mCashChange += "收款:" + FoodCharge.ToString("0.00");
                    if (this.ZeroMoney != 0)
                    {
                        if (bIsIncludeCash)
                        {
                            mCashChange += " 找零:" + this.ZeroMoney.ToString("0.00");
                        }
                    }
                }

            }

            // isSign marks a sign-bill payment; isMark records that a club card already supplied
            // customer details, so the sign-bill contact fallback is skipped.
            bool isSign = false;
            bool isMark = false;
            if (this.mPartPayString.Contains("签单"))
            {
                isSign = true;
            }
            decimal consumptionPoint = 0;


            clubcardString = "";
            payDetails = "";

            // Card numbers to print. Pay-list cards are added as they are found, and cards from
            // UseClubCardsList are added only when IsCanUsePay is set and the number is not yet in
            // the list.
            List<string> _clubs = new List<string>();
            // Club card text is built only for reissues and fully paid bills, and both paths need
            // DTTemporaryPayList and UseClubCardsList to be set; other bills leave clubcardString
            // empty.
            if (this.IsReissueReport)
            {
                for (int i = 0; i < DTTemporaryPayList.Rows.Count; i++)
                {
                    if (!DTTemporaryPayList[i].IsCardNoNull() && DTTemporaryPayList[i].CardNo != "")
                    {
                        // On a reissue, pay-list card numbers are first resolved through
                        // GetAClubCard, and only those that are found are listed.
                        mVclubcardsrow = mclubcard.GetAClubCard(DTTemporaryPayList[i].CardNo);
                        if (mVclubcardsrow != null)
                        {
                            if (mVclubcardsrow != null)
                            {
                                _clubs.Add(mVclubcardsrow.ClubCardNo);
                            }
                        }
                    }
                }
                // Adds the cards marked as usable for payment, without repeating numbers already
                // taken from the pay list.
                if (UseClubCardsList.Rows.Count > 0)
                {
                    foreach (PromotionDataSet.UseClubCardsRow _clubCard in UseClubCardsList)
                    {
                        if (_clubCard.IsCanUsePay && !_clubs.Contains(_clubCard.ClubCardNo))
                        {
                            _clubs.Add(_clubCard.ClubCardNo);
                        }
                    }
                }
                if (_clubs != null && _clubs.Count > 0)
                {
                    foreach (string _cardNo in _clubs)
                    {
                         // Each listed card is fetched again through GetAClubCardFromCenter so
                         // that the printed balance and points are current; a card that is not
                         // found is skipped.
                         mVclubcardsrow = mclubcard.GetAClubCardFromCenter(_cardNo);
                         if (mVclubcardsrow == null) { continue; }
                        // Once a first "卡号" entry exists, a line break separates each further card
                        // block from the one before.
                        if (clubcardString.Contains("卡号")) { clubcardString += "\r\n"; }
                        // On a reissue the balance is printed with two decimals; the fully paid
                        // path below prints it with the decimal's default formatting.
                        clubcardString += "卡号:" + mVclubcardsrow.ClubCardNo + " 余额:" + mVclubcardsrow.Balance.ToString("0.00") +
                                    "\r\n积分:" + mVclubcardsrow.Score.ToString("0.00");
                        // Setting isMark here stops the sign-bill contact lines from being added a
                        // second time below.
                        if (IsCustomerInfo)
                        {
                            isMark = true;
                            //签单客户信息与联系人信息是独立开关
                            if (mVclubcardsrow.CompanyName != string.Empty)
                            {
                                clubcardString += "\r\n客户:" + mVclubcardsrow.CompanyName + "\r\n联系人:" + mVclubcardsrow.CustomerName;
                            }
                            else
                            {
                                clubcardString += "\r\n联系人:" + mVclubcardsrow.CustomerName;
                            }
                        }
                    }
                }
                // Falls back to the sign-bill customer and person when customer info is wanted,
                // the payment is not a sign bill and no card supplied them. A person without a
                // customer is appended with no leading line break.
                if (IsCustomerInfo && !isSign && !isMark)
                {
                    if (SignBillPerson != String.Empty && SignBillCustomer != String.Empty)
                    {
                        clubcardString += "\r\n客户:" + SignBillCustomer + "\r\n联系人:" + SignBillPerson;
                    }
                    else if (SignBillPerson != String.Empty)
                    {
                        clubcardString += "联系人:" + SignBillPerson;
                    }
                }
            }
            else if (this.IsPayOk)
            {
                // Same flow as the reissue path, except that pay-list cards are resolved through
                // GetAClubCardFromCenter from the start.
                for (int i = 0; i < DTTemporaryPayList.Rows.Count; i++)
                {

                    if (!DTTemporaryPayList[i].IsCardNoNull() && DTTemporaryPayList[i].CardNo != "")
                    {
                        mVclubcardsrow = mclubcard.GetAClubCardFromCenter(DTTemporaryPayList[i].CardNo);
                        if (mVclubcardsrow != null)
                        {
                            _clubs.Add(mVclubcardsrow.ClubCardNo);
                        }
                    }
                }
                if (UseClubCardsList.Rows.Count > 0)
                {
                    foreach (PromotionDataSet.UseClubCardsRow _clubCard in UseClubCardsList)
                    {
                        if (_clubCard.IsCanUsePay && !_clubs.Contains(_clubCard.ClubCardNo))
                                {
                                    _clubs.Add(_clubCard.ClubCardNo);
                                }
                    }
                }
                if (_clubs != null && _clubs.Count > 0)
                {
                    foreach (string _cardNo in _clubs)
                    {
                        mVclubcardsrow = mclubcard.GetAClubCardFromCenter(_cardNo);
                        if (mVclubcardsrow == null) { continue; }
                        if (clubcardString.Contains("卡号")) { clubcardString += "\r\n"; }
                        clubcardString += "卡号:" + mVclubcardsrow.ClubCardNo + " 余额:" + mVclubcardsrow.Balance.ToString() +
                                "\r\n积分:" + mVclubcardsrow.Score.ToString("0.00");
                        if (IsCustomerInfo)
                        {
                            isMark = true;
                            if (mVclubcardsrow.CompanyName != string.Empty)
                            {
                                clubcardString += "\r\n客户:" + mVclubcardsrow.CompanyName + "\r\n联系人:" + mVclubcardsrow.CustomerName;
                            }
                            else
                            {
                                clubcardString += "\r\n联系人:" + mVclubcardsrow.CustomerName;
                            }
                        }
                    }
                }
                if (IsCustomerInfo&&!isSign&&!isMark)
                {
                    if (SignBillPerson != String.Empty && SignBillCustomer != String.Empty)
                    {
                        clubcardString += "\r\n客户:" + SignBillCustomer + "\r\n联系人:" + SignBillPerson;
                    }
                    else if (SignBillPerson != String.Empty)
                    {

                        clubcardString += "联系人:" + SignBillPerson;
                    }
                }
            }

            if (consumptionPoint != 0)
            {
                payDetails += "会员卡:" + consumptionPoint.ToString("0.00") + " ";
            }

            // Sign-bill text needs a "签单" payment. The 120 template keeps the customer and the
            // signature line together, while the other templates break after the customer.
            SignBills = "";
            if (SignBillCustomer != "" && SignBillCustomer != null)
            {
                if (isSign)
                {
                    if (this.ReportLocalName != "结账单120.grf")
                    {
                        SignBills += "签单客户:" + SignBillCustomer + " " + "\r\n";
                    }
                    else
                    {
                        SignBills += "签单客户:" + SignBillCustomer + " ";
                    }
                }
            }
            // Without a customer, the signature line starts with an empty "签单客户:" label so that
            // both labels still appear.
            if (SignBillPerson != "" && SignBillPerson != null)
            {
                if (isSign)
                {
                    if (SignBills.Contains("签单客户"))
                    {
                        SignBills += "签单人:__________";
                    }
                    else
                    {
                        SignBills += "签单客户:  签单人:__________";
                    }
                }
            }

            // Wrap width per template: "结账单120.grf" keeps four items per line and every other
            // template keeps two.
            switch (ReportLocalName)
            {
                case "结账单58.grf":
                    SetReportData(2);
                    Set4ReportFooter();
                    break;
                case "结账单76.grf":
                    SetReportData(2);
                    Set4ReportFooter();
                    break;
                case "结账单120.grf":
                    SetReportData(4);
                    Set4ReportFooter();
                    break;
                default:
                    SetReportData(2);
                    Set4ReportFooter();
                    break;
            }
            // Pay bills keep the footer height from the template; the other known types shrink it
            // to the boxes left after Set4ReportFooter.
            switch (mPrintType)
            {
                case "Common":
                    SetFootHeight();
                    break;
                case "Print":
                    SetFootHeight();
                    break;
                case "Installment":
                    SetFootHeight();
                    break;
                default://"Pay"
                    break;
            }
        }
        /// <summary>
        /// Wraps the summary strings in place to Distinction items per line. The club discount
        /// layout of heji is already one item per line and is left alone.
        /// </summary>
        private void SetReportData(Int32 Distinction)
        {
            if (heji != "" && !this.mIsDisPlayClubPriceDiscount)
            {
                heji = this.Linefeeds(Distinction, this.heji);

            }
            if (mPartPayString != "")
            {
                mPartPayString = this.Linefeeds(Distinction, this.mPartPayString);

            }
            // Flattens the installment payment text and turns each full-width colon followed by a
            // space into a colon and a line break. For example, "现金： 100\r\n微信： 20" becomes
            // "现金:\r\n100  微信:\r\n20" after wrapping by two.
            if (this.PrintType == "Installment")
            {
                String co = "";
                mThePayment = "";
                co = mThisPayment.Replace("\r\n", " ");
                co = co.Replace("  ", " ");
                co = co.Replace("： ", ":\r\n");
                mThePayment = this.Linefeeds(Distinction, co);
            }
            if (mCashChange != "")
            {
                mCashChange = this.Linefeeds(Distinction, this.mCashChange);
            }
        }
        /// <summary>
        /// Every box follows the same rule. An absent control is skipped, a control hidden in the
        /// template gets an empty value and zero height, and a visible control with nothing to show
        /// is emptied, hidden and set to zero height. The print types differ only in which boxes
        /// they fill or force away, and an unknown PrintType leaves the footer untouched.
        /// </summary>
        private void Set4ReportFooter()
        {
            switch (this.mPrintType)
            {
                // Common prints no cash change, print count, QR picture, welcome or vendor text,
                // and it ignores the group-buy info.
                case "Common":
                    #region//打印空废单
                    if (Report.ControlByName("MemoBox合计") != null)
                    {
                        if (Report.ControlByName("MemoBox合计").Visible)
                        {
                            Report.ParameterByName("合计").AsString = this.heji;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox合计").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox联台结账") != null)
                    {
                        if (Report.ControlByName("MemoBox联台结账").Visible)
                        {
                            if (this.mCombinedTables != "")
                            {
                                // Removes the separator lines, turns full-width spaces into normal
                                // spaces, then squeezes runs of three and of two spaces; four
                                // spaces, for example, become one after both passes.
                                String a = this.mCombinedTables.Replace("\r\n─\r\n", "");
                                a = a.Replace("　", " ");
                                a = a.Replace("   ", " ");
                                a = a.Replace("  ", " ");
                                Report.ParameterByName("联台结账").AsString = a + "\r\n";
                            }
                            else
                            {
                                Report.ParameterByName("联台结账").AsString = "";
                                Report.ControlByName("MemoBox联台结账").Height = 0;
                                Report.ControlByName("MemoBox联台结账").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("联台结账").AsString = "";
                            Report.ControlByName("MemoBox联台结账").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox付款明细") != null)
                    {
                        if (Report.ControlByName("MemoBox付款明细").Visible)
                        {
                            if (mPartPayString != "")
                            {
                                Report.ParameterByName("付款明细").AsString = mPartPayString;
                            }
                            else
                            {
                                Report.ParameterByName("付款明细").AsString = "";
                                Report.ControlByName("MemoBox付款明细").Height = 0;
                                Report.ControlByName("MemoBox付款明细").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("付款明细").AsString = "";
                            Report.ControlByName("MemoBox付款明细").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员价") != null)
                    {
                        if (Report.Parameters.IndexByName("会员价优惠") != -1)
                        {
                            if (this.mIsDisPlayClubPriceDiscount && this.mClubPriceDiscount > 0)
                            {
                                // RemovePoint prints 15.00 as "15" and leaves 12.50 unchanged.
                                Report.ParameterByName("会员价优惠").AsString = GrReport4CheckOut.RemovePoint(this.mClubPriceDiscount).ToString();
                            }
                            else
                            {
                                Report.ControlByName("MemoBox会员价").Height = 0;
                                Report.ControlByName("MemoBox会员价").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ControlByName("MemoBox会员价").Height = 0;
                            Report.ControlByName("MemoBox会员价").Visible = false;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员卡") != null)
                    {
                        if (Report.ControlByName("MemoBox会员卡").Visible)
                        {
                            if (clubcardString == "")
                            {
                                Report.ParameterByName("会员卡信息").AsString = "";
                                Report.ControlByName("MemoBox会员卡").Height = 0;
                                Report.ControlByName("MemoBox会员卡").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("会员卡信息").AsString = clubcardString;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("会员卡信息").AsString = "";
                            Report.ControlByName("MemoBox会员卡").Height = 0;
                        }
                    }

                    #region//卡券信息
                    if (Report.ControlByName("MemoBox卡券") != null)
                    {
                        if (Report.ControlByName("MemoBox卡券").Visible)
                        {
                            if (mWhyTicketList == string.Empty)
                            {
                                Report.ParameterByName("卡券").AsString = "";
                                Report.ControlByName("MemoBox卡券").Height = 0;
                                Report.ControlByName("MemoBox卡券").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("卡券").AsString = mWhyTicketList;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("卡券").AsString = "";
                            Report.ControlByName("MemoBox卡券").Height = 0;
                        }
                    }
                    #endregion
                    #region//微会员储值
                    if (Report.ControlByName("MemoBox微会员储值") != null)
                    {
                        if (Report.ControlByName("MemoBox微会员储值").Visible)
                        {
                            if (mWhyCardInfo == string.Empty)
                            {
                                Report.ParameterByName("微会员储值").AsString = "";
                                Report.ControlByName("MemoBox微会员储值").Height = 0;
                                Report.ControlByName("MemoBox微会员储值").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("微会员储值").AsString = mWhyCardInfo;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("微会员储值").AsString = "";
                            Report.ControlByName("MemoBox微会员储值").Height = 0;
                        }
                    }
                    #endregion
                    #region//支付宝刷卡付款
                    // This box is shown or hidden only through Visible, so its height is kept
                    // either way.
                    if (Report.ControlByName("MemoBoxScanQRPay") != null)
                    {
                        if (mIsScanQRCard)
                        {
                            Report.ParameterByName("支付宝刷卡付款").AsString = AliScanPayInfo;
                            Report.ControlByName("MemoBoxScanQRPay").Visible = true;
                        }
                        else
                        {
                            Report.ControlByName("MemoBoxScanQRPay").Visible = false;
                        }
                    }
                    #endregion
                    //支付说明
                    if (Report.ControlByName("AlipayComment") != null)
                    {
                        if (mBillRemark != String.Empty)
                        {
                            Report.ParameterByName("支付宝说明").AsString = mBillRemark;
                        }
                        else
                        {
                            Report.ControlByName("AlipayComment").Visible = false;
                            Report.ControlByName("AlipayComment").Height = 0;
                        }
                    }
                    // Cash change and print count are only meaningful on the Pay footer, so they
                    // are collapsed here.
                    if (Report.ControlByName("MemoBox现金找零") != null)
                    {
                        Report.ParameterByName("现金找零").AsString = "";
                        Report.ControlByName("MemoBox现金找零").Height = 0;
                        Report.ControlByName("MemoBox现金找零").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox打印次数") != null)
                    {
                        Report.ParameterByName("打印次数").AsString = "";
                        Report.ControlByName("MemoBox打印次数").Height = 0;
                        Report.ControlByName("MemoBox打印次数").Visible = false;
                    }
                    // The address is added only when the template shows the box. A waiter name
                    // forces the box visible even when the template hides it, and the waiter line
                    // comes first.
                    if (Report.ControlByName("MemoBox酒店地址") != null)
                    {
                        bool isAdress = true;

                        if (!Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            isAdress = false;
                        }

                        string sWaiter = string.Empty;
                        if (mWaiterName != String.Empty)
                        {
                            Report.ControlByName("MemoBox酒店地址").Visible = true;
                            sWaiter = "服务员:" + mWaiterName;
                        }

                        if (isAdress)
                        {
                            if (sWaiter != String.Empty)
                            {
                                sWaiter += "\r\n地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                            else
                            {
                                sWaiter = "地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                        }

                        if (Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            Report.ParameterByName("酒店地址").AsString = sWaiter;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店地址").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox酒店电话") != null)
                    {
                        if (Report.ControlByName("MemoBox酒店电话").Visible)
                        {
                            Report.ParameterByName("酒店电话").AsString = "电话:" + HsHotelEnvironment.HotelBaseInfo.Tel;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店电话").Height = 0;
                        }
                        if (Report.ControlByName("MemoBox签单消费") != null)
                        {
                            Report.ParameterByName("签单消费").AsString = "";
                            Report.ControlByName("MemoBox签单消费").Height = 0;
                            Report.ControlByName("MemoBox签单消费").Visible = false;
                        }
                    }
                    if (Report.ControlByName("Pictrue") != null)
                    {
                        Report.ControlByName("Pictrue").Visible = false;
                        Report.ControlByName("Pictrue").Height = 0;
                    }
                    if (Report.ControlByName("MemoBox欢迎语") != null)
                    {
                        Report.ControlByName("MemoBox欢迎语").Height = 0;
                        Report.ControlByName("MemoBox欢迎语").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox软件供应商") != null)
                    {
                        Report.ControlByName("MemoBox软件供应商").Height = 0;
                        Report.ControlByName("MemoBox软件供应商").Visible = false;
                    }
                    #endregion//打印空废单
                    break;
                // Print is a preview bill. It shows no club card, cash change or print count, and
                // it adds a note that the slip is only for checking items unless a QR string is
                // set.
                case "Print"://设置结账脚头
                    if (Report.ControlByName("MemoBox合计") != null)
                    {
                        if (Report.ControlByName("MemoBox合计").Visible)
                        {
                            Report.ParameterByName("合计").AsString = this.heji;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox合计").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox联台结账") != null)
                    {
                        if (Report.ControlByName("MemoBox联台结账").Visible)
                        {
                            if (this.mCombinedTables != "")
                            {
                                String a = this.mCombinedTables.Replace("\r\n─\r\n", "");
                                a = a.Replace("　", " ");
                                a = a.Replace("   ", " ");
                                a = a.Replace("  ", " ");
                                Report.ParameterByName("联台结账").AsString = a + "\r\n";
                            }
                            else
                            {
                                Report.ParameterByName("联台结账").AsString = "";
                                Report.ControlByName("MemoBox联台结账").Height = 0;
                                Report.ControlByName("MemoBox联台结账").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("联台结账").AsString = "";
                            Report.ControlByName("MemoBox联台结账").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox付款明细") != null)
                    {
                        if (Report.ControlByName("MemoBox付款明细").Visible)
                        {
                            if (mPartPayString != "")
                            {
                                Report.ParameterByName("付款明细").AsString = mPartPayString;
                            }
                            else
                            {
                                Report.ParameterByName("付款明细").AsString = "";
                                Report.ControlByName("MemoBox付款明细").Height = 0;
                                Report.ControlByName("MemoBox付款明细").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("付款明细").AsString = "";
                            Report.ControlByName("MemoBox付款明细").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员价") != null)
                    {
                        if (Report.Parameters.IndexByName("会员价优惠") != -1)
                        {
                            if (this.mIsDisPlayClubPriceDiscount && this.mClubPriceDiscount > 0)
                            {
                                Report.ParameterByName("会员价优惠").AsString = GrReport4CheckOut.RemovePoint(this.mClubPriceDiscount).ToString();
                            }
                            else
                            {
                                Report.ControlByName("MemoBox会员价").Height = 0;
                                Report.ControlByName("MemoBox会员价").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ControlByName("MemoBox会员价").Height = 0;
                            Report.ControlByName("MemoBox会员价").Visible = false;
                        }
                    }
                    // The merged group-buy and coupon text is stored back in mWhyTicketList before
                    // it is printed.
                    if (Report.ControlByName("MemoBox卡券") != null)
                    {
                        if (Report.ControlByName("MemoBox卡券").Visible)
                        {
                            if (mGroupBuyInfo != string.Empty)
                            {
                                if (mWhyTicketList == string.Empty)
                                {
                                    mWhyTicketList = mGroupBuyInfo;
                                }
                                else
                                {
                                    mWhyTicketList = mGroupBuyInfo + "\r\n" + mWhyTicketList;
                                }
                            }
                            if (mWhyTicketList == string.Empty)
                            {
                                Report.ParameterByName("卡券").AsString = "";
                                Report.ControlByName("MemoBox卡券").Height = 0;
                                Report.ControlByName("MemoBox卡券").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("卡券").AsString = mWhyTicketList;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("卡券").AsString = "";
                            Report.ControlByName("MemoBox卡券").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox微会员储值") != null)
                    {
                        if (Report.ControlByName("MemoBox微会员储值").Visible)
                        {
                            if (mWhyCardInfo == string.Empty)
                            {
                                Report.ParameterByName("微会员储值").AsString = "";
                                Report.ControlByName("MemoBox微会员储值").Height = 0;
                                Report.ControlByName("MemoBox微会员储值").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("微会员储值").AsString = mWhyCardInfo;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("微会员储值").AsString = "";
                            Report.ControlByName("MemoBox微会员储值").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBoxScanQRPay") != null)
                    {
                        if (mIsScanQRCard)
                        {
                            Report.ParameterByName("支付宝刷卡付款").AsString = AliScanPayInfo;
                            Report.ControlByName("MemoBoxScanQRPay").Visible = true;
                        }
                        else
                        {
                            Report.ControlByName("MemoBoxScanQRPay").Visible = false;
                        }
                    }
                    //支付说明
                    if (Report.ControlByName("AlipayComment") != null)
                    {
                        if (mBillRemark != String.Empty)
                        {
                            Report.ParameterByName("支付宝说明").AsString = mBillRemark;
                        }
                        else
                        {
                            Report.ControlByName("AlipayComment").Visible = false;
                            Report.ControlByName("AlipayComment").Height = 0;
                        }
                    }
                    // Club card balances are not shown on the preview.
                    if (Report.ControlByName("MemoBox会员卡") != null)
                    {
                        Report.ParameterByName("会员卡信息").AsString = "";
                        Report.ControlByName("MemoBox会员卡").Height = 0;
                        Report.ControlByName("MemoBox会员卡").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox现金找零") != null)
                    {
                        Report.ParameterByName("现金找零").AsString = "";
                        Report.ControlByName("MemoBox现金找零").Height = 0;
                        Report.ControlByName("MemoBox现金找零").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox打印次数") != null)
                    {
                        Report.ParameterByName("打印次数").AsString = "";
                        Report.ControlByName("MemoBox打印次数").Height = 0;
                        Report.ControlByName("MemoBox打印次数").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox酒店地址") != null)
                    {
                        bool isAdress = true;

                        if (!Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            isAdress = false;
                        }

                        string sWaiter = string.Empty;
                        if (mWaiterName != String.Empty)
                        {
                            Report.ControlByName("MemoBox酒店地址").Visible = true;
                            sWaiter = "服务员:" + mWaiterName;
                        }

                        if (isAdress)
                        {
                            if (sWaiter != String.Empty)
                            {
                                sWaiter += "\r\n地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                            else
                            {
                                sWaiter = "地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                        }

                        if (Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            Report.ParameterByName("酒店地址").AsString = sWaiter;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店地址").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox酒店电话") != null)
                    {
                        if (Report.ControlByName("MemoBox酒店电话").Visible)
                        {
                            Report.ParameterByName("酒店电话").AsString = "电话:" + HsHotelEnvironment.HotelBaseInfo.Tel;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店电话").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox签单消费") != null)
                    {
                        if (Report.ControlByName("MemoBox签单消费").Visible)
                        {
                            // Without a QR string, the verification note is printed; the 58 and 76
                            // templates break the sentence over two lines to fit their width.
                            if (string.IsNullOrEmpty(mAlipayString))
                            {
                                if (ReportLocalName == "结账单58.grf")
                                {
                                    Report.ParameterByName("签单消费").AsString = "\r\n\r\n此单据仅用于核对消费项，不能用\r\n于结账收款！";
                                }
                                else if (ReportLocalName == "结账单76.grf")
                                {
                                    Report.ParameterByName("签单消费").AsString = "\r\n\r\n此单据仅用于核对消费项，不能用\r\n于结账收款！";
                                }
                                else
                                {
                                    Report.ParameterByName("签单消费").AsString = "\r\n\r\n此单据仅用于核对消费项，不能用于结账收款！";
                                }
                            }
                            else
                            {
                                Report.ControlByName("MemoBox签单消费").Height = 0;
                            }
                        }
                        else
                        {
                            Report.ControlByName("MemoBox签单消费").Height = 0;
                        }
                    }
                    if (Report.ControlByName("Pictrue") != null)
                    {
                        Report.ControlByName("Pictrue").Visible = false;
                        Report.ControlByName("Pictrue").Height = 0;
                    }
                    if (Report.ControlByName("MemoBox欢迎语") != null)
                    {
                        if (Report.ControlByName("MemoBox欢迎语").Visible && !string.IsNullOrEmpty(MealEnvironment.PrintBillDisplayWelcomeSign))
                        {
                            // A welcome text from PrintBillDisplayWelcomeSign gets a fixed box
                            // height of 0.4 report units.
                            Report.ControlByName("MemoBox欢迎语").Height = 0.4;
                            Report.ParameterByName("欢迎语").AsString = MealEnvironment.PrintBillDisplayWelcomeSign;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox欢迎语").Height = 0;
                            Report.ControlByName("MemoBox欢迎语").Visible = false;
                        }
                    }
                    if (Report.ControlByName("MemoBox软件供应商") != null)
                    {
                        Report.ControlByName("MemoBox软件供应商").Height = 0;
                        Report.ControlByName("MemoBox软件供应商").Visible = false;
                    }
                    break;
                // Pay is the final bill and the only type that prints the cash change, print
                // count, own-drink note, vendor text and QR picture.
                case "Pay":

                    #region//打印结账单
                    if (Report.ControlByName("MemoBox合计") != null)
                    {
                        if (Report.ControlByName("MemoBox合计").Visible)
                        {
                            Report.ParameterByName("合计").AsString = this.heji;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox合计").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox联台结账") != null)
                    {
                        if (Report.ControlByName("MemoBox联台结账").Visible)
                        {
                            if (this.mCombinedTables != "")
                            {
                                String a = this.mCombinedTables.Replace("\r\n─\r\n", "");
                                a = a.Replace("　", " ");
                                a = a.Replace("   ", " ");
                                a = a.Replace("  ", " ");
                                Report.ParameterByName("联台结账").AsString = a + "\r\n";
                            }
                            else
                            {
                                Report.ParameterByName("联台结账").AsString = "";
                                Report.ControlByName("MemoBox联台结账").Height = 0;
                                Report.ControlByName("MemoBox联台结账").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("联台结账").AsString = "";
                            Report.ControlByName("MemoBox联台结账").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox付款明细") != null)
                    {
                        if (Report.ControlByName("MemoBox付款明细").Visible)
                        {
                            if (mPartPayString != "")
                            {
                                Report.ParameterByName("付款明细").AsString = mPartPayString;
                            }
                            else
                            {
                                Report.ParameterByName("付款明细").AsString = "";
                                Report.ControlByName("MemoBox付款明细").Height = 0;
                                Report.ControlByName("MemoBox付款明细").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("付款明细").AsString = "";
                            Report.ControlByName("MemoBox付款明细").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员价") != null)
                    {
                        if (Report.Parameters.IndexByName("会员价优惠") != -1)
                        {
                            if (this.mIsDisPlayClubPriceDiscount && this.mClubPriceDiscount > 0)
                            {
                                Report.ParameterByName("会员价优惠").AsString = GrReport4CheckOut.RemovePoint(this.mClubPriceDiscount).ToString();
                            }
                            else
                            {
                                Report.ControlByName("MemoBox会员价").Height = 0;
                                Report.ControlByName("MemoBox会员价").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ControlByName("MemoBox会员价").Height = 0;
                            Report.ControlByName("MemoBox会员价").Visible = false;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员卡") != null)
                    {
                        if (Report.ControlByName("MemoBox会员卡").Visible)
                        {
                            if (clubcardString == "")
                            {
                                Report.ParameterByName("会员卡信息").AsString = "";
                                Report.ControlByName("MemoBox会员卡").Height = 0;
                                Report.ControlByName("MemoBox会员卡").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("会员卡信息").AsString = clubcardString;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("会员卡信息").AsString = "";
                            Report.ControlByName("MemoBox会员卡").Height = 0;
                        }
                    }
                    #region//卡券信息
                    if (Report.ControlByName("MemoBox卡券") != null)
                    {
                        if (Report.ControlByName("MemoBox卡券").Visible)
                        {
                            if (mGroupBuyInfo != string.Empty)
                            {
                                if (mWhyTicketList == string.Empty)
                                {
                                    mWhyTicketList = mGroupBuyInfo;
                                }
                                else
                                {
                                    mWhyTicketList = mGroupBuyInfo + "\r\n" + mWhyTicketList;
                                }
                            }
                            if (mWhyTicketList == string.Empty)
                            {
                                Report.ParameterByName("卡券").AsString = "";
                                Report.ControlByName("MemoBox卡券").Height = 0;
                                Report.ControlByName("MemoBox卡券").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("卡券").AsString = mWhyTicketList;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("卡券").AsString = "";
                            Report.ControlByName("MemoBox卡券").Height = 0;
                        }
                    }
                    #endregion
                    #region//微会员储值
                    if (Report.ControlByName("MemoBox微会员储值") != null)
                    {
                        if (Report.ControlByName("MemoBox微会员储值").Visible)
                        {
                            if (mWhyCardInfo == string.Empty)
                            {
                                Report.ParameterByName("微会员储值").AsString = "";
                                Report.ControlByName("MemoBox微会员储值").Height = 0;
                                Report.ControlByName("MemoBox微会员储值").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("微会员储值").AsString = mWhyCardInfo;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("微会员储值").AsString = "";
                            Report.ControlByName("MemoBox微会员储值").Height = 0;
                        }
                    }
                    #endregion
                    #region//支付宝刷卡付款
                    if (Report.ControlByName("MemoBoxScanQRPay") != null)
                    {
                        if (mIsScanQRCard)
                        {
                            Report.ParameterByName("支付宝刷卡付款").AsString = AliScanPayInfo;
                            Report.ControlByName("MemoBoxScanQRPay").Visible = true;
                        }
                        else
                        {
                            Report.ControlByName("MemoBoxScanQRPay").Visible = false;
                        }
                    }
                    #endregion
                    //支付说明
                    if (Report.ControlByName("AlipayComment") != null)
                    {
                        if (mBillRemark != String.Empty)
                        {
                            Report.ParameterByName("支付宝说明").AsString = mBillRemark;
                        }
                        else
                        {
                            Report.ControlByName("AlipayComment").Visible = false;
                            Report.ControlByName("AlipayComment").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox现金找零") != null)
                    {
                        if (Report.ControlByName("MemoBox现金找零").Visible)
                        {
                            if (mCashChange == "")
                            {
                                Report.ParameterByName("现金找零").AsString = "";
                                Report.ControlByName("MemoBox现金找零").Height = 0;
                                Report.ControlByName("MemoBox现金找零").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("现金找零").AsString = mCashChange;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("现金找零").AsString = "";
                            Report.ControlByName("MemoBox现金找零").Height = 0;
                        }
                    }
                    // The print count is shown only when it is non-zero; the count is appended to
                    // the label with its default formatting.
                    if (Report.ControlByName("MemoBox打印次数") != null)
                    {
                        if (Report.ControlByName("MemoBox打印次数").Visible)
                        {
                            if (PrintCount != 0)
                            {
                                Report.ParameterByName("打印次数").AsString = "打印次数:" + PrintCount;
                            }
                            else
                            {
                                Report.ParameterByName("打印次数").AsString = "";
                                Report.ControlByName("MemoBox打印次数").Height = 0;
                                Report.ControlByName("MemoBox打印次数").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("打印次数").AsString = "";
                            Report.ControlByName("MemoBox打印次数").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox酒店地址") != null)
                    {
                        bool isAdress = true;

                        if (!Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            isAdress = false;
                        }

                        string sWaiter = string.Empty;
                        if (mWaiterName != String.Empty)
                        {
                            Report.ControlByName("MemoBox酒店地址").Visible = true;
                            sWaiter = "服务员:" + mWaiterName;
                        }

                        if (isAdress)
                        {
                            if (sWaiter != String.Empty)
                            {
                                sWaiter += "\r\n地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                            else
                            {
                                sWaiter = "地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                        }

                        if (Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            Report.ParameterByName("酒店地址").AsString = sWaiter;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店地址").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox酒店电话") != null)
                    {
                        if (Report.ControlByName("MemoBox酒店电话").Visible)
                        {
                            Report.ParameterByName("酒店电话").AsString = "电话:" + HsHotelEnvironment.HotelBaseInfo.Tel;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店电话").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox签单消费") != null)
                    {
                        if (Report.ControlByName("MemoBox签单消费").Visible)
                        {
                            // With no sign-bill text, the box still shows "自带酒水" for own drinks;
                            // otherwise the own-drink note is added on a new line after the
                            // sign-bill text.
                            if (SignBills == "")
                            {
                                if (mIsOwnerDrink)
                                {

                                    Report.ParameterByName("签单消费").AsString = "自带酒水";
                                }
                                else
                                {
                                    Report.ParameterByName("签单消费").AsString = "";
                                    Report.ControlByName("MemoBox签单消费").Height = 0;
                                    Report.ControlByName("MemoBox签单消费").Visible = false;
                                }
                            }
                            else
                            {
                                if (mIsOwnerDrink)
                                {
                                    Report.ParameterByName("签单消费").AsString = this.SignBills + "\r\n自带酒水";
                                }
                                else
                                {
                                    Report.ParameterByName("签单消费").AsString = this.SignBills;
                                }
                            }
                        }
                        else
                        {
                            Report.ParameterByName("签单消费").AsString = "";
                            Report.ControlByName("MemoBox签单消费").Height = 0;
                        }
                    }
                    if (Report.ControlByName("Pictrue") != null)
                    {
                        // With no QR string, the picture and its prompt are cleared. Otherwise
                        // showPic fills buffer from mAlipayString, and the prompt text depends on
                        // PayType.
                        if (string.IsNullOrEmpty(mAlipayString))
                        {
                            Report.ControlByName("Pictrue").Visible = false;
                            Report.ControlByName("Pictrue").Height = 0;
                            Report.ParameterByName("支付宝说明").AsString = "";
                        }
                        else
                        {
                            //加载支付宝收款条码图片
                            showPic(mAlipayString);
                            // The engine takes the image as a reference to the first byte plus a
                            // length; buffer holds the JPEG bytes that showPic has just written.
                            Report.ControlByName("Pictrue").AsPictureBox.LoadFromMemory(ref buffer[0], buffer.Length);

                            if (PayType == "支付宝")
                            {
                                Report.ParameterByName("支付宝说明").AsString = "请使用支付宝扫码支付";
                            }
                            else if (PayType == "微信")
                            {
                                Report.ParameterByName("支付宝说明").AsString = "请使用微信扫码支付";
                            }
                            else
                            {
                                Report.ParameterByName("支付宝说明").AsString = "请使用移动设备扫码支付";
                            }
                            
                        }
                    }
                    //支付说明
                    if (Report.ControlByName("AlipayComment") != null)
                    {
                        // Because this runs after the picture block, a non-empty bill remark
                        // replaces the PayType scan prompt in 支付宝说明.
                        if (mBillRemark != String.Empty)
                        {
                            Report.ParameterByName("支付宝说明").AsString = mBillRemark;
                        }
                        else
                        {
                            Report.ControlByName("AlipayComment").Visible = false;
                            Report.ControlByName("AlipayComment").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox欢迎语") != null)
                    {
                        // In Pay the welcome text comes from PayBillDisplayWelcomeSign, not from
                        // the Print setting.
                        if (Report.ControlByName("MemoBox欢迎语").Visible && !string.IsNullOrEmpty(MealEnvironment.PayBillDisplayWelcomeSign))
                        {
                            Report.ControlByName("MemoBox欢迎语").Height = 0.4;
                            Report.ParameterByName("欢迎语").AsString = MealEnvironment.PayBillDisplayWelcomeSign;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox欢迎语").Height = 0;
                            Report.ControlByName("MemoBox欢迎语").Visible = false;
                        }
                    }
                    if (Report.ControlByName("MemoBox软件供应商") != null)
                    {
                        if (Report.ControlByName("MemoBox软件供应商").Visible && !string.IsNullOrEmpty(MealEnvironment.PayBillDisplaySoftwareVendors))
                        {
                            Report.ControlByName("MemoBox软件供应商").Height = 0.4;
                            Report.ParameterByName("软件供应商").AsString = MealEnvironment.PayBillDisplaySoftwareVendors;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox软件供应商").Height = 0;
                            Report.ControlByName("MemoBox软件供应商").Visible = false;
                        }
                    }

                    #endregion

                    break;




                // Installment prints the current installment after the earlier payments and keeps
                // the sign-bill text. It drops the club card, cash change, print count, picture,
                // welcome and vendor text.
                case "Installment":
                    #region//打印结账单
                    if (Report.ControlByName("MemoBox合计") != null)
                    {
                        if (Report.ControlByName("MemoBox合计").Visible)
                        {
                            Report.ParameterByName("合计").AsString = this.heji;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox合计").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox联台结账") != null)
                    {
                        if (Report.ControlByName("MemoBox联台结账").Visible)
                        {
                            if (this.mCombinedTables != "")
                            {
                                String a = this.mCombinedTables.Replace("\r\n─\r\n", "");
                                a = a.Replace("　", " ");
                                a = a.Replace("   ", " ");
                                a = a.Replace("  ", " ");
                                Report.ParameterByName("联台结账").AsString = a + "\r\n";
                            }
                            else
                            {
                                Report.ParameterByName("联台结账").AsString = "";
                                Report.ControlByName("MemoBox联台结账").Height = 0;
                                Report.ControlByName("MemoBox联台结账").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("联台结账").AsString = "";
                            Report.ControlByName("MemoBox联台结账").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox付款明细") != null)
                    {
                        if (Report.ControlByName("MemoBox付款明细").Visible)
                        {
                            // mThePayment is appended only when there are earlier payments and
                            // ThisPayment is set; with no earlier payments the box is hidden.
                            if (mPartPayString != "" && mThisPayment != "")
                            {
                                Report.ParameterByName("付款明细").AsString = mPartPayString + "\r\n" + mThePayment;
                            }
                            else if (mPartPayString != "")
                            {
                                Report.ParameterByName("付款明细").AsString = mPartPayString;
                            }
                            else
                            {
                                Report.ParameterByName("付款明细").AsString = "";
                                Report.ControlByName("MemoBox付款明细").Height = 0;
                                Report.ControlByName("MemoBox付款明细").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("付款明细").AsString = "";
                            Report.ControlByName("MemoBox付款明细").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员价") != null)
                    {
                        if (Report.Parameters.IndexByName("会员价优惠") != -1)
                        {
                            if (this.mIsDisPlayClubPriceDiscount && this.mClubPriceDiscount > 0)
                            {
                                Report.ParameterByName("会员价优惠").AsString = GrReport4CheckOut.RemovePoint(this.mClubPriceDiscount).ToString();
                            }
                            else
                            {
                                Report.ControlByName("MemoBox会员价").Height = 0;
                                Report.ControlByName("MemoBox会员价").Visible = false;
                            }
                        }
                        else
                        {
                            Report.ControlByName("MemoBox会员价").Height = 0;
                            Report.ControlByName("MemoBox会员价").Visible = false;
                        }
                    }
                    #region//卡券信息
                    if (Report.ControlByName("MemoBox卡券") != null)
                    {
                        if (Report.ControlByName("MemoBox卡券").Visible)
                        {
                            if (mGroupBuyInfo != string.Empty)
                            {
                                if (mWhyTicketList == string.Empty)
                                {
                                    mWhyTicketList = mGroupBuyInfo;
                                }
                                else
                                {
                                    mWhyTicketList = mGroupBuyInfo + "\r\n" + mWhyTicketList;
                                }
                            }
                            if (mWhyTicketList == string.Empty)
                            {
                                Report.ParameterByName("卡券").AsString = "";
                                Report.ControlByName("MemoBox卡券").Height = 0;
                                Report.ControlByName("MemoBox卡券").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("卡券").AsString = mWhyTicketList;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("卡券").AsString = "";
                            Report.ControlByName("MemoBox卡券").Height = 0;
                        }
                    }
                    #endregion
                    #region//微会员储值
                    if (Report.ControlByName("MemoBox微会员储值") != null)
                    {
                        if (Report.ControlByName("MemoBox微会员储值").Visible)
                        {
                            if (mWhyCardInfo == string.Empty)
                            {
                                Report.ParameterByName("微会员储值").AsString = "";
                                Report.ControlByName("MemoBox微会员储值").Height = 0;
                                Report.ControlByName("MemoBox微会员储值").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("微会员储值").AsString = mWhyCardInfo;
                            }
                        }
                        else
                        {
                            Report.ParameterByName("微会员储值").AsString = "";
                            Report.ControlByName("MemoBox微会员储值").Height = 0;
                        }
                    }
                    #endregion
                    #region//支付宝刷卡付款
                    if (Report.ControlByName("MemoBoxScanQRPay") != null)
                    {
                        if (mIsScanQRCard)
                        {
                            Report.ParameterByName("支付宝刷卡付款").AsString = AliScanPayInfo;
                            Report.ControlByName("MemoBoxScanQRPay").Visible = true;
                        }
                        else
                        {
                            Report.ControlByName("MemoBoxScanQRPay").Visible = false;
                        }
                    }
                    #endregion
                    //支付说明
                    if (Report.ControlByName("AlipayComment") != null)
                    {
                        if (mBillRemark != String.Empty)
                        {
                            Report.ParameterByName("支付宝说明").AsString = mBillRemark;
                        }
                        else
                        {
                            Report.ControlByName("AlipayComment").Visible = false;
                            Report.ControlByName("AlipayComment").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox会员卡") != null)
                    {
                        Report.ParameterByName("会员卡信息").AsString = "";
                        Report.ControlByName("MemoBox会员卡").Height = 0;
                        Report.ControlByName("MemoBox会员卡").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox现金找零") != null)
                    {
                        Report.ParameterByName("现金找零").AsString = "";
                        Report.ControlByName("MemoBox现金找零").Height = 0;
                        Report.ControlByName("MemoBox现金找零").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox打印次数") != null)
                    {
                        Report.ParameterByName("打印次数").AsString = "";
                        Report.ControlByName("MemoBox打印次数").Height = 0;
                        Report.ControlByName("MemoBox打印次数").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox酒店地址") != null)
                    {
                        bool isAdress = true;

                        if (!Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            isAdress = false;
                        }

                        string sWaiter = string.Empty;
                        if (mWaiterName != String.Empty)
                        {
                            Report.ControlByName("MemoBox酒店地址").Visible = true;
                            sWaiter = "服务员:" + mWaiterName;
                        }

                        if (isAdress)
                        {
                            if (sWaiter != String.Empty)
                            {
                                sWaiter += "\r\n地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                            else
                            {
                                sWaiter = "地址:" + HsHotelEnvironment.HotelBaseInfo.Address;
                            }
                        }

                        if (Report.ControlByName("MemoBox酒店地址").Visible)
                        {
                            Report.ParameterByName("酒店地址").AsString = sWaiter;
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店地址").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox酒店电话") != null)
                    {
                        if (Report.ControlByName("MemoBox酒店电话").Visible)
                        {
                            // Installment adds a trailing line break after the telephone number.
                            Report.ParameterByName("酒店电话").AsString = "电话:" + HsHotelEnvironment.HotelBaseInfo.Tel + "\r\n";
                        }
                        else
                        {
                            Report.ControlByName("MemoBox酒店电话").Height = 0;
                        }
                    }
                    if (Report.ControlByName("MemoBox签单消费") != null)
                    {
                        if (Report.ControlByName("MemoBox签单消费").Visible)
                        {
                            if (SignBills == "")
                            {
                                Report.ParameterByName("签单消费").AsString = "";
                                Report.ControlByName("MemoBox签单消费").Height = 0;
                                Report.ControlByName("MemoBox签单消费").Visible = false;
                            }
                            else
                            {
                                Report.ParameterByName("签单消费").AsString = this.SignBills;
                            }

                        }
                        else
                        {
                            Report.ParameterByName("签单消费").AsString = "";
                            Report.ControlByName("MemoBox签单消费").Height = 0;
                        }
                    }
                    if (Report.ControlByName("Pictrue") != null)
                    {
                        Report.ControlByName("Pictrue").Visible = false;
                        Report.ControlByName("Pictrue").Height = 0;
                    }
                    if (Report.ControlByName("MemoBox欢迎语") != null)
                    {
                        Report.ControlByName("MemoBox欢迎语").Height = 0;
                        Report.ControlByName("MemoBox欢迎语").Visible = false;
                    }
                    if (Report.ControlByName("MemoBox软件供应商") != null)
                    {
                        Report.ControlByName("MemoBox软件供应商").Height = 0;
                        Report.ControlByName("MemoBox软件供应商").Visible = false;
                    }


                    #endregion
                    break;
            }
        }
        /// <summary>
        /// Adds up the heights of the footer controls that exist, plus padding, and sets
        /// ReportFooter1 to the sum. Boxes zeroed by Set4ReportFooter add nothing, but a box hidden
        /// only through Visible, such as MemoBoxScanQRPay, still counts its height.
        /// </summary>
        private void SetFootHeight()
        {
            double height = 0;
            double footHeight = 0;
            if (Report.ControlByName("MemoBox合计") != null)
            {
                height = Report.ControlByName("MemoBox合计").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox联台结账") != null)
            {
                height = Report.ControlByName("MemoBox联台结账").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox付款明细") != null)
            {
                height = Report.ControlByName("MemoBox付款明细").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox会员价") != null)
            {
                height = Report.ControlByName("MemoBox会员价").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox卡券") != null)
            {
                height = Report.ControlByName("MemoBox卡券").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox微会员储值") != null)
            {
                height = Report.ControlByName("MemoBox微会员储值").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox会员卡") != null)
            {
                height = Report.ControlByName("MemoBox会员卡").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox现金找零") != null)
            {
                height = Report.ControlByName("MemoBox现金找零").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox打印次数") != null)
            {
                height = Report.ControlByName("MemoBox打印次数").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox酒店地址") != null)
            {
                height = Report.ControlByName("MemoBox酒店地址").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox酒店电话") != null)
            {
                height = Report.ControlByName("MemoBox酒店电话").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox签单消费") != null)
            {
                height = Report.ControlByName("MemoBox签单消费").Height;
                footHeight += height;
            }
            if (Report.ControlByName("Pictrue") != null)
            {
                height = Report.ControlByName("Pictrue").Height;
                footHeight += height;
            }
            if (Report.ControlByName("AlipayComment") != null)
            {
                height = Report.ControlByName("AlipayComment").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox欢迎语") != null)
            {
                height = Report.ControlByName("MemoBox欢迎语").Height;
                footHeight += height;
            }
            if (Report.ControlByName("MemoBox软件供应商") != null)
            {
                height = Report.ControlByName("MemoBox软件供应商").Height;
                footHeight += height;
            }
            // Padding is 0.4 for the 58 template and 0.8 otherwise; boxes of 0.6, 1.2 and 0.4 on
            // the 76 template give 2.2 plus 0.8, a footer of 3.0.
            if (ReportLocalName == "结账单58.grf")
            {
                footHeight += 0.4;
            }
            else
            {
                footHeight += 0.8;
            }
            IGRReportFooter reportFooter = Report.get_ReportFooter("ReportFooter1");
            reportFooter.Height = footHeight;
        }
        /// <summary>
        /// Splits on single spaces and rejoins the items with two spaces, starting a new line
        /// before every x-th item. x must not be 0, because i % 0 throws DivideByZeroException.
        /// With x = 2, "A:1 B:2 C:3" becomes "A:1  B:2\r\nC:3".
        /// </summary>
        private String Linefeeds(Int32 x, String information)
        {
            String str = "";
            // Consecutive spaces produce empty items, and these still count toward x.
            String[] strings = information.Split(new char[] { ' ' });
            for (int i = 0; i < strings.Length; i++)
            {
                if (i == 0)
                {
                    if (i % x == 0)
                    {
                        str += strings[i];
                    }
                }
                else
                {
                    if (i % x == 0)
                    {
                        str += "\r\n" + strings[i];
                    }
                    else
                    {
                        str += "  " + strings[i];
                    }
                }
            }
            // A trailing space can leave an empty last item on a new line: "A:1 B:2 " ends in
            // "\r\n", which is trimmed to give "A:1  B:2". An empty item at an odd index instead
            // leaves two trailing spaces, which are kept.
            if (str.Length >= 2 && str.Substring(str.Length - 2, 2) == "\r\n")
            {
                str = str.TrimEnd('\n');
                str = str.TrimEnd('\r');
            }

            return str;
        }


        /// <summary>
        /// Encodes the text as UTF-8 bytes in QR byte mode at version 7, a 45 by 45 module grid
        /// drawn at 5 pixels per module, with error correction level M, which holds up to 122
        /// bytes. The bitmap goes to mAlipayCode and its JPEG bytes go to buffer for the Pay
        /// footer.
        /// </summary>
        void showPic(String url)
        {
            QRCodeEncoder qr = new QRCodeEncoder();
            qr.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            qr.QRCodeScale = 5;
            qr.QRCodeVersion = 7;
            qr.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            Bitmap bt = qr.Encode(url.ToString(), System.Text.Encoding.UTF8);
            mAlipayCode = bt;

            //将Image转换成字节数组
            buffer = Bitmap2Byte(bt);


        }
        //将Bitmap转换成byte[]
        private static byte[] Bitmap2Byte(Bitmap bitmap)
        {
            // Saves the bitmap as JPEG into memory, rewinds, and copies the whole stream into a
            // new array; the stream is disposed when the block ends.
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                byte[] data = new byte[stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(data, 0, Convert.ToInt32(stream.Length));
                return data;
            }
        }
        /// <summary>
        /// Image bytes shared between showPic and the Pay footer; the array stays null until
        /// showPic or CreateAlipayCode has run.
        /// </summary>
        byte[] buffer;

        bool mIsReturnFoodsDisplayInBill = false;
        bool mIsSuitNameByPrice = false;
        /// <summary>
        /// Lets the caller build the QR bitmap before printing. AlipayString must not be null,
        /// since showPic calls ToString on it.
        /// </summary>
        public void CreateAlipayCode()
        {
            this.showPic(mAlipayString);
        }

        bool isPrintSuitDetails = false;
        string mThisPayment = "";
        string mPrintType = "";
        bool mIsPartPay = false;
        String cReportLocalName = "";

       
        #region//打印条件和其它相关信息
        bool mIsPrintBtn = false;
        bool mIsPayOk = false;
        bool mIsOwnerDrink = false;
        #endregion
        #region//特殊打印
        decimal mFoodDues = 0;
        decimal mOddment = 0;//抹零
        decimal mDiscountAmount = 0;//折扣
        decimal mFoodCharge = 0;

        decimal mPromotionAmount = 0;

        decimal mFoodGiftSum = 0;
        decimal mZeroMoney = 0;
        #endregion
        DateTime checkOutDateTime;

        string operatorName = "";

        string mCombinedTables = "";

        /// <summary>
        /// Rounds to two decimals with Math.Round's default round-half-to-even rule and drops the
        /// fraction when it is zero. For example, 10.00 gives "10", 10.50 gives "10.50", 10.5 gives
        /// "10.5" and 12.345 gives "12.34".
        /// </summary>
        public static string RemovePoint(decimal mDec)
        {
            string resolution = string.Empty;
            resolution = Convert.ToString(Math.Round(mDec, 2));
            // The search looks for '.', so under a culture whose decimal separator is a comma
            // nothing is removed.
            int j = resolution.LastIndexOf('.');
            if (j >= 0)
            {
                string x = resolution.Substring(j + 1);
                if (Convert.ToInt32(x) == 0)
                {
                    resolution = resolution.Remove(j);
                }
            }
            return resolution;
        }

    }
}

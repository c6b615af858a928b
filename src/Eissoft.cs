/*
 * Wraps a native interface in WBJKApi.dll behind static methods. Each public query or credit
 * method sets the shared enumType to its request code and builds a pipe-joined argument string. It
 * then hands both to GetEissoftBaseData, which calls SRWBIO and returns the reply text, or an
 * empty string on any failure. Callers split that text into fields with GetInformationByEissoft.
 * The interface version and the payment flags are read from and written to a settings store
 * through iDBBelleza on every access. All calls share one static reply buffer and one static
 * return-code field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Obneza.HsHotelDAL.MealDAL.InterfaceDataSet;
using System.Runtime.InteropServices;
using Obneza.HsHotelDAL.MealDAL.InterfaceDataSetTableAdapters;

namespace Obneza.Meal
{
    public class Eissoft
    {
        /// <summary>
        /// Request codes sent to the native call as decimal text. Members without an explicit value
        /// continue from the one before, so queries run 101 to 104 and credit operations 201 to
        /// 203.
        /// </summary>
        enum TypeEnum
        {
            QueryCard=101,
            QueryRoomBill,
            QueryProtocol,
            QueryCreditCard,
            CreditLavipeditum=201,
            CreditProtocolCompany,
            GetCardPaymentData
        };
        /// <summary>
        /// sType carries the request code, sCS the pipe-joined arguments, and PResult receives the
        /// reply text. nDel, nVer and AHandle are passed through as given.
        /// </summary>
        [DllImport("WBJKApi.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern Int32 SRWBIO(string sType, string sCS, StringBuilder PResult, Int32 nDel, Int32 nVer, Int32 AHandle);

        /// <summary>
        /// 接口版本(默认是1)
        /// </summary>
        public static int EisVersion
        {
            // Reads the stored text on each get. A null value converts to 0, while non-numeric
            // text throws FormatException.
            get { return System.Convert.ToInt32(iDBBelleza.GetValue("EisVersion")); }
            set { iDBBelleza.SetValue("EisVersion", value.ToString()); }
        }

        /// <summary>
        /// 金格卡支付
        /// </summary>
        public static bool EisCardPay
        {
            // A null stored value reads as false. Text other than "True" or "False" (in any
            // casing) throws FormatException.
            get { return System.Convert.ToBoolean(iDBBelleza.GetValue("EisCardPay")); }
            // bool.ToString writes "True" or "False", which the getter reads back unchanged.
            set { iDBBelleza.SetValue("EisCardPay", value.ToString()); }
        }

        /// <summary>
        /// 信用卡支付
        /// </summary>
        public static bool EisCreditPay
        {
            get { return System.Convert.ToBoolean(iDBBelleza.GetValue("EisCreditPay")); }
            set { iDBBelleza.SetValue("EisCreditPay", value.ToString()); }
        }

        /// <summary>
        /// 工号
        /// </summary>
        public static string EisCostNo
        {
            get { return iDBBelleza.GetValue("EisCostNo"); }
            set { iDBBelleza.SetValue("EisCostNo", value.ToString()); }
        }

        /// <summary>
        /// 协议单位记账支付
        /// </summary>
        public static bool EisSignBillPay
        {
            get { return System.Convert.ToBoolean(iDBBelleza.GetValue("EisSignBillPay"));  }
            set { iDBBelleza.SetValue("EisSignBillPay", value.ToString()); }
        }

        /// <summary>
        /// Return code of the most recent SRWBIO call. Only 1 makes GetEissoftBaseData use the
        /// reply in mPResult.
        /// </summary>
        private static Int32 iRs = 0;
        /// <summary>
        /// AHandle and nDel stay 0 here and are passed unchanged to SRWBIO on every call.
        /// </summary>
        private static Int32 AHandle = 0;
        private static Int32 nDel = 0;
        private static IDBBelleza iDBBelleza = new DBBelleza();//读取相关配置表
        /// <summary>
        /// Reply buffer reused by every call. GetEissoftBaseData resets its capacity before each
        /// native call.
        /// </summary>
        private static StringBuilder mPResult = new StringBuilder();
        public static string EisRoomBillNo = string.Empty;
        /// <summary>
        /// Request code of the most recent call, set by each public method just before it
        /// delegates.
        /// </summary>
        private static TypeEnum enumType;
        private static int mEisVersion = 0;
        private static bool mEisCardPay = false;
        private static bool mEisCreditPay = false;
        private static bool mEisCostNo = false;
        private static bool mEisSignBillPay = false;
        /// <summary>
        /// 查询会员卡信息
        /// </summary>
        /// <param name="mClubCardNo">会员卡号</param>
        /// <returns></returns>
        public static string QueryEissoftCard(string mClubCardNo)
        {
            enumType = TypeEnum.QueryCard;
            // The card number is sent as the whole argument string, with no separators added.
            return GetEissoftBaseData((int)enumType, mClubCardNo);
        }

        /// <summary>
        /// 根据房单号查询房单信息
        /// </summary>
        /// <param name="mRoomNo">房单号</param>
        /// <returns></returns>
        public static string QueryEissoftRoomBill(string mRoomNo)
        {
            enumType = TypeEnum.QueryRoomBill;
            return GetEissoftBaseData((int)enumType, mRoomNo);
        }

        /// <summary>
        /// 根据协议单位编码
        /// </summary>
        /// <param name="mProtocolNo">协议单位编码</param>
        /// <returns></returns>
        public static string QueryEissoftProtocol(string mProtocolNo)
        {
            enumType = TypeEnum.QueryProtocol;
            return GetEissoftBaseData((int)enumType, mProtocolNo);
        }

        /// <summary>
        /// 刷卡查询银行卡信息
        /// </summary>
        /// <param name="mCardNo">银行卡号</param>
        public static string QueryEissoftCreditCard(string mCardNo)
        {
            enumType = TypeEnum.QueryCreditCard;
            return GetEissoftBaseData((int)enumType, mCardNo);
        }

        /// <summary>
        /// 转账数据上传
        /// </summary>
        /// <param name="mBillNo">账单ID</param>
        /// <param name="mRoomNo">转账至房单</param>
        /// <param name="mCostNo">工号</param>
        /// <param name="mTransferMomey">转账金额</param>
        public static string CreditEissoftLavipeditum(string mBillNo, string mRoomNo, string mCostNo, decimal mTransferMomey)
        {
            enumType = TypeEnum.CreditLavipeditum;
            // Fields are pipe-joined in a fixed order that the hotel system parses, e.g.
            // "B01|8012|007|150.50". The amount is formatted with the invariant culture, so the
            // decimal separator is always a dot.
            string mSCS = mBillNo + "|" + mRoomNo + "|" + mCostNo + "|" + mTransferMomey.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return GetEissoftBaseData((int)enumType, mSCS);
        }

        /// <summary>
        /// 注:协议单位挂账之前先进行权限验证
        /// </summary>
        /// <param name="mBillNo">账单ID</param>
        /// <param name="mProtocolNo">协议单位编码</param>
        /// <param name="mCreditMomey">挂账金额</param>
        /// <returns></returns>
        public static string CreditEissoftProtocolCompany(string mBillNo, string mProtocolNo, decimal mCreditMomey)
        {
            enumType = TypeEnum.CreditProtocolCompany;
            // Example: bill "B01", protocol "P9" and 2000m give "B01|P9|2000".
            string mSCS = mBillNo + "|" + mProtocolNo + "|" + mCreditMomey.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return GetEissoftBaseData((int)enumType, mSCS);
        }

        /// <summary>
        /// 验证卡信息
        /// </summary>
        /// <param name="mBillNo">账单ID</param>
        /// <param name="mClubCardNo">会员卡号</param>
        /// <param name="mPaymentMomey">付款总金额(餐厅金额)</param>
        /// <param name="mDiscountMomey">已优惠总金额</param>
        /// <param name="mScore">积分</param>
        public static string GetCardPaymentData(string mBillNo, string mClubCardNo, decimal mPaymentMomey, decimal mDiscountMomey, decimal mScore)
        {
            enumType = TypeEnum.GetCardPaymentData;
            // Five fields in the order bill, card, payment, discount, score. For example, amounts
            // of 300m, 20m and 0m end the string with "|300|20|0".
            string mSCS = mBillNo + "|" + mClubCardNo + "|" + mPaymentMomey.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + mDiscountMomey.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + mScore.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return GetEissoftBaseData((int)enumType, mSCS);
        }

        /// <summary>
        /// 返回数组字符串
        /// </summary>
        private static string GetEissoftBaseData(int type, string sCS)
        {
            // The enum value travels as decimal text, so CreditProtocolCompany becomes "202".
            string mType = type.ToString();
            try
            {
                // Gives the native call a 200-character buffer to write its reply into.
                mPResult.Capacity = 200;
                //调用接口
                iRs = SRWBIO(mType, sCS, mPResult, nDel, EisVersion, AHandle);
                if (iRs == 1)
                {
                    return mPResult.ToString();
                }
                // Any other return code yields an empty string, the same value an exception
                // produces. Callers therefore see no difference between a rejected call and a
                // thrown one.
                return "";
            }
            catch (Exception)
            {
                // Exceptions from the native call or from reading EisVersion end here, for example
                // a missing DLL or a non-numeric stored version.
                return "";
            }
        }

        /// <summary>
        /// 返回数组字符串
        /// </summary>
        public static List<string> GetInformationByEissoft(string mStrEissoft)
        {
            List<string> value = new List<string>();
            // Null or empty input gives an empty list. This includes the empty string returned by
            // a failed call.
            if (string.IsNullOrEmpty(mStrEissoft))
            {
                return value;
            }
            // Empty fields are kept: "A||B" yields "A", "" and "B".
            string[] arr = mStrEissoft.Split(new Char[] { '|' });
            if (arr.Length <= 0)
            {
                return value;
            }
            for (int i = 0; i < arr.Length; i++)
            {
                value.Add(arr[i]);
            }
            return value;
        }
    }
}

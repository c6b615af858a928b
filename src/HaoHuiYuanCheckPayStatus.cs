/*
 * Asks a cloud endpoint for the payment status of one or more bills or orders, then keeps the
 * parsed reply. RequestCheckedPayStatue builds a form-encoded body through SetParameter and posts
 * it to the address held in mUrl. It logs both the request and the reply, then deserialises the
 * JSON into the shared static requestResult, which callers read after a true return. The remaining
 * classes mirror the reply's JSON: a result code and message plus an array of entries, each
 * holding user details and lists of card, score and prepaid consumption.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
namespace Obneza.Meal
{
       /// <summary>
    /// 好会员检测支付状态
    /// </summary>
    public class HaoHuiYuanCheckPayStatus
    {
        /// <summary>
        /// 检测好会员支付状态
        /// </summary>
        /// <param name="mBillNoArray">单号，多个以逗号分隔</param>
        /// <param name="mOrderNoArray">订单号，多个以逗号分隔</param>
        /// <returns></returns>
        public static bool RequestCheckedPayStatue(string mBillNoArray, string mOrderNoArray)
        {
            // Holds the raw reply text; it stays empty if the call fails before the response is
            // read.
            string html = string.Empty;
            try
            {
                // mUrl is a static field set once when the class is first used, so the endpoint
                // stays the same for every call within the process.
                WebRequest myRequest = WebRequest.Create(mUrl);
                myRequest.Method = "POST";
                // When both arguments are null or empty the body is an empty string, yet the POST
                // is still sent with a zero length.
                string para = SetParameter(mBillNoArray, mOrderNoArray);//单号或订单号
                TxtLogs.Write("获取好会员支付详情", mUrl + "?" + para);
                byte[] data = Encoding.UTF8.GetBytes(para);//把参数转化为UTF8的格式
                myRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be the byte count rather than the character count, because
                // UTF-8 encodes non-ASCII characters in several bytes.
                myRequest.ContentLength = data.Length;
                // The request stream is disposed before GetResponse is called, so the body is
                // complete when the response is requested.
                using (Stream requestStream = myRequest.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
                using (HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse())
                {
                    Stream newStream = myResponse.GetResponseStream();
                    using (StreamReader reader = new StreamReader(newStream, Encoding.UTF8))
                    {
                        html = reader.ReadToEnd();
                        TxtLogs.Write("获取好会员支付详情返回信息", html);
                        // The parsed reply replaces requestResult for all callers. True only means
                        // that the exchange and the parsing did not throw, so callers must inspect
                        // resultCode and resultData to learn whether anything was paid.
                        requestResult = JsonConvert.DeserializeObject<RequestHHYResult>(html);
                        return true;
                    }

                }
            }
            catch(Exception ex)
            {
                // Any failure, such as a network error, an HTTP error status or malformed JSON, is
                // logged and reported as false, and requestResult keeps the previous reply.
                TxtLogs.Write("检测好会员支付状态时出错",ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Shared by every caller and thread; it starts as an empty instance whose fields are null
        /// until the first successful request.
        /// </summary>
        public static RequestHHYResult requestResult = new RequestHHYResult();
        private static string mUrl = MealEnvironment.WeixinCloudUrl + MealEnvironment.GetRouterProxy("CheckhhyPayStatus");
        /// <summary>
        /// Builds the form body: shop_md5id comes first, then one bill_no[] pair per
        /// comma-separated bill number, then one order_no[] pair per order number. For example,
        /// bills "A1,A2" and no orders give
        /// shop_md5id=&lt;WeixinSN&gt;&amp;bill_no[]=A1&amp;bill_no[]=A2.
        /// </summary>
        private static string SetParameter(string mBillNoArray,string mOrderNoArray)
        {
            if (string.IsNullOrEmpty(mBillNoArray) && string.IsNullOrEmpty(mOrderNoArray))
            {
                return string.Empty;
            }
            else
            {
                string[] tmpi;
                string[] tmpj;
                StringBuilder sb = new StringBuilder();
                sb.Append("shop_md5id=");
                sb.Append(MealEnvironment.WeixinSN);
                // A whitespace-only bill list is skipped, so only the shop identifier and any
                // order numbers are sent.
                if (!string.IsNullOrEmpty(mBillNoArray) && mBillNoArray.Trim().Length>0)
                {
                    tmpi = mBillNoArray.Split(',');
                    // The single-item branch appends the whole string, which equals tmpi[0]
                    // because the string has no comma. Pieces are appended exactly as split, so
                    // spaces around commas stay in the values.
                    if (tmpi.Length>1)
                    {
                        for (int i = 0; i < tmpi.Length; i++)
                        {
                            sb.Append("&");
                            sb.Append("bill_no[]=");
                            sb.Append(tmpi[i]);
                        }
                    }
                    else
                    {
                        sb.Append("&");
                        sb.Append("bill_no[]=");
                        sb.Append(mBillNoArray);
                    }
                }
                // Order numbers follow the same rules as bill numbers and are appended after them.
                if (!string.IsNullOrEmpty(mOrderNoArray) && mOrderNoArray.Trim().Length>0)
                {
                    tmpj = mOrderNoArray.Split(',');
                    if (tmpj.Length>1)
                    {
                        for (int j = 0; j < tmpj.Length; j++)
                        {
                            sb.Append("&");
                            sb.Append("order_no[]=");
                            sb.Append(tmpj[j]);
                        }
                    }
                    else
                    {
                        sb.Append("&");
                        sb.Append("order_no[]=");
                        sb.Append(mOrderNoArray);
                    }
                }
                return sb.ToString();
            }           
        }      
    }
    /// <summary>
    /// Shape of the JSON reply; resultCode and resultMsg are typed as object, so they accept
    /// whatever JSON type the service sends.
    /// </summary>
    public class RequestHHYResult
    {
        public object resultCode { get; set; }
        public object resultMsg { get; set; }
        public hhyCheckPayStatus[] resultData { get; set; }
    }

    /// <summary>
    /// One entry of resultData, pairing the member's details with their card, score and prepaid
    /// consumption lists.
    /// </summary>
    public class hhyCheckPayStatus
    {
        public hhyUserInfo userInfo { get; set; }
        public hhyCardConsumeDetail[] cardConsumeDetail { get; set; }
        public hhyScoreConsumeDetail[] scoreConsumeDetail { get; set; }
        public hhyPrepaidConsumeDetail[] prepaidConsumeDetail { get; set; }
    }

    public class hhyUserInfo
    {
        public string id { get; set; }
        public string nickname { get; set; }
        public string sex { get; set; }
        public string mobile { get; set; }
        public string level_name { get; set; }
        public string name { get; set; }
        public string birthday { get; set; }
        public string open_id { get; set; }
        /// <summary>
        /// Balances are decimal, so currency amounts deserialise without floating-point rounding.
        /// </summary>
        public decimal prepaidBalance { get; set; }
        public decimal scoreBalance { get; set; }
        public string paycardNo { get; set; }
    }
    public class hhyCardConsumeDetail
    {
        public string code { get; set; }
        public int userId { get; set; }
        public string title { get; set; }
        public decimal payAmount { get; set; }
        /// <summary>
        /// consumeTime must be a whole number that fits in Int32; otherwise deserialisation throws
        /// and the request reports false.
        /// </summary>
        public int consumeTime { get; set; }
        public string cardType { get; set; }
        public string outerId { get; set; }
        public string expireTime { get; set; }
        public string billNo { get; set; }
        public string orderNo { get; set; }
    }

    public class hhyScoreConsumeDetail
    {
        public int userId { get; set; }
        public int score { get; set; }
        public decimal payAmount { get; set; }
        public decimal hisBalance { get; set; }
        public int consumeTime { get; set; }
        public string billNo { get; set; }
        public string orderNo { get; set; }
    }
    public class hhyPrepaidConsumeDetail
    {
        public int userId { get; set; }
        public string detailUuid { get; set; }
        public decimal payAmount { get; set; }
        public decimal giftAmount { get; set; }
        public decimal corpusAmount { get; set; }

        public decimal hisBalance { get; set; }
        public int consumeTime { get; set; }
        public string billNo { get; set; }
        public string orderNo { get; set; }
    }

}

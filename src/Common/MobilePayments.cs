using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Obneza.Common
{
    /// <summary>
    /// A mobile-wallet payment as it goes to the payment gateway and back: the order number
    /// (MobilePaymentId), the wallet (PayType), the amount, the buyer's pay code (TelCreateNo),
    /// the goods (FoodList, JSON) and, once paid, what the gateway says was received.
    /// </summary>
    public class MovePayParamClass
    {
        public string MobilePaymentId = string.Empty;
        public string PayType = string.Empty;
        public decimal PayAmount;
        public string ErrCode = string.Empty;
        public string ErrText = string.Empty;
        public string TelCreateNo = string.Empty;
        public string FoodList = string.Empty;
        public decimal ReceiptAmount;
        public decimal BuyerPayAmount;
        public decimal PointAmount;
        public decimal SellerDiscount;
        public decimal PlatformDiscount;
    }

    /// <summary>
    /// The payment gateway (HsHotelEnvironment.ZHFBServerAddress, merchant ZHFBCustomers): paying
    /// with the buyer's pay code and asking how a payment stands. It answers JSON; a call that
    /// does not get through is answered as the gateway's own errors are ("出错：...").
    /// </summary>
    public class MobilePayments
    {
        /// <summary>
        /// The payment's state: 0 waiting for the buyer, 100 paid (the amounts are filled in),
        /// negative when it failed (-101 to -108).
        /// </summary>
        public int CheckAliPayStatus(ref MovePayParamClass param)
        {
            JObject reply = Call("query", param);
            int status = (int?)reply["status"] ?? -102;
            if (status == 100)
            {
                param.ReceiptAmount = (decimal?)reply["receipt_amount"] ?? param.PayAmount;
                param.BuyerPayAmount = (decimal?)reply["buyer_pay_amount"] ?? param.PayAmount;
                param.PointAmount = (decimal?)reply["point_amount"] ?? 0;
                param.SellerDiscount = (decimal?)reply["seller_discount"] ?? 0;
                param.PlatformDiscount = (decimal?)reply["platform_discount"] ?? 0;
                param.TelCreateNo = (string)reply["buyer_code"] ?? param.TelCreateNo;
            }
            return status;
        }

        /// <summary>
        /// Pays with the buyer's WeChat pay code: "成功", "等待用户输入支付密码" or "出错：...".
        /// </summary>
        public string CheckWXCard(MovePayParamClass param)
        {
            return Pay(param, "wxpay");
        }

        /// <summary>
        /// Pays with the buyer's Alipay pay code, sending the goods: as CheckWXCard.
        /// </summary>
        public string CheckAliPayCardDetail(ref MovePayParamClass param)
        {
            return Pay(param, "alipay");
        }

        private string Pay(MovePayParamClass param, string channel)
        {
            try
            {
                return (string)Call("pay/" + channel, param)["msg"] ?? "出错：网关无应答";
            }
            catch (Exception e)
            {
                return "出错：" + e.Message;
            }
        }

        /// <summary>
        /// Posts the payment to the gateway's action and reads its JSON answer.
        /// </summary>
        internal static JObject Call(string action, MovePayParamClass param)
        {
            JObject body = new JObject
            {
                ["merchant"] = HsHotelEnvironment.ZHFBCustomers,
                ["out_trade_no"] = param.MobilePaymentId,
                ["pay_type"] = param.PayType,
                ["total_amount"] = param.PayAmount,
                ["auth_code"] = param.TelCreateNo,
                ["goods"] = param.FoodList ?? string.Empty
            };
            return Post(action, body);
        }

        internal static JObject Post(string action, JObject body)
        {
            string address = HsHotelEnvironment.ZHFBServerAddress;
            if (string.IsNullOrEmpty(address))
            {
                throw new Exception("支付宝配置信息获取失败");
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address.TrimEnd('/') + "/" + action);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 15000;
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }
    }
}

// Stand-in for the member service's client SDK (WshClass and its NewWshDataSet), which
// WeiShengHuoInterface and FrmWshSettings' test button call. The member service itself is an
// outside server; this client talks JSON over HTTP to its local replacement (StandInServer), at
// the address of the setting WshServiceUrl in the program's .config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using WshBLL;

namespace Obneza.Meal
{
    public class WshClass
    {
        private readonly string appId;
        private readonly string appKey;
        private readonly string shopId;

        public WshClass(string appId, string appKey, string shopId)
        {
            this.appId = appId;
            this.appKey = appKey;
            this.shopId = shopId;
        }

        /// <summary>
        /// The member with this card number or mobile number, with his coupons (raw JSON).
        /// </summary>
        public string QueryUserInfo(string cardOrMobile)
        {
            return Post("user/info", new JObject { ["cno"] = cardOrMobile });
        }

        public NewWshDataSet.WshCardDataTable SerializerUserInfoJson(string json)
        {
            JObject data = (JObject)JObject.Parse(json)["data"];
            NewWshDataSet.WshCardDataTable cards = new NewWshDataSet.WshCardDataTable();
            NewWshDataSet.WshCardRow card = cards.NewWshCardRow();
            card.cardnum = (string)data["cardnum"];
            card.customername = (string)data["customername"];
            card.cardpwd = (string)data["cardpwd"] ?? string.Empty;
            card.gradeame = (string)data["gradename"] ?? string.Empty;
            card.needpassword = (string)data["needpassword"] ?? string.Empty;
            card.customermobile = (string)data["customermobile"] ?? string.Empty;
            card.customerstore = (string)data["customerstore"] ?? string.Empty;
            card.point = (string)data["point"] ?? string.Empty;
            card.CountsDT = new NewWshDataSet.wshcouponsDataTable();
            foreach (JObject coupon in (JArray)data["coupons"] ?? new JArray())
            {
                card.CountsDT.AddwshcouponsRow((string)coupon["couponid"], (string)coupon["name"], (string)coupon["enddate"],
                    (string)coupon["coupontype"], (string)coupon["coupontypeid"], (string)coupon["money"], (string)coupon["limitedmoney"]);
            }
            cards.AddWshCardRow(card);
            return cards;
        }

        /// <summary>
        /// Previews a payment with the card (amounts in cents): the points it would award.
        /// </summary>
        public string DealPreview(string cno, string cashierId, string consumeAmount, string payAmount, string payType,
            string creditAmount, string bizId, List<string> couponIds)
        {
            return Post("deal/preview", new JObject
            {
                ["cno"] = cno, ["cashier_id"] = cashierId, ["consume_amount"] = consumeAmount, ["payment_amount"] = payAmount,
                ["payment_mode"] = payType, ["credit_amount"] = creditAmount, ["biz_id"] = bizId, ["coupon_ids"] = new JArray(couponIds.ToArray())
            });
        }

        public void SerializerDealViewJson(string json, ref string awardPoint)
        {
            awardPoint = (string)JObject.Parse(json)["data"]["award_point"];
        }

        /// <summary>
        /// The shop's cashiers (raw JSON).
        /// </summary>
        public string QueryOperatorInfo()
        {
            return Post("operator/list", new JObject());
        }

        /// <summary>
        /// The cashiers by id: their names.
        /// </summary>
        public Dictionary<string, string> SerializerOperatorJson(string json)
        {
            Dictionary<string, string> operators = new Dictionary<string, string>();
            foreach (JObject op in (JArray)JObject.Parse(json)["data"])
            {
                operators[(string)op["id"]] = (string)op["name"];
            }
            return operators;
        }

        /// <summary>
        /// Sends the request signed with the app key; a reply whose errcode is not 0 throws its errmsg.
        /// </summary>
        private string Post(string method, JObject request)
        {
            string ts = DateTime.Now.ToString("yyyyMMddHHmmss");
            request["appid"] = appId;
            request["shop_id"] = shopId;
            request["ts"] = ts;
            request["sig"] = Md5(appId + shopId + ts + appKey);
            string reply;
            using (WebClient web = new WebClient())
            {
                web.Encoding = Encoding.UTF8;
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                reply = web.UploadString(ConfigurationManager.AppSettings["WshServiceUrl"] + method, request.ToString());
            }
            JObject answer = JObject.Parse(reply);
            if ((int)answer["errcode"] != 0)
            {
                throw new Exception((string)answer["errmsg"]);
            }
            return reply;
        }

        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }
    }
}

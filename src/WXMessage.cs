using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.WeiShengHuoDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The chat-app member cloud (好会员) at MealEnvironment.WeixinCloudUrl: the shop's ids, member
    /// cards checked by SMS code, paying with them, and the bill and log uploads. A call the cloud
    /// refuses gives false and its reason.
    /// </summary>
    public class WXMessage
    {
        /// <summary>
        /// Reads this shop's branch and brand ids (by its serial number) into WxId and WxUId.
        /// </summary>
        public bool GetBranchInfo(out string errMessage)
        {
            JObject answer;
            if (!Call("api-app/v1/branch/" + MealEnvironment.WeixinSN, null, out answer, out errMessage))
            {
                return false;
            }
            MealEnvironment.WxId = (string)answer["branchId"];
            MealEnvironment.WxUId = (string)answer["brandId"];
            return true;
        }

        /// <summary>
        /// Sends the member an SMS code for paying with the card.
        /// </summary>
        public bool GetSmsValitionCode(string cardInfo, out string errMessage)
        {
            JObject answer;
            return Call("api-app/v1/card/sms", new JObject { ["card"] = cardInfo }, out answer, out errMessage);
        }

        /// <summary>
        /// The card and its coupons, checked with the SMS code, as the bill's card.
        /// </summary>
        public bool GetWxCardInfo(string cardNo, Guid billId, string smsCode, ref WeiShengHuoDataSet.Meal_WshCardsDataTable cards,
            ref WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons, out string errMessage)
        {
            JObject answer;
            if (!Call("api-app/v1/card/query", new JObject { ["card"] = cardNo, ["code"] = smsCode }, out answer, out errMessage))
            {
                return false;
            }
            Fill(answer, billId, 1, ref cards, ref coupons);
            return true;
        }

        /// <summary>
        /// The member of this card or mobile number and his coupons, as the bill's card; a card
        /// not yet opened is refused with "开卡" in the reason.
        /// </summary>
        public bool GetWxCustomerInfo(string cardNo, Guid billId, ref WeiShengHuoDataSet.Meal_WshCardsDataTable cards,
            ref WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons, out string errMessage)
        {
            if (MealEnvironment.WxUId == string.Empty && !GetBranchInfo(out errMessage))
            {
                return false;
            }
            JObject answer;
            if (!Call("api-app/v1/user/uid/" + MealEnvironment.WxUId + "/card/" + cardNo, null, out answer, out errMessage))
            {
                return false;
            }
            Fill(answer, billId, 2, ref cards, ref coupons);
            return true;
        }

        /// <summary>
        /// Pays the amount from the card's stored value, with the coupons marked used, checked by
        /// the SMS code; the payment is known to the cloud by the branch number and the bill number.
        /// </summary>
        public bool ValidationBalanceCode(Guid billId, string billNo, string cardNo, string smsCode, decimal amount,
            WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons, out string errMessage)
        {
            JArray used = new JArray();
            foreach (WeiShengHuoDataSet.Meal_WshCouponsRow coupon in coupons)
            {
                if (coupon.IsUse)
                {
                    used.Add(coupon.CouponId);
                }
            }
            JObject answer;
            return Call("api-app/v1/card/consume", new JObject
            {
                ["card"] = cardNo, ["code"] = smsCode, ["amount"] = amount, ["coupons"] = used,
                ["bill_id"] = billId.ToString(), ["biz_no"] = HsHotelEnvironment.HotelBaseInfo.BranchNo + billNo
            }, out answer, out errMessage);
        }

        /// <summary>
        /// Uploads a settled bill (what its payments add up to) with the member it was paid by.
        /// </summary>
        public void UpdateWhyPayInfo(Guid billId, string userInfo)
        {
            JObject answer;
            string errMessage;
            if (!Call("api-app/v1/bill/upload", new JObject
            {
                ["bill_id"] = billId.ToString(), ["user_info"] = userInfo, ["shop_sn"] = MealEnvironment.WeixinSN,
                ["pay_amount"] = new Meal_WhyUpdateMsgTableAdapter().GetBillPayAmount(billId)
            }, out answer, out errMessage))
            {
                throw new Exception(errMessage);
            }
        }

        /// <summary>
        /// What reversing a bill paid with the cloud's card tells the cloud: the payment's number
        /// (the branch number and the bill's number, as the payment was made) and the reversal as
        /// JSON.
        /// </summary>
        public bool GetCancelBillString(Guid billId, out string serialNoCode, out string trnInformation, out string errMessage)
        {
            errMessage = string.Empty;
            MealBusinessDataSet.Meal_BillsRow bill = new MealBusiness().GetMealBill(billId);
            serialNoCode = HsHotelEnvironment.HotelBaseInfo.BranchNo + (bill == null || bill.IsNoNull() ? string.Empty : bill.No);
            trnInformation = new JObject { ["bill_id"] = billId.ToString(), ["biz_no"] = serialNoCode, ["shop_sn"] = MealEnvironment.WeixinSN, ["type"] = "cancel" }.ToString();
            return true;
        }

        /// <summary>
        /// Uploads an operation log.
        /// </summary>
        public bool UpdateWhyLogs(WeiShengHuoDataSet.Meal_HocOperateLogsRow log)
        {
            JObject answer;
            string errMessage;
            return Call("api-app/v1/log/upload", new JObject
            {
                ["type"] = log.IsOperateTypeNull() ? "" : log.OperateType, ["name"] = log.IsOperateTypeNameNull() ? "" : log.OperateTypeName,
                ["message"] = log.IsOperateMessageNull() ? "" : log.OperateMessage, ["time"] = log.OperateTime, ["shop_sn"] = MealEnvironment.WeixinSN
            }, out answer, out errMessage);
        }

        private static void Fill(JObject member, Guid billId, int interfaceType, ref WeiShengHuoDataSet.Meal_WshCardsDataTable cards,
            ref WeiShengHuoDataSet.Meal_WshCouponsDataTable coupons)
        {
            cards = new WeiShengHuoDataSet.Meal_WshCardsDataTable();
            WeiShengHuoDataSet.Meal_WshCardsRow card = cards.NewMeal_WshCardsRow();
            card.Id = billId;
            card.CardNo = (string)member["cardnum"];
            card.CardNum = card.CardNo;
            card.CustomerName = (string)member["customername"];
            card.CardPossWord = (string)member["cardpwd"];
            card.CustomerGrade = (string)member["gradename"];
            card.NeedPassWord = (string)member["needpassword"];
            card.CustomerMobile = (string)member["customermobile"];
            card.CustomerStore = (string)member["customerstore"];
            card.point = (int)member["point"];
            card.score = (int)member["point"];
            card.totalBalance = (decimal)member["balance"];
            card.InterfaceType = interfaceType;
            cards.AddMeal_WshCardsRow(card);
            coupons = new WeiShengHuoDataSet.Meal_WshCouponsDataTable();
            foreach (JObject c in (JArray)member["coupons"])
            {
                WeiShengHuoDataSet.Meal_WshCouponsRow coupon = coupons.NewMeal_WshCouponsRow();
                coupon.Id = Guid.NewGuid();
                coupon.BillId = billId;
                coupon.CouponId = (string)c["couponid"];
                coupon.CouponName = (string)c["name"];
                coupon.EndDatetime = (string)c["enddate"];
                coupon.CouponTypeId = (string)c["coupontypeid"];
                coupon.CouponTypeName = (string)c["coupontype"] == "coupon" ? "代金券" : "礼品券";
                coupon.CouponMoney = (decimal)c["money"];
                coupon.LimitedMoney = (decimal)c["limitedmoney"];
                coupons.AddMeal_WshCouponsRow(coupon);
            }
        }

        /// <summary>
        /// GETs (no body) or POSTs JSON; an answer with "error", or no answer, is a refusal.
        /// </summary>
        private static bool Call(string path, JObject body, out JObject answer, out string errMessage)
        {
            answer = null;
            errMessage = string.Empty;
            try
            {
                using (WebClient web = new WebClient())
                {
                    web.Encoding = Encoding.UTF8;
                    string url = MealEnvironment.WeixinCloudUrl + path;
                    if (body == null)
                    {
                        answer = JObject.Parse(web.DownloadString(url));
                    }
                    else
                    {
                        web.Headers[HttpRequestHeader.ContentType] = "application/json";
                        answer = JObject.Parse(web.UploadString(url, body.ToString()));
                    }
                }
            }
            catch (WebException e)
            {
                errMessage = e.Message;
                return false;
            }
            if (answer["error"] != null)
            {
                errMessage = (string)answer["error"];
                return false;
            }
            return true;
        }
    }
}

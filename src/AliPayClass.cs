using System;
using Newtonsoft.Json.Linq;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.NewMealBusinessDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// Wallet payments by QR code: the gateway (MobilePayments' address) makes a payment order and
    /// answers the text of its QR code; the payments are kept in Meal_AliPayLogs.
    /// </summary>
    public class AliPayClass
    {
        /// <summary>
        /// The goods of the bill, sent with an Alipay order.
        /// </summary>
        public string FoodListJson = string.Empty;

        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetAliPayDTByBillId(Guid billId)
        {
            return new Meal_AliPayLogsTableAdapter().GetABillPayData(billId);
        }

        /// <summary>
        /// The payment with that order number.
        /// </summary>
        public NewMealBusinessDataSet.Meal_AliPayLogsDataTable GetMobilePayByMobilBillNo(string mobileBillNo)
        {
            return new Meal_AliPayLogsTableAdapter().GetDataByBillNo(mobileBillNo);
        }

        /// <summary>
        /// Makes the payment order of the row at the gateway; PayText gets the QR code's text.
        /// "出错" when the gateway refused it or was not reached (PayText then holds why).
        /// </summary>
        public string CreateAliPayBill(NewMealBusinessDataSet.Meal_AliPayLogsRow row)
        {
            try
            {
                JObject reply = MobilePayments.Post("precreate", new JObject
                {
                    ["merchant"] = HsHotelEnvironment.ZHFBCustomers,
                    ["out_trade_no"] = row.BillNo,
                    ["pay_type"] = row.IsPayTypeNull() ? string.Empty : row.PayType,
                    ["total_amount"] = row.PayAmount,
                    ["goods"] = FoodListJson ?? string.Empty
                });
                string qrCode = (string)reply["qr_code"];
                if (string.IsNullOrEmpty(qrCode))
                {
                    row.PayText = (string)reply["msg"] ?? "网关无应答";
                    return "出错";
                }
                row.PayText = qrCode;
                return "成功";
            }
            catch (Exception e)
            {
                row.PayText = e.Message;
                return "出错";
            }
        }

        public int UpdateAliPayDT(NewMealBusinessDataSet.Meal_AliPayLogsDataTable table)
        {
            return new Meal_AliPayLogsTableAdapter().Update(table);
        }
    }
}

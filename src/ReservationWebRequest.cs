/*
 * Looks up and registers customers by mobile number against a cloud service whose base address and
 * ids come from MealEnvironment. CheckCustomerInfo and SaveCustomerInfo check the number locally,
 * then do the HTTP work on a background thread. The lookup stores its result in CustomerDic and
 * then calls the ParentDisplay callback, while registration discards its result.
 * GetJobjectParaValue is the shared reader for response fields and throws when one is absent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Obneza.Meal;

namespace Obneza.Meal
{
    public class ReservationWebRequest
    {
        /// <summary>
        /// Callback with no arguments; it is invoked from the lookup's worker thread, not from the
        /// thread that called CheckCustomerInfo.
        /// </summary>
        public delegate void DisplayWhyCustomerInfo();

        #region 成员
        Regex rx = new Regex("^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$"); //定义正则表达式判断电话

        /// <summary>
        /// 是否新客判断
        /// </summary>
        private Dictionary<string, string> mCustomerDic = new Dictionary<string, string>();
        /// <summary>
        /// The lookup thread replaces the whole dictionary rather than filling it, so a reference
        /// read before ParentDisplay fires stays empty.
        /// </summary>
        public Dictionary<string, string> CustomerDic
        {
            get { return mCustomerDic; }
            set { mCustomerDic = value; }
        }
        public DisplayWhyCustomerInfo ParentDisplay;
        #endregion

        #region 方法
        /// <summary>
        /// 检查是否存在此客户信息
        /// </summary>
        /// <param name="mPhone"></param>
        public void CheckCustomerInfo(string mPhone)
        {
            // Cleared before validation, so an invalid number or a failed lookup leaves an empty
            // dictionary instead of the previous customer's data.
            mCustomerDic = new Dictionary<string, string>();
            if (!ValidatePhoneCode(mPhone))
            {
                return;
            }
            new System.Threading.Thread(delegate()
            {
                try
                {
                    bool isSuccess = true;
                    // When the brand id is still empty, GetBranchInfo runs first; if it reports
                    // failure, the thread ends quietly with no lookup and no callback.
                    if (MealEnvironment.WxUId == string.Empty)
                    {
                        WXMessage wxMessage = new WXMessage();
                        string ErrorMessage = string.Empty;
                        isSuccess = wxMessage.GetBranchInfo(out ErrorMessage);
                        if (!isSuccess)
                        {
                            return;
                        }
                    }

                    mCustomerDic = GetCustmerInfoByPhone(mPhone);

                    // Reached only after a successful lookup; a null ParentDisplay throws here and
                    // ends up in the catch below.
                    ParentDisplay();
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged; HTTP errors, JSON errors and missing
                    // fields all land here.
                    TxtLogs.Write("获取好会员客户信息", ex.Message);
                }

            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// 保存客户 信息注册
        /// </summary>
        /// <param name="mCustomerName"></param>
        /// <param name="mSex"></param>
        /// <param name="mPhone"></param>
        public void SaveCustomerInfo(string mCustomerName, string mSex, string mPhone)
        {
            if (!ValidatePhoneCode(mPhone))
            {
                return;
            }
            // Fire-and-forget: the registration response is discarded and every exception is
            // swallowed.
            new System.Threading.Thread(delegate()
            {
                try
                {
                    RegistCustomerInfo(mCustomerName, mSex, mPhone);

                }
                catch
                {
                }
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// 验证手机号码
        /// </summary>
        /// <param name="mPhone"></param>
        /// <returns></returns>
        private bool ValidatePhoneCode(string mPhone)
        {
            // Example traces: "013812345678" (12 characters) loses its leading 0 and passes as
            // "13812345678"; "213812345678" fails because the extra leading character is not 0;
            // "1381234567" is too short. A null number throws here, before any thread starts.
            if (mPhone.Length < 11)
            {
                return false;
            }
            while (mPhone.Length > 11)
            {
                if (mPhone.Substring(0, 1) != "0") return false;
                mPhone = mPhone.Substring(1);
            }

            // Only the leading 1 and the length are checked; the remaining characters are not
            // inspected.
            if (mPhone.Substring(0, 1) != "1")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 通过手机获取客户信息
        /// </summary>
        /// <param name="mPhone"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetCustmerInfoByPhone(string mPhone)
        {
            string mResult = "";
            Dictionary<string, string> mHyDic = new Dictionary<string, string>();
            System.Net.HttpWebRequest mHttpWebRequest =
               (System.Net.HttpWebRequest)
                 System.Net.WebRequest.Create(
                      MealEnvironment.WeixinCloudUrl + "api-app/v1/user/uid/" + MealEnvironment.WxUId + "/mixed/" + mPhone);
            mHttpWebRequest.Method = "GET";
            // A non-success HTTP status makes GetResponse throw a WebException, which the
            // CheckCustomerInfo thread's catch logs.
            System.Net.HttpWebResponse HttpWResp = (System.Net.HttpWebResponse)mHttpWebRequest.GetResponse();
            Stream s1 = HttpWResp.GetResponseStream();
            using (StreamReader objReader = new StreamReader(s1, Encoding.UTF8))
            {
                mResult = objReader.ReadToEnd().ToString();
            }
            JObject mJOBJ = JObject.Parse(mResult);
            string mCustomerId = GetJobjectParaValue(mJOBJ, "id");
            String mCustomerName = GetJobjectParaValue(mJOBJ, "showname");
            string mSex = GetJobjectParaValue(mJOBJ, "sex");
            // Any sex value other than 女 is mapped to 男.
            if (mSex == "女")
            {
                mSex = "女";
            }
            else
            {
                mSex = "男";
            }
            mHyDic.Add("id", mCustomerId);
            mHyDic.Add("showname", mCustomerName);
            mHyDic.Add("sex", mSex);
            return mHyDic;
        }
        /// <summary>
        /// 用户注册提交
        /// </summary>
        /// <param name="mCustomerName"></param>
        /// <param name="mSex"></param>
        /// <param name="mPhone"></param>
        /// <returns></returns>
        public string RegistCustomerInfo(string mCustomerName, string mSex, string mPhone)
        {
            string mjsonData = "{\"list\":[{";

            // branchId and brandId are written as bare JSON values, while the other fields are
            // quoted strings.
            mjsonData += "\"branchId\":" + MealEnvironment.WxId + ",";
            mjsonData += "\"brandId\":" + MealEnvironment.WxUId + ",";
            mSex = mSex == "女" ? "FAMALE" : "MALE";
            mjsonData += "\"sex\":\"" + mSex + "\",";
            mjsonData += "\"name\":\"" + mCustomerName + "\",";
            mjsonData += "\"channel\":\"ORDER\",";
            mjsonData += "\"mobile\":\"" + mPhone + "\",";
            mjsonData += "\"remark\":\"预订注册\"";
            mjsonData += "}]}";
            string mUrl = MealEnvironment.WeixinCloudUrl + "weixinMarketing/backend/web/index.php/api/user/add";
            string responseResult = string.Empty;
            responseResult = WebHelper.CardRequestForMsg(mUrl, mjsonData);

            // Json.NET parses the response text and turns it back into a string before it is
            // returned.
            responseResult = JsonConvert.DeserializeObject(responseResult).ToString();
            return responseResult;
        }

        /// <summary>
        /// 获取返回的json中的参数值
        /// </summary>
        /// <param name="mJobject"></param>
        /// <param name="mParamter"></param>
        /// <returns></returns>
        public string GetJobjectParaValue(JObject mJobject, string mParamter)
        {
            JToken mJToken = null;
            // SelectToken takes a JSON path, so mParamter may name a nested field; a string value
            // comes back without quotes.
            mJToken = mJobject.SelectToken(mParamter);
            if (mJToken == null)
            {
                throw new Exception("返回的信息中没有" + mParamter + "项");
            }
            return mJToken.ToString();
        }

        #endregion
    }
}

using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Obneza.Meal
{
    /// <summary>
    /// An answer of the cloud: its status (200 when it took the data) and its message.
    /// </summary>
    public class WebResult
    {
        public int status;
        public object Msg;
    }

    /// <summary>
    /// Posts the program's data to the cloud services.
    /// </summary>
    public static class WebHelper
    {
        /// <summary>
        /// Posts a form body ("a=1&amp;b=2") and reads the cloud's {status, msg} answer.
        /// </summary>
        public static WebResult RequestForMsg(string url, string body)
        {
            return Result(Post(url, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(body)));
        }

        /// <summary>
        /// The reply to a reservation request, as a form body.
        /// </summary>
        public static WebResult UpLoadReservedId(string url, string body)
        {
            return RequestForMsg(url, body);
        }

        /// <summary>
        /// Sends a picture as the file part of a multipart form, named after the dish number.
        /// </summary>
        public static WebResult UploadImage(string url, string name, byte[] image)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name
                + ".jpg\"\r\nContent-Type: image/jpeg\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(head, 0, head.Length);
            body.Write(image, 0, image.Length);
            body.Write(tail, 0, tail.Length);
            return Result(Post(url, "multipart/form-data; boundary=" + boundary, body.ToArray()));
        }

        /// <summary>
        /// Posts JSON to the member cloud and returns its answer as it came.
        /// </summary>
        public static string CardRequestForMsg(string url, string json)
        {
            return Post(url, "application/json", Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// The payments the scan-pay platform took for the order (the table session's number);
        /// null when the cloud was not reached.
        /// </summary>
        public static System.Collections.Generic.List<PayListDetail> GetPayInfoByBillId(string billNo)
        {
            try
            {
                string reply = Post(MealEnvironment.WeixinCloudUrl + "api-app/v1/pay/list", "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes("bill_no=" + Uri.EscapeDataString(billNo ?? string.Empty)));
                JToken data = JObject.Parse(reply)["data"];
                return data == null ? new System.Collections.Generic.List<PayListDetail>() : data.ToObject<System.Collections.Generic.List<PayListDetail>>();
            }
            catch (WebException)
            {
                return null;
            }
        }

        private static string Post(string url, string contentType, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static WebResult Result(string reply)
        {
            JObject answer = JObject.Parse(reply);
            return new WebResult { status = (int?)answer["status"] ?? 0, Msg = (string)answer["msg"] ?? reply };
        }
    }
}

// Stand-in for the outside web services the program calls: the member service (its signed XML
// address and the JSON API of WshClass), the chat-app member cloud (WXMessage, the member lookup
// and registration, the payment-status check, the bill and log uploads), the wallet-payment
// gateway (ZHFBServerAddress: QR orders, paying by pay code, payment status), the cloud ordering
// service (changed data, dish images, reservation replies; reached through the proxy setting of
// the .config) and the ERP upload address. One HttpListener on 127.0.0.1, on the port of the URL
// settings; it does the work of the called endpoints on its own store, kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class Member
    {
        public string CardNo, Mobile, Name = "", Password = "", Grade = "", Store = "";
        public string Sex = "男";
        public decimal Balance;
        public int Points;
        /// <summary>A member whose card is not opened yet is answered "开卡" by the cloud.</summary>
        public bool Opened = true;
        public List<Coupon> Coupons = new List<Coupon>();
    }

    public class Coupon
    {
        public string Id, Name, TypeId, Type = "coupon", EndDate = "";
        public decimal Money, LimitedMoney;
    }

    /// <summary>A payment made with a card; a reversal gives its amount back.</summary>
    public class Deal
    {
        public string BizNo, CardNo;
        public decimal Amount;
        public bool Reversed;
    }

    /// <summary>A request kept as it came: its path, form or JSON body, and any uploaded file.</summary>
    public class Received
    {
        public string Path, Body, FileName;
        public NameValueCollection Form;
        public byte[] File;
    }

    public class StandInServer
    {
        private static StandInServer running;
        private readonly HttpListener listener = new HttpListener();

        public readonly Dictionary<string, Member> Members = new Dictionary<string, Member>();
        /// <summary>Chat-app shops by serial number: branch id and brand id.</summary>
        public readonly Dictionary<string, string[]> Branches = new Dictionary<string, string[]>();
        /// <summary>Member-service apps by app id: key and shop id.</summary>
        public readonly Dictionary<string, string[]> Apps = new Dictionary<string, string[]>();
        /// <summary>The member service's cashiers by id.</summary>
        public readonly Dictionary<string, string> Operators = new Dictionary<string, string>();
        public readonly Dictionary<string, string> SmsCodes = new Dictionary<string, string>();
        public readonly List<Deal> Deals = new List<Deal>();
        public readonly List<Received> Requests = new List<Received>();
        /// <summary>Bills paid through the cloud, by bill number: the amount. Others answer unpaid.</summary>
        public readonly Dictionary<string, decimal> PaidBills = new Dictionary<string, decimal>();

        public static StandInServer Start(int port)
        {
            lock (typeof(StandInServer))
            {
                if (running == null)
                {
                    running = new StandInServer();
                    running.listener.Prefixes.Add("http://*:" + port + "/");
                    running.listener.Start();
                    new Thread(running.Listen) { IsBackground = true }.Start();
                }
                return running;
            }
        }

        public Member Member(string cardOrMobile)
        {
            lock (this)
            {
                return Members.Values.FirstOrDefault(m => m.CardNo == cardOrMobile || m.Mobile == cardOrMobile);
            }
        }

        public List<Received> ReceivedAt(string path)
        {
            lock (this)
            {
                return Requests.Where(r => r.Path.EndsWith(path)).ToList();
            }
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            Received received = Read(context.Request, path);
            int status = 200;
            string reply;
            lock (this)
            {
                Requests.Add(received);
                try
                {
                    reply = Route(path, context.Request.QueryString, received);
                    if (reply == null)
                    {
                        status = 404;
                        reply = "{\"error\":\"not found\"}";
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = new JObject { ["error"] = e.Message }.ToString();
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = reply.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static Received Read(HttpListenerRequest request, string path)
        {
            Received received = new Received { Path = path, Form = new NameValueCollection() };
            byte[] body;
            using (MemoryStream memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string type = request.ContentType ?? string.Empty;
            if (type.StartsWith("multipart/form-data"))
            {
                ReadMultipart(body, "--" + type.Substring(type.IndexOf("boundary=") + 9), received);
            }
            else
            {
                received.Body = Encoding.UTF8.GetString(body);
                if (!received.Body.TrimStart().StartsWith("{"))
                {
                    foreach (string pair in received.Body.Split('&'))
                    {
                        int equals = pair.IndexOf('=');
                        if (equals > 0)
                        {
                            received.Form.Add(pair.Substring(0, equals), HttpUtility.UrlDecode(pair.Substring(equals + 1)));
                        }
                    }
                }
            }
            return received;
        }

        /// <summary>Keeps the first file part of a multipart body (its name and bytes).</summary>
        private static void ReadMultipart(byte[] body, string boundary, Received received)
        {
            string text = Encoding.GetEncoding(28591).GetString(body);
            int header = text.IndexOf("filename=\"");
            if (header < 0)
            {
                return;
            }
            received.FileName = text.Substring(header + 10, text.IndexOf('"', header + 10) - header - 10);
            int start = text.IndexOf("\r\n\r\n", header) + 4;
            int end = text.IndexOf("\r\n" + boundary, start);
            received.File = new byte[end - start];
            Array.Copy(body, start, received.File, 0, end - start);
        }

        private string Route(string path, NameValueCollection query, Received request)
        {
            string[] parts = path.Trim('/').Split('/');
            if (path.EndsWith("/wsh/api_url"))
            {
                return MemberServiceXml(query);
            }
            if (parts.Length == 2 && parts[0] == "wsh")
            {
                return MemberServiceJson(parts[1], JObject.Parse(request.Body));
            }
            if (parts.Length >= 2 && parts[0] == "zhfb")
            {
                return Gateway(string.Join("/", parts, 1, parts.Length - 1), JObject.Parse(request.Body));
            }
            if (parts.Length == 3 && parts[0] == "wsh")
            {
                return MemberServiceJson(parts[1] + "/" + parts[2], JObject.Parse(request.Body));
            }
            if (path.StartsWith("/api-app/v1/branch/"))
            {
                string[] branch;
                return Branches.TryGetValue(parts[3], out branch) ? new JObject { ["branchId"] = branch[0], ["brandId"] = branch[1] }.ToString() : null;
            }
            if (path.StartsWith("/api-app/v1/user/uid/"))
            {
                Member member = Member(parts[6]);
                if (member == null)
                {
                    return null;
                }
                if (parts[5] == "mixed")
                {
                    return new JObject { ["id"] = member.CardNo, ["showname"] = member.Name, ["sex"] = member.Sex }.ToString();
                }
                if (!member.Opened)
                {
                    return Error("会员卡未开卡P" + parts[4] + "|" + member.Mobile);
                }
                return MemberJson(member).ToString();
            }
            if (path.StartsWith("/api-app/v1/card/"))
            {
                return Card(parts[3], JObject.Parse(request.Body));
            }
            if (path.EndsWith("/api/user/add"))
            {
                foreach (JObject added in (JArray)JObject.Parse(request.Body)["list"])
                {
                    string mobile = (string)added["mobile"];
                    // A registered member gets the mobile number as card number and starts with no
                    // balance, points or coupons; a member already stored under that mobile is
                    // replaced.
                    Members[mobile] = new Member { CardNo = mobile, Mobile = mobile, Name = (string)added["name"], Sex = (string)added["sex"] == "FAMALE" ? "女" : "男" };
                }
                return "{\"result\":\"ok\"}";
            }
            if (path.EndsWith("/api-app/v1/pay/status"))
            {
                return PayStatus(HttpUtility.UrlDecode(request.Body));
            }
            if (path.EndsWith("/erp/upload"))
            {
                return request.File != null && request.File.Length > 0 ? "{\"returnValue\":\"9\"}" : "{\"returnValue\":\"0\",\"Error\":\"没有收到文件\"}";
            }
            if (path.StartsWith("/api-app/v1/") || path.StartsWith("/index.php/api/"))
            {
                // Uploads (bills, logs, changed data, dish images, reservation replies): kept as received.
                return "{\"status\":200,\"msg\":\"ok\"}";
            }
            return null;
        }

        private static string Error(string message)
        {
            return new JObject { ["error"] = message }.ToString();
        }

        private static JObject MemberJson(Member member)
        {
            return new JObject
            {
                ["cardnum"] = member.CardNo, ["customername"] = member.Name, ["cardpwd"] = member.Password,
                ["gradename"] = member.Grade, ["needpassword"] = member.Password.Length > 0 ? "1" : "0",
                ["customermobile"] = member.Mobile, ["customerstore"] = member.Store, ["point"] = member.Points.ToString(),
                ["balance"] = member.Balance,
                ["coupons"] = new JArray(member.Coupons.Select(c => new JObject
                {
                    ["couponid"] = c.Id, ["name"] = c.Name, ["enddate"] = c.EndDate, ["coupontype"] = c.Type,
                    ["coupontypeid"] = c.TypeId, ["money"] = c.Money.ToString(), ["limitedmoney"] = c.LimitedMoney.ToString()
                }))
            };
        }

        /// <summary>The chat-app cloud's card calls: the SMS code, the lookup checked by it, and paying with it.</summary>
        private string Card(string call, JObject request)
        {
            Member member = Member((string)request["card"]);
            if (member == null)
            {
                return Error("会员卡不存在");
            }
            if (call == "sms")
            {
                // The code is only kept in SmsCodes, where a test reads it; no message is sent to
                // the member's phone.
                SmsCodes[member.CardNo] = new Random().Next(100000, 999999).ToString();
                return "{\"result\":true}";
            }
            string code;
            if (!SmsCodes.TryGetValue(member.CardNo, out code) || code != (string)request["code"])
            {
                return Error("验证码错误");
            }
            if (call == "query")
            {
                return MemberJson(member).ToString();
            }
            decimal amount = (decimal)request["amount"];
            if (amount > member.Balance)
            {
                return Error("储值余额不足");
            }
            member.Balance -= amount;
            foreach (JToken used in (JArray)request["coupons"])
            {
                member.Coupons.RemoveAll(c => c.Id == (string)used);
            }
            Deals.Add(new Deal { BizNo = (string)request["biz_no"], CardNo = member.CardNo, Amount = amount });
            return new JObject { ["balance"] = member.Balance }.ToString();
        }

        /// <summary>The member service's signed XML address: act=query_config, query and reverse.</summary>
        private string MemberServiceXml(NameValueCollection query)
        {
            string act = query["act"];
            if (act == "query_config")
            {
                return Xml("00", "", null);
            }
            Member member = Member(query["card_no"] ?? string.Empty);
            if (member == null)
            {
                return Xml("01", "会员卡不存在", null);
            }
            if (act == "query")
            {
                StringBuilder card = new StringBuilder();
                card.Append(Element("customer-name", member.Name)).Append(Element("card_pwd", member.Password))
                    .Append(Element("customer-grade", member.Grade)).Append(Element("need-password", member.Password.Length > 0 ? "1" : "0"))
                    .Append(Element("card-num", member.CardNo)).Append(Element("customer-mobile", member.Mobile))
                    .Append(Element("customer-store", member.Store)).Append(Element("point", member.Points.ToString()));
                foreach (Coupon c in member.Coupons)
                {
                    card.Append("<coupon>").Append(Element("coupon-id", c.Id)).Append(Element("name", c.Name))
                        .Append(Element("end-date", c.EndDate)).Append(Element("coupon-type", c.Type)).Append(Element("coupon-type-id", c.TypeId))
                        .Append(Element("money", c.Money.ToString())).Append(Element("limitedmoney", (c.LimitedMoney * 100).ToString("0")))
                        .Append("</coupon>");
                }
                return Xml("00", "", card.ToString());
            }
            if (act == "reverse")
            {
                Deal deal = Deals.FirstOrDefault(d => d.BizNo == query["old_biz_no"] && d.CardNo == member.CardNo && !d.Reversed);
                if (deal == null)
                {
                    return Xml("02", "原交易不存在", null);
                }
                deal.Reversed = true;
                // Only the stored amount goes back to the balance; coupons removed when the card
                // paid are not given back.
                member.Balance += deal.Amount;
                return Xml("00", "", null);
            }
            return Xml("99", "不支持的操作", null);
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value ?? string.Empty) + "</" + name + ">";
        }

        private static string Xml(string status, string error, string content)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><wsh><response>" + Element("status-code", status)
                + Element("error-info", error) + content + "</response></wsh>";
        }

        /// <summary>WshClass's JSON calls, for a known app whose request is signed with its key.</summary>
        private string MemberServiceJson(string method, JObject request)
        {
            string[] app;
            if (!Apps.TryGetValue((string)request["appid"] ?? string.Empty, out app) || app[1] != (string)request["shop_id"]
                || (string)request["sig"] != Obneza.Meal.WshClass.Md5((string)request["appid"] + (string)request["shop_id"] + (string)request["ts"] + app[0]))
            {
                return Json(1001, "appid或签名错误", null);
            }
            if (method == "operator/list")
            {
                return Json(0, "", new JArray(Operators.Select(o => new JObject { ["id"] = o.Key, ["name"] = o.Value })));
            }
            Member member = Member((string)request["cno"] ?? string.Empty);
            if (member == null)
            {
                return Json(2001, "会员不存在", null);
            }
            if (method == "user/info")
            {
                return Json(0, "", MemberJson(member));
            }
            if (method == "deal/preview")
            {
                // One point per whole yuan paid (the amounts come in cents).
                int points = (int)((decimal)request["consume_amount"] / 100);
                return Json(0, "", new JObject { ["award_point"] = points.ToString() });
            }
            return null;
        }

        private static string Json(int code, string message, JToken data)
        {
            return new JObject { ["errcode"] = code, ["errmsg"] = message, ["data"] = data }.ToString();
        }

        /// <summary>
        /// The wallet-payment gateway (ZHFBServerAddress): a QR payment order, paying with the
        /// buyer's pay code and asking how a payment stands. A payment is paid only once the
        /// test's own call puts its order number in PaidBills; until then it waits for the buyer.
        /// </summary>
        private string Gateway(string action, JObject request)
        {
            string no = (string)request["out_trade_no"] ?? "";
            decimal amount;
            bool paid = PaidBills.TryGetValue(no, out amount);
            switch (action)
            {
                case "precreate":
                    // The qr_code is a made-up address built from the order number that no wallet
                    // app can pay; the order counts as paid only once its number is put in
                    // PaidBills.
                    return new JObject { ["qr_code"] = "https://qr.alipay.example/" + no, ["msg"] = "成功" }.ToString();
                case "pay/alipay":
                case "pay/wxpay":
                    return new JObject { ["msg"] = paid ? "成功" : "等待用户输入支付密码" }.ToString();
                case "query":
                    // A paid order always reports zero discounts and points, with the receipt and
                    // buyer amounts both equal to the amount stored in PaidBills.
                    return paid
                        ? new JObject { ["status"] = 100, ["receipt_amount"] = amount, ["buyer_pay_amount"] = amount, ["point_amount"] = 0, ["seller_discount"] = 0,
                            ["platform_discount"] = 0, ["buyer_code"] = (string)request["auth_code"] }.ToString()
                        : new JObject { ["status"] = 0 }.ToString();
                default:
                    return null;
            }
        }

        /// <summary>The payment-status check: details only for the bills set paid.</summary>
        private string PayStatus(string form)
        {
            JArray result = new JArray();
            foreach (string pair in form.Split('&'))
            {
                decimal amount;
                if (pair.StartsWith("bill_no[]=") && PaidBills.TryGetValue(pair.Substring(10), out amount))
                {
                    // Each paid bill names the same fixed payer, id "1" with an empty name, not
                    // the member who paid.
                    result.Add(new JObject
                    {
                        ["userInfo"] = new JObject { ["id"] = "1", ["name"] = "" },
                        ["prepaidConsumeDetail"] = new JArray(new JObject { ["payAmount"] = amount, ["billNo"] = pair.Substring(10) })
                    });
                }
            }
            return new JObject { ["resultCode"] = "0", ["resultMsg"] = "", ["resultData"] = result }.ToString();
        }
    }
}

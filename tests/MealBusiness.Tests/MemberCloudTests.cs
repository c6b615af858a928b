/*
 * Tests the member-card interface, the cloud uploads of bills, dishes, card types and pictures,
 * and the cloud member lookup and pay status. All of them run against the server returned by
 * StandInServer.Start on the port of MealEnvironment.WeixinCloudUrl. Tests seed that server's
 * dictionaries, such as Apps, Members, Branches and PaidBills, and then read what it received
 * through ReceivedAt. Results that arrive later are awaited with Until, and database values are
 * read back through Sql as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Stubs;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The member service and the chat-app cloud, answered by the local stand-in server.
    /// </summary>
    [Collection("Database")]
    public class MemberCloudTests
    {
        public static StandInServer Server
        {
            // Start is called on each access with the port of the configured cloud address, so the
            // code under test reaches this server.
            get { return StandInServer.Start(new Uri(MealEnvironment.WeixinCloudUrl).Port); }
        }

        private static string Sql(string sql)
        {
            // Returns the first column of the first row as text, or null when no row comes back.
            // Booleans read back as "True" or "False", which the checks below compare against.
            object value = DBHelper.ExecuteQuery(sql).Rows.Cast<System.Data.DataRow>().Select(r => r[0]).FirstOrDefault();
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// Polls every 200 ms until done holds or the deadline passes, for example about 25 reads
        /// at seconds = 5. The last value is returned even on timeout, so the caller's assertion
        /// shows what was seen.
        /// </summary>
        private static T Until<T>(Func<T> read, Func<T, bool> done, int seconds = 40)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            T value = read();
            while (!done(value) && DateTime.Now < end)
            {
                Thread.Sleep(200);
                value = read();
            }
            return value;
        }

        private static void MemberApp()
        {
            // The server and MealEnvironment get the same app Id, key and shop, so the signatures
            // the code builds match on the server.
            Server.Apps["app-13"] = new[] { "key-13", "shop-13" };
            MealEnvironment.WshAppId = "app-13";
            MealEnvironment.WshAppKey = "key-13";
            MealEnvironment.WshShopId = "shop-13";
        }

        [Fact]
        public void MemberCardLookedUpPaidWithAndReversed()
        {
            MemberApp();
            Server.Members["8001"] = new Member
            {
                CardNo = "8001", Mobile = "13900000001", Name = "张三", Balance = 100, Points = 50,
                Coupons = { new Coupon { Id = "C1", Name = "满100减10", TypeId = "T10", Money = 10, LimitedMoney = 100 } }
            };
            WeiShengHuoInterface wsh = new WeiShengHuoInterface();
            wsh.IniWeiShengHuoInterface();
            wsh.PosPwd = "123";
            wsh.BillId = Guid.NewGuid();
            wsh.BillNo = "B8001";

            // By number, through the signed XML address: the card and its coupon.
            Assert.True(wsh.GetCardInfo("8001", string.Empty));
            Assert.Equal("张三", wsh.WshCardDT[0].CustomerName);
            Assert.Equal(100m, wsh.WshCouponDT[0].LimitedMoney);
            // An unknown card is refused with the service's reason.
            Assert.Equal(new[] { "会员卡不存在" }, Ui.Answering(DialogResult.OK, () => Assert.False(wsh.GetCardInfo("9999", string.Empty))));

            // By mobile number, through the member service's API.
            WeiShengHuoInterface byPhone = new WeiShengHuoInterface();
            // The one-argument overload looks the member up by mobile number and yields the same
            // card and coupon.
            Assert.True(byPhone.GetCardInfo("13900000001"));
            Assert.Equal("8001", byPhone.WshCardDT[0].CardNo);
            Assert.Equal("C1", byPhone.WshCouponDT[0].CouponId);

            // Checked by the SMS code the cloud sends, then paid in part with the card.
            wsh.InterFaceType = 1;
            Assert.True(wsh.GetSmsValitionCode("8001"));
            string code = Server.SmsCodes["8001"];
            Assert.True(wsh.GetCardInfo("8001", code));
            Assert.Equal(100m, wsh.WshCardDT[0].totalBalance);
            // Creating the pay info is expected to yield one dialog announcing 50 points, and
            // mWshCardInfo records the same 50.
            List<string> shown = Ui.Answering(DialogResult.OK, () => wsh.CreatePayInfo("T8001", 50m, 30m, 0m));
            Assert.Equal(new[] { "本次结账微生活将发放积分50分" }, shown);
            Assert.Contains("本次积分：50", wsh.mWshCardInfo);
            // UseAmount of 30 is taken off on a correct code: 100 - 30 = 70 on the server. The
            // wrong code is refused with its message first.
            wsh.UseAmount = 30m;
            string error;
            Assert.False(wsh.ValidationBalanceCode("000000", out error));
            Assert.Equal("验证码错误", error);
            Assert.True(wsh.ValidationBalanceCode(code, out error));
            Assert.True(wsh.WshCardDT[0].IsPay);
            Assert.Equal(70m, Server.Member("8001").Balance);

            // The reversal the code builds gives the amount back.
            string reverse = wsh.CreateReverseString("B8001", "8001");
            Assert.Contains("<status-code>00</status-code>", new WebClient().DownloadString(reverse));
            Assert.Equal(100m, Server.Member("8001").Balance);
            Assert.Contains("原交易不存在", new WebClient().DownloadString(reverse));
        }

        [Fact]
        public void CardPaymentListShowsThePaymentsOfTheTables()
        {
            Guid table = Guid.NewGuid(), bill = Guid.NewGuid();
            // Two card payments of 20 and 35 on one arranged table give the 55 expected in
            // WhyWxamount.
            foreach (decimal amount in new[] { 20m, 35m })
            {
                Database.Run(Obneza.HsHotelDAL.TableAdapterBase.ConnectionString, string.Format(
                    "insert into dbo.Meal_WhyCardPayMents (Id, ArrangedTableId, CardNo, CardNum, CustomerName, CustomerMobile, InterfaceType, UseAmount, totalBalance, consumeTimes, consumeAmount) "
                    + "values ('{0}', '{1}', '8002', '8002', '王五', '13900000009', 2, {2}, 45, 10, 1)", Guid.NewGuid(), table, amount));
            }
            // One arranged-table row ties that table to the bill, so IniCardInfo(bill) finds the
            // payments through ArrDT.
            NewMealBusinessDataSet.Meal_ArrangedTablesDataTable tables = new NewMealBusinessDataSet.Meal_ArrangedTablesDataTable();
            NewMealBusinessDataSet.Meal_ArrangedTablesRow arranged = tables.NewMeal_ArrangedTablesRow();
            arranged.Id = table;
            arranged.BillId = bill;
            arranged.PrimaryArrangedTableId = table;
            arranged.DiningTableId = Guid.NewGuid();
            arranged.ArrangeDatetime = DateTime.Now;
            tables.AddMeal_ArrangedTablesRow(arranged);
            WeiShengHuoInterface wsh = new WeiShengHuoInterface { ArrDT = tables };
            wsh.IniCardInfo(bill);
            wsh.ComputeWhyPayAmount();
            Assert.Equal(2, wsh.InterFaceType);
            Assert.Equal(55m, wsh.WhyWxamount);
            Assert.Equal("8002", wsh.WshCardDT[0].CardNo);
            wsh.CreateWhyInfoString(false);
            // The info text shows the first payment's 20 and the stored balance of 45.
            Assert.StartsWith("卡号：8002\r\n储值消费：20.00\r\n储值余额：45.00", wsh.WhyCardInfo);

            // The list form shows one grid row for each payment and the total 55 in the use box.
            using (FrmWhyCardPayList form = Ui.Open(new FrmWhyCardPayList { WshInterface = wsh, PayAmount = wsh.WhyWxamount, IsCardPay = true }))
            {
                DataGridView grid = (DataGridView)Ui.Field(form, "dgvWshCoupon");
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("8002", grid.Rows[0].Cells["cardNoDataGridViewTextBoxColumn"].Value);
                Assert.Equal("55.00", Ui.Text(form, "tbUseCardMoney"));
                Assert.Equal("使用储值金额：", Ui.Text(form, "label1"));
            }
        }

        [Fact]
        public void WshSettingsTestReachesTheMemberService()
        {
            MemberApp();
            Server.Operators["op-1"] = "收银员一";
            using (Form form = Ui.Open(new FrmWshSettings()))
            {
                // The test button signs with the typed key: the wrong key fails, and the
                // registered key-13 passes.
                Ui.Type(form, "txtAppKey", "wrong-key");
                Assert.Equal(new[] { "测试失败，appid或签名错误" }, Ui.Click(form, "btnCeshi"));
                Ui.Type(form, "txtAppKey", "key-13");
                Assert.Equal(new[] { "测试成功" }, Ui.Click(form, "btnCeshi"));
            }
        }

        [Fact]
        public void QueuedBillIsUploadedAndMarked()
        {
            MealEnvironment.WeixinSN = "SN-13";
            // WxUId is cleared and the server maps SN-13 to 12 and 34, and 34 is expected in WxUId
            // after the upload.
            MealEnvironment.WxUId = string.Empty;
            Server.Branches["SN-13"] = new[] { "12", "34" };
            Guid bill = Guid.NewGuid();
            Database.Run(Obneza.HsHotelDAL.TableAdapterBase.ConnectionString,
                "insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('C13', '会员卡')",
                string.Format("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, PayDatetime) values ('{0}', current_date, true, localtimestamp)", bill),
                string.Format("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, 66.5 from dbo.PaymentMethods where PaymentMethodNo = 'C13'", bill),
                "insert into dbo.Meal_HocOperateLogs (OperateType, OperateTypeName, OperateMessage) values ('13', '会员结账', '上传测试')");
            // The bill is queued with IsUpdate false until the upload marks it.
            new CRMInterfaceClass().AddWhyUpDataLog(bill, "8001");
            Assert.Equal("False", Sql("select IsUpdate from dbo.Meal_WhyUpdateMsg where BillId = '" + bill + "'"));

            new CRMInterfaceClass().UpLoadBillInfo();
            // The upload is awaited with Until for up to 40 s, picking the received body that
            // names this bill, and the pay amount and card number are then checked in it.
            string upload = Until(() => Server.ReceivedAt("/api-app/v1/bill/upload").Select(r => r.Body).FirstOrDefault(b => b.Contains(bill.ToString())), b => b != null);
            Assert.Contains("\"pay_amount\": 66.5", upload);
            Assert.Contains("\"user_info\": \"8001\"", upload);
            Assert.Equal("True", Until(() => Sql("select IsUpdate from dbo.Meal_WhyUpdateMsg where BillId = '" + bill + "'"), v => v == "True", 5));
            Assert.Equal("34", MealEnvironment.WxUId);
            // The operate log of type 13 is uploaded in the same pass and marked as updated.
            Assert.Equal("True", Until(() => Sql("select IsUpdate from dbo.Meal_HocOperateLogs where OperateType = '13'"), v => v == "True", 5));
            Assert.Contains(Server.ReceivedAt("/api-app/v1/log/upload"), r => r.Body.Contains("上传测试"));
        }

        [Fact]
        public void ChangedDishesCardTypesAndPicturesGoToTheCloud()
        {
            // Requests are cleared so that Single counts only this test's posts.
            Server.Requests.Clear();
            // The IsRegionWeiXin switch enables sending; it is turned off at the end to show that
            // nothing is sent.
            HsHotelEnvironment.IsRegionWeiXin = true;
            MealEnvironment.WeiXinNo = "shop-wx";
            MealEnvironment.WeixinSN = "SN-13";
            Guid type = Guid.NewGuid();
            Database.Run(Obneza.HsHotelDAL.TableAdapterBase.ConnectionString,
                string.Format("insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName) values ('{0}', '01', '热菜')", type),
                string.Format("insert into dbo.Foods (Id, FoodNo, FoodName, FoodTypeId, Price, FoodSmallPhoto) values ('{0}', 'F01', '红烧肉', '{1}', 48, '\\x0102ff')", Guid.NewGuid(), type),
                string.Format("insert into dbo.ClubCardTypes (Id, ClubCardTypeNo, ClubCardTypeName) values ('{0}', 'K1', '金卡')", Guid.NewGuid()));

            ChangedProcess.UploadData(EnumBusinessType.Foods);
            ChangedProcess.UploadData(EnumBusinessType.ClubCardTypes);
            Received dishes = Server.ReceivedAt("/index.php/api/server/dish").Single();
            Assert.Equal("shop-wx", dishes.Form["weixin"]);
            Assert.Contains("\"BusinessName\":\"Foods\"", dishes.Form["data"]);
            // PostgreSQL gives the column names of the given SQL in lower case.
            Assert.Contains("\"foodname\":\"红烧肉\"", dishes.Form["data"]);
            Assert.Contains("\"foodtypename\":\"热菜\"", dishes.Form["data"]);
            Assert.Contains("\"clubcardtypename\":\"金卡\"", Server.ReceivedAt("/index.php/api/server/member_card").Single().Form["data"]);
            // The data change log is emptied once the uploads succeed.
            Assert.Equal("0", Sql("select count(*) from dbo.DataChangedLogs"));

            ChangedProcess.UploadImageData();
            Received picture = Server.ReceivedAt("/index.php/api/server/dishImg").Single();
            // The uploaded picture is named after the food number, with .jpg added.
            Assert.Equal("F01.jpg", picture.FileName);
            Assert.Equal(new byte[] { 1, 2, 255 }, picture.File);
            Assert.Equal("0", Sql("select count(*) from dbo.ImageChangedLogs"));

            // The reservation reply passes Id 7 and table A01 through, and is expected to send
            // status 1.
            ChangedProcess.ResponseReservedRequest(7, "已留座", "A01");
            Received reply = Server.ReceivedAt("/index.php/api/order/reservation").Single();
            Assert.Equal("7", reply.Form["reservation_id"]);
            Assert.Equal("A01", reply.Form["table"]);
            Assert.Equal("1", reply.Form["status"]);

            // With the chat-app module off nothing is sent.
            HsHotelEnvironment.IsRegionWeiXin = false;
            // A price change with the module off leaves the dish post count at one and leaves one
            // change log pending.
            Database.Run(Obneza.HsHotelDAL.TableAdapterBase.ConnectionString, "update dbo.Foods set Price = 50 where FoodName = '红烧肉'");
            ChangedProcess.UploadData(EnumBusinessType.Foods);
            Assert.Single(Server.ReceivedAt("/index.php/api/server/dish"));
            Assert.Equal("1", Sql("select count(*) from dbo.DataChangedLogs"));
        }

        [Fact]
        public void CloudMemberLookupRegistrationAndPaymentStatus()
        {
            MealEnvironment.WxId = "12";
            MealEnvironment.WxUId = "34";
            Server.Members["13900000002"] = new Member { CardNo = "8003", Mobile = "13900000002", Name = "李四", Sex = "女" };
            ReservationWebRequest request = new ReservationWebRequest();
            ManualResetEvent shown = new ManualResetEvent(false);
            // CheckCustomerInfo answers through ParentDisplay, so the test waits up to 10 s on the
            // event before reading CustomerDic.
            request.ParentDisplay = () => shown.Set();
            request.CheckCustomerInfo("13900000002");
            Assert.True(shown.WaitOne(10000));
            Assert.Equal("李四", request.CustomerDic["showname"]);
            Assert.Equal("女", request.CustomerDic["sex"]);

            request.SaveCustomerInfo("王六", "女", "13900000003");
            // The registration is polled for up to 10 s until the server holds the new mobile
            // number.
            Member registered = Until(() => Server.Member("13900000003"), m => m != null, 10);
            Assert.Equal("王六", registered.Name);
            Assert.Equal("女", registered.Sex);

            // Unpaid until the cloud is told the bill is paid.
            Assert.True(HaoHuiYuanCheckPayStatus.RequestCheckedPayStatue("B100,B101", ""));
            Assert.Empty(HaoHuiYuanCheckPayStatus.requestResult.resultData);
            Server.PaidBills["B101"] = 88m;
            Assert.True(HaoHuiYuanCheckPayStatus.RequestCheckedPayStatue("B100,B101", ""));
            Assert.Equal("B101", HaoHuiYuanCheckPayStatus.requestResult.resultData.Single().prepaidConsumeDetail[0].billNo);
            Assert.Equal(88m, HaoHuiYuanCheckPayStatus.requestResult.resultData.Single().prepaidConsumeDetail[0].payAmount);
        }
    }
}

/*
 * Drives each partner interface end to end against the shared test database and a StandInServer.
 * ERP exports are zipped, transferred and read back from what the server received. PMS room and
 * account lookups read a data file named by an environment variable, and their results feed the
 * guest and account pickers. A job row is claimed by one CompeteRunClass and refused to a second.
 * Balance logs are written, fetched and marked. The head-office upload builds its summary rows and
 * then fails against an unreachable server. The Database collection keeps these tests from running
 * in parallel with the other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Obneza.Meal.LordeDor;
using Stubs;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The ERP export, the hotel PMS, the head-office upload and the jobs shared by the stations.
    /// </summary>
    [Collection("Database")]
    public class PartnerInterfaceTests
    {
        /// <summary>
        /// Returns the first column of the first row as text, or null when the query yields no
        /// rows; counts and flags are compared through this string form.
        /// </summary>
        private static string Sql(string sql)
        {
            object value = DBHelper.ExecuteQuery(sql).Rows.Cast<System.Data.DataRow>().Select(r => r[0]).FirstOrDefault();
            return value == null ? null : value.ToString();
        }

        [Fact]
        public void DishesAndADaysOrdersGoToTheErpAsZippedXml()
        {
            // Exporter uploads are checked through this server's record of received files, so each
            // check reads the most recent one.
            StandInServer server = MemberCloudTests.Server;
            LordeDorExportTrans erp = new LordeDorExportTrans();
            string folder = Path.Combine(Path.GetTempPath(), "erp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Exports one entity as an XML entry inside a zip, transfers the zip, then opens the
            // newest upload the server received. That upload must hold exactly one entry whose
            // text contains both the expected root element and the expected content. A failing
            // step puts its error text into the assertion message.
            void Export<T>(T entity, string name, string root, string content)
            {
                string zip = Path.Combine(folder, name + ".zip");
                string error;
                Assert.True(erp.ExportAndZip(entity, "ErpLordeDor", name + ".xml", zip, out error), error);
                Assert.True(erp.TransferZip(zip, out error), error);
                using (ZipArchive archive = new ZipArchive(new MemoryStream(server.ReceivedAt("/erp/upload").Last().File)))
                {
                    string xml = new StreamReader(archive.Entries.Single().Open(), Encoding.UTF8).ReadToEnd();
                    Assert.Contains(root, xml);
                    Assert.Contains(content, xml);
                }
            }
            Export(new FoodTypesEntity { ListFoodTypes = new List<FoodTypeEntity> { new FoodTypeEntity { No = "01", Name = "热菜" } } },
                "FoodTypes", "<eatigrp", "<eat code=\"01\" desc=\"热菜\"");
            // This collection initializer adds to the list ListFoods already holds instead of
            // assigning a new one.
            Export(new FoodsEntity { ListFoods = { new FoodEntity { FoodNo = "F01", FoodName = "红烧肉", Price = "48", FoodTypeNo = "01", Del = "0" } } },
                "Foods", "<eatcode", "desc=\"红烧肉\"");
            Export(new OrderFoodsEntity { ListOrderFoods = new List<OrderFood> { new OrderFood { FoodNo = "F01", FoodName = "红烧肉", Quantity = "2", Dues4Food = "96" } } },
                "OrderFoods", "<eatxfbmitem", "NUM=\"2\"");
            string missing;
            // A zip path that does not exist is refused with an error text rather than an
            // exception.
            Assert.False(erp.TransferZip(Path.Combine(folder, "none.zip"), out missing));
            Assert.Equal("被上传文件不存在,请检查", missing);
        }

        [Fact]
        public void RoomChargeGuestsAndAccountsComeFromThePms()
        {
            string data = Path.Combine(Path.GetTempPath(), "WBJKApi" + Guid.NewGuid().ToString("N") + ".txt");
            // Each line is a leading code, a key and pipe-separated fields. The room lookups below
            // match the lines keyed 8012 and 8015, and the account lookup matches the line keyed
            // C01; the two guest rows differ in the fourth field, Y against N.
            File.WriteAllText(data, "102\t8012\tA1001|8012|张三|Y|300.00\n102\t8015\tA1002|8015|李四|N|120.00\n103\tC01\tP01|华星公司|N|500.00|1000.00\n");
            // The PMS lookups find the data file through this variable, so it must be set before
            // the first query.
            Environment.SetEnvironmentVariable("WBJKAPI_DATA", data);

            List<GSTQRYINFO> guests = new List<GSTQRYINFO>();
            foreach (string room in new[] { "8012", "8015" })
            {
                List<string> fields = Eissoft.GetInformationByEissoft(Eissoft.QueryEissoftRoomBill(room));
                // Fields map by position to account, room, name, the charge flag (Post) and
                // amount; InfoNo counts from 1.
                guests.Add(new GSTQRYINFO { InfoNo = guests.Count + 1, Accnt = fields[0], RoomNo = fields[1], GuestName = fields[2], Post = fields[3], Amount = fields[4] });
            }
            // A room with no line in the file gives an empty reply, and parsing that reply gives
            // no fields.
            Assert.Equal("", Eissoft.QueryEissoftRoomBill("9999"));
            Assert.Empty(Eissoft.GetInformationByEissoft(Eissoft.QueryEissoftRoomBill("9999")));
            using (FrmSelectGuest form = Ui.Open(new FrmSelectGuest { GstList = guests }))
            {
                ListView list = (ListView)Ui.Field(form, "listView1");
                // The Post flag shows in the fifth column as yes for Y and no for N.
                Assert.Equal(new[] { "是", "否" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[4].Text));
                // Pressing OK with nothing checked is refused with a prompt.
                Assert.Equal(new[] { "请选择挂账客户" }, Ui.Click(form, "OKButton"));
                list.Items[1].Checked = true;
                // The guest whose Post flag is N cannot take the charge.
                Assert.Equal(new[] { "选择的挂账客户不能挂账" }, Ui.Click(form, "OKButton"));
                list.Items[0].Checked = true;
                // Checking a second row clears the first, so only one guest can be chosen.
                Assert.False(list.Items[1].Checked);
                Assert.Empty(Ui.Click(form, "OKButton"));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // ISelect is 1 for the first guest, whose InfoNo is also 1.
                Assert.Equal(1, form.ISelect);
            }

            // The account reply has five fields: account, company name, charge flag, balance and
            // limit.
            List<string> account = Eissoft.GetInformationByEissoft(Eissoft.QueryEissoftProtocol("C01"));
            List<ACCQRYInfo> accounts = new List<ACCQRYInfo> { new ACCQRYInfo { InfoNo = 1, Accnt = account[0], CoName = account[1], Post = account[2], Aount = account[3], LimitAmount = account[4] } };
            using (FrmSelectAccnt form = Ui.Open(new FrmSelectAccnt { GstList = accounts }))
            {
                ListView list = (ListView)Ui.Field(form, "listView1");
                Assert.Equal("华星公司", list.Items[0].SubItems[2].Text);
                list.Items[0].Checked = true;
                // This account's Post flag is N, so it is refused and the dialog result is not OK.
                Assert.Equal(new[] { "选择的挂账客户不能挂账" }, Ui.Click(form, "OKButton"));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void OneStationRunsASharedJob()
        {
            // A claim time far in the past leaves job 9 free to take.
            Database.Run(TableAdapterBase.ConnectionString, "insert into dbo.Meal_WXThreadRunTime (Id, RunTime) values (9, '2001-01-01')");
            CompeteRunClass first = new CompeteRunClass { RunFunctionId = 9, SleepTimes = 60 };
            new Thread(first.RunFuction) { IsBackground = true }.Start();
            DateTime end = DateTime.Now.AddSeconds(10);
            // Polls for up to ten seconds, because the first station takes the job on its own
            // thread.
            while (!(bool)Ui.Field(first, "isRunFunction") && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            Assert.True((bool)Ui.Field(first, "isRunFunction"));
            // Taking the job moves its RunTime to now, so no row for job 9 is older than a minute.
            Assert.Equal("0", Sql("select count(*) from dbo.Meal_WXThreadRunTime where Id = 9 and RunTime < localtimestamp - interval '1 minute'"));

            // The claim is fresh, so a second station does not take the job.
            CompeteRunClass second = new CompeteRunClass { RunFunctionId = 9, SleepTimes = 60 };
            new Thread(second.RunFuction) { IsBackground = true }.Start();
            // Gives the second station time to look at the claim before its flag is read.
            Thread.Sleep(1500);
            Assert.False((bool)Ui.Field(second, "isRunFunction"));
        }

        [Fact]
        public void BalanceUpdateLogsChangesUntilPassedOn()
        {
            BalanceUpdate balance = new BalanceUpdate();
            Guid food = Guid.NewGuid(), unified = Guid.NewGuid();
            // Logs a change for a new id; the change type is stored as given and read back below.
            balance.SaveLog(food, 2, false);
            // Today now has a log not yet passed on, while yesterday has none.
            Assert.True(balance.CheckOneDayNoUpdate(DateTime.Today));
            Assert.False(balance.CheckOneDayNoUpdate(DateTime.Today.AddDays(-1)));
            BalanceUpdateDataSet.Meal_BalanceUpdateLogsDataTable logs = balance.GetTop10UpdateLogs();
            BalanceUpdateDataSet.Meal_BalanceUpdateLogsRow log = logs.Cast<BalanceUpdateDataSet.Meal_BalanceUpdateLogsRow>().Single(r => r.ChangeId == food);
            Assert.Equal(2, log.ChangeType);
            // Marks every fetched log as passed on. The day counts as clear only once each pending
            // log of today is marked, so this relies on the fetched set covering them all.
            foreach (BalanceUpdateDataSet.Meal_BalanceUpdateLogsRow row in logs)
            {
                row.IsUpdate = true;
            }
            balance.UpdateLogs(logs);
            Assert.False(balance.CheckOneDayNoUpdate(DateTime.Today));

            Database.Run(TableAdapterBase.ConnectionString, string.Format("insert into dbo.Meal_UnifiedManageInfo (Id, UnifiedType, UnifiedName, SelfSupportId) values ('{0}', 3, '可乐', 7)", unified));
            Assert.Equal(7, balance.GetSelfSupportById(unified));
            // An id with no row gives 0 rather than an error.
            Assert.Equal(0, balance.GetSelfSupportById(Guid.NewGuid()));
            Assert.Equal("可乐", balance.GetUnifiedManageByType(3).Cast<BalanceUpdateDataSet.Meal_UnifiedManageInfoRow>().Single().UnifiedName);
            Assert.Empty(balance.GetUnifiedManageByType(4));
        }

        [Fact]
        public void HeadOfficeUploadFailsAsTheCodeReportsWithoutItsServer()
        {
            Guid bill = Guid.NewGuid();
            // Seeds a checked-out bill paid 40 through one payment method, plus a company row
            // waiting for upload.
            Database.Run(TableAdapterBase.ConnectionString,
                "insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('X13', '现金')",
                string.Format("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut) values ('{0}', '2024-05-06', true)", bill),
                string.Format("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, 40 from dbo.PaymentMethods where PaymentMethodNo = 'X13'", bill),
                "insert into dbo.CompaniesLog (CompaniesId, No, CompanyName) values (gen_random_uuid(), 'K01', '华星公司')",
                // No order in the last minute: the upload runs only when the tables are quiet.
                "update dbo.Meal_CaptainsOrders set OrderDatetime = OrderDatetime - interval '1 day' where OrderDatetime > localtimestamp - interval '2 minutes'");
            Obneza.Meal.UploadCRMForYDL upload = new Obneza.Meal.UploadCRMForYDL();
            // Builds the summary rows for that business day; the bill's 40 shows as 40.00 under
            // its payment name.
            upload.CreateUpLoadData(new DateTime(2024, 5, 6, 14, 35, 0));
            Assert.Equal("40.00", Sql("select Amount from dbo.PaymentCollection where BusinessDate = '2024-05-06' and PaymentName = '现金'"));

            // The server in this connection string cannot be reached, so the upload throws.
            Assert.ThrowsAny<Exception>((Action)(() => upload.UpLoad("Server=127.0.0.1,1;Database=Head;User Id=sa;Password=x;Connect Timeout=3", false)));
            // The failed upload leaves the company row unmarked.
            Assert.Equal("False", Sql("select IsUploaded from dbo.CompaniesLog where No = 'K01'"));
        }
    }
}

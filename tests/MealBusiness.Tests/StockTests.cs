/*
 * Covers bar stock, deposited goods and room-charge messaging against the shared database. Stock
 * receipts are saved and queried within the bar's working month. Carrying over advances that month
 * by one at a time and then locks older receipts. Deposited-goods bills get dated numbers and are
 * taken back in parts until they are returned. The last test answers a room query through a local
 * interface program and reads the Spirit settings from the program's ini file.
 */
using System;
using System.IO;
using System.Linq;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class StockTests
    {
        /// <summary>
        /// Logs in operator 001 and makes it current; the deposit bill takes its EmployeeId from
        /// it, and the remains query reports that operator's name.
        /// </summary>
        private static void LogIn()
        {
            EmployeeDataSet.EmployeesRow employee = null;
            Assert.True(new Operator().Login("001", "123", ref employee));
            HsHotelEnvironment.CurrentOperator = employee;
        }

        /// <summary>
        /// Lines come flattened in threes of commodity, quantity and price, and the commodity text
        /// serves as both number and name. Quantities and prices must be boxed decimals such as
        /// 24m, since unboxing an int as decimal throws InvalidCastException; a count not divisible
        /// by three runs past the end of the array.
        /// </summary>
        private static BarStockDataSet.V_StockInsRow Receipt(BarStockDataSet data, string no, string barNo, DateTime received, params object[] lines)
        {
            BarStockDataSet.V_StockInsRow receipt = data.V_StockIns.NewV_StockInsRow();
            receipt.Id = Guid.NewGuid();
            receipt.StockInNo = no;
            receipt.BarNo = barNo;
            receipt.ReceiptDateTime = received;
            data.V_StockIns.AddV_StockInsRow(receipt);
            for (int i = 0; i < lines.Length; i += 3)
            {
                BarStockDataSet.V_StockDetailsRow line = data.V_StockDetails.NewV_StockDetailsRow();
                line.Id = Guid.NewGuid();
                line.StockInId = receipt.Id;
                line.CommodityNo = (string)lines[i];
                line.CommodityName = (string)lines[i];
                line.Quantity = (decimal)lines[i + 1];
                line.Price = (decimal)lines[i + 2];
                data.V_StockDetails.AddV_StockDetailsRow(line);
            }
            return receipt;
        }

        [Fact]
        public void BarStockReceiptsQueryAndMonthCarryOver()
        {
            LogIn();
            Guid barId = Guid.NewGuid();
            // The bar is inserted with code B1 by plain SQL; later calls refer to it by code or by
            // barId.
            Database.Run(TableAdapterBase.ConnectionString, "insert into dbo.Meal_Bars values ('" + barId + "', 'B1', '大堂吧')");
            DateTime now = HsHotelEnvironment.GetServerDatetime();
            DateTime month = new DateTime(now.Year, now.Month, 1);
            BarStock stock = new BarStock();
            BarStockIn stockIn = new BarStockIn();

            // A new bar works in the server's month.
            Assert.Equal(month, stock.GetCurrentStockMonth("B1"));

            BarStockDataSet data = new BarStockDataSet();
            // RK001 is worth 24 × 5 + 12 × 3 = 156; RK002 is saved only to be deleted; RK003 is
            // dated the last day of the previous month and so is refused.
            BarStockDataSet.V_StockInsRow kept = Receipt(data, "RK001", "B1", now, "啤酒", 24m, 5m, "可乐", 12m, 3m);
            BarStockDataSet.V_StockInsRow dropped = Receipt(data, "RK002", "B1", now, "啤酒", 6m, 5m);
            BarStockDataSet.V_StockInsRow lastMonth = Receipt(data, "RK003", "B1", month.AddDays(-1), "啤酒", 1m, 5m);
            stockIn.SaveAStockIn(kept);
            stockIn.SaveAStockIn(dropped);
            Assert.Equal("不是当前工作月的入库单，不能保存。", Assert.Throws<Exception>(() => stockIn.SaveAStockIn(lastMonth)).Message);
            Assert.Equal(new[] { "RK001", "RK002" }, stockIn.GetStockIns().Cast<BarStockDataSet.V_StockInsRow>().Select(r => r.StockInNo));
            Assert.Equal(156m, stockIn.GetStockIns().Cast<BarStockDataSet.V_StockInsRow>().First().Amount);
            Assert.Equal(2, stockIn.GetStockInDetails(kept.Id).Count);
            stockIn.DeleteAStockIn(dropped);
            Assert.Empty(stockIn.GetStockInDetails(dropped.Id).Cast<object>());
            // Filtered by month, the RK% number pattern and bar, only RK001 is left once RK002 is
            // deleted.
            Assert.Single(stockIn.GetStockIns(month, month.AddMonths(1), "RK%", "B1").Cast<object>());

            BarStockDataSet.QueryCommoditiesRow beer = stock.QueryCommodities("B1", month, month.AddMonths(1)).Cast<BarStockDataSet.QueryCommoditiesRow>().First(r => r.CommodityNo == "啤酒");
            // Beer totals 24 at 5 each, an amount of 120: RK002's 6 are gone and RK003 was never
            // saved.
            Assert.Equal(new object[] { "啤酒", 24m, 120m }, new object[] { beer.CommodityNo, beer.Quantity, beer.Amount });
            BarStockDataSet.BarStockQueryRow[] rows = stock.BarStockQuery(month, month.AddMonths(1), barId).Cast<BarStockDataSet.BarStockQueryRow>().ToArray();
            // Each row reads commodity, opening, in and closing quantity; with no earlier stock,
            // closing equals what came in.
            Assert.Equal(new[] { "可乐 0 12 12", "啤酒 0 24 24" }, rows.Select(r => r.CommodityNo + " " + r.OpeningQuantity.ToString("0") + " " + r.InQuantity.ToString("0") + " " + r.ClosingQuantity.ToString("0")));

            // Carrying the month over makes the next month the working month, with this month's stock.
            stock.BarCarryOver("B1", month.ToString("yyyyMM"));
            Assert.Equal(month.AddMonths(1), stock.GetCurrentStockMonth("B1"));
            Assert.Equal("已结转到当前工作月，无需再结转。", Assert.Throws<Exception>(() => stock.BarCarryOver("B1", month.ToString("yyyyMM"))).Message);
            // RK001 now lies in a past month, so it can no longer be deleted.
            Assert.Equal("不是当前工作月的入库单，不能删除。", Assert.Throws<Exception>(() => stockIn.DeleteAStockIn(kept)).Message);
            rows = stock.BarStockQuery(month.AddMonths(1), month.AddMonths(2), barId).Cast<BarStockDataSet.BarStockQueryRow>().ToArray();
            // The next month opens with last month's closing quantities and nothing received.
            Assert.Equal(new[] { "可乐 12 0 12", "啤酒 24 0 24" }, rows.Select(r => r.CommodityNo + " " + r.OpeningQuantity.ToString("0") + " " + r.InQuantity.ToString("0") + " " + r.ClosingQuantity.ToString("0")));
            // BarStockCarryOver takes the bar by id along with a note, and it advances the working
            // month once more.
            stock.BarStockCarryOver(barId, month.AddMonths(1).ToString("yyyyMM"), "月结");
            Assert.Equal(month.AddMonths(2), stock.GetCurrentStockMonth("B1"));
        }

        [Fact]
        public void DepositedGoodsAreRegisteredTakenBackInPartAndQueried()
        {
            LogIn();
            RegisterGoods goods = new RegisterGoods();
            string no = null;
            // A number is the prefix, the server date as yyyyMMdd and a four-digit sequence; 0001
            // expects no JC bill to have been saved earlier that day.
            goods.GetRegisterBillNo("JC", ref no);
            Assert.Equal("JC" + HsHotelEnvironment.GetServerDatetime().ToString("yyyyMMdd") + "0001", no);

            RegisterGoodDataSet data = new RegisterGoodDataSet();
            RegisterGoodDataSet.RegisterBillRow bill = data.RegisterBill.NewRegisterBillRow();
            bill.Id = Guid.NewGuid();
            bill.No = no;
            bill.CustomerName = "王先生";
            bill.Tel = "13800000000";
            bill.RegisterDate = HsHotelEnvironment.GetServerDatetime();
            bill.EmployeeId = HsHotelEnvironment.CurrentOperator.Id;
            bill.IsReturn = false;
            data.RegisterBill.AddRegisterBillRow(bill);
            // Each detail line carries its amount and its remaining amount, starting equal: two
            // bottles of wine and one of spirit.
            RegisterGoodDataSet.RegisterBillDetailsRow wine = data.RegisterBillDetails.AddRegisterBillDetailsRow(Guid.NewGuid(), bill.Id, "J01", "红酒", 2m, 2m);
            RegisterGoodDataSet.RegisterBillDetailsRow spirit = data.RegisterBillDetails.AddRegisterBillDetailsRow(Guid.NewGuid(), bill.Id, "J02", "白酒", 1m, 1m);
            goods.UpDateRegisterGood(data.RegisterBill, data.RegisterBillDetails, "0");
            string next = null;
            goods.GetRegisterBillNo("JC", ref next);
            // The saved bill raises the day's sequence, so the next number ends in 0002.
            Assert.Equal(no.Substring(0, no.Length - 4) + "0002", next);
            // The view has one row per detail line, so the bill's two lines give 2.
            Assert.Equal(2, goods.GetVRegisterBillByNo(no).Count);

            // Take one bottle of wine and the spirit back: one bottle of wine remains.
            wine.RemainAmount = 1m;
            spirit.RemainAmount = 0m;
            // Remaining amounts are changed on the same rows and saved again; with one bottle of
            // wine still held, the bill stays unreturned.
            goods.GetBackRegisterGood(data.RegisterBill, data.RegisterBillDetails);
            Assert.False(goods.GetRegisterBillById(bill.Id).Cast<RegisterGoodDataSet.RegisterBillRow>().Single().IsReturn);
            RegisterGoodDataSet.V_RegisterBillRow remains = goods.GetVregisterBill4RemainAmount().Cast<RegisterGoodDataSet.V_RegisterBillRow>().Single();
            // Only the wine line still has something left, and the view reports the operator's
            // name beside it.
            Assert.Equal(new object[] { no, "红酒", 2m, 1m, "系统管理员" }, new object[] { remains.No, remains.GoodsName, remains.Amount, remains.RemainAmount, remains.EmployeeName });
            Assert.Single(goods.GetVregisterBill4RemainAmountPrint("王").Cast<object>());
            Assert.Single(goods.GetVRegisterBill().Cast<object>());

            // The rest taken back: the bill is returned; it is still found among all bills.
            wine.RemainAmount = 0m;
            goods.GetBackRegisterGood(data.RegisterBill, data.RegisterBillDetails);
            Assert.True(goods.GetRegisterBillById(bill.Id).Cast<RegisterGoodDataSet.RegisterBillRow>().Single().IsReturn);
            // The returned bill drops out of GetVRegisterBill, while the conditioned search still
            // finds both its lines by part of the name and the phone prefix; a goods name the bill
            // does not hold finds nothing.
            Assert.Empty(goods.GetVRegisterBill().Cast<object>());
            Assert.Equal(2, goods.GetVAllRegisterBillByCondition("王", "", "", "138", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "").Count);
            Assert.Empty(goods.GetVAllRegisterBillByCondition("", "", "", "", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "啤酒").Cast<object>());
        }

        [Fact]
        public void RoomChargeMessageGetsTheInterfaceProgramsAnswer()
        {
            string question = "<ASK><ROOM>8101</ROOM></ASK>";
            bool answered;
            SpiritInterfaceProgram program = new SpiritInterfaceProgram(TableAdapterBase.ConnectionString);
            // The interface program is started for the first ask and stopped in finally, so the
            // second ask meets no listener even if the first one failed.
            program.Start();
            try
            {
                // The reply is the program's own Answer to the question, and answered reports that
                // a reply arrived.
                Assert.Equal(SpiritInterfaceProgram.Answer(question), new SpiritUDPMessage().AskQuestion(question, out answered));
                Assert.True(answered);
            }
            finally
            {
                program.Stop();
            }
            Assert.Equal("未获取到返回信息，请检查接口程序是否开启", new SpiritUDPMessage().AskQuestion(question, out answered));
            Assert.False(answered);

            // The shipped ini text is kept, a Spirit section is appended, SpiritBaseInfo is built,
            // and the file is restored right after construction, before any assertion can fail;
            // the checks then pass only if the values were read while the section was there.
            string ini = AppDomain.CurrentDomain.BaseDirectory + "MealBusiness.exe.ini", shipped = File.ReadAllText(ini);
            File.AppendAllText(ini, "[Spirit]\r\nSpiritPCId=3\r\nSpiritPCCode=POS03\r\n"
                + "SpiritLocalHost=127.0.0.1\r\nSpiritLocalPort=9001\r\nSpiritServerHost=127.0.0.1\r\nSpiritServerPort=9000\r\n");
            SpiritBaseInfo info = new SpiritBaseInfo();
            File.WriteAllText(ini, shipped);
            Assert.Equal(new object[] { 3, "POS03", 9001, 9000 }, new object[] { info.Id, info.PC_ID, info.LocalPort, info.ServerPort });
        }
    }
}

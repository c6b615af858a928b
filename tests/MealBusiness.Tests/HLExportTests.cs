/*
 * Tests the export settings dialog and the daily payment export against the database shared by the
 * "Database" collection. Two helpers seed rows with formatted SQL. PaymentMethod inserts a method
 * and returns its generated Id. Bill inserts a bill plus one payment row for each method and
 * amount pair. The dialog test saves a mapping through FrmHLInterfaceSet and reopens the dialog to
 * see that it was kept. The export test stores settings through DBBelleza, seeds bills, calls
 * Belleza.SaveHLDocnos, and then reads both the written text file and Belleza.HLDocnos.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class HLExportTests
    {
        private static int PaymentMethod(string no, string name)
        {
            // The returning clause hands back the new key in the same statement, so no second
            // query is needed to find it.
            return (int)DBHelper.ExecuteQuery(string.Format(
                "insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('{0}', '{1}') returning Id", no, name)).Rows[0][0];
        }

        /// <summary>
        /// methodAndAmount is read in pairs and must have an even length. Even slots hold a payment
        /// method Id and odd slots hold its amount, so (cash, 100m, union, 50m) gives two payment
        /// rows of 100 and 50 on one bill.
        /// </summary>
        private static void Bill(DateTime date, bool checkedOut, params object[] methodAndAmount)
        {
            Guid id = Guid.NewGuid();
            // checkedOut marks the bill as settled or not; the export test expects unsettled bills
            // to be left out of the file.
            DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, PayDatetime) values ('{0}', '{1:yyyy-MM-dd}', {2}, localtimestamp)", id, date, checkedOut));
            for (int i = 0; i < methodAndAmount.Length; i += 2)
            {
                DBHelper.ExecuteNonQuery(string.Format("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) values ('{0}', {1}, {2})", id, methodAndAmount[i], methodAndAmount[i + 1]));
            }
        }

        [Fact]
        public void HLDialogKeepsThePaymentGridAndRefusesBothFlags()
        {
            PaymentMethod("H1", "HL国内测试卡");
            using (Form form = Ui.Open(new FrmHLInterfaceSet()))
            {
                Ui.Type(form, "txtStorecode", "ST01");
                Ui.Type(form, "txtPlu", "P001");
                Ui.Type(form, "txtOutPath", Path.GetTempPath());
                // The rows are reached through the DataSource of the bindingSource1 field, so
                // editing a row here changes what the OK button validates and saves.
                var grid = (MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable)((BindingSource)Ui.Field(form, "bindingSource1")).DataSource;
                var row = grid.Cast<MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsRow>().Single(r => r.PaymentMethodId == HLPaymentMethodId("HL国内测试卡"));
                // Both flags on one row is the case the dialog must refuse; the expected list
                // holds that single refusal text naming the method.
                row.Is4China = true;
                row.Is4Fremdness = true;
                Assert.Equal(new[] { "HL国内测试卡，不能同时为“国内卡”和“国外卡”。" }, Ui.Click(form, "OKButton"));
                // With only Is4China left set, the OK click is expected to yield no text and to
                // hide the form.
                row.Is4Fremdness = false;
                Assert.Empty(Ui.Click(form, "OKButton"));
                Assert.False(form.Visible);
            }
            // A fresh dialog instance has to read the store code and the flag back, so they must
            // have been persisted and not only held by the first form.
            using (Form form = Ui.Open(new FrmHLInterfaceSet()))
            {
                Assert.Equal("ST01", Ui.Text(form, "txtStorecode"));
                var grid = (MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsDataTable)((BindingSource)Ui.Field(form, "bindingSource1")).DataSource;
                Assert.True(grid.Cast<MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsRow>().Single(r => r.PaymentMethodId == HLPaymentMethodId("HL国内测试卡")).Is4China);
            }
        }

        /// <summary>
        /// Looks the Id up by name, because the dialog test does not keep the value that
        /// PaymentMethod returned.
        /// </summary>
        private static int HLPaymentMethodId(string name)
        {
            return (int)DBHelper.ExecuteQuery("select Id from dbo.PaymentMethods where PaymentMethodName = '" + name + "'").Rows[0][0];
        }

        [Fact]
        public void SaveHLDocnosWritesOneLinePerPaymentOfTheDaysSettledBills()
        {
            // Four methods: union is flagged Is4China, visa is flagged Is4Fremdness, and cash and
            // coupon stay unflagged, so each method lands in a different amount column of the
            // export.
            int cash = PaymentMethod("01", "现金"), union = PaymentMethod("02", "银联卡"), visa = PaymentMethod("03", "外卡"), coupon = PaymentMethod("04", "代金券");
            var mapping = Belleza.HLPaymentMethod;
            mapping.Cast<MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsRow>().Single(r => r.PaymentMethodId == union).Is4China = true;
            mapping.Cast<MealBusinessBaseInfoDataSet.IBelleZaPaymentMethodsRow>().Single(r => r.PaymentMethodId == visa).Is4Fremdness = true;
            // The edited mapping is written back before the export runs, so SaveHLDocnos sees the
            // flags.
            new DBBelleza().SetPayments(mapping);
            new DBBelleza().SetValue("Storecode", "ST09");
            new DBBelleza().SetValue("Plu", "P009");
            // A fresh folder for each run keeps files from earlier runs out of the check.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            new DBBelleza().SetValue("OutPath", folder);
            DateTime day = new DateTime(2026, 3, 8);
            // Three bills fall on the day: two are settled with two payments each, and one is
            // unsettled. A further settled bill falls on the next day. Only the four payments of
            // the two settled bills on the day are expected.
            Bill(day, true, cash, 100m, union, 50m);
            Bill(day, true, visa, 30m, coupon, 5m);
            Bill(day, false, cash, 999m);
            Bill(day.AddDays(1), true, cash, 7m);

            // The second requested day has no bills, and the log check below expects no entry for
            // it.
            Belleza.SaveHLDocnos(new[] { day, day.AddDays(2) });

            // The file name joins the store code with the day in yyyyMMdd form. The lines are
            // sorted because their order is not asserted.
            string[] lines = File.ReadAllLines(Path.Combine(folder, "ST0920260308.txt")).OrderBy(l => l).ToArray();
            Assert.Equal(4, lines.Length);
            Assert.Contains("ST09\t01\t2026/03/08\t2359\tS000000001\tP009\t\t", lines[0]);
            // Fields after the seventh are amounts by method kind, ending in the line total. For
            // example, the 50 union payment appears in the second amount column and again as the
            // total 50.00.
            Assert.Equal(new[] { "100.00\t0.00\t0.00\t0.00\t0.00\t100.00", "0.00\t50.00\t0.00\t0.00\t0.00\t50.00", "0.00\t0.00\t30.00\t0.00\t0.00\t30.00", "0.00\t0.00\t0.00\t5.00\t0.00\t5.00" }.OrderBy(a => a),
                lines.Select(l => string.Join("\t", l.Split('\t').Skip(7))).OrderBy(a => a));
            // Serial numbers count up from S000000001, one for each line, so the highest is
            // S000000004, and that value is what the export log records for the day.
            Assert.Equal("S000000004", lines.Select(l => l.Split('\t')[4]).Max());
            var log = Belleza.HLDocnos;
            Assert.Equal(new[] { "S000000004" }, log.Cast<MealBusinessBaseInfoDataSet.IBelleZaExportLogsRow>().Where(r => r.ExportedDate == day).Select(r => r.ExportedSerialNo));
            Assert.Empty(log.Cast<MealBusinessBaseInfoDataSet.IBelleZaExportLogsRow>().Where(r => r.ExportedDate == day.AddDays(2)));

            // The file is deleted and the day exported again, yet no file reappears, so a day
            // already in the export log is skipped.
            File.Delete(Path.Combine(folder, "ST0920260308.txt"));
            Belleza.SaveHLDocnos(new[] { day });
            Assert.False(File.Exists(Path.Combine(folder, "ST0920260308.txt")));
        }
    }
}

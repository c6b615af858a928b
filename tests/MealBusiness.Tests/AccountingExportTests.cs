/*
 * Seeds one day of business, maps its items to the accounting package's accounts, and checks the
 * voucher file written for that day. The seeded data is a settled bill and an open bill, a
 * club-card top-up and an audited supplier receipt. The export form saves the mappings, and
 * GetRelationData reads them back from the database. The carry-over form then reads those saved
 * mappings and writes the day's file to the desktop. The login has to come first, because the
 * current operator it sets is named as the maker on the first voucher line.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// The accounting package's export (GJP): items mapped to its accounts, and a day's voucher file.
    /// </summary>
    [Collection("Database")]
    public class AccountingExportTests
    {
        /// <summary>
        /// Formats with the current culture and runs the text on the table adapters' connection
        /// string. Values are pasted straight into the SQL, so they must not contain quotes.
        /// </summary>
        private static void Sql(string format, params object[] args)
        {
            Database.Run(TableAdapterBase.ConnectionString, string.Format(format, args));
        }

        /// <summary>
        /// Filters on DataName where the table has that column and on Name otherwise. Single throws
        /// unless exactly one row has the name. The side is written only when given, so the rows of
        /// the details table keep their own.
        /// </summary>
        private static void Map(System.Data.DataTable table, string name, string code, string account, string side = null)
        {
            System.Data.DataRow row = table.Select(string.Format("{0} = '{1}'", table.Columns.Contains("DataName") ? "DataName" : "Name", name)).Single();
            row["CoursesNo"] = code;
            row["CoursesName"] = account;
            if (side != null)
            {
                row["CreditOrDebit"] = side;
            }
        }

        [Fact]
        public void MappedItemsOfASettledDayGoToTheVoucherFile()
        {
            EmployeeDataSet.EmployeesRow employee = null;
            // The logged-in employee becomes the current operator, and their EmployeeName is
            // expected at the end of voucher 1's first line.
            Assert.True(new Operator().Login("001", "123", ref employee));
            HsHotelEnvironment.CurrentOperator = employee;
            DateTime day = new DateTime(1998, 6, 15);
            // Fresh ids keep these rows apart from anything other tests in the Database collection
            // leave behind.
            Guid type = Guid.NewGuid(), kitchen = Guid.NewGuid(), dishes = Guid.NewGuid(), bill = Guid.NewGuid(), table = Guid.NewGuid();
            Guid dry = Guid.NewGuid(), rice = Guid.NewGuid(), supplier = Guid.NewGuid(), receipt = Guid.NewGuid();
            Sql("insert into dbo.DepartmentTypes (Id, DepartmentTypeName) values ('{0}', '会计餐厅')", type);
            Sql("insert into dbo.Departments (Id, DepartmentNo, DepartmentName, DepartmentTypeId, IsKitchen) values ('{0}', 'GJ1', '会计厨房', '{1}', true)", kitchen, type);
            Sql("insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName, DepartmentId) values ('{0}', 'GJ1', '会计热菜', '{1}')", dishes, kitchen);
            Sql("insert into dbo.PaymentMethods (PaymentMethodNo, PaymentMethodName) values ('GJ1', '会计现金')");
            // A bill settled that day, and one left open (not exported).
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, IsCheckedOut, VolumeOfConsumption, PayAmount) values ('{0}', '{1:yyyy-MM-dd}', true, 88, 88), ('{2}', '{1:yyyy-MM-dd}', false, 9, 0)", bill, day, Guid.NewGuid());
            Sql("insert into dbo.Meal_ArrangedTables (Id, BillId) values ('{0}', '{1}')", table, bill);
            // The dish of 88 sits under the kitchen's food type, and that pairing is what the
            // relation row named at the first Map call stands for.
            Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, FoodTypeId, Dues4Food) values ('{0}', '{1}', '{2}', 88)", Guid.NewGuid(), table, dishes);
            Sql("insert into dbo.Meal_PaymentList (BillId, PaymentMethodId, PayAmount) select '{0}', Id, 88 from dbo.PaymentMethods where PaymentMethodName = '会计现金'", bill);
            // AdjustmentValue 500 is expected on the stored-value side and PayAmount 450 on the
            // cash side of voucher 3.
            Sql("insert into dbo.CRM_ClubCardSavingLogs (Id, OccurDateTime, AdjustmentValue, PayAmount, SaveValue, OperatorId, Comment) values ('{0}', '{1:yyyy-MM-dd} 10:00', 500, 450, 50, '{2}', '现金')", Guid.NewGuid(), day, employee.Id);
            // Goods received from a supplier that day, audited.
            Sql("insert into dbo.MaterialClasses (Id, No, MaterialClassName) values ('{0}', 'GJ1', '会计干货')", dry);
            Sql("insert into dbo.Materials (Id, MaterialClassId, No, MaterialName) values ('{0}', '{1}', 'GJ1', '会计大米')", rice, dry);
            Sql("insert into dbo.Suppliers (Id, SupplierNo, SupplierName) values ('{0}', 'GJ1', '会计粮行')", supplier);
            // The audit date and the status stamp make this storage bill count as an audited
            // receipt of that day.
            Sql("insert into dbo.StockBills (Id, BillNo, BillType, BillDate, AuditDate, Status, SupplierId, OperatorId) values ('{0}', 'RK-GJ1', {1}, '{2:yyyy-MM-dd} 09:00', '{2:yyyy-MM-dd} 10:00', '001', '{3}', '{4}')",
                receipt, (int)Obneza.Stock.EnumStockBillType.Storage, day, supplier, employee.Id);
            // The amount of 120 is expected on both sides of voucher 2.
            Sql("insert into dbo.StockBillDetails (Id, StockBillId, MaterialId, Amount) values ('{0}', '{1}', '{2}', 120)", Guid.NewGuid(), receipt, rice);

            using (Form form = Ui.Open(new FrmGJPInterface()))
            {
                // Ui.Field reads the form's private tables by name, so the edits below change what
                // btnSave stores.
                System.Data.DataTable relations = (System.Data.DataTable)Ui.Field(form, "relations");
                System.Data.DataTable details = (System.Data.DataTable)Ui.Field(form, "details");
                Map(relations, "会计餐厅-会计热菜", "5101", "餐饮收入", "贷方");
                Map(relations, "结算方式-会计现金", "1001", "现金", "借方");
                Map(relations, "采购入库仓库物品增加", "1211", "原材料", "借方");
                Map(relations, "采购入库供应商金额应付增加", "2121", "应付账款", "贷方");
                Map(relations, "现金实收金额", "1001", "现金", "借方");
                Map(relations, "储值金额", "2181", "会员储值", "贷方");
                Map(details, "会计干货", "1211.01", "原材料-干货");
                Map(details, "会计粮行", "2121.01", "应付-粮行");
                // Ui.Click returns the texts of the message boxes shown by the click.
                Assert.Equal(new[] { "保存成功！" }, Ui.Click(form, "btnSave"));
                // The package's own accounts are read from its database, which does not answer here.
                Assert.StartsWith("读取管家婆科目失败", Ui.Click(form, "btnAccounts").Single());
            }
            // Reading the relation back through GJP proves that btnSave stored the code, account
            // and side in the database.
            GJPDataSet.GetRelationRow income = new GJP().GetRelationData(EnumGJPDataType.BusinessData).Cast<GJPDataSet.GetRelationRow>().Single(r => r.DataName == "会计餐厅-会计热菜");
            Assert.Equal(new[] { "5101", "餐饮收入", "贷方" }, new[] { income.CoursesNo, income.CoursesName, income.CreditOrDebit });

            using (Form form = Ui.Open(new frmMealCarryOver()))
            {
                ((DateTimePicker)Ui.Field(form, "dtpCarryOverDate")).Value = day;
                Assert.Equal(new[] { "1998-06-15的财务数据已导出到桌面。" }, Ui.Click(form, "btnOk"));
            }
            // The export lands in a desktop folder whose name ends with the package's suffix, in a
            // file named yyyyMMdd.txt after the carried-over day.
            string file = Path.Combine(Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "*管家婆接口数据")[0], "19980615.txt");
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            // The folder is removed only when it is empty, so other exports kept there survive.
            if (Directory.GetFileSystemEntries(Path.GetDirectoryName(file)).Length == 0)
            {
                Directory.Delete(Path.GetDirectoryName(file));
            }
            Assert.Equal("凭证输出,V350,财贸IIJJ,,2010", lines[0]);
            // Seven lines are the header plus six entries, so the open bill of 9 adds nothing.
            Assert.Equal(7, lines.Length);
            // Each expected prefix must match exactly one line, which rules out a line being
            // written twice.
            Assert.All(new[]
            {
                // The day's income and payments: voucher 1, made by the operator.
                "1998-06-15,记,1,1,1998-06-15会计热菜收入,5101,0,88.00,0,0,0,0," + employee.EmployeeName + ",",
                "1998-06-15,记,1,1,1998-06-15会计现金收入,1001,88.00,0,",
                // The goods received: the material class's account against the supplier's.
                "1998-06-15,记,2,1,RK-GJ1,1211.01,120.00,0,",
                "1998-06-15,记,2,1,RK-GJ1,2121,0,120.00,",
                // The club cards' top-ups: the cash received against the value stored.
                "1998-06-15,记,3,1,1998-06-15会员卡储值,1001,450.00,0,",
                "1998-06-15,记,3,1,1998-06-15会员卡储值,2181,0,500.00,",
            }, line => Assert.Single(lines, l => l.StartsWith(line)));
        }
    }
}

/*
 * Tests dish sale limits, first through EstimateFoods directly and then through the limit form
 * opened from the main window's dish menu. The direct test checks that a dish holds one limit per
 * period and date, that editing the stored row updates it, and that clearing removes limits dated
 * before the business date. The form test adds, edits, filters, prints, deletes, transfers and
 * clears limits by driving the form's controls, reads its grid table to see what it shows, and
 * checks the database through EstimateFoods. Limit builds rows, and Shown, Select and Add work on
 * an open form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Microsoft.Reporting.WinForms;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    [Collection("Database")]
    public class SoldOutTests
    {
        /// <summary>
        /// Builds a limit row in its own new table for business hour 1; each call gets a new Id, so
        /// saving it counts as a new limit and not as an edit of a stored one.
        /// </summary>
        private static MealKitchenDataSet.EstimateFoodsRow Limit(FoodDataSet.FoodsRow dish, DateTime date, decimal quantity)
        {
            return new MealKitchenDataSet.EstimateFoodsDataTable().AddEstimateFoodsRow(Guid.NewGuid(), dish.Id, 1, date, quantity, "限量");
        }

        [Fact]
        public void ADishHasOneLimitForAPeriodAndDateAndLimitsBeforeTheBusinessDateAreCleared()
        {
            FoodDataSet.FoodsRow dish = Dishes.Add(Dishes.AddType("沽清菜"), "佛跳墙", 288m);
            DateTime day = new DateTime(2031, 5, 20);
            EstimateFoods limits = new EstimateFoods();
            MealKitchenDataSet.EstimateFoodsRow first = Limit(dish, day, 10m);
            limits.Update(first);
            Assert.Equal(10m, limits.GetAV_EstimateFood(dish.Id, 1, day).RemainQuantity);
            // A second row for the same dish, period and date is refused because its Id is new;
            // below, the stored row with its own Id is accepted as an edit.
            Assert.Equal("此菜例已有沽清", Assert.Throws<Exception>(() => limits.Update(Limit(dish, day, 5m))).Message);

            MealKitchenDataSet.EstimateFoodsRow stored = limits.GetAEstimateFood(first.Id);
            stored.EstimateQuantity = 12m;
            limits.Update(stored);
            Assert.Equal(12m, limits.GetAEstimateFood(dish.Id, 1, day).EstimateQuantity);
            // A limit on the day before has a different date, so it is accepted, and the list for
            // day still holds a single row.
            limits.Update(Limit(dish, day.AddDays(-1), 3m));
            Assert.Single(limits.GetEstimateFoodList(1, day));

            // Deletion works from the environment's business date, so that date is moved to day
            // for the call. The finally block puts it back to the server's date even if the delete
            // throws, so later tests start from the usual date.
            HsHotelEnvironment.BusinessDate = day;
            try
            {
                limits.DeleteBeforeCurrentBusinessDate();
            }
            finally
            {
                HsHotelEnvironment.BusinessDate = HsHotelEnvironment.GetServerDatetime().Date;
            }
            Assert.Null(limits.GetAEstimateFood(dish.Id, 1, day.AddDays(-1)));
            Assert.NotNull(limits.GetAEstimateFood(first.Id));
        }

        private static MealKitchenDataSet.V_EstimateFoodsRow[] Shown(FrmEstimateFoods form, params FoodDataSet.FoodsRow[] dishes)
        {
            // Reads the rows behind the form's grid and keeps only those of the given dishes, so
            // limits left by other tests do not affect the checks.
            return ((MealKitchenDataSet.V_EstimateFoodsDataTable)Ui.Field(form, "dtV_EstimateFoods")).Cast<MealKitchenDataSet.V_EstimateFoodsRow>()
                .Where(r => dishes.Any(d => d.Id == r.FoodId)).ToArray();
        }

        private static void Select(FrmEstimateFoods form, FoodDataSet.FoodsRow dish)
        {
            DataGridView grid = (DataGridView)Ui.Field(form, "dgvEstimateFoods");
            // Single throws if the dish has no row in the grid or has more than one, so a wrong
            // selection fails the test instead of acting on another row.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((MealKitchenDataSet.V_EstimateFoodsRow)((DataRowView)r.DataBoundItem).Row).FoodId == dish.Id)
                .Cells["foodNoDataGridViewTextBoxColumn"];
        }

        private static string[] Add(FrmEstimateFoods form, FoodDataSet.FoodsRow dish, string quantity)
        {
            string[] messages = null;
            // Opens the add dialog from btnAdd, fills in the dish, period 1 and the quantity, and
            // returns the messages raised by clicking OK; an empty array goes with a limit that
            // then shows in the grid.
            Ui.WhileShown<FrmEstimateFoods_iu>(() => Ui.Click(form, "btnAdd"), iu =>
            {
                ((ComboBox)Ui.Field(iu, "cbxFood")).SelectedValue = dish.Id;
                ((ComboBox)Ui.Field(iu, "cbxBusinessHour")).SelectedValue = 1;
                Ui.Type(iu, "txtEstimateQuantity", quantity);
                messages = Ui.Click(iu, "btnOk").ToArray();
            });
            return messages;
        }

        [Fact]
        public void TheSoldOutFormAddsChangesQueriesPrintsDeletesTransfersAndClearsLimits()
        {
            DateTime today = HsHotelEnvironment.GetServerDatetime().Date;
            // Business date and operator are set before the form opens, and every limit checked
            // below is read for today or a day next to it.
            HsHotelEnvironment.BusinessDate = today;
            EmployeeDataSet.EmployeesRow employee = null;
            new Operator().Login("001", "123", ref employee);
            HsHotelEnvironment.CurrentOperator = employee;
            FoodDataSet.FoodTypesRow type = Dishes.AddType("时令菜");
            FoodDataSet.FoodsRow eggs = Dishes.Add(type, "香椿炒蛋", 26m), wonton = Dishes.Add(type, "荠菜馄饨", 18m), shoots = Dishes.Add(type, "油焖春笋", 30m);
            EstimateFoods limits = new EstimateFoods();

            using (FrmMain main = Ui.Open(new FrmMain()))
            {
                ToolStripMenuItem dishes = (ToolStripMenuItem)((MenuStrip)Ui.Field(main, "menu")).Items.Cast<ToolStripItem>().Single(i => i.Text == "菜品");
                // The form is opened through the main window's dish menu entry, the same way a
                // user reaches it.
                Ui.WhileShown<FrmEstimateFoods>(dishes.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "沽清设置").PerformClick, form =>
                {
                    Assert.Empty(Add(form, eggs, "20"));
                    Assert.Empty(Add(form, wonton, "5"));
                    // A second limit for eggs on the same day is refused with the duplicate
                    // message, and the grid still shows 20 and 5.
                    Assert.Equal(new[] { "此菜例已有沽清" }, Add(form, eggs, "8"));
                    Assert.Equal(new[] { 20m, 5m }, Shown(form, eggs, wonton).Select(r => r.EstimateQuantity));

                    Select(form, eggs);
                    Ui.WhileShown<FrmEstimateFoods_iu>(() => Ui.Click(form, "btnUpdate"), iu =>
                    {
                        Ui.Type(iu, "txtEstimateQuantity", "30");
                        Ui.Click(iu, "btnOk");
                    });
                    // Editing keeps the dish, period and date, so the same key now reads 30
                    // instead of 20.
                    Assert.Equal(30m, limits.GetAEstimateFood(eggs.Id, 1, today).EstimateQuantity);

                    Ui.WhileShown<FrmEstimateFoodsQuery>(() => Ui.Click(form, "btnSelect"), query =>
                    {
                        Ui.Type(query, "txtFoodName", "荠菜");
                        Ui.Click(query, "btnOk");
                    });
                    // The name filter leaves only the wonton of the two dishes, and the printed
                    // report's data source includes the wonton row.
                    Assert.Equal(new[] { wonton.Id }, Shown(form, eggs, wonton).Select(r => r.FoodId));
                    Ui.WhileShown<FrmBasicViewer>(() => Ui.Click(form, "btnPrint"), viewer =>
                    {
                        LocalReport report = ((ReportViewer)Ui.Field(viewer, "rvPrint")).LocalReport;
                        Assert.EndsWith("EstimateFoods.rdlc", report.ReportPath);
                        Assert.Contains(((DataTable)report.DataSources.Single(d => d.Name == "MealKitchenDataSet_V_EstimateFoods").Value).Rows.Cast<DataRow>(),
                            r => (Guid)r["FoodId"] == wonton.Id);
                        viewer.Close();
                    });

                    Select(form, wonton);
                    // Deleting asks for confirmation; with Yes as the answer, the single message
                    // names the dish and the limit is gone from the database.
                    Assert.Contains("荠菜馄饨", Ui.Click(form, "btnDelete", DialogResult.Yes).Single());
                    Assert.Null(limits.GetAEstimateFood(wonton.Id, 1, today));

                    // 10 of the eggs are sold and all the shoots: only the eggs' 20 left move on.
                    limits.Update(Limit(shoots, today, 4m));
                    // Sale quantities are written straight into the table: eggs have sold 10 of
                    // their 30, and shoots all 4 of theirs.
                    DBHelper.ExecuteNonQuery(string.Format("update dbo.EstimateFoods set SaleQuantity = 10 where FoodId = '{0}'; update dbo.EstimateFoods set SaleQuantity = 4 where FoodId = '{1}'", eggs.Id, shoots.Id));
                    Ui.WhileShown<FrmEstimateFoods_Transfer>(() => Ui.Click(form, "btnTransfer"), transfer =>
                    {
                        ((DateTimePicker)Ui.Field(transfer, "txtToDate")).Value = today.AddDays(1);
                        Assert.Equal(new[] { "转移成功" }, Ui.Click(transfer, "btnOk"));
                    });
                    // The transfer moves what is left: 30 − 10 = 20 for eggs goes to tomorrow,
                    // while shoots, with 4 − 4 = 0 left, get no limit there.
                    Assert.Equal(20m, limits.GetAEstimateFood(eggs.Id, 1, today.AddDays(1)).EstimateQuantity);
                    Assert.Null(limits.GetAEstimateFood(shoots.Id, 1, today.AddDays(1)));

                    // A limit from yesterday gives the clear something to remove, and today's eggs
                    // limit has to survive it.
                    limits.Update(Limit(eggs, today.AddDays(-1), 6m));
                    Assert.Contains("之前的所有记录", Ui.Click(form, "btnClear", DialogResult.Yes).Single());
                    Assert.Null(limits.GetAEstimateFood(eggs.Id, 1, today.AddDays(-1)));
                    Assert.NotNull(limits.GetAEstimateFood(eggs.Id, 1, today));
                });
            }
        }
    }
}

/*
 * Sets up orders, print tasks and notices, partly with direct SQL and partly through the print
 * classes. It then checks where each dish prints, what the pending queues hold, and what a slip,
 * label or bill layout is filled with. Food and Ordered insert just the rows a routing lookup
 * needs, so a dish can be ordered at a table without the ordering screens. Where a test reads a
 * printer's pending queue, that printer's name gets a random suffix so the query sees only that
 * test's rows. The last test builds a bill's display from seeded tables and checks its quantities,
 * prices and totals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Obneza.Common;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.Meal;
using Xunit;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Kitchen printer routing, the print-task queue, notice slips, the print server's queue and
    /// buffet labels.
    /// </summary>
    [Collection("Database")]
    public class PrintingTests
    {
        /// <summary>
        /// Formats with the invariant culture so that decimal values such as 48m are written with a
        /// dot in the SQL, whatever the machine's culture.
        /// </summary>
        private static void Sql(string format, params object[] values)
        {
            DBHelper.ExecuteNonQuery(string.Format(CultureInfo.InvariantCulture, format, values));
        }

        private static Guid Food(Guid foodType)
        {
            Guid food = Guid.NewGuid();
            // The type is inserted only if its id is new, so several dishes can share one type, as
            // the two calls with one type id do. Its number is P plus the first six characters of
            // the id.
            Sql("insert into dbo.FoodTypes (Id, FoodTypeNo, FoodTypeName) select '{0}', 'P' || substr('{0}', 1, 6), '打印测试' where not exists (select 1 from dbo.FoodTypes where Id = '{0}')", foodType);
            // The dish number is the first eight characters of its id, and all five price columns
            // get 10.
            Sql("insert into dbo.Foods (Id, FoodNo, FoodTypeId, FoodName, Price, Price2, Price3, Price4, Price5) values ('{0}', substr('{0}', 1, 8), '{1}', '打印测试菜', 10, 10, 10, 10, 10)", food, foodType);
            return food;
        }

        /// <summary>
        /// The dish ordered at the table, in a new table session.
        /// </summary>
        private static Guid Ordered(Guid diningTable, Guid food, Guid foodType)
        {
            Guid bill = Guid.NewGuid(), arranged = Guid.NewGuid(), orderFood = Guid.NewGuid();
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate) values ('{0}', current_date)", bill);
            // This insert is positional, so the values follow the table's column order: id, bill,
            // dining table, time, then the final value.
            Sql("insert into dbo.Meal_ArrangedTables values ('{0}', '{1}', '{2}', localtimestamp, 2)", arranged, bill, diningTable);
            Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, FoodId, FoodTypeId, Price, Quantity, Dues4Food) values ('{0}', '{1}', '{2}', '{3}', 10, 1, 10)", orderFood, arranged, food, foodType);
            return orderFood;
        }

        [Fact]
        public void DishesAndDishTypesAreRoutedToPrintersAndSubstitutes()
        {
            OrderFoodsPrint print = new OrderFoodsPrint();
            Guid hot = Guid.NewGuid(), hall = Guid.NewGuid(), room = Guid.NewGuid();
            Guid cold = Food(hot), soup = Food(hot);

            // Routes the hot type to the first printer at both the hall and the room.
            print.SetFoodsPrintersFoodTypes(new[] { hot }, new[] { hall, room }, "热菜厨房", "厨房划单", "出品", "", "", false, false, false, false, false, "BarSwipeFood80", "KitchenSwipeFood80", "", "", "");
            // Routes the single cold dish at the hall to its own printer; dish-level rows are kept
            // apart from type-level ones.
            print.SetFoodsPrinters(new[] { cold }, new[] { hall }, "凉菜间", "厨房划单", "出品", "", "", false, false, false, false, false, "BarSwipeFood80", "KitchenSwipeFood80", "", "", "");
            // Setting the type again for the hall replaces the hall's printer rather than adding a
            // row. The type then lists the second printer for the hall and the first for the room,
            // and the hall and room rows total 3 once the dish row is counted.
            print.SetFoodsPrintersFoodTypes(new[] { hot }, new[] { hall }, "热菜二厨", "厨房划单", "出品", "", "", false, false, false, false, false, "BarSwipeFood80", "KitchenSwipeFood80", "", "", "");
            Assert.Equal(new[] { "热菜二厨", "热菜厨房" }, print.GetFoodPrinterByFoodTypeId(hot).Cast<ProductionDataSet.FoodPrinterAssignRow>().Select(r => r.BarSwipeFoodPrinter).OrderBy(p => p, StringComparer.Ordinal));
            // With false, the lookup returns the dish-level rows under the type, which here is
            // only the cold dish's row.
            Assert.Equal("凉菜间", print.GetFoodPrinterByFoodTypeId(hot, false).Cast<ProductionDataSet.Production_GetFoodPrinterRow>().Single().BarSwipeFoodPrinter);
            Assert.Equal(3, print.GetFoodsPrinters().Cast<ProductionDataSet.FoodPrinterAssignRow>().Count(r => r.DiningTableId == hall || r.DiningTableId == room));

            Guid coldOrdered = Ordered(hall, cold, hot), soupOrdered = Ordered(hall, soup, hot);
            // A dish with its own row prints there, even though its type is routed elsewhere at
            // the same table.
            Assert.Equal("凉菜间", print.GetAOrderFoodPrinter(coldOrdered, "BarSwipeFood"));
            // A dish without its own row falls back to its type's printer at that table.
            Assert.Equal("热菜二厨", print.GetAOrderFoodPrinter(soupOrdered, "BarSwipeFood"));
            // The form type picks which printer column answers; production slips go to the
            // production printer named in the routing.
            Assert.Equal("出品", print.GetAOrderFoodPrinter(soupOrdered, "KitchenFoodProduction"));

            ProductionDataSet.SubstitutePrintersDataTable substitutes = print.GetSubstitutePrinters();
            // Maps the second hot printer to a substitute, so lookups then answer with the
            // substitute.
            substitutes.AddSubstitutePrintersRow(Guid.NewGuid(), "热菜二厨", "备用厨房");
            print.SetSubstitutePrinter(substitutes);
            Assert.Equal("备用厨房", print.GetAOrderFoodPrinter(soupOrdered, "BarSwipeFood"));
            Assert.Contains("备用厨房", print.GetSubstitutePrinters().Cast<ProductionDataSet.SubstitutePrintersRow>().Select(s => s.SubstitutePrinterName));

            // Removes every routing row of the hall, leaving the room's type row as the only one
            // for the type.
            print.DeleteFoodPrinterByDiningTableId(hall);
            Assert.Equal("热菜厨房", print.GetFoodPrinterByFoodTypeId(hot).Cast<ProductionDataSet.FoodPrinterAssignRow>().Single().BarSwipeFoodPrinter);
        }

        [Fact]
        public void PrinterGroupsAreNumberedSavedRoutedToAndDeleted()
        {
            OrderFoodsPrint print = new OrderFoodsPrint();
            string no = string.Empty, error;
            // Puts the next free group number into no.
            Assert.True(print.GetCurrentNo(ref no, out error));
            // The number goes into the name, so each run's group name differs.
            string name = "热菜组" + no;
            ProductionDataSet.Production_PrinterGroupsDataTable groups = new ProductionDataSet.Production_PrinterGroupsDataTable();
            ProductionDataSet.Production_PrinterGroupsRow group = groups.AddProduction_PrinterGroupsRow(Guid.NewGuid(), no, name);
            ProductionDataSet.Production_PrinterGroupDetailsDataTable details = new ProductionDataSet.Production_PrinterGroupDetailsDataTable();
            ProductionDataSet.Production_PrinterGroupDetailsRow first = details.AddProduction_PrinterGroupDetailsRow(Guid.NewGuid(), group.Id, "热菜一");
            details.AddProduction_PrinterGroupDetailsRow(Guid.NewGuid(), group.Id, "热菜二");
            // Saves the group and its two member printers together.
            print.UpdatePrinterGroupsAndDetails(groups, details);

            string next = string.Empty;
            print.GetCurrentNo(ref next, out error);
            // The saved number is now taken, so the next one is one higher.
            Assert.Equal(int.Parse(no) + 1, int.Parse(next));
            Assert.Equal(name, print.GetPrinterGroupsById(group.Id)[0].PrinterGroupName);
            // Deletes one member printer by its detail id and leaves the other.
            print.DeletePrinter(first.Id);
            Assert.Equal("热菜二", print.GetPrinterDetailByGroupId(group.Id).Cast<ProductionDataSet.Production_PrinterGroupDetailsRow>().Single().PrinterName);

            Guid foodType = Guid.NewGuid();
            // Routes a type to the group by the group's name, and the assignment is then found by
            // that name.
            print.SetFoodsPrintersFoodTypes(new[] { foodType }, new[] { Guid.NewGuid() }, name, "", "", "", "", true, false, false, false, false, "", "", "", "", "");
            Assert.Equal(foodType, print.GetFoodPrinterAssignByGroupName(name)[0].FoodTypeId);

            // Deleting the group also removes its member rows.
            print.DeletePrinterGroups(print.GetPrinterGroupsById(group.Id)[0]);
            Assert.Empty(print.GetPrinterGroupsById(group.Id));
            Assert.Empty(print.GetPrinterDetailByGroupId(group.Id));
        }

        /// <summary>
        /// Adds one dish line to a print task, with the columns the print queries read filled in.
        /// Each line gets its own OrderFoodId, which the log and reprint checks match on. The other
        /// ids share one fresh Guid.
        /// </summary>
        private static ProductionDataSet.PrintFoodsListRow AddDish(ProductionDataSet.PrintFoodsListDataTable list, Guid task, Guid diningTable, string name)
        {
            ProductionDataSet.PrintFoodsListRow dish = list.NewPrintFoodsListRow();
            dish.PrintTaskId = task;
            dish.OrderFoodId = Guid.NewGuid();
            dish.FoodTypeId = dish.FoodId = dish.ArrangedTableId = dish.CaptainsOrderId = dish.MealCaptainsOrderId = dish.OrdererId = Guid.NewGuid();
            dish.FoodTypeName = "热菜";
            dish.FoodNo = name;
            dish.FoodName = name;
            dish.Specification = "例";
            dish.Price = 38;
            dish.Quantity = 1;
            dish.OrderFoodCategory = (byte)EnumOrderFoodCategory.Food;
            dish.IsServing = dish.IsReturnSale = dish.IsHurried = false;
            dish.DiningTableId = diningTable;
            dish.DiningTableNo = "A01";
            dish.DiningTableName = "大厅一号";
            dish.CaptainsOrderName = "点菜单";
            dish.NumberOfPerson = 4;
            dish.OrdererName = "系统管理员";
            dish.OrdererNo = "001";
            list.AddPrintFoodsListRow(dish);
            return dish;
        }

        [Fact]
        public void PrintTasksAreStoredSentCompletedAndReprinted()
        {
            OrderFoodsPrint print = new OrderFoodsPrint();
            // The random suffix keeps this printer's pending queue limited to the task made here.
            string printer = "热菜" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Guid taskId = Guid.NewGuid(), diningTable = Guid.NewGuid();
            DateTime now = HsHotelEnvironment.GetServerDatetime();
            ProductionDataSet.PrintTaskDataTable tasks = new ProductionDataSet.PrintTaskDataTable();
            ProductionDataSet.PrintTaskRow task = tasks.NewPrintTaskRow();
            task.TaskId = taskId;
            task.BeginTime = now;
            task.DiningTableId = diningTable;
            task.DiningTableNo = "A01";
            task.DiningTableName = "大厅一号";
            task.OrderFormId = task.FoodtypeId = Guid.NewGuid();
            task.OrderFormType = "KitchenSwipeFood80";
            task.OrderFormFileName = "KitchenSwipeFood80.psr";
            task.FoodNames = "宫保鸡丁,鱼香肉丝";
            // The printer that received the job also runs it, so the task is queued at that
            // printer.
            task.ReceivedJobPrinter = task.ExecuteJobPrinter = printer;
            task.PrintCause = EnumPrintCause.OrderFood.ToString();
            tasks.AddPrintTaskRow(task);
            ProductionDataSet.PrintFoodsListDataTable dishes = new ProductionDataSet.PrintFoodsListDataTable();
            ProductionDataSet.PrintFoodsListRow chicken = AddDish(dishes, taskId, diningTable, "宫保鸡丁");
            AddDish(dishes, taskId, diningTable, "鱼香肉丝");
            ProductionDataSet.MessagesDataTable messages = new ProductionDataSet.MessagesDataTable();
            // Saves the message, the task and its two dish lines together.
            print.UpdateResolveMessage(messages.AddMessagesRow(Guid.NewGuid(), "下单", now, false), tasks, dishes);

            Assert.Equal(taskId, print.GetPrintTaskByPrinterName(printer).Cast<ProductionDataSet.PrintTaskRow>().Single().TaskId);
            Assert.Equal(2, print.GetPrintFoodsListByPrintTaskId(taskId).Count);
            // Marks the task as sent; the log then finds it by time window, table number A01 and
            // part of a dish name.
            print.TaskSetSended(taskId);
            ProductionDataSet.FoodsPrintListDataTable log = print.GetPrintLogs(now.AddHours(-1), now.AddHours(1), "A01", "宫保", "", true, false);
            Assert.Equal(chicken.OrderFoodId, log.Cast<ProductionDataSet.FoodsPrintListRow>().Single(r => r.TaskId == taskId).OrderFoodId);
            // Completing the task drops it from the printer's pending list, and the dish counts as
            // sent.
            print.TaskSetComplete(taskId, false, "");
            Assert.Empty(print.GetPrintTaskByPrinterName(printer));
            Assert.True(print.CheckOrderFoodSend(chicken.OrderFoodId));

            // Reads the chicken dish's printed line back as a FoodsPrintListRow, whose table feeds
            // the slip.
            ProductionDataSet.FoodsPrintListRow printed = print.GetOrderFoodPrintInfo(chicken.OrderFoodId, true);
            // Printed without remarks or serial number, at a table without requirements, it fills a kitchen slip.
            Sybase.DataWindow.DataStore slip = new Sybase.DataWindow.DataStore { DataWindowObject = "KitchenSwipeFood80" };
            PrintFoodSet.SetFoodPrint((ProductionDataSet.FoodsPrintListDataTable)printed.Table, slip, printer, "", "点菜单");
            slip.Print();
            // Name, serial label and remarks are read from row 1 of the filled slip.
            Assert.Equal(new[] { "宫保鸡丁", "流水:", "" }, new[] { slip.GetItemString(1, "foodname"), slip.GetItemString(1, "serialno"), slip.GetItemString(1, "beizhu") });
            // Reprinting one dish makes a new task with its own id, cause Reprint and only that
            // dish.
            print.RePrintAFood(printed);
            ProductionDataSet.PrintTaskRow reprint = print.GetPrintTaskByPrinterName(printer).Cast<ProductionDataSet.PrintTaskRow>().Single();
            Assert.NotEqual(taskId, reprint.TaskId);
            Assert.Equal(EnumPrintCause.Reprint.ToString(), reprint.PrintCause);
            Assert.Equal("宫保鸡丁", print.GetPrintFoodsListByPrintTaskId(reprint.TaskId).Cast<ProductionDataSet.PrintFoodsListRow>().Single().FoodName);

            // Reprinting the task puts the original task id back in the queue beside the dish
            // reprint, so two tasks are pending.
            print.RePrintATask(printed);
            Assert.Equal(new[] { reprint.TaskId, taskId }.OrderBy(t => t), print.GetPrintTaskByPrinterName(printer).Cast<ProductionDataSet.PrintTaskRow>().Select(t => t.TaskId).OrderBy(t => t));
        }

        [Fact]
        public void NoticesAreQueuedAtThePrintersSetForThem()
        {
            Guid diningTable = Guid.NewGuid(), foodType = Guid.NewGuid(), bill = Guid.NewGuid();
            // The notice printer is set for this table and this dish's type, so notices about the
            // dish reach it.
            Guid food = Food(foodType);
            string printer = "传菜" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // With these flags, only the hurry notice is queued at the printer; the single row
            // asserted below shows that the transfer notice for the same dish is not.
            new OrderFoodsPrint().SetAdviceNotePrinters(new[] { diningTable }, new[] { foodType }, printer, false, true, false, false);
            PrintConsumBills bills = new PrintConsumBills();
            Guid operatorId = Guid.NewGuid();

            // Both notices name the same bill, dish and operator; only their text and kind differ.
            bills.CreateAAdviceNoteBill(diningTable, "A01(大厅一号)催菜", "催菜", operatorId, "系统管理员", bill, new List<Guid> { food });
            bills.CreateAAdviceNoteBill(diningTable, "A01(大厅一号)转台到A02(大厅二号)", "转台", operatorId, "系统管理员", bill, new List<Guid> { food });
            ProductionDataSet.AdviceNotePrintListDataTable notes = bills.GetNeedPrintAdviceNoteBillsByPrinterName(printer);
            Assert.Equal((int)EnumAdviceNoteType.ExpediteFood, notes.Cast<ProductionDataSet.AdviceNotePrintListRow>().Single().AdviceNoteStyle);
            Assert.Equal("A01(大厅一号)催菜", notes[0].AdviceNoteText);

            // Marking the note as transferred and saving it removes it from the pending list.
            notes[0].IsTransferred = true;
            bills.updateAdviceNoteBills(notes);
            Assert.Empty(bills.GetNeedPrintAdviceNoteBillsByPrinterName(printer));
        }

        [Fact]
        public void KitchenNoticesGoToThePrintServersQueue()
        {
            // The sender writes each message as a file in this folder below the application
            // directory.
            string queue = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MessageQueues", "127.0.0.1", "private$", "FoodsPrintQueue");
            FoodPrintNotice notice = new FoodPrintNotice { PrintCause = EnumPrintCause.HurryFood, OldDiningTableNo = string.Empty, ArrangeTableId = Guid.NewGuid() };
            notice.Ids.Add(Guid.NewGuid());

            MessageSender.SenderMessage(notice);

            // Takes the last file by name as the newest, so this relies on file names sorting in
            // sending order.
            string newest = Directory.GetFiles(queue, "*.msg").OrderBy(f => f).Last();
            using (FileStream stream = File.OpenRead(newest))
            {
                // The message is read back with BinaryFormatter, so FoodPrintNotice must stay
                // serializable for this round trip.
                FoodPrintNotice received = (FoodPrintNotice)new BinaryFormatter().Deserialize(stream);
                Assert.Equal(notice.ArrangeTableId, received.ArrangeTableId);
                // Equal compares the two id lists item by item.
                Assert.Equal(notice.Ids, received.Ids);
                Assert.Equal(EnumPrintCause.HurryFood, received.PrintCause);
            }
        }

        [Fact]
        public void BuffetLabelsPrintTheTableAndTheTimeLimitAsABarcode()
        {
            string template = AppDomain.CurrentDomain.BaseDirectory + "fighterlabel.psr";
            // Without the template file, initialising shows one message and leaves printing
            // disabled.
            File.Delete(template);
            PrintFighterLabel label = new PrintFighterLabel();
            Assert.Equal(new[] { "加载自助餐标签失败，自助餐标签格式文件不存在" }, Ui.Answering(DialogResult.OK, label.IniPrintFighterLabel));
            Assert.False(label.IsCanPrintFighterLabel);

            // The template only has to exist for initialising to succeed.
            File.WriteAllText(template, string.Empty);
            // 1.5 hours gives a time limit 90 minutes after printing.
            label.FighterMealTimes = 1.5m;
            label.PrinterName = "自助餐标签";
            label.IniPrintFighterLabel();
            Assert.True(label.IsCanPrintFighterLabel);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print");
            Directory.CreateDirectory(folder);
            // Files already in the folder are listed first, so only this print's output is
            // compared.
            string[] before = Directory.GetFiles(folder);
            DateTime now = HsHotelEnvironment.GetServerDatetime();
            label.PrintAFighterLabel("A01", "成人", 2);

            string[] printed = Directory.GetFiles(folder).Except(before).ToArray();
            // A count of 2 prints two labels.
            Assert.Equal(2, printed.Length);
            string[] lines = File.ReadAllLines(printed[0]);
            Assert.Contains("Printer: 自助餐标签", lines);
            Assert.Contains("maintableno.Text = A01", lines);
            Assert.Contains("secondtype.Text = 成人", lines);
            string barcode = lines.Single(l => l.StartsWith("maincodabar.Text = ")).Substring("maincodabar.Text = ".Length);
            // The barcode's first character is fixed; the next twelve characters are the limit
            // time in yyyyMMddHHmm form.
            Assert.Equal((char)204, barcode[0]);
            DateTime limit = DateTime.ParseExact(barcode.Substring(1, 12), "yyyyMMddHHmm", CultureInfo.InvariantCulture);
            // Checked within a minute either side of 90, because the label's own clock reading and
            // the minute truncation can differ from now.
            Assert.InRange(limit, now.AddMinutes(89), now.AddMinutes(91));
            // Encoding the twelve digits again must give back the whole barcode, so the barcode is
            // exactly GetCode128B of the limit time.
            Assert.Equal(label.GetCode128B(barcode.Substring(1, 12)), barcode);
        }
    

        [Fact]
        public void ABillsDisplayIsBuiltFromItsTablesAndACheckedOutBillIsRefused()
        {
            Ordering.Start();
            // Added only when no charge item numbered ct exists, so repeated runs do not insert it
            // twice.
            Sql("insert into dbo.ChargeItems (Id, No, ChargeItemsName) select '{0}', 'ct', '套餐' where not exists (select 1 from dbo.ChargeItems where No = 'ct')", Guid.NewGuid());
            string no;
            // no receives the table's number, and the header shows it with the table name in
            // full-width brackets.
            Guid table = Ordering.Table("八号桌", out no), bill = Guid.NewGuid(), arranged = Guid.NewGuid(), slip = Guid.NewGuid(), setSlip = Guid.NewGuid(), type = Guid.NewGuid();
            Guid op = HsHotelEnvironment.CurrentOperator.Id;
            Sql("insert into dbo.Meal_Bills (Id, BusinessDate, BusinessHourId, No, OperatorId) values ('{0}', current_date, 1, 'B{1}', '{2}')", bill, no, op);
            // The arranged table is its own primary and seats 3 adults, which the header shows as
            // the guest count.
            Sql("insert into dbo.Meal_ArrangedTables (Id, BillId, DiningTableId, PrimaryArrangedTableId, ArrangeDatetime, NumberOfAdults, Status, BusinessDate, BusinessHourId, OperatorId) "
                + "values ('{0}', '{1}', '{2}', '{0}', localtimestamp, 3, 2, current_date, 1, '{3}')", arranged, bill, table, op);
            // Two slips on one table session, an ordinary order slip and a set-meal slip, told
            // apart by the captain-order row each points at.
            Sql("insert into dbo.Meal_CaptainsOrders (Id, ArrangedTableId, CaptainsOrderId, OrdererId, OperatorId, OrderDatetime) values ('{0}', '{1}', '{2}', '{4}', '{4}', localtimestamp), ('{3}', '{1}', '{5}', '{4}', '{4}', localtimestamp)",
                slip, arranged, MealBusinessBaseInfo.OrderCaptainRow.Id, setSlip, op, MealBusinessBaseInfo.SuitCaptainRow.Id);
            // The set meal's header row shares the slip's id and holds one set at 100.
            Sql("insert into dbo.Meal_CaptainsOrders4Suits (Id, CaptainsOrderId, SuitName, Quantity, Price4Suit) values ('{0}', '{0}', '双人套餐', 1, 100)", setSlip);
            Guid parent = Guid.NewGuid();
            // Puts the test dish type under a parent type so the footer can sum by parent.
            Sql("insert into dbo.OP_ParentFoodType (Id, PraentName) values ('{0}', '热菜类'); insert into dbo.OP_ParentFoodType4FoodType values ('{0}', '{1}')", parent, type);
            // Ribs ordered twice (2 and 1), a cola given, and a set meal of 100 over a fish of 90 and a soup of 60.
            Dictionary<string, Guid> foods = new Dictionary<string, Guid>();
            // Each tuple holds name, price, quantity, order category, slip, and whether the line
            // is a set detail; the cola's category differs from the rest.
            foreach (var line in new[] { Tuple.Create("排骨", 48m, 2, 1, slip, false), Tuple.Create("排骨", 48m, 1, 1, slip, false), Tuple.Create("可乐", 6m, 1, 2, slip, false),
                Tuple.Create("鱼", 90m, 1, 1, setSlip, true), Tuple.Create("汤", 60m, 1, 1, setSlip, true) })
            {
                Guid food;
                // One dish per name, so both rib lines point at the same dish and the display can
                // merge them.
                if (!foods.TryGetValue(line.Item1, out food))
                {
                    foods[line.Item1] = food = Food(type);
                    Sql("update dbo.Foods set FoodName = '{0}', Price = {1} where Id = '{2}'", line.Item1, line.Item2, food);
                }
                // Dues and charge are both price times quantity; for example, 48 by 2 gives 96.
                Sql("insert into dbo.Meal_OrderFoods (Id, ArrangedTableId, CaptainsOrderId, FoodId, FoodName, FoodTypeId, FoodTypeName, Price, Quantity, Dues4Food, Charge4Food, OrderFoodCategory, IsSubmitted, IsSuitDetail, OrdererId, OperatorId, OrderDatetime) "
                    + "values ('{0}', '{1}', '{2}', '{3}', '{11}', '{4}', '热菜', {5}, {6}, {7}, {7}, {8}, true, {9}, '{10}', '{10}', localtimestamp)", Guid.NewGuid(), arranged, line.Item5, food, type, line.Item2, line.Item3, line.Item2 * line.Item3, line.Item4, line.Item6, op, line.Item1);
            }
            Sybase.DataWindow.DataStore store = new Sybase.DataWindow.DataStore();
            SampleSetPrintBill print = new SampleSetPrintBill();
            // The display reads this global setting, so it is switched on only for this call and
            // restored in finally, leaving the other tests in the collection unaffected.
            MealEnvironment.PrinterDisPlayParentFoodType = true;
            try
            {
                print.SetDataWindowDisplay(store, bill);
            }
            finally
            {
                MealEnvironment.PrinterDisPlayParentFoodType = false;
            }

            Assert.Equal("消费单", store.GetProperty("t_2.text"));
            Assert.Equal(no + "（八号桌）", store.GetProperty("tableno.text"));
            Assert.Equal("3", store.GetProperty("customernum.text"));
            // Keyed by dish name; ToDictionary throws on a repeated name, so this also checks that
            // the two rib lines come out as one row.
            Dictionary<string, int> rows = Enumerable.Range(1, store.RowCount).ToDictionary(r => store.GetItemString(r, "foodname"));
            Assert.Equal(new[] { ".双人套餐", "可乐", "排骨" }, rows.Keys.OrderBy(k => k, StringComparer.Ordinal));
            // The two rib lines merge: 2 + 1 = 3 portions at 48 each gives 144.
            Assert.Equal(3m, decimal.Parse(store.GetItemString(rows["排骨"], "qty")));
            Assert.Equal(144m, decimal.Parse(store.GetItemString(rows["排骨"], "cheep")));
            // The cola shows as given.
            Assert.Equal("1", store.GetItemString(rows["可乐"], "present"));
            // The set meal shows as one row, prefixed with a dot, at its own price of 100, while
            // its fish and soup do not appear as rows.
            Assert.Equal(100m, decimal.Parse(store.GetItemString(rows[".双人套餐"], "cheep")));
            // The set meal's dishes count at their share of its price (60 and 40) in their parent type.
            Assert.EndsWith("菜金合计:250.00\r\n热菜类:250.00", store.GetProperty("t_footall.text"));
            // The pay amount is 250 less the given cola's 6.
            Assert.Equal(244m, print.PayAmount);

            // Once the bill is checked out, building its display throws with the message below.
            Sql("update dbo.Meal_Bills set IsCheckedOut = true where Id = '{0}'", bill);
            Assert.Equal("台位已结账，不能打印消费单", Assert.Throws<Exception>(() => new SampleSetPrintBill().SetDataWindowDisplay(new Sybase.DataWindow.DataStore(), bill)).Message);
        }
    }
}

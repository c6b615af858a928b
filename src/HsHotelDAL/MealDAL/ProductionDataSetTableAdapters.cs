/*
 * Reads and writes the kitchen printing tables: printers, dish and table printer settings, printer
 * groups, business-hour replacements, and the queues of print tasks, bill slips and notice slips.
 * Each method sends one fixed SQL text through the base class with its arguments bound to @p0, @p1
 * in order, and each Update saves a typed table's pending changes under the named database table.
 * A print task row goes from unsent to sent (SetSended) to complete (SetComplete). The monitor
 * adapters at the end list and count rows by those two flags, and ClearUnPrintTasks deletes rows
 * still incomplete.
 */
using System;
namespace Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters
{
    public class PrintersTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.PrintersDataTable GetDataByActive()
        {
            return GetData<ProductionDataSet.PrintersDataTable>("select * from dbo.Printers where not IsInActive order by PrinterName");
        }

        public ProductionDataSet.PrintersDataTable GetDataByPrinterName(string printerName)
        {
            // Unlike GetDataByActive, this lookup also returns a printer marked IsInActive.
            return GetData<ProductionDataSet.PrintersDataTable>("select * from dbo.Printers where PrinterName = @p0", printerName);
        }
    }

    public class Production_KitChenBillSortTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.Production_KitChenBillSortDataTable GetData()
        {
            return GetData<ProductionDataSet.Production_KitChenBillSortDataTable>("select * from dbo.Production_KitChenBillSort order by SortNo");
        }

        public int Update(ProductionDataSet.Production_KitChenBillSortDataTable table)
        {
            return Update(table, "Production_KitChenBillSort");
        }
    }

    public class PrintTaskTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Drops the printer's tasks not yet printed.
        /// </summary>
        public int ClearUnPrintTasks(string printerName)
        {
            // Only incomplete rows are deleted, so finished tasks remain and still count for
            // UsePrintersTableAdapter's last-use times; the result is the number of rows removed.
            return Execute("delete from dbo.PrintTask where ExecuteJobPrinter = @p0 and not IsComplete", printerName);
        }

        /// <summary>
        /// The task's rows, first the original, then its reprints.
        /// </summary>
        public ProductionDataSet.PrintTaskDataTable GetDataByTaskId(Guid taskId)
        {
            // One TaskId can have several rows, so BeginTime order puts the first print before
            // later ones.
            return GetData<ProductionDataSet.PrintTaskDataTable>("select * from dbo.PrintTask where TaskId = @p0 order by BeginTime", taskId);
        }

        /// <summary>
        /// The printer's tasks not yet printed, oldest first.
        /// </summary>
        public ProductionDataSet.PrintTaskDataTable GetDataByPrinterName(string printerName)
        {
            return GetData<ProductionDataSet.PrintTaskDataTable>("select * from dbo.PrintTask where ExecuteJobPrinter = @p0 and not IsComplete order by BeginTime", printerName);
        }

        public int SetSended(Guid taskId)
        {
            // Every row of the task is marked. The not IsSended guard keeps the first SendedTime,
            // so a repeated call changes nothing and returns 0; localtimestamp is the database
            // server's local time.
            return Execute("update dbo.PrintTask set IsSended = true, SendedTime = localtimestamp where TaskId = @p0 and not IsSended", taskId);
        }

        public int SetComplete(Guid taskId, bool isHappenErr, string errText)
        {
            // The not IsComplete guard means only the first call records the error flag and text;
            // a second call returns 0 and leaves them as they were. IsSended is not touched, so a
            // task completed without being sent drops out of both monitor lists, since each
            // requires not IsComplete.
            return Execute("update dbo.PrintTask set IsComplete = true, CompleteTime = localtimestamp, IsHappenErr = @p1, ErrText = @p2 where TaskId = @p0 and not IsComplete",
                taskId, isHappenErr, errText);
        }

        public int Update(ProductionDataSet.PrintTaskDataTable table)
        {
            return Update(table, "PrintTask");
        }
    }

    public class PrintFoodsListTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.PrintFoodsListDataTable GetDataByTaskId(Guid printTaskId, Guid orderFoodId)
        {
            // Both keys must match: one dish's lines within one print task.
            return GetData<ProductionDataSet.PrintFoodsListDataTable>("select * from dbo.PrintFoodsList where PrintTaskId = @p0 and OrderFoodId = @p1", printTaskId, orderFoodId);
        }

        public ProductionDataSet.PrintFoodsListDataTable GetDataByPrintTaskId(Guid printTaskId)
        {
            return GetData<ProductionDataSet.PrintFoodsListDataTable>("select * from dbo.PrintFoodsList where PrintTaskId = @p0 order by FoodNo", printTaskId);
        }

        public int CountByOrderFoodId(Guid orderFoodId)
        {
            // count(*) comes back as a 64-bit value, which Convert.ToInt32 narrows.
            return Convert.ToInt32(Scalar("select count(*) from dbo.PrintFoodsList where OrderFoodId = @p0", orderFoodId));
        }

        public decimal SumReturnQuantity(Guid orderFoodId)
        {
            // coalesce turns the empty-set null into 0, so a dish with no return lines gives 0
            // rather than a null. For example, return lines of 1 and 2 give 3.
            return Convert.ToDecimal(Scalar("select coalesce(sum(Quantity), 0) from dbo.PrintFoodsList where OrderFoodId = @p0 and IsReturnSale", orderFoodId));
        }

        /// <summary>
        /// How many dishes of the ordered dish's table session were printed from other order
        /// slips than its own.
        /// </summary>
        public int CountOtherSlipFoods(Guid orderFoodId)
        {
            // The join takes every print line of the dish's table session. is distinct from
            // compares nulls as values: a line with a null MealCaptainsOrderId counts when the
            // dish's slip is set, but two nulls are not counted.
            return Convert.ToInt32(Scalar("select count(*) from dbo.PrintFoodsList f join dbo.Meal_OrderFoods o on o.ArrangedTableId = f.ArrangedTableId "
                + "where o.Id = @p0 and f.MealCaptainsOrderId is distinct from o.MealCaptainsOrderId", orderFoodId));
        }

        public int Update(ProductionDataSet.PrintFoodsListDataTable table)
        {
            return Update(table, "PrintFoodsList");
        }
    }

    public class FoodsPrintListTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The trailing space lets each method append its where or order by clause directly.
        /// </summary>
        private const string Select = "select * from dbo.FoodsPrintList ";

        public ProductionDataSet.FoodsPrintListDataTable GetData()
        {
            return GetData<ProductionDataSet.FoodsPrintListDataTable>(Select + "order by BeginTime desc");
        }

        /// <summary>
        /// The dishes printed between the times, of the table, dish and orderer whose numbers or
        /// names contain the texts given (empty matches all), sent or completed as given (null
        /// matches both).
        /// </summary>
        public ProductionDataSet.FoodsPrintListDataTable GetDataByQuery(DateTime begin, DateTime end, string diningTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted)
        {
            // Both time bounds are inclusive. Each text is wrapped in %, and a null string
            // concatenates as empty, so null or "" becomes '%%' and matches any non-null value;
            // rows with a null in that column never match like. A % or _ in the input acts as a
            // wildcard. The ::boolean casts give a null parameter a type, and a null flag makes
            // its condition true.
            return GetData<ProductionDataSet.FoodsPrintListDataTable>(Select + "where BeginTime >= @p0 and BeginTime <= @p1 and DiningTableNo like @p2 and FoodName like @p3 and OrdererNo like @p4 "
                + "and (@p5::boolean is null or IsTransferred = @p5) and (@p6::boolean is null or IsCompleted = @p6) order by BeginTime desc",
                begin, end, "%" + diningTableNo + "%", "%" + foodName + "%", "%" + ordererNo + "%", isTransferred, isCompleted);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetDataByArrangedTableId(Guid arrangedTableId)
        {
            return GetData<ProductionDataSet.FoodsPrintListDataTable>(Select + "where ArrangedTableId = @p0 order by BeginTime", arrangedTableId);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetDataByJobIdentity(string jobIdentity)
        {
            return GetData<ProductionDataSet.FoodsPrintListDataTable>(Select + "where JobIdentity = @p0 order by FoodNo", jobIdentity);
        }

        /// <summary>
        /// The ordered dish's prints, the first first; printCause null takes every cause.
        /// </summary>
        public ProductionDataSet.FoodsPrintListDataTable GetDataByOrderFoodId(Guid orderFoodId, string printCause)
        {
            // The ::varchar cast types the parameter when printCause is null, and a null parameter
            // makes that condition true.
            return GetData<ProductionDataSet.FoodsPrintListDataTable>(Select + "where OrderFoodId = @p0 and (@p1::varchar is null or PrintCause = @p1) order by BeginTime", orderFoodId, printCause);
        }
    }

    public class UsePrintersTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.UsePrintersDataTable GetData()
        {
            // Every printer that ever had a task row appears once, with its latest BeginTime,
            // completed tasks included. A printer with no task rows is absent.
            return GetData<ProductionDataSet.UsePrintersDataTable>("select ExecuteJobPrinter as PrinterName, max(BeginTime) as LastUseTime from dbo.PrintTask group by ExecuteJobPrinter order by ExecuteJobPrinter");
        }
    }

    public class FoodPrinterAssignTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.FoodPrinterAssignDataTable GetData()
        {
            return GetData<ProductionDataSet.FoodPrinterAssignDataTable>("select * from dbo.FoodPrinterAssign order by DiningTableId, FoodTypeId, FoodId");
        }

        public ProductionDataSet.FoodPrinterAssignDataTable GetDataByFoodTypeId(Guid foodTypeId)
        {
            return GetData<ProductionDataSet.FoodPrinterAssignDataTable>("select * from dbo.FoodPrinterAssign where FoodTypeId = @p0", foodTypeId);
        }

        /// <summary>
        /// The settings that send a dish to the printer group of that name, in any role.
        /// </summary>
        public ProductionDataSet.FoodPrinterAssignDataTable GetDataByGroupName(string printerGroupName)
        {
            // Each of the five roles has its own flag saying the column holds a group name. A
            // column equal to the name but with its flag false is not matched, so a printer
            // sharing a group's name is left out.
            return GetData<ProductionDataSet.FoodPrinterAssignDataTable>("select * from dbo.FoodPrinterAssign where (IsPrinterGroupBarSwipeFoodPrinter and BarSwipeFoodPrinter = @p0) "
                + "or (IsPrinterGroupKitchenSwipeFoodPrinter and KitchenSwipeFoodPrinter = @p0) or (IsPrinterGroupKitchenFoodProductionPrinter and KitchenFoodProductionPrinter = @p0) "
                + "or (IsPrinterGroupBackupPrinter and BackupPrinter = @p0) or (IsPrinterGroupOtherPrinter and OtherPrinter = @p0)", printerGroupName);
        }

        /// <summary>
        /// The settings for the dish at the table: its own before its type's.
        /// </summary>
        public ProductionDataSet.FoodPrinterAssignDataTable GetDataForDish(Guid foodId, Guid foodTypeId, Guid diningTableId)
        {
            // Rows with a FoodId come before type-level rows whose FoodId is null, so the dish's
            // own setting, when there is one, is the first row.
            return GetData<ProductionDataSet.FoodPrinterAssignDataTable>("select * from dbo.FoodPrinterAssign where DiningTableId = @p2 and (FoodId = @p0 or FoodTypeId = @p1) order by FoodId nulls last",
                foodId, foodTypeId, diningTableId);
        }

        public int DeleteByDiningTableId(Guid diningTableId)
        {
            // Returns the number of settings removed, 0 if the table had none.
            return Execute("delete from dbo.FoodPrinterAssign where DiningTableId = @p0", diningTableId);
        }

        public int Update(ProductionDataSet.FoodPrinterAssignDataTable table)
        {
            return Update(table, "FoodPrinterAssign");
        }
    }

    public class Production_GetFoodPrinterTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The printer settings of the dish type (isHaveFoodTypeId), or those of the type's
        /// dishes set one by one.
        /// </summary>
        public ProductionDataSet.Production_GetFoodPrinterDataTable GetData(Guid foodTypeId, bool isHaveFoodTypeId)
        {
            // With the flag, rows are matched on their own FoodTypeId. Without it, Foods is joined
            // to find settings of dishes whose type is foodTypeId; p.* keeps only the settings'
            // columns, and dishes with no setting give no row.
            return GetData<ProductionDataSet.Production_GetFoodPrinterDataTable>(isHaveFoodTypeId
                ? "select * from dbo.FoodPrinterAssign where FoodTypeId = @p0"
                : "select p.* from dbo.FoodPrinterAssign p join dbo.Foods f on f.Id = p.FoodId where f.FoodTypeId = @p0", foodTypeId);
        }
    }

    public class SubstitutePrintersTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.SubstitutePrintersDataTable GetData()
        {
            return GetData<ProductionDataSet.SubstitutePrintersDataTable>("select * from dbo.SubstitutePrinters order by PrinterName");
        }

        public int Update(ProductionDataSet.SubstitutePrintersDataTable table)
        {
            return Update(table, "SubstitutePrinters");
        }
    }

    public class FoodPrintOrderFormTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.FoodPrintOrderFormDataTable GetDataByOrderForm(int orderForm)
        {
            return GetData<ProductionDataSet.FoodPrintOrderFormDataTable>("select * from dbo.FoodPrintOrderForm where OrderForm = @p0", orderForm);
        }

        public int Update(ProductionDataSet.FoodPrintOrderFormRow row)
        {
            // The row's whole table is passed, so every pending change in that table is saved, not
            // only this row.
            return Update(row.Table, "FoodPrintOrderForm");
        }
    }

    public class Production_FoodPrintOrderFormSettingsTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetData()
        {
            return GetData<ProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable>("select * from dbo.Production_FoodPrintOrderFormSettings order by OrderFormType");
        }
    }

    public class FoodsPrintInfoTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.FoodsPrintInfoDataTable GetDataByOrderFoodId(Guid orderFoodId)
        {
            return GetData<ProductionDataSet.FoodsPrintInfoDataTable>("select * from dbo.Meal_FoodsPrintInfo where OrderFoodId = @p0", orderFoodId);
        }
    }

    public class ConsumBillPrinterAssignTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetData()
        {
            return GetData<ProductionDataSet.ConsumBillPrinterAssignDataTable>("select * from dbo.ConsumBillPrinterAssign");
        }

        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            return GetData<ProductionDataSet.ConsumBillPrinterAssignDataTable>("select * from dbo.ConsumBillPrinterAssign where DiningTableId = @p0", diningTableId);
        }

        public int Update(ProductionDataSet.ConsumBillPrinterAssignDataTable table)
        {
            return Update(table, "ConsumBillPrinterAssign");
        }
    }

    public class AdviceNotePrinterAssignTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetData()
        {
            return GetData<ProductionDataSet.AdviceNotePrinterAssignDataTable>("select * from dbo.AdviceNotePrinterAssign");
        }

        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetDataByTableAndFoodType(Guid diningTableId, Guid foodTypeId)
        {
            return GetData<ProductionDataSet.AdviceNotePrinterAssignDataTable>("select * from dbo.AdviceNotePrinterAssign where DiningTableId = @p0 and FoodTypeId = @p1", diningTableId, foodTypeId);
        }

        /// <summary>
        /// The table's notice printers for the dishes' types.
        /// </summary>
        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetDataByTableAndFoods(Guid diningTableId, Guid[] foodIds)
        {
            // any(@p1) matches Foods.Id against the array. An empty array finds no type, so the
            // result is empty, and dishes of the same type still yield each setting row once.
            return GetData<ProductionDataSet.AdviceNotePrinterAssignDataTable>("select * from dbo.AdviceNotePrinterAssign where DiningTableId = @p0 and FoodTypeId in (select FoodTypeId from dbo.Foods where Id = any(@p1))",
                diningTableId, foodIds);
        }

        public int Update(ProductionDataSet.AdviceNotePrinterAssignDataTable table)
        {
            return Update(table, "AdviceNotePrinterAssign");
        }
    }

    public class PrinterTimeSettingTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.PrinterTimeSettingDataTable GetData()
        {
            return GetData<ProductionDataSet.PrinterTimeSettingDataTable>("select * from dbo.PrinterTimeSetting order by PrinterName, BeginTime");
        }

        public int Update(ProductionDataSet.PrinterTimeSettingDataTable table)
        {
            return Update(table, "PrinterTimeSetting");
        }
    }

    public class PrinterLogTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.PrinterLogDataTable GetDataByQuery(DateTime begin, DateTime end, string printerName)
        {
            // Both bounds are inclusive; a null or empty printerName becomes '%%' and matches
            // every named printer.
            return GetData<ProductionDataSet.PrinterLogDataTable>("select * from dbo.PrinterLog where LogTime >= @p0 and LogTime <= @p1 and PrinterName like @p2 order by LogTime",
                begin, end, "%" + printerName + "%");
        }

        public int Update(ProductionDataSet.PrinterLogRow row)
        {
            // As with FoodPrintOrderForm, the whole table of the row is saved.
            return Update(row.Table, "PrinterLog");
        }
    }

    public class Production_PrinterGroupsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The groups, as GetData (the group-settings page's name).
        /// </summary>
        public ProductionDataSet.Production_PrinterGroupsDataTable GetNewData()
        {
            // Same rows as GetData, under the name the group-settings page calls.
            return GetData();
        }

        public ProductionDataSet.Production_PrinterGroupsDataTable GetData()
        {
            return GetData<ProductionDataSet.Production_PrinterGroupsDataTable>("select * from dbo.Production_PrinterGroups order by PrinterGroupNo");
        }

        public ProductionDataSet.Production_PrinterGroupsDataTable GetDataById(Guid id)
        {
            return GetData<ProductionDataSet.Production_PrinterGroupsDataTable>("select * from dbo.Production_PrinterGroups where Id = @p0", id);
        }

        public string GetNextNo(string current)
        {
            // The table and column are passed to the base class's NextNo along with the current
            // number.
            return NextNo("Production_PrinterGroups", "PrinterGroupNo", current);
        }
    }

    public class Production_PrinterGroupDetailsTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.Production_PrinterGroupDetailsDataTable GetNewDataByGroupId(Guid printerGroupId)
        {
            // Same rows as GetDataByGroupId.
            return GetDataByGroupId(printerGroupId);
        }

        public ProductionDataSet.Production_PrinterGroupDetailsDataTable GetDataByGroupId(Guid printerGroupId)
        {
            return GetData<ProductionDataSet.Production_PrinterGroupDetailsDataTable>("select * from dbo.Production_PrinterGroupDetails where PrinterGroupId = @p0 order by PrinterName", printerGroupId);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Production_PrinterGroupDetails where Id = @p0", id);
        }
    }

    public class Production_BusinessHour_PrintersTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetData()
        {
            return GetData<ProductionDataSet.Production_BusinessHour_PrintersDataTable>("select * from dbo.Production_BusinessHour_Printers order by BusinessHourId, PrinterName");
        }

        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetDataById(Guid id)
        {
            return GetData<ProductionDataSet.Production_BusinessHour_PrintersDataTable>("select * from dbo.Production_BusinessHour_Printers where Id = @p0", id);
        }

        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetDataByBusinessAndName(string printerName, int businessHourId)
        {
            // Note the order: printerName binds @p0 and businessHourId binds @p1.
            return GetData<ProductionDataSet.Production_BusinessHour_PrintersDataTable>("select * from dbo.Production_BusinessHour_Printers where PrinterName = @p0 and BusinessHourId = @p1", printerName, businessHourId);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.Production_BusinessHour_Printers where Id = @p0", id);
        }

        public int Update(ProductionDataSet.Production_BusinessHour_PrintersDataTable table)
        {
            return Update(table, "Production_BusinessHour_Printers");
        }
    }

    public class BusinessHour_PrintersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The printers replaced in a business period, with the period's name.
        /// </summary>
        public ProductionDataSet.BusinessHour_PrintersDataTable GetData()
        {
            // Inner join: a replacement whose BusinessHourId has no row in BussinessHours is left
            // out. Rows sort by period number, then printer.
            return GetData<ProductionDataSet.BusinessHour_PrintersDataTable>("select p.Id, p.BusinessHourId, h.BusinessHourName, p.PrinterName, p.ReplacePrinterName "
                + "from dbo.Production_BusinessHour_Printers p join dbo.BussinessHours h on h.Id = p.BusinessHourId order by h.BusinessHourNo, p.PrinterName");
        }
    }

    public class PdaPrintConsumBillTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The bill slips not yet handed to a printer (printerName null: of every printer).
        /// </summary>
        public ProductionDataSet.PdaPrintConsumBillDataTable GetNeedPrint(string printerName)
        {
            // A null printerName makes the filter true and returns waiting slips for every
            // printer, oldest SendTime first.
            return GetData<ProductionDataSet.PdaPrintConsumBillDataTable>("select * from dbo.PdaPrintConsumBill where not IsTransferred and (@p0::varchar is null or ExecuteJobPrinter = @p0) order by SendTime", printerName);
        }

        /// <summary>
        /// The bill slips handed to a printer more than the seconds given ago and not completed.
        /// </summary>
        public ProductionDataSet.PdaPrintConsumBillDataTable GetCheckJob(int seconds)
        {
            // With seconds = 30 at 12:00:30, only slips handed over before 12:00:00 and still
            // incomplete are returned; the comparison is strict.
            return GetData<ProductionDataSet.PdaPrintConsumBillDataTable>("select * from dbo.PdaPrintConsumBill where IsTransferred and not IsCompleted and SendTime < localtimestamp - make_interval(secs => @p0) order by SendTime", seconds);
        }

        public int Update(ProductionDataSet.PdaPrintConsumBillDataTable table)
        {
            return Update(table, "PdaPrintConsumBill");
        }
    }

    public class AdviceNotePrintListTableAdapter : TableAdapterBase
    {
        public ProductionDataSet.AdviceNotePrintListDataTable GetNeedPrint(string printerName)
        {
            // Same filter as the bill slips, on the notice slip queue.
            return GetData<ProductionDataSet.AdviceNotePrintListDataTable>("select * from dbo.AdviceNotePrintList where not IsTransferred and (@p0::varchar is null or ExecuteJobPrinter = @p0) order by SendTime", printerName);
        }

        public ProductionDataSet.AdviceNotePrintListDataTable GetCheckJob(int seconds)
        {
            // Same timing rule as the bill slip check: SendTime strictly older than the given
            // seconds.
            return GetData<ProductionDataSet.AdviceNotePrintListDataTable>("select * from dbo.AdviceNotePrintList where IsTransferred and not IsCompleted and SendTime < localtimestamp - make_interval(secs => @p0) order by SendTime", seconds);
        }

        public int Update(ProductionDataSet.AdviceNotePrintListDataTable table)
        {
            return Update(table, "AdviceNotePrintList");
        }
    }

    /// <summary>
    /// The print monitor's lists: kitchen print tasks the print server has not yet taken
    /// (NotRecInfo) and tasks taken but not yet printed (NotPriInfo). A reprint of a task is a row
    /// of its own and counts by itself.
    /// </summary>
    public class NotRecInfoTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The condition is public and shared by GetData and GetCount, so the list and its count
        /// use the same rows.
        /// </summary>
        public const string Where = "not IsSended and not IsComplete";

        public ProductionDataSet.NotRecInfoDataTable GetData()
        {
            return GetData<ProductionDataSet.NotRecInfoDataTable>("select * from dbo.PrintTask where " + Where + " order by BeginTime");
        }

        public int GetCount()
        {
            // Counts the same rows GetData lists, narrowed from the 64-bit count.
            return Convert.ToInt32(Scalar("select count(*) from dbo.PrintTask where " + Where));
        }
    }

    public class NotPriInfoTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// This condition and NotRecInfo's differ on IsSended, so no row is in both lists.
        /// </summary>
        public const string Where = "IsSended and not IsComplete";

        public ProductionDataSet.NotPriInfoDataTable GetData()
        {
            return GetData<ProductionDataSet.NotPriInfoDataTable>("select * from dbo.PrintTask where " + Where + " order by BeginTime");
        }

        public int GetCount()
        {
            // Counts the same rows GetData lists.
            return Convert.ToInt32(Scalar("select count(*) from dbo.PrintTask where " + Where));
        }
    }
}

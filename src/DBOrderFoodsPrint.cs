/*
 * Stores and reads the meal module's print settings and records: which printers each dish or dish
 * type at each table prints to, bill and notice printers, printer groups, substitute and
 * business-hour printers, print tasks with their dish lists, and printer logs. Most methods make a
 * fresh typed table adapter and make one call to it. Writes that must land together, such as
 * replacing dish routes, resolving a kitchen message with its print tasks, and saving printer
 * groups with their details, open one Npgsql connection through TableAdapterBase, push each table
 * through TableAdapterBase.Update under one transaction and commit once at the end.
 * GetAOrderFoodPrinter reads back the routes SetPrinters stores and the substitutes
 * SetSubstitutePrinter saves to choose the printer for one slip.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.ProductionDataSetTableAdapters;
using Obneza.Production;

namespace Obneza.Meal
{
    public interface IOrderFoodsPrint
    {
        void SetFoodsPrintersFoodTypes(IList<Guid> FoodTypes, IList<Guid> DiningTables, string BarSwipeFoodPrinter, string KitchenSwipeFoodPrinter, string KitchenFoodProductionPrinter, string BackupPrinter, string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter, bool IsPrinterGroupKitchenSwipeFoodPrinter, bool IsPrinterGroupKitchenFoodProductionPrinter, bool IsPrinterGroupBackupPrinter, bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle, string KitchenSwipeFoodPrinterBillStyle, string KitchenFoodProductionPrinterBillStyle, string BackupPrinterBillStyle, string OtherPrinterBillStyle);

        void SetFoodsPrinters(IList<Guid> FoodIds, IList<Guid> DiningTables, string BarSwipeFoodPrinter, string KitchenSwipeFoodPrinter, string KitchenFoodProductionPrinter, string BackupPrinter, string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter, bool IsPrinterGroupKitchenSwipeFoodPrinter, bool IsPrinterGroupKitchenFoodProductionPrinter, bool IsPrinterGroupBackupPrinter, bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle, string KitchenSwipeFoodPrinterBillStyle, string KitchenFoodProductionPrinterBillStyle, string BackupPrinterBillStyle, string OtherPrinterBillStyle);

        /// <summary>
        /// Writes the table's pending row changes as they stand, unlike the list overloads, which
        /// replace rows for every dish and table pair given.
        /// </summary>
        void SetFoodsPrinters(ProductionDataSet.FoodPrinterAssignDataTable foodprinterSetting);

        ProductionDataSet.FoodPrinterAssignDataTable GetFoodsPrinters();

        void SetSubstitutePrinter(ProductionDataSet.SubstitutePrintersDataTable substitutePrinters);

        ProductionDataSet.SubstitutePrintersDataTable GetSubstitutePrinters();

        void SetFoodPrintOrderForm(ProductionDataSet.FoodPrintOrderFormRow OrderForm);

        ProductionDataSet.FoodPrintOrderFormRow GetFoodPrintOrderForm(EnumFoodPrintOrderForm orderForm);

        ProductionDataSet.FoodsPrintListDataTable GetPrintLogs();

        /// <summary>
        /// In DBOrderFoodsPrint this overload and QueryPrintFoodList pass the same arguments to the
        /// same adapter query.
        /// </summary>
        ProductionDataSet.FoodsPrintListDataTable GetPrintLogs(DateTime dtBegin, DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted);

        ProductionDataSet.FoodsPrintListDataTable QueryPrintFoodList(DateTime dtBegin, DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted);

        ProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetFoodPrintOrderForms();

        MealBusinessDataSet.Meal_OrderFoodsRow GetAOrderFoodById(Guid id);

        ProductionDataSet.FoodsPrintListDataTable GetDataBy_ArrangedTableId(Guid Id);

        ProductionDataSet.FoodsPrintListDataTable GetByJobIdentity(string jobIdentity);

        /// <summary>
        /// Returns null when the dish has no print rows.
        /// </summary>
        ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(Guid orderFoodId, bool isPlaceOrder);

        ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(Guid orderFoodId);

        ProductionDataSet.FoodsPrintInfoRow NewGetOrderFoodPrintInfo(Guid orderFoodId);

        ProductionDataSet.ConsumBillPrinterAssignDataTable GetConsumBillPrinter();

        void SetConsumBillPrinters(IList<Guid> DiningTables, string ConsumBillPrinters, string BillStyle);

        void SetConsumBillPrinters(ProductionDataSet.ConsumBillPrinterAssignDataTable dtblConsumBillPrinters);

        ProductionDataSet.ConsumBillPrinterAssignDataTable GetATableBillPrinterById(Guid TableId);

        ProductionDataSet.AdviceNotePrinterAssignDataTable GetAdviceNotePrinter();

        void SetAdviceNotePrinters(IList<Guid> DiningTables, IList<Guid> Foodtypes, string AdviceNotePrinters, bool isPrintChangetable, bool isPrintHurryUp, bool isPrintServering, bool isSuitReturnSale);

        void SetAdviceNotePrinters(ProductionDataSet.AdviceNotePrinterAssignDataTable dtblAdviceNotePrinters);

        ProductionDataSet.AdviceNotePrinterAssignDataTable GetAAdviceNotePrinterById(Guid TableId, Guid mFoodTypeid);

        bool CheckOrderFoodSend(Guid OrderFoodId);

        decimal GetHaveReturnFoodQuantity(Guid OrderFoodId);

        ProductionDataSet.UsePrintersDataTable GetUsePrinters();

        ProductionDataSet.PrinterTimeSettingDataTable GetAllPrinterTimeSetting();

        void UpdatePrinterTimeSetting(ProductionDataSet.PrinterTimeSettingDataTable dt);

        void UpdatePrintTask(ProductionDataSet.PrintTaskDataTable ptDT);

        void UpdateAPrintTaskRow(ProductionDataSet.PrintTaskRow ptRow);

        void UpdatePrintFoodsList(ProductionDataSet.PrintFoodsListDataTable pflDT);

        ProductionDataSet.PrintFoodsListDataTable GetPrintFoodsListByPrintTaskId(Guid PrintTaskId);

        ProductionDataSet.PrintTaskDataTable GetPrintTaskByPrinterName(string PrinterName);

        void UpdateResolveMessage(ProductionDataSet.MessagesRow rowMsg, ProductionDataSet.PrintTaskDataTable ptDT, ProductionDataSet.PrintFoodsListDataTable pflDT);

        void UpdatePrinterLog(ProductionDataSet.PrinterLogRow printerLogRow);

        ProductionDataSet.PrinterLogDataTable QueryPrinterLog(DateTime beginDate, DateTime endDate, string PrinterName);

        bool CheckAddFoods(Guid OrderFoodId);

        bool CheckReOpenTable(Guid OrderFoodId);

        ProductionDataSet.Production_PrinterGroupsDataTable QueryPrinterGroups();

        ProductionDataSet.BusinessHour_PrintersDataTable GetBusinessHour_Printers();

        void UpdatePrinterGroupsAndDetails(ProductionDataSet.Production_PrinterGroupsDataTable dt, ProductionDataSet.Production_PrinterGroupDetailsDataTable dtDetail);

        void DeletePrinter(Guid DetailId);

        void DeletePrinterGroups(ProductionDataSet.Production_PrinterGroupsRow row);

        /// <summary>
        /// CurrentValue goes in and comes back replaced by the next number; ErrorMsg is cleared.
        /// </summary>
        bool GetCurrentNo(ref string CurrentValue, ref string ErrorMsg);

        ProductionDataSet.Production_PrinterGroupDetailsDataTable GetPrinterDetailByGroupId(Guid printerGroupId);

        ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroups();

        ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroupsById(Guid printerGroupsId);

        ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinters();

        void DeleteReplacePrinterById(Guid Id);

        void UpdateReplacePrinters(ProductionDataSet.Production_BusinessHour_PrintersDataTable dt);

        ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterById(Guid Id);

        ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterByBusinessAndName(string printerName, int businessId);

        /// <summary>
        /// mOrderFormType must be one of the slip kind names in DBOrderFoodsPrint.Roles, since it
        /// is used to build a column name.
        /// </summary>
        string GetAOrderFoodPrinter(Guid orderFoodId, string mOrderFormType);

        void UpdateFoodPrinterAssign(ProductionDataSet.FoodPrinterAssignDataTable dt);

        ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterAssignByGroupName(string printerGroupName);

        ProductionDataSet.Production_GetFoodPrinterDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId, bool IsHaveFoodTypeId);

        void TaskSetSended(Guid mTaskId);

        void TaskSetComplete(Guid mTaskId, bool isHappenErr, string mErrText);

        void DeleteFoodPrinterByDiningTableId(Guid diningTableId);

        ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId);
    }

    public class DBOrderFoodsPrint : IOrderFoodsPrint
    {
        /// <summary>
        /// Routes each dish type at each table to the printers given, in place of what was set
        /// for them before.
        /// </summary>
        public void SetFoodsPrintersFoodTypes(IList<Guid> FoodTypes, IList<Guid> DiningTables, string BarSwipeFoodPrinter, string KitchenSwipeFoodPrinter, string KitchenFoodProductionPrinter, string BackupPrinter, string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter, bool IsPrinterGroupKitchenSwipeFoodPrinter, bool IsPrinterGroupKitchenFoodProductionPrinter, bool IsPrinterGroupBackupPrinter, bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle, string KitchenSwipeFoodPrinterBillStyle, string KitchenFoodProductionPrinterBillStyle, string BackupPrinterBillStyle, string OtherPrinterBillStyle)
        {
            // The five printers, flags and styles go in Roles order; SetPrinters pairs them by
            // index.
            SetPrinters("FoodTypeId", FoodTypes, DiningTables, new string[] { BarSwipeFoodPrinter, KitchenSwipeFoodPrinter, KitchenFoodProductionPrinter, BackupPrinter, OtherPrinter },
                new bool[] { IsPrinterGroupBarSwipeFoodPrinter, IsPrinterGroupKitchenSwipeFoodPrinter, IsPrinterGroupKitchenFoodProductionPrinter, IsPrinterGroupBackupPrinter, IsPrinterGroupOtherPrinter },
                new string[] { BarSwipeFoodPrinterBillStyle, KitchenSwipeFoodPrinterBillStyle, KitchenFoodProductionPrinterBillStyle, BackupPrinterBillStyle, OtherPrinterBillStyle });
        }

        /// <summary>
        /// Routes each dish at each table to the printers given, in place of what was set for
        /// them before.
        /// </summary>
        public void SetFoodsPrinters(IList<Guid> FoodIds, IList<Guid> DiningTables, string BarSwipeFoodPrinter, string KitchenSwipeFoodPrinter, string KitchenFoodProductionPrinter, string BackupPrinter, string OtherPrinter,
            bool IsPrinterGroupBarSwipeFoodPrinter, bool IsPrinterGroupKitchenSwipeFoodPrinter, bool IsPrinterGroupKitchenFoodProductionPrinter, bool IsPrinterGroupBackupPrinter, bool IsPrinterGroupOtherPrinter,
            string BarSwipeFoodPrinterBillStyle, string KitchenSwipeFoodPrinterBillStyle, string KitchenFoodProductionPrinterBillStyle, string BackupPrinterBillStyle, string OtherPrinterBillStyle)
        {
            // Same as the dish-type setter except that the keys fill the FoodId column.
            SetPrinters("FoodId", FoodIds, DiningTables, new string[] { BarSwipeFoodPrinter, KitchenSwipeFoodPrinter, KitchenFoodProductionPrinter, BackupPrinter, OtherPrinter },
                new bool[] { IsPrinterGroupBarSwipeFoodPrinter, IsPrinterGroupKitchenSwipeFoodPrinter, IsPrinterGroupKitchenFoodProductionPrinter, IsPrinterGroupBackupPrinter, IsPrinterGroupOtherPrinter },
                new string[] { BarSwipeFoodPrinterBillStyle, KitchenSwipeFoodPrinterBillStyle, KitchenFoodProductionPrinterBillStyle, BackupPrinterBillStyle, OtherPrinterBillStyle });
        }

        /// <summary>
        /// Slip kinds, in the same order as the printers, isGroups and styles arrays that
        /// SetPrinters takes; each name builds three column names, so "Backup" gives BackupPrinter,
        /// IsPrinterGroupBackupPrinter and BackupPrinterBillStyle. GetAOrderFoodPrinter builds the
        /// Printer column from the same names.
        /// </summary>
        private static readonly string[] Roles = { "BarSwipeFood", "KitchenSwipeFood", "KitchenFoodProduction", "Backup", "Other" };

        /// <summary>
        /// Shared body of both route setters: keyColumn names the FoodPrinterAssign column the keys
        /// fill, FoodTypeId or FoodId. It builds one row per key and table pair, so 2 dishes and 3
        /// tables give 6 rows, then in one transaction deletes every stored row whose key is in
        /// keys and whose table is in diningTables and inserts the new rows. Each of the three
        /// arrays must hold one entry per Roles item.
        /// </summary>
        private static void SetPrinters(string keyColumn, IList<Guid> keys, IList<Guid> diningTables, string[] printers, bool[] isGroups, string[] styles)
        {
            // A fresh, empty table, so Update below inserts only the new rows.
            ProductionDataSet.FoodPrinterAssignDataTable assign = new ProductionDataSet.FoodPrinterAssignDataTable();
            foreach (Guid key in keys)
            {
                foreach (Guid diningTableId in diningTables)
                {
                    ProductionDataSet.FoodPrinterAssignRow row = assign.NewFoodPrinterAssignRow();
                    // Each row gets a new id, so rerunning the setter never reuses the ids of the
                    // rows it deletes.
                    row.Id = Guid.NewGuid();
                    // Set by column name because the key column differs between the two callers.
                    row[keyColumn] = key;
                    row.DiningTableId = diningTableId;
                    for (int i = 0; i < Roles.Length; i++)
                    {
                        // A DataRow column rejects a plain null, so a missing printer or style is
                        // stored as DBNull.
                        row[Roles[i] + "Printer"] = (object)printers[i] ?? DBNull.Value;
                        row["IsPrinterGroup" + Roles[i] + "Printer"] = isGroups[i];
                        row[Roles[i] + "PrinterBillStyle"] = (object)styles[i] ?? DBNull.Value;
                    }
                    assign.AddFoodPrinterAssignRow(row);
                }
            }
            // Delete and insert share one transaction; if either throws, disposing the uncommitted
            // transaction leaves the old routes in place.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // keyColumn is joined into the SQL text; the two callers pass only the literals
                // FoodTypeId and FoodId.
                NpgsqlCommand delete = new NpgsqlCommand("delete from dbo.FoodPrinterAssign where " + keyColumn + " = any(@p0) and DiningTableId = any(@p1)", connection, transaction);
                // Copying through a List turns each IList into a Guid array, which Npgsql sends as
                // an array parameter for any().
                delete.Parameters.AddWithValue("p0", new List<Guid>(keys).ToArray());
                delete.Parameters.AddWithValue("p1", new List<Guid>(diningTables).ToArray());
                // With an empty keys or diningTables list, any() matches nothing, so nothing is
                // deleted and no rows are built to insert.
                delete.ExecuteNonQuery();
                // The insert runs after the delete, so the new rows replace the old ones for
                // exactly the same pairs.
                TableAdapterBase.Update(assign, "FoodPrinterAssign", transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Unlike the list overloads, this writes only the changes recorded in the table given.
        /// </summary>
        public void SetFoodsPrinters(ProductionDataSet.FoodPrinterAssignDataTable foodprinterSetting)
        {
            new FoodPrinterAssignTableAdapter().Update(foodprinterSetting);
        }

        public ProductionDataSet.FoodPrinterAssignDataTable GetFoodsPrinters()
        {
            return new FoodPrinterAssignTableAdapter().GetData();
        }

        public void SetSubstitutePrinter(ProductionDataSet.SubstitutePrintersDataTable substitutePrinters)
        {
            new SubstitutePrintersTableAdapter().Update(substitutePrinters);
        }

        public ProductionDataSet.SubstitutePrintersDataTable GetSubstitutePrinters()
        {
            return new SubstitutePrintersTableAdapter().GetData();
        }

        public void SetFoodPrintOrderForm(ProductionDataSet.FoodPrintOrderFormRow OrderForm)
        {
            new FoodPrintOrderFormTableAdapter().Update(OrderForm);
        }

        public ProductionDataSet.FoodPrintOrderFormRow GetFoodPrintOrderForm(EnumFoodPrintOrderForm orderForm)
        {
            ProductionDataSet.FoodPrintOrderFormDataTable forms = new FoodPrintOrderFormTableAdapter().GetDataByOrderForm((int)orderForm);
            // First row for that form kind, or null when none is stored.
            return forms.Count > 0 ? forms[0] : null;
        }

        public ProductionDataSet.FoodsPrintListDataTable GetPrintLogs()
        {
            return new FoodsPrintListTableAdapter().GetData();
        }

        public ProductionDataSet.FoodsPrintListDataTable GetPrintLogs(DateTime dtBegin, DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted)
        {
            // Both this and QueryPrintFoodList run the same adapter query with the same arguments.
            return new FoodsPrintListTableAdapter().GetDataByQuery(dtBegin, dtEnd, dingTableNo, foodName, ordererNo, isTransferred, isCompleted);
        }

        public ProductionDataSet.FoodsPrintListDataTable QueryPrintFoodList(DateTime dtBegin, DateTime dtEnd, string dingTableNo, string foodName, string ordererNo, bool? isTransferred, bool? isCompleted)
        {
            return new FoodsPrintListTableAdapter().GetDataByQuery(dtBegin, dtEnd, dingTableNo, foodName, ordererNo, isTransferred, isCompleted);
        }

        public ProductionDataSet.Production_FoodPrintOrderFormSettingsDataTable GetFoodPrintOrderForms()
        {
            return new Production_FoodPrintOrderFormSettingsTableAdapter().GetData();
        }

        public MealBusinessDataSet.Meal_OrderFoodsRow GetAOrderFoodById(Guid id)
        {
            MealBusinessDataSet.Meal_OrderFoodsDataTable orderFoods = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_OrderFoodsTableAdapter().GetDataById(id);
            // Null when no order row has that id; GetAOrderFoodPrinter relies on this null.
            return orderFoods.Count > 0 ? orderFoods[0] : null;
        }

        public ProductionDataSet.FoodsPrintListDataTable GetDataBy_ArrangedTableId(Guid Id)
        {
            return new FoodsPrintListTableAdapter().GetDataByArrangedTableId(Id);
        }

        public ProductionDataSet.FoodsPrintListDataTable GetByJobIdentity(string jobIdentity)
        {
            return new FoodsPrintListTableAdapter().GetDataByJobIdentity(jobIdentity);
        }

        /// <summary>
        /// The dish's print when it was ordered (isPlaceOrder), or its latest print; null when it
        /// was not printed.
        /// </summary>
        public ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(Guid orderFoodId, bool isPlaceOrder)
        {
            // With isPlaceOrder the query gets the name of EnumPrintCause.OrderFood as its cause
            // filter, otherwise null.
            ProductionDataSet.FoodsPrintListDataTable prints = new FoodsPrintListTableAdapter().GetDataByOrderFoodId(orderFoodId, isPlaceOrder ? EnumPrintCause.OrderFood.ToString() : null);
            // Takes the first row for the order print and the last row otherwise, so the query's
            // row order decides which print counts as earliest or latest; with three rows,
            // isPlaceOrder gives prints[0] and false gives prints[2].
            return prints.Count == 0 ? null : isPlaceOrder ? prints[0] : prints[prints.Count - 1];
        }

        public ProductionDataSet.FoodsPrintListRow GetOrderFoodPrintInfo(Guid orderFoodId)
        {
            // Same as passing false: the last row of all the dish's print rows.
            return GetOrderFoodPrintInfo(orderFoodId, false);
        }

        public ProductionDataSet.FoodsPrintInfoRow NewGetOrderFoodPrintInfo(Guid orderFoodId)
        {
            ProductionDataSet.FoodsPrintInfoDataTable infos = new FoodsPrintInfoTableAdapter().GetDataByOrderFoodId(orderFoodId);
            // First row, or null when the dish has none.
            return infos.Count > 0 ? infos[0] : null;
        }

        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetConsumBillPrinter()
        {
            return new ConsumBillPrinterAssignTableAdapter().GetData();
        }

        /// <summary>
        /// Sets the bill printer and slip style of each table.
        /// </summary>
        public void SetConsumBillPrinters(IList<Guid> DiningTables, string ConsumBillPrinters, string BillStyle)
        {
            ConsumBillPrinterAssignTableAdapter adapter = new ConsumBillPrinterAssignTableAdapter();
            // Loads every stored assignment, so rows for tables not listed come back unchanged and
            // Update writes only the added and changed ones.
            ProductionDataSet.ConsumBillPrinterAssignDataTable assign = adapter.GetData();
            foreach (Guid diningTableId in DiningTables)
            {
                // FindByDiningTableId is the typed table's lookup by primary key, so each dining
                // table holds at most one bill printer row.
                ProductionDataSet.ConsumBillPrinterAssignRow row = assign.FindByDiningTableId(diningTableId);
                // A table listed twice is added on its first pass and found and updated on its
                // second, since Find also sees added rows.
                if (row == null)
                {
                    assign.AddConsumBillPrinterAssignRow(diningTableId, ConsumBillPrinters, BillStyle);
                }
                else
                {
                    row.ConsumBillPrinter = ConsumBillPrinters;
                    row.ConsumBillStyle = BillStyle;
                }
            }
            // One Update writes all additions and changes together.
            adapter.Update(assign);
        }

        public void SetConsumBillPrinters(ProductionDataSet.ConsumBillPrinterAssignDataTable dtblConsumBillPrinters)
        {
            new ConsumBillPrinterAssignTableAdapter().Update(dtblConsumBillPrinters);
        }

        public ProductionDataSet.ConsumBillPrinterAssignDataTable GetATableBillPrinterById(Guid TableId)
        {
            return new ConsumBillPrinterAssignTableAdapter().GetDataByDiningTableId(TableId);
        }

        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetAdviceNotePrinter()
        {
            return new AdviceNotePrinterAssignTableAdapter().GetData();
        }

        /// <summary>
        /// Sets, for each dish type at each table, the printer of its notices and which notices
        /// it prints.
        /// </summary>
        public void SetAdviceNotePrinters(IList<Guid> DiningTables, IList<Guid> Foodtypes, string AdviceNotePrinters, bool isPrintChangetable, bool isPrintHurryUp, bool isPrintServering, bool isSuitReturnSale)
        {
            AdviceNotePrinterAssignTableAdapter adapter = new AdviceNotePrinterAssignTableAdapter();
            // Loads every stored row so existing table and dish-type pairs are updated in place
            // rather than added again.
            ProductionDataSet.AdviceNotePrinterAssignDataTable assign = adapter.GetData();
            foreach (Guid diningTableId in DiningTables)
            {
                foreach (Guid foodTypeId in Foodtypes)
                {
                    ProductionDataSet.AdviceNotePrinterAssignRow row = null;
                    // A linear scan per pair, so the cost grows with rows times pairs; it also
                    // sees rows added earlier in this loop, so a repeated pair is added only once.
                    foreach (ProductionDataSet.AdviceNotePrinterAssignRow existing in assign)
                    {
                        if (existing.DiningTableId == diningTableId && existing.FoodTypeId == foodTypeId)
                        {
                            row = existing;
                            break;
                        }
                    }
                    if (row == null)
                    {
                        // A new row gets a fresh id with all settings given at once, so continue
                        // skips the field updates below.
                        assign.AddAdviceNotePrinterAssignRow(Guid.NewGuid(), diningTableId, foodTypeId, AdviceNotePrinters, isPrintChangetable, isPrintHurryUp, isPrintServering, isSuitReturnSale);
                        continue;
                    }
                    // An existing pair keeps its id and has every notice setting overwritten.
                    row.AdviceNotePrinter = AdviceNotePrinters;
                    row.IsPrintChangeTable = isPrintChangetable;
                    row.IsPrintHurryUp = isPrintHurryUp;
                    row.IsPrintServering = isPrintServering;
                    row.IsSuitReturnSale = isSuitReturnSale;
                }
            }
            // One Update writes all additions and changes together.
            adapter.Update(assign);
        }

        public void SetAdviceNotePrinters(ProductionDataSet.AdviceNotePrinterAssignDataTable dtblAdviceNotePrinters)
        {
            new AdviceNotePrinterAssignTableAdapter().Update(dtblAdviceNotePrinters);
        }

        public ProductionDataSet.AdviceNotePrinterAssignDataTable GetAAdviceNotePrinterById(Guid TableId, Guid mFoodTypeid)
        {
            return new AdviceNotePrinterAssignTableAdapter().GetDataByTableAndFoodType(TableId, mFoodTypeid);
        }

        /// <summary>
        /// Whether the ordered dish was sent to the kitchen (a print task holds it).
        /// </summary>
        public bool CheckOrderFoodSend(Guid OrderFoodId)
        {
            // True when at least one print dish-list row refers to the ordered dish.
            return new PrintFoodsListTableAdapter().CountByOrderFoodId(OrderFoodId) > 0;
        }

        /// <summary>
        /// How much of the ordered dish the kitchen was told was returned.
        /// </summary>
        public decimal GetHaveReturnFoodQuantity(Guid OrderFoodId)
        {
            // The adapter's sum of returned quantity over the dish's print rows.
            return new PrintFoodsListTableAdapter().SumReturnQuantity(OrderFoodId);
        }

        public ProductionDataSet.UsePrintersDataTable GetUsePrinters()
        {
            return new UsePrintersTableAdapter().GetData();
        }

        public ProductionDataSet.PrinterTimeSettingDataTable GetAllPrinterTimeSetting()
        {
            return new PrinterTimeSettingTableAdapter().GetData();
        }

        public void UpdatePrinterTimeSetting(ProductionDataSet.PrinterTimeSettingDataTable dt)
        {
            new PrinterTimeSettingTableAdapter().Update(dt);
        }

        public void UpdatePrintTask(ProductionDataSet.PrintTaskDataTable ptDT)
        {
            new PrintTaskTableAdapter().Update(ptDT);
        }

        public void UpdateAPrintTaskRow(ProductionDataSet.PrintTaskRow ptRow)
        {
            // Writes through the row's owning table, so every pending change in that table is
            // saved, not only this row's; the cast throws if the row belongs to another kind of
            // table.
            new PrintTaskTableAdapter().Update((ProductionDataSet.PrintTaskDataTable)ptRow.Table);
        }

        public void UpdatePrintFoodsList(ProductionDataSet.PrintFoodsListDataTable pflDT)
        {
            new PrintFoodsListTableAdapter().Update(pflDT);
        }

        public ProductionDataSet.PrintFoodsListDataTable GetPrintFoodsListByPrintTaskId(Guid PrintTaskId)
        {
            return new PrintFoodsListTableAdapter().GetDataByPrintTaskId(PrintTaskId);
        }

        public ProductionDataSet.PrintTaskDataTable GetPrintTaskByPrinterName(string PrinterName)
        {
            return new PrintTaskTableAdapter().GetDataByPrinterName(PrinterName);
        }

        /// <summary>
        /// Stores the print tasks and dish lists made from a kitchen notice and marks the notice
        /// resolved, in one transaction.
        /// </summary>
        public void UpdateResolveMessage(ProductionDataSet.MessagesRow rowMsg, ProductionDataSet.PrintTaskDataTable ptDT, ProductionDataSet.PrintFoodsListDataTable pflDT)
        {
            // Set on the in-memory row before the transaction opens, so the row stays marked even
            // if the save below fails.
            rowMsg.IsResolved = true;
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Writes the message's whole owning table, so other pending changes there are
                // saved with it.
                TableAdapterBase.Update(rowMsg.Table, "Production_Messages", transaction);
                // Tasks are written before the dish lists that belong to them; all three writes
                // commit together or not at all.
                TableAdapterBase.Update(ptDT, "PrintTask", transaction);
                TableAdapterBase.Update(pflDT, "PrintFoodsList", transaction);
                transaction.Commit();
            }
        }

        public void UpdatePrinterLog(ProductionDataSet.PrinterLogRow printerLogRow)
        {
            new PrinterLogTableAdapter().Update(printerLogRow);
        }

        public ProductionDataSet.PrinterLogDataTable QueryPrinterLog(DateTime beginDate, DateTime endDate, string PrinterName)
        {
            return new PrinterLogTableAdapter().GetDataByQuery(beginDate, endDate, PrinterName);
        }

        /// <summary>
        /// Whether the ordered dish was added to a table whose earlier slips already went to the
        /// kitchen.
        /// </summary>
        public bool CheckAddFoods(Guid OrderFoodId)
        {
            // True when the adapter counts any other slip dishes for this ordered dish.
            return new PrintFoodsListTableAdapter().CountOtherSlipFoods(OrderFoodId) > 0;
        }

        /// <summary>
        /// Whether the ordered dish's table was opened again on the same business date.
        /// </summary>
        public bool CheckReOpenTable(Guid OrderFoodId)
        {
            // True when the adapter counts any earlier sessions for the dish's order.
            return new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_OrderFoodsTableAdapter().CountEarlierSessions(OrderFoodId) > 0;
        }

        public ProductionDataSet.Production_PrinterGroupsDataTable QueryPrinterGroups()
        {
            return new Production_PrinterGroupsTableAdapter().GetData();
        }

        public ProductionDataSet.BusinessHour_PrintersDataTable GetBusinessHour_Printers()
        {
            return new BusinessHour_PrintersTableAdapter().GetData();
        }

        /// <summary>
        /// Saves printer groups and their printers in one transaction.
        /// </summary>
        public void UpdatePrinterGroupsAndDetails(ProductionDataSet.Production_PrinterGroupsDataTable dt, ProductionDataSet.Production_PrinterGroupDetailsDataTable dtDetail)
        {
            // Groups and details share one transaction, so a failure in either leaves both tables
            // as they were.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Groups are written before their details.
                TableAdapterBase.Update(dt, "Production_PrinterGroups", transaction);
                TableAdapterBase.Update(dtDetail, "Production_PrinterGroupDetails", transaction);
                transaction.Commit();
            }
        }

        public void DeletePrinter(Guid DetailId)
        {
            new Production_PrinterGroupDetailsTableAdapter().DeleteById(DetailId);
        }

        /// <summary>
        /// Deletes the printer group; its printers go with it.
        /// </summary>
        public void DeletePrinterGroups(ProductionDataSet.Production_PrinterGroupsRow row)
        {
            // The table is kept before Delete, and Delete only marks the row; the removal reaches
            // the database when the table is written below.
            System.Data.DataTable groups = row.Table;
            row.Delete();
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Writes the whole table, so any other pending changes in it are saved in the same
                // transaction.
                TableAdapterBase.Update(groups, "Production_PrinterGroups", transaction);
                transaction.Commit();
            }
        }

        public bool GetCurrentNo(ref string CurrentValue, ref string ErrorMsg)
        {
            // Always clears ErrorMsg and always returns true; only CurrentValue carries a result.
            ErrorMsg = string.Empty;
            // The value passed in goes to GetNextNo and is replaced by what it returns.
            CurrentValue = new Production_PrinterGroupsTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public ProductionDataSet.Production_PrinterGroupDetailsDataTable GetPrinterDetailByGroupId(Guid printerGroupId)
        {
            return new Production_PrinterGroupDetailsTableAdapter().GetDataByGroupId(printerGroupId);
        }

        public ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroups()
        {
            return new Production_PrinterGroupsTableAdapter().GetData();
        }

        public ProductionDataSet.Production_PrinterGroupsDataTable GetPrinterGroupsById(Guid printerGroupsId)
        {
            return new Production_PrinterGroupsTableAdapter().GetDataById(printerGroupsId);
        }

        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinters()
        {
            return new Production_BusinessHour_PrintersTableAdapter().GetData();
        }

        public void DeleteReplacePrinterById(Guid Id)
        {
            new Production_BusinessHour_PrintersTableAdapter().DeleteById(Id);
        }

        public void UpdateReplacePrinters(ProductionDataSet.Production_BusinessHour_PrintersDataTable dt)
        {
            new Production_BusinessHour_PrintersTableAdapter().Update(dt);
        }

        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterById(Guid Id)
        {
            return new Production_BusinessHour_PrintersTableAdapter().GetDataById(Id);
        }

        public ProductionDataSet.Production_BusinessHour_PrintersDataTable GetReplacePrinterByBusinessAndName(string printerName, int businessId)
        {
            return new Production_BusinessHour_PrintersTableAdapter().GetDataByBusinessAndName(printerName, businessId);
        }

        /// <summary>
        /// The printer the ordered dish's slip of the kind given ("BarSwipeFood",
        /// "KitchenSwipeFood", "KitchenFoodProduction", "Backup" or "Other") goes to: the one set
        /// for the dish at its table, else for its type there; then the printer standing in for
        /// it, if one is set. Empty when none is set.
        /// </summary>
        public string GetAOrderFoodPrinter(Guid orderFoodId, string mOrderFormType)
        {
            // Two separate reads: the order row for the dish and its type, and the adapter's
            // dining table id for the ordered dish.
            MealBusinessDataSet.Meal_OrderFoodsRow orderFood = GetAOrderFoodById(orderFoodId);
            Guid? diningTableId = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_OrderFoodsTableAdapter().GetDiningTableId(orderFoodId);
            // Either one missing gives an empty string rather than an exception.
            if (orderFood == null || diningTableId == null)
            {
                return string.Empty;
            }
            // The adapter query gets the dish id, dish type id and table id; only assign[0] is
            // used, so the query's row order decides whether the dish's own route wins over its
            // type's route.
            ProductionDataSet.FoodPrinterAssignDataTable assign = new FoodPrinterAssignTableAdapter().GetDataForDish(orderFood.FoodId, orderFood.FoodTypeId, diningTableId.Value);
            // "Backup" gives the column BackupPrinter; a kind name with no such column returns
            // empty rather than throwing.
            string column = mOrderFormType + "Printer";
            // No route, no such column, or a route with no printer of that kind all give an empty
            // string.
            if (assign.Count == 0 || !assign.Columns.Contains(column) || assign[0].IsNull(column))
            {
                return string.Empty;
            }
            string printer = (string)assign[0][column];
            // Reads every substitute on each call; the first match wins, and a substitute's own
            // substitute is not followed.
            foreach (ProductionDataSet.SubstitutePrintersRow substitute in GetSubstitutePrinters())
            {
                if (substitute.PrinterName == printer)
                {
                    return substitute.SubstitutePrinterName;
                }
            }
            // No substitute is set for the printer, so the routed printer is used as is.
            return printer;
        }

        public void UpdateFoodPrinterAssign(ProductionDataSet.FoodPrinterAssignDataTable dt)
        {
            // Writes the table's pending row changes; no rows are deleted first as in SetPrinters.
            new FoodPrinterAssignTableAdapter().Update(dt);
        }

        public ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterAssignByGroupName(string printerGroupName)
        {
            return new FoodPrinterAssignTableAdapter().GetDataByGroupName(printerGroupName);
        }

        public ProductionDataSet.Production_GetFoodPrinterDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId, bool IsHaveFoodTypeId)
        {
            // IsHaveFoodTypeId is passed to the adapter query unchanged with the type id.
            return new Production_GetFoodPrinterTableAdapter().GetData(foodTypeId, IsHaveFoodTypeId);
        }

        public void TaskSetSended(Guid mTaskId)
        {
            // Marks the task sent in one adapter call by id.
            new PrintTaskTableAdapter().SetSended(mTaskId);
        }

        public void TaskSetComplete(Guid mTaskId, bool isHappenErr, string mErrText)
        {
            // The error flag and text are stored with the completion in one adapter call.
            new PrintTaskTableAdapter().SetComplete(mTaskId, isHappenErr, mErrText);
        }

        public void DeleteFoodPrinterByDiningTableId(Guid diningTableId)
        {
            // Removes every dish and dish-type route of the table, whatever the dish or type.
            new FoodPrinterAssignTableAdapter().DeleteByDiningTableId(diningTableId);
        }

        public ProductionDataSet.FoodPrinterAssignDataTable GetFoodPrinterByFoodTypeId(Guid foodTypeId)
        {
            // Returns the stored route rows for one dish type, as a FoodPrinterAssign table.
            return new FoodPrinterAssignTableAdapter().GetDataByFoodTypeId(foodTypeId);
        }
    }
}

/*
 * Reads and writes dining tables, their charge items and their display order through
 * AreasManageDataSet adapters. It also queries each table's status for a business date and period
 * through a fresh MealBusinessDataSet V_DiningTables adapter. The status queries differ only in
 * the SQL filter fragment they pass and the values bound to its placeholders. The constants
 * CounterAreas, CounterRealAreas and Independent hold the shared fragments. Deleting a table first
 * checks it for a current session, and saving runs an update-or-insert inside one transaction.
 */
using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// Dining tables: the tables themselves (AreasManageDataSet) and their status in a business
    /// date and period (MealBusinessDataSet.V_DiningTables).
    /// </summary>
    public interface IDiningTable
    {
        bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg);
        AreasManageDataSet.DiningTablesDataTable GetDiningTables();
        AreasManageDataSet.DiningTablesDataTable GetDiningTables(Guid areaId);
        int Update(AreasManageDataSet.DiningTablesDataTable diningTables);
        void SaveDiningTables(AreasManageDataSet.DiningTablesRow diningTable);
        AreasManageDataSet.DiningTablesChargeItemsDataTable GetDiningTablesChargeItems(Guid diningTableId);
        AreasManageDataSet.V_DiningTablesDataTable QueryDiningTables();
        AreasManageDataSet.DiningTablesRow GetADiningTable(string tableNo);
        int DeleteDiningTableById(Guid diningTableId);
        AreasManageDataSet.V_DiningTablesDataTable GetAllV_DiningTables();
        AreasManageDataSet.V_DiningTablesRow GetV_DiningTableById(Guid diningTableId);
        AreasManageDataSet.V_DiningTablesDataTable GetDiningAreasByMRegionId(Guid manageRegionId);
        AreasManageDataSet.Meal_V_DiningTableSortDataTable GetVDiningTableSort();
        AreasManageDataSet.Meal_DiningTableSortDataTable GetDiningTableSort();
        void UpdateDiningTableSort(AreasManageDataSet.Meal_DiningTableSortDataTable tableSort);
        void RestoreTableSort();
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(EnumDiningTableStatus status, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCashierCounter(Guid cashierCounterId, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status, AreasManageDataSet.CashierCountersRow cashierCounter);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByNonStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status, AreasManageDataSet.CashierCountersRow cashierCounter);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByNonStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status);
        MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(Guid areaId, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(EnumDiningTableStatus status, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTable(Guid tableId, DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTableByArrangeTableId(Guid arrangedTableId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesbyAreaANDStatus(Guid areaId, DateTime businessDate, int businessHourId, int status);
        MealBusinessDataSet.V_DiningTablesRow GetFirstDiningTable(DateTime businessDate, int businessHourId, EnumDiningTableStatus status);
        MealBusinessDataSet.V_DiningTablesDataTable GetVDiningTableByWaitTableType(DateTime businessDate, int businessHourId, Guid waitTableTypeId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTableByWaitTableTypes(DateTime businessDate, int businessHourId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByOccupy(DateTime businessDate, int businessHourId, Guid areaId);
        MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCardNo(DateTime businessDate, int businessHourId, string cardNo);
    }

    public class DBDiningTable : IDiningTable
    {
        private static Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.V_DiningTablesTableAdapter Status
        {
            get { return new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.V_DiningTablesTableAdapter(); }
        }

        public bool GetCurrentNo(ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            // The method always reports success with an empty ErrorMsg. Callers pass in the
            // current number and read back in CurrentValue whatever next number GetNextNo derives
            // from it.
            CurrentValue = new DiningTablesTableAdapter().GetNextNo(CurrentValue);
            return true;
        }

        public AreasManageDataSet.DiningTablesDataTable GetDiningTables()
        {
            return new DiningTablesTableAdapter().GetData();
        }

        public AreasManageDataSet.DiningTablesDataTable GetDiningTables(Guid areaId)
        {
            return new DiningTablesTableAdapter().GetDataByAreaId(areaId);
        }

        public int Update(AreasManageDataSet.DiningTablesDataTable diningTables)
        {
            // Returns the adapter's count of rows written; which rows get written depends on each
            // row's RowState in the passed table.
            return new DiningTablesTableAdapter().Update(diningTables);
        }

        public void SaveDiningTables(AreasManageDataSet.DiningTablesRow diningTable)
        {
            // The update and the fallback insert both use the transaction handed in by
            // DBDining.Run.
            DBDining.Run(transaction =>
            {
                // An update that touches no row (returns 0) is taken to mean the row is new, so
                // the row is then inserted. An existing row is only updated.
                if (TableAdapterBase.UpdateRow(transaction, diningTable, "DiningTables") == 0)
                {
                    TableAdapterBase.InsertRow(transaction, diningTable, "DiningTables");
                }
            });
        }

        public AreasManageDataSet.DiningTablesChargeItemsDataTable GetDiningTablesChargeItems(Guid diningTableId)
        {
            return new DiningTablesChargeItemsTableAdapter().GetDataByDiningTableId(diningTableId);
        }

        public AreasManageDataSet.V_DiningTablesDataTable QueryDiningTables()
        {
            return new V_DiningTablesTableAdapter().GetData();
        }

        public AreasManageDataSet.DiningTablesRow GetADiningTable(string tableNo)
        {
            AreasManageDataSet.DiningTablesDataTable table = new DiningTablesTableAdapter().GetDataByNo(tableNo);
            // Only the first row with that number is returned, or null when no table has it.
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// Deletes a table not in use (no open or settled session).
        /// </summary>
        public int DeleteDiningTableById(Guid diningTableId)
        {
            // A non-null result means the table has a current session. The exception is thrown
            // before the delete, so nothing is removed in that case.
            if (new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter().GetCurrentByDiningTableId(diningTableId) != null)
            {
                throw new Exception("台位正在使用，不能删除！");
            }
            return new DiningTablesTableAdapter().DeleteById(diningTableId);
        }

        public AreasManageDataSet.V_DiningTablesDataTable GetAllV_DiningTables()
        {
            return new V_DiningTablesTableAdapter().GetData();
        }

        public AreasManageDataSet.V_DiningTablesRow GetV_DiningTableById(Guid diningTableId)
        {
            AreasManageDataSet.V_DiningTablesDataTable table = new V_DiningTablesTableAdapter().GetDataById(diningTableId);
            // Only the first matching row is returned, or null when the id has no row.
            return table.Count == 0 ? null : table[0];
        }

        public AreasManageDataSet.V_DiningTablesDataTable GetDiningAreasByMRegionId(Guid manageRegionId)
        {
            // Returns V_DiningTables rows filtered by manage region through
            // GetDataByManageRegionId.
            return new V_DiningTablesTableAdapter().GetDataByManageRegionId(manageRegionId);
        }

        public AreasManageDataSet.Meal_V_DiningTableSortDataTable GetVDiningTableSort()
        {
            // GetView fills the sort view table. GetDiningTableSort fills the editable sort table
            // that UpdateDiningTableSort writes back.
            return new Meal_DiningTableSortTableAdapter().GetView();
        }

        public AreasManageDataSet.Meal_DiningTableSortDataTable GetDiningTableSort()
        {
            return new Meal_DiningTableSortTableAdapter().GetData();
        }

        public void UpdateDiningTableSort(AreasManageDataSet.Meal_DiningTableSortDataTable tableSort)
        {
            // Writes the added, changed and deleted rows of tableSort. The row count the adapter
            // returns is dropped.
            new Meal_DiningTableSortTableAdapter().Update(tableSort);
        }

        /// <summary>
        /// Back to the tables' own order (by number).
        /// </summary>
        public void RestoreTableSort()
        {
            // No rows are put back, so the sort table stays empty until a new order is saved
            // through UpdateDiningTableSort.
            new Meal_DiningTableSortTableAdapter().DeleteAll();
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(Guid areaId, DateTime businessDate, int businessHourId)
        {
            // areaId binds to @p2, so only that area's tables come back, with their status in the
            // given date and period.
            return Status.GetData(businessDate, businessHourId, "DiningAreaId = @p2", areaId);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(DateTime businessDate, int businessHourId)
        {
            // The fragment "true" adds no condition, so every table's row is requested.
            return Status.GetData(businessDate, businessHourId, "true");
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTables(EnumDiningTableStatus status, DateTime businessDate, int businessHourId)
        {
            // The enum is cast to short before it binds to @p2, so TableStatus is compared with
            // the enum's numeric value.
            return Status.GetData(businessDate, businessHourId, "TableStatus = @p2", (short)status);
        }

        /// <summary>
        /// The tables of the counter's dining areas (all when none is assigned to it).
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCashierCounter(Guid cashierCounterId, DateTime businessDate, int businessHourId)
        {
            // CounterAreas uses @p2 twice, and both uses refer to the single cashierCounterId
            // passed here.
            return Status.GetData(businessDate, businessHourId, CounterAreas, cashierCounterId);
        }

        /// <summary>
        /// Example: a counter linked to areas A and B matches only tables in A or B. A counter with
        /// no CashierCounterDiningAreas rows makes the not exists branch true for every row, so
        /// every table matches.
        /// </summary>
        private const string CounterAreas = "(DiningAreaId in (select DiningAreaId from dbo.CashierCounterDiningAreas where CashierCounterId = @p2) "
            + "or not exists (select 1 from dbo.CashierCounterDiningAreas where CashierCounterId = @p2))";

        /// <summary>
        /// Unlike CounterAreas, this fragment has no fallback. A counter with no linked areas
        /// matches no table at all.
        /// </summary>
        private const string CounterRealAreas = "DiningAreaId in (select DiningAreaId from dbo.CashierCounterDiningAreas where CashierCounterId = @p2)";

        /// <summary>
        /// The tables of the counter's own areas in the status; All is every table not locked.
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status, AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            // cashierCounter.Id is read on both paths, so a null counter row raises
            // NullReferenceException either way.
            if (status == EnumDiningTableStatus.All)
            {
                return GetV_DiningTablesByNonStatus(businessDate, businessHourId, EnumDiningTableStatus.Locked, cashierCounter);
            }
            // The counter id binds to @p2 and the status to @p3, so the argument order must follow
            // the placeholders.
            return Status.GetData(businessDate, businessHourId, CounterRealAreas + " and TableStatus = @p3", cashierCounter.Id, (short)status);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status)
        {
            if (status == EnumDiningTableStatus.All)
            {
                // Without a counter, All becomes every table in every area except Locked ones.
                // Other statuses go to the plain status filter.
                return GetV_DiningTablesByNonStatus(businessDate, businessHourId, EnumDiningTableStatus.Locked);
            }
            return GetV_DiningTables(status, businessDate, businessHourId);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByNonStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status, AreasManageDataSet.CashierCountersRow cashierCounter)
        {
            // CounterRealAreas is used here too, so a counter with no linked areas gives an empty
            // result for any status.
            return Status.GetData(businessDate, businessHourId, CounterRealAreas + " and TableStatus <> @p3", cashierCounter.Id, (short)status);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByNonStatus(DateTime businessDate, int businessHourId, EnumDiningTableStatus status)
        {
            // Here the status binds to @p2, since no counter id comes before it.
            return Status.GetData(businessDate, businessHourId, "TableStatus <> @p2", (short)status);
        }

        /// <summary>
        /// Tables standing on their own: not merged into another table's session (并台) and not
        /// linked to another table (联台).
        /// </summary>
        private const string Independent = "(ArrangedTableId is null or ArrangedTableId in (select Id from dbo.Meal_ArrangedTables where PrimaryArrangedTableId = Id)) "
            + "and Id not in (select CombinedDiningTableId from dbo.CombinedTables where CombinedDiningTableId <> PrimaryDiningTableId)";

        /// <summary>
        /// Independent keeps a table when it has no session (ArrangedTableId null) or when its
        /// session is its own primary (PrimaryArrangedTableId = Id). The table's Id must also not
        /// be listed in CombinedTables as a combined table other than its primary. Example: tables
        /// T1 and T2 combined with T1 as primary give the rows (T1, T1) and (T2, T1), so only T2 is
        /// dropped.
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(Guid areaId, DateTime businessDate, int businessHourId)
        {
            // The Independent fragment has no placeholders of its own, so areaId takes @p2.
            return Status.GetData(businessDate, businessHourId, Independent + " and DiningAreaId = @p2", areaId);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetIndependentV_DiningTables(EnumDiningTableStatus status, DateTime businessDate, int businessHourId)
        {
            // Same independence filter, with the status cast to short for @p2 in place of the
            // area.
            return Status.GetData(businessDate, businessHourId, Independent + " and TableStatus = @p2", (short)status);
        }

        public MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTable(Guid tableId, DateTime businessDate, int businessHourId)
        {
            MealBusinessDataSet.V_DiningTablesDataTable table = Status.GetData(businessDate, businessHourId, "Id = @p2", tableId);
            // Only the first matching row is returned, or null when the table id has no row for
            // that date and period.
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// The table of the session, in the session's business date and period.
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesRow GetAV_DiningTableByArrangeTableId(Guid arrangedTableId)
        {
            // GetARow reads the session row; when it finds none, the result is null.
            MealBusinessDataSet.Meal_ArrangedTablesRow session = new Obneza.HsHotelDAL.MealDAL.MealBusinessDataSetTableAdapters.Meal_ArrangedTablesTableAdapter().GetARow(arrangedTableId);
            // The date and period come from the session row, not from the caller, so the status is
            // read in the period the session belongs to.
            return session == null ? null : GetAV_DiningTable(session.DiningTableId, session.BusinessDate, session.BusinessHourId);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesbyAreaANDStatus(Guid areaId, DateTime businessDate, int businessHourId, int status)
        {
            // status arrives as an int and is narrowed to short before it binds to @p3, with
            // areaId at @p2.
            return Status.GetData(businessDate, businessHourId, "DiningAreaId = @p2 and TableStatus = @p3", areaId, (short)status);
        }

        public MealBusinessDataSet.V_DiningTablesRow GetFirstDiningTable(DateTime businessDate, int businessHourId, EnumDiningTableStatus status)
        {
            // Reuses the status query and takes its first row in the order the adapter returns it.
            // Returns null when no table has that status.
            MealBusinessDataSet.V_DiningTablesDataTable table = GetV_DiningTables(status, businessDate, businessHourId);
            return table.Count == 0 ? null : table[0];
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetVDiningTableByWaitTableType(DateTime businessDate, int businessHourId, Guid waitTableTypeId)
        {
            // Only tables listed under the given wait table type in Wait_WaitTableTypeIncludeTable
            // come back.
            return Status.GetData(businessDate, businessHourId, "Id in (select DiningTableId from dbo.Wait_WaitTableTypeIncludeTable where WaitTableTypeId = @p2)", waitTableTypeId);
        }

        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTableByWaitTableTypes(DateTime businessDate, int businessHourId)
        {
            // With no type condition, any table listed under any wait table type is returned.
            return Status.GetData(businessDate, businessHourId, "Id in (select DiningTableId from dbo.Wait_WaitTableTypeIncludeTable)");
        }

        /// <summary>
        /// The area's tables in use (not free).
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByOccupy(DateTime businessDate, int businessHourId, Guid areaId)
        {
            // The status value 1 is written into the SQL rather than bound; only areaId is a
            // parameter, at @p2.
            return Status.GetData(businessDate, businessHourId, "DiningAreaId = @p2 and TableStatus <> 1", areaId);
        }

        /// <summary>
        /// The table whose table card (台位卡) has the number.
        /// </summary>
        public MealBusinessDataSet.V_DiningTablesDataTable GetV_DiningTablesByCardNo(DateTime businessDate, int businessHourId, string cardNo)
        {
            // cardNo binds to @p2. The result is a table, which is empty when no card carries that
            // number.
            return Status.GetData(businessDate, businessHourId, "Id in (select Id from dbo.Meal_DiningTableCards where CardNo = @p2)", cardNo);
        }
    }
}

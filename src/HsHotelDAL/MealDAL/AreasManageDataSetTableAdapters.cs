/*
 * Reads and writes the meal module's dining areas, cashier counters, dining tables, per-table
 * charge items and a dining table sort order. Each adapter derives from TableAdapterBase and sends
 * one SQL statement per method, with the method's arguments filling @p0, @p1 in order. Reads fill
 * typed AreasManageDataSet tables through the base's generic GetData. Writes either delete by Id
 * through Execute, or save an edited typed table through the base Update, naming the database
 * table. The V_ adapters only read views, so their rows are changed through the matching non-view
 * adapter.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters
{
    public class DiningAreasTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// All dining areas in DiningAreaNo order, returned in the typed table that the base
        /// GetData is asked for.
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable GetData()
        {
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select * from dbo.DiningAreas order by DiningAreaNo");
        }

        public AreasManageDataSet.DiningAreasDataTable GetDataById(Guid id)
        {
            // An Id that no row has gives an empty table rather than null.
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select * from dbo.DiningAreas where Id = @p0", id);
        }

        /// <summary>
        /// The areas assigned to a cashier counter.
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable GetDataByCashierCounterId(Guid cashierCounterId)
        {
            // Joins through the link table CashierCounterDiningAreas. An area therefore appears
            // once for each link row it has to this counter, and areas with no link to the counter
            // are left out.
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select a.* from dbo.DiningAreas a join dbo.CashierCounterDiningAreas c on c.DiningAreaId = a.Id "
                + "where c.CashierCounterId = @p0 order by a.DiningAreaNo", cashierCounterId);
        }

        public int DeleteById(Guid id)
        {
            // Removes only the DiningAreas row. This statement does not touch link rows in
            // CashierCounterDiningAreas or tables that point at this area.
            return Execute("delete from dbo.DiningAreas where Id = @p0", id);
        }

        public int Update(AreasManageDataSet.DiningAreasDataTable table)
        {
            // Saves the typed table's changes through the base Update, which is told to write to
            // DiningAreas.
            return Update(table, "DiningAreas");
        }

        public string GetNextNo(string current)
        {
            // Passes the table and its number column, together with current, to the base NextNo.
            // The cashier counter and dining table adapters do the same with their own names.
            return NextNo("DiningAreas", "DiningAreaNo", current);
        }
    }

    public class V_DiningAreasTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.V_DiningAreasDataTable GetData()
        {
            return GetData<AreasManageDataSet.V_DiningAreasDataTable>("select * from dbo.V_DiningAreas order by DiningAreaNo");
        }

        public AreasManageDataSet.V_DiningAreasDataTable GetDataById(Guid id)
        {
            return GetData<AreasManageDataSet.V_DiningAreasDataTable>("select * from dbo.V_DiningAreas where Id = @p0", id);
        }

        public AreasManageDataSet.V_DiningAreasDataTable GetDataByManageRegionId(Guid manageRegionId)
        {
            // Only areas whose view row carries this ManageRegionId, in area number order.
            return GetData<AreasManageDataSet.V_DiningAreasDataTable>("select * from dbo.V_DiningAreas where ManageRegionId = @p0 order by DiningAreaNo", manageRegionId);
        }
    }

    public class CashierCountersTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.CashierCountersDataTable GetData()
        {
            return GetData<AreasManageDataSet.CashierCountersDataTable>("select * from dbo.CashierCounters order by CashierCounterNo");
        }

        public AreasManageDataSet.CashierCountersDataTable GetDataById(Guid id)
        {
            return GetData<AreasManageDataSet.CashierCountersDataTable>("select * from dbo.CashierCounters where Id = @p0", id);
        }

        public AreasManageDataSet.CashierCountersDataTable GetDataByIPAddress(string ipAddress)
        {
            // Exact text match on IPAddress, so the address must be written the same way it is
            // stored. No match gives an empty table.
            return GetData<AreasManageDataSet.CashierCountersDataTable>("select * from dbo.CashierCounters where IPAddress = @p0", ipAddress);
        }

        public AreasManageDataSet.CashierCountersDataTable GetDataByManageRegionId(Guid manageRegionId)
        {
            return GetData<AreasManageDataSet.CashierCountersDataTable>("select * from dbo.CashierCounters where ManageRegionId = @p0 order by CashierCounterNo", manageRegionId);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.CashierCounters where Id = @p0", id);
        }

        public int Update(AreasManageDataSet.CashierCountersDataTable table)
        {
            return Update(table, "CashierCounters");
        }

        public string GetNextNo(string current)
        {
            return NextNo("CashierCounters", "CashierCounterNo", current);
        }
    }

    public class DiningTablesTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.DiningTablesDataTable GetData()
        {
            return GetData<AreasManageDataSet.DiningTablesDataTable>("select * from dbo.DiningTables order by DiningTableNo");
        }

        public AreasManageDataSet.DiningTablesDataTable GetDataByAreaId(Guid areaId)
        {
            return GetData<AreasManageDataSet.DiningTablesDataTable>("select * from dbo.DiningTables where DiningAreaId = @p0 order by DiningTableNo", areaId);
        }

        /// <summary>
        /// The table in use with the number.
        /// </summary>
        public AreasManageDataSet.DiningTablesDataTable GetDataByNo(string tableNo)
        {
            // Rows flagged IsInActive are skipped even when the number matches. If several active
            // rows share the number, all of them are returned.
            return GetData<AreasManageDataSet.DiningTablesDataTable>("select * from dbo.DiningTables where DiningTableNo = @p0 and not IsInActive", tableNo);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.DiningTables where Id = @p0", id);
        }

        public int Update(AreasManageDataSet.DiningTablesDataTable table)
        {
            return Update(table, "DiningTables");
        }

        public string GetNextNo(string current)
        {
            return NextNo("DiningTables", "DiningTableNo", current);
        }
    }

    public class V_DiningTablesTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.V_DiningTablesDataTable GetData()
        {
            // Sorted by area number and then by table number, so the tables of one area come
            // together.
            return GetData<AreasManageDataSet.V_DiningTablesDataTable>("select * from dbo.V_DiningTables order by DiningAreaNo, DiningTableNo");
        }

        public AreasManageDataSet.V_DiningTablesDataTable GetDataById(Guid id)
        {
            return GetData<AreasManageDataSet.V_DiningTablesDataTable>("select * from dbo.V_DiningTables where Id = @p0", id);
        }

        public AreasManageDataSet.V_DiningTablesDataTable GetDataByManageRegionId(Guid manageRegionId)
        {
            return GetData<AreasManageDataSet.V_DiningTablesDataTable>("select * from dbo.V_DiningTables where ManageRegionId = @p0 order by DiningAreaNo, DiningTableNo", manageRegionId);
        }
    }

    public class DiningTablesChargeItemsTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.DiningTablesChargeItemsDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            // Returns only the raw link rows for the table. The ChargeItemsDataSet adapter of the
            // same name also joins in each item's number.
            return GetData<AreasManageDataSet.DiningTablesChargeItemsDataTable>("select * from dbo.DiningTablesChargeItems where DiningTableId = @p0", diningTableId);
        }
    }

    public class Meal_DiningTableSortTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.Meal_DiningTableSortDataTable GetData()
        {
            return GetData<AreasManageDataSet.Meal_DiningTableSortDataTable>("select * from dbo.Meal_DiningTableSort order by SortNo");
        }

        /// <summary>
        /// Every table in use with its place in the order (0 when it has none).
        /// </summary>
        public AreasManageDataSet.Meal_V_DiningTableSortDataTable GetView()
        {
            // Reads the view into a different typed table than GetData does. Rows that share a
            // SortNo, such as the 0s, follow in DiningTableNo order.
            return GetData<AreasManageDataSet.Meal_V_DiningTableSortDataTable>("select * from dbo.Meal_V_DiningTableSort order by SortNo, DiningTableNo");
        }

        public int Update(AreasManageDataSet.Meal_DiningTableSortDataTable table)
        {
            return Update(table, "Meal_DiningTableSort");
        }

        public int DeleteAll()
        {
            // There is no where clause, so every row of Meal_DiningTableSort is deleted.
            return Execute("delete from dbo.Meal_DiningTableSort");
        }
    }
}

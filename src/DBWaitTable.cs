/*
 * Data access for the wait list: ticket types, each business day's tickets, which dining tables
 * belong to each type, and the tables held (occupied) for a ticket. Most methods make a new table
 * adapter and pass one query or update straight through, so no state is kept between calls. The
 * multi-step writes, OpenTable4Wait and UpdateWaitTypeTable, run their statements through
 * TableAdapterBase on one connection and in one transaction. A ticket's status is an integer in
 * WaitStatus: 1 is waiting and 2 is seated, which is the value OpenTable4Wait writes and
 * GetSeatDownNumber reads.
 */
using System;
using Npgsql;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;
using Obneza.HsHotelDAL.MealDAL.WaitTableDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The wait list: ticket types by party size, the tickets, the tables of each type and the
    /// tables held for a called party.
    /// </summary>
    public interface IWaitTable
    {
        WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTable();
        WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTable4IsStopFalse();
        void UpdateWaitTableType(WaitTableDataSet.Wait_WaitTableTypeDataTable dt);
        int SelectWaitTableType(string No, string Name);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails();
        void UpDataWaitDetails(WaitTableDataSet.Wait_WaitDetailsDataTable dt);
        void GetWaitNo(string Prefix, string Conditions, int NoLength, ref string currentNo);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails4Condition(DateTime buessdate, Guid WaitTypeId);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Open(DateTime BuessinessDate);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Print(DateTime BuessinessDate);
        WaitTableDataSet.Wait_V_WaitViewDataTable GetVWaitView(DateTime BuessinessDate, Guid WaitTypeId);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsById(Guid id);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByRandN(string RandN, string WaitNumber, string Tel, DateTime BuessinessDate);
        void UpdateWaitTableTypeIncludeTable(WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable dtTableIncludeTable);
        WaitTableDataSet.Wait_V_TableTypeIncludeTableDataTable GetWaitVTableByWaitTypeId(Guid WaitTableTypeId);
        void DeleteWaitTableRow(Guid Id);
        void OpenTable4Wait(WaitTableDataSet.Wait_WaitDetailsDataTable WaitDetailsdt, MealBusinessDataSet.V_DiningTablesRow DrowVDining, int BusinessHourId, DateTime businessdate);
        WaitTableDataSet.Wait_WaitDetails4ReportDataTable GetWaitDetails4Report(DateTime beginBuesinessDate, DateTime endBuesinessDate, string WorkShiftNo);
        WaitTableDataSet.Wait_WaitDetailsDataTable DelWaitDetails4ReserveOrderFoods(Guid id);
        WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeByNotId(Guid Id);
        WaitTableDataSet.Meal_V_AllCustomerConsumeDataTable GetCustomerConsumeById(Guid CustomerId);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByTel(string telNo);
        WaitTableDataSet.Wait_WaitTableTypeSettingDataTable GetFreeReceptionTables(Guid tableTypeId);
        void UpdateWaitTypeTable(Guid tableTypeId, WaitTableDataSet.Wait_WaitTableTypeSettingDataTable dt);
        WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataByWaitTypeId(Guid Id);
        void UpdataRowWaitOccupyTable(WaitTableDataSet.Wait_WaitOccupyTableRow row);
        WaitTableDataSet.Wait_WaitOccupyTableDataTable GetDataByOccupy(Guid tableId);
        void DeleteOccupyByWaitDetailId(Guid waitDetailId);
        WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetDataByIncludeTableId(Guid id);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitTypeId(Guid Id, DateTime buessinessDate);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitTypeId(int waitStatus, DateTime buessinessDate);
        WaitTableDataSet.Wait_TablesDataTable GetFreeTable(DateTime dt, int id);
        WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTable();
        WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTableByBuesinesDate(DateTime dt);
        WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetTablesIdByTableTypeId(Guid id);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetDateTimeNowDetailes(DateTime bussinessdate);
        int GetOccupyDataByWaitDetailId(Guid WaitDetailId);
        WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetYesterDayWaitDetail(DateTime BussinessDate);
        WaitTableDataSet.Wait_WaitTablesDataTable GetPrepartWaitDetaile(DateTime BussinessDate);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetCalledNumber(DateTime BussinessDate);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetSeatDownNumber(DateTime BussinessDate);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitPeopleBeforeSelf(DateTime BussinessDate, Guid mWaitTypeId, Guid mWaitId);
        WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitTopData(int TopNo, DateTime mBussinessDate, Guid mWaitTypeId, DateTime mOccurDate);
        bool GetCurrentNo(string TableName, int length, ref string CurrentValue, out string ErrorMsg);
        void UpdateWXBussinessHour(WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable dt);
        WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable GetWXTakeWaitBussinessHour();
        WaitTableDataSet.Wait_WaitDetailsDataTable GetPastWaitNoByBussinessDate(DateTime buessinessDate);
        WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeRowByTypeId(Guid mWaitTypeId);
    }

    public class DBWaitTable : IWaitTable
    {
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTable()
        {
            return new Wait_WaitTableTypeTableAdapter().GetData();
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTable4IsStopFalse()
        {
            // Passes false, so only the types not marked stopped come back.
            return new Wait_WaitTableTypeTableAdapter().GetDataByIsStop(false);
        }

        public void UpdateWaitTableType(WaitTableDataSet.Wait_WaitTableTypeDataTable dt)
        {
            // Writes the pending added, changed and deleted rows of dt through the adapter,
            // outside any shared transaction.
            new Wait_WaitTableTypeTableAdapter().Update(dt);
        }

        /// <summary>
        /// How many types have the number or the name.
        /// </summary>
        public int SelectWaitTableType(string No, string Name)
        {
            // A result above 0 means some type already has No or Name.
            return new Wait_WaitTableTypeTableAdapter().CountByNoOrName(No, Name);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails()
        {
            return new Wait_WaitDetailsTableAdapter().GetData();
        }

        public void UpDataWaitDetails(WaitTableDataSet.Wait_WaitDetailsDataTable dt)
        {
            // Writes the pending changes of the tickets in dt through the adapter, on its own and
            // not in a transaction shared with other writes.
            new Wait_WaitDetailsTableAdapter().Update(dt);
        }

        /// <summary>
        /// The next number of the tickets that Conditions selects: Prefix and the last one's
        /// digits plus one, NoLength wide in all ("A" and 4 give "A001", then "A002").
        /// </summary>
        public void GetWaitNo(string Prefix, string Conditions, int NoLength, ref string currentNo)
        {
            // Conditions is passed to the query as given. A null result means no ticket matches
            // yet, so numbering starts at 1.
            string last = new Wait_WaitDetailsTableAdapter().GetLastWaitNo(Conditions);
            // The digits are whatever follows Prefix in the last number; if that remainder isn't
            // an integer, int.Parse throws FormatException.
            int number = last == null ? 0 : int.Parse(last.Substring(Prefix.Length));
            // The width of the digits is NoLength minus the prefix length. A number that no longer
            // fits is not cut, so "A" and 4 after "A999" give "A1000". A NoLength shorter than
            // Prefix makes PadLeft throw ArgumentOutOfRangeException.
            currentNo = Prefix + (number + 1).ToString().PadLeft(NoLength - Prefix.Length, '0');
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetails4Condition(DateTime buessdate, Guid WaitTypeId)
        {
            // Runs the same query as GetWaitDetailByWaitTypeId(Guid, DateTime): the day's tickets
            // of one type.
            return new Wait_WaitDetailsTableAdapter().GetDataByWaitTypeId(buessdate, WaitTypeId);
        }

        /// <summary>
        /// The parties still waiting on the day, in queue order.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Open(DateTime BuessinessDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetDataByWaitStatus(BuessinessDate, 1);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaiter4Print(DateTime BuessinessDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetDataToPrint(BuessinessDate);
        }

        public WaitTableDataSet.Wait_V_WaitViewDataTable GetVWaitView(DateTime BuessinessDate, Guid WaitTypeId)
        {
            return new Wait_V_WaitViewTableAdapter().GetData(BuessinessDate, WaitTypeId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsById(Guid id)
        {
            // Returns a table rather than a row, which is empty when no ticket has the id.
            return new Wait_WaitDetailsTableAdapter().GetDataById(id);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByRandN(string RandN, string WaitNumber, string Tel, DateTime BuessinessDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetDataByRandN(RandN, WaitNumber, Tel, BuessinessDate);
        }

        public void UpdateWaitTableTypeIncludeTable(WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable dtTableIncludeTable)
        {
            // Writes the pending rows of dtTableIncludeTable through the adapter, outside any
            // shared transaction.
            new Wait_WaitTableTypeIncludeTableTableAdapter().Update(dtTableIncludeTable);
        }

        public WaitTableDataSet.Wait_V_TableTypeIncludeTableDataTable GetWaitVTableByWaitTypeId(Guid WaitTableTypeId)
        {
            return new Wait_V_TableTypeIncludeTableTableAdapter().GetDataByWaitTypeId(WaitTableTypeId);
        }

        public void DeleteWaitTableRow(Guid Id)
        {
            // Deletes the ticket type with that Id through the adapter.
            new Wait_WaitTableTypeTableAdapter().Delete(Id);
        }

        /// <summary>
        /// Seats the parties at the table: opens it in the period with a new bill, marks the
        /// tickets seated (2) and releases the tables held for them; one transaction.
        /// </summary>
        public void OpenTable4Wait(WaitTableDataSet.Wait_WaitDetailsDataTable WaitDetailsdt, MealBusinessDataSet.V_DiningTablesRow DrowVDining, int BusinessHourId, DateTime businessdate)
        {
            // people sums PeopleNumber over all the tickets and becomes the table's
            // NumberOfAdults. With no tickets it stays 0, and the table still opens.
            int people = 0;
            foreach (WaitTableDataSet.Wait_WaitDetailsRow row in WaitDetailsdt)
            {
                // Status 2 is set in memory before any database work; the Update near the end is
                // what stores it.
                row.WaitStatus = 2;
                people += row.PeopleNumber;
            }
            // The bill id is made here so that the bill and the arranged-table row can both use
            // it.
            Guid billId = Guid.NewGuid();
            // One connection and one transaction hold the bill, the opened table, the released
            // holds and the ticket updates; if any of them throws before Commit, none is stored.
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Only the date part of businessdate is stored, on the bill and on the arranged
                // table alike.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_Bills (Id, BusinessDate) values (@p0, @p1)", billId, businessdate.Date);
                // The table DrowVDining.Id is opened with EnumDiningTableStatus.OPEN, cast to
                // short for the column, in period BusinessHourId. ArrangeDatetime comes from
                // PostgreSQL's localtimestamp, which is fixed at the start of the transaction.
                TableAdapterBase.Execute(transaction, "insert into dbo.Meal_ArrangedTables (Id, DiningTableId, BillId, Status, BusinessDate, BusinessHourId, ArrangeDatetime, NumberOfAdults) "
                    + "values (@p0, @p1, @p2, @p3, @p4, @p5, localtimestamp, @p6)", Guid.NewGuid(), DrowVDining.Id, billId, (short)EnumDiningTableStatus.OPEN,
                    businessdate.Date, BusinessHourId, people);
                // The holds are removed for every ticket by its id, whether or not the ticket has
                // one.
                foreach (WaitTableDataSet.Wait_WaitDetailsRow row in WaitDetailsdt)
                {
                    TableAdapterBase.Execute(transaction, "delete from dbo.Wait_WaitOccupyTable where WaitDetailId = @p0", row.id);
                }
                // Writes the tickets' pending changes, including status 2, inside the same
                // transaction, so a seat is never committed without its status change, nor the
                // reverse.
                TableAdapterBase.Update(WaitDetailsdt, "Wait_WaitDetails", transaction);
                transaction.Commit();
            }
        }

        public WaitTableDataSet.Wait_WaitDetails4ReportDataTable GetWaitDetails4Report(DateTime beginBuesinessDate, DateTime endBuesinessDate, string WorkShiftNo)
        {
            return new Wait_WaitDetails4ReportTableAdapter().GetData(beginBuesinessDate, endBuesinessDate, WorkShiftNo);
        }

        /// <summary>
        /// Deletes the ticket; returns it as it was.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsDataTable DelWaitDetails4ReserveOrderFoods(Guid id)
        {
            return new Wait_WaitDetailsTableAdapter().Delete(id);
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeByNotId(Guid Id)
        {
            return new Wait_WaitTableTypeTableAdapter().GetDataByNotId(Id);
        }

        public WaitTableDataSet.Meal_V_AllCustomerConsumeDataTable GetCustomerConsumeById(Guid CustomerId)
        {
            return new Meal_V_AllCustomerConsumeTableAdapter().GetDataByCustomerId(CustomerId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailsByTel(string telNo)
        {
            return new Wait_WaitDetailsTableAdapter().GetDataByTel(telNo);
        }

        public WaitTableDataSet.Wait_WaitTableTypeSettingDataTable GetFreeReceptionTables(Guid tableTypeId)
        {
            // Returns the type's Wait_WaitTableTypeSetting rows, the same set that
            // UpdateWaitTypeTable replaces.
            return new Wait_WaitTableTypeSettingTableAdapter().GetDataByWaitTypeId(tableTypeId);
        }

        /// <summary>
        /// Makes the type's tables the rows of dt; one transaction.
        /// </summary>
        public void UpdateWaitTypeTable(Guid tableTypeId, WaitTableDataSet.Wait_WaitTableTypeSettingDataTable dt)
        {
            using (NpgsqlConnection connection = TableAdapterBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Every stored setting of the type is deleted first, so an empty dt leaves the
                // type with no tables.
                TableAdapterBase.Execute(transaction, "delete from dbo.Wait_WaitTableTypeSetting where WaitTableTypeId = @p0", tableTypeId);
                foreach (WaitTableDataSet.Wait_WaitTableTypeSettingRow row in dt)
                {
                    // Rows marked Deleted are left out, and that is what removes them; their
                    // current values couldn't be read in any case.
                    if (row.RowState != System.Data.DataRowState.Deleted)
                    {
                        // Each row keeps its own Id, while the type comes from tableTypeId.
                        TableAdapterBase.Execute(transaction, "insert into dbo.Wait_WaitTableTypeSetting (Id, WaitTableTypeId, DiningTableId) values (@p0, @p1, @p2)",
                            row.Id, tableTypeId, row.DiningTableId);
                    }
                }
                transaction.Commit();
            }
            // Reached only after Commit: deleted rows leave dt and the others become Unchanged,
            // matching what is stored.
            dt.AcceptChanges();
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataByWaitTypeId(Guid Id)
        {
            // Runs the same query as GetWaitTypeRowByTypeId.
            return new Wait_WaitTableTypeTableAdapter().GetDataById(Id);
        }

        public void UpdataRowWaitOccupyTable(WaitTableDataSet.Wait_WaitOccupyTableRow row)
        {
            // The adapter writes the whole table the row belongs to, so every pending change in
            // that table is sent, not only this row.
            new Wait_WaitOccupyTableTableAdapter().Update((WaitTableDataSet.Wait_WaitOccupyTableDataTable)row.Table);
        }

        public WaitTableDataSet.Wait_WaitOccupyTableDataTable GetDataByOccupy(Guid tableId)
        {
            return new Wait_WaitOccupyTableTableAdapter().GetDataByDiningTableId(tableId);
        }

        public void DeleteOccupyByWaitDetailId(Guid waitDetailId)
        {
            // Removes any hold the ticket has, on its own; OpenTable4Wait removes the same holds
            // inside its transaction.
            new Wait_WaitOccupyTableTableAdapter().DeleteByWaitDetailId(waitDetailId);
        }

        /// <summary>
        /// The types that include the table.
        /// </summary>
        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetDataByIncludeTableId(Guid id)
        {
            return new Wait_WaitTableTypeIncludeTableTableAdapter().GetDataByDiningTableId(id);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitTypeId(Guid Id, DateTime buessinessDate)
        {
            // The date goes first in the adapter call, so the two arguments are in the opposite
            // order from this method's parameters.
            return new Wait_WaitDetailsTableAdapter().GetDataByWaitTypeId(buessinessDate, Id);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitDetailByWaitTypeId(int waitStatus, DateTime buessinessDate)
        {
            // Despite its name, this overload filters by status, not by type: 1 gives the waiting
            // tickets and 2 the seated ones.
            return new Wait_WaitDetailsTableAdapter().GetDataByWaitStatus(buessinessDate, waitStatus);
        }

        /// <summary>
        /// The tables free in the business date (dt) and period (id).
        /// </summary>
        public WaitTableDataSet.Wait_TablesDataTable GetFreeTable(DateTime dt, int id)
        {
            return new Wait_TablesTableAdapter().GetFreeTables(dt, id);
        }

        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTable()
        {
            // Unlike the overload below, this one passes no business date to the query.
            return new Wait_WaitDetailsByTableDataTableTableAdapter().GetSeatTables();
        }

        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTableByBuesinesDate(DateTime dt)
        {
            return new Wait_WaitDetailsByTableDataTableTableAdapter().GetSeatTables(dt);
        }

        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetTablesIdByTableTypeId(Guid id)
        {
            return new Wait_WaitTableTypeIncludeTableTableAdapter().GetDataByWaitTypeId(id);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDateTimeNowDetailes(DateTime bussinessdate)
        {
            return new Wait_WaitDetailsTableAdapter().GetDataByBusinessDate(bussinessdate);
        }

        public int GetOccupyDataByWaitDetailId(Guid WaitDetailId)
        {
            // Returns the number of holds for the ticket; 0 means it holds no table.
            return new Wait_WaitOccupyTableTableAdapter().CountByWaitDetailId(WaitDetailId);
        }

        /// <summary>
        /// The tickets of the day before the business date that were never called.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetYesterDayWaitDetail(DateTime BussinessDate)
        {
            // The query gets the day before, so a BussinessDate of day D asks for day D-1.
            return new Wait_WaitDetailsByTableDataTableTableAdapter().GetNotCalled(BussinessDate.AddDays(-1));
        }

        public WaitTableDataSet.Wait_WaitTablesDataTable GetPrepartWaitDetaile(DateTime BussinessDate)
        {
            return new Wait_WaitTablesTableAdapter().GetData(BussinessDate);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetCalledNumber(DateTime BussinessDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetCalled(BussinessDate);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetSeatDownNumber(DateTime BussinessDate)
        {
            // 2 is the seated status that OpenTable4Wait writes.
            return new Wait_WaitDetailsTableAdapter().GetDataByWaitStatus(BussinessDate, 2);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitPeopleBeforeSelf(DateTime BussinessDate, Guid mWaitTypeId, Guid mWaitId)
        {
            return new Wait_WaitDetailsTableAdapter().GetBeforeSelf(BussinessDate, mWaitTypeId, mWaitId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetWaitTopData(int TopNo, DateTime mBussinessDate, Guid mWaitTypeId, DateTime mOccurDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetTop(TopNo, mBussinessDate, mWaitTypeId, mOccurDate);
        }

        public bool GetCurrentNo(string TableName, int length, ref string CurrentValue, out string ErrorMsg)
        {
            ErrorMsg = string.Empty;
            // TableName and length go to GetNextNo with the current value. Like the other
            // GetCurrentNo methods, it always returns true with an empty ErrorMsg, so failures
            // arrive as exceptions.
            CurrentValue = new Wait_WaitTableTypeTableAdapter().GetNextNo(TableName, length, CurrentValue);
            return true;
        }

        public void UpdateWXBussinessHour(WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable dt)
        {
            // Writes the pending changes of dt through the adapter, outside any shared
            // transaction.
            new Wait_WXTakeWaitBussinessHourTableAdapter().Update(dt);
        }

        public WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable GetWXTakeWaitBussinessHour()
        {
            return new Wait_WXTakeWaitBussinessHourTableAdapter().GetData();
        }

        /// <summary>
        /// The day's tickets no longer waiting (seated or cancelled).
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetPastWaitNoByBussinessDate(DateTime buessinessDate)
        {
            return new Wait_WaitDetailsTableAdapter().GetPast(buessinessDate);
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetWaitTypeRowByTypeId(Guid mWaitTypeId)
        {
            // Runs the same query as GetDataByWaitTypeId.
            return new Wait_WaitTableTypeTableAdapter().GetDataById(mWaitTypeId);
        }
    }
}

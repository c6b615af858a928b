/*
 * Reads and writes the dining-queue tables: table types, queue tickets, the dining tables each
 * type covers, the tables a ticket occupies, and the report and summary views built from them.
 * Each adapter hands a PostgreSQL statement to the shared base class, with the arguments filling
 * @p0, @p1… in order, and gets back a typed data table, a scalar or a row count. Date arguments
 * are cut with .Date before binding, so a time of day passed by a caller never narrows a
 * BuessinessDate match. Ticket lists keep queue order by OccurTime, and writes go through the base
 * Update with the table name.
 */
using System;

namespace Obneza.HsHotelDAL.MealDAL.WaitTableDataSetTableAdapters
{
    /// <summary>
    /// Table types of the queue, each with a No, a Name, a party-size range (MinPeopleNumber to
    /// MaxPeopleNumber) and an IsStop flag.
    /// </summary>
    public class Wait_WaitTableTypeTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetData()
        {
            // All types, stopped ones included, in No order.
            return GetData<WaitTableDataSet.Wait_WaitTableTypeDataTable>("select * from dbo.Wait_WaitTableType order by No");
        }

        /// <summary>
        /// The types in use, smallest parties first.
        /// </summary>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataByIsStop(bool isStop)
        {
            // Types with the same MinPeopleNumber are ordered by MaxPeopleNumber; false selects
            // the types in use, true the stopped ones.
            return GetData<WaitTableDataSet.Wait_WaitTableTypeDataTable>("select * from dbo.Wait_WaitTableType where IsStop = @p0 order by MinPeopleNumber, MaxPeopleNumber", isStop);
        }

        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataById(Guid id)
        {
            return GetData<WaitTableDataSet.Wait_WaitTableTypeDataTable>("select * from dbo.Wait_WaitTableType where Id = @p0", id);
        }

        /// <summary>
        /// All types but the one with this id, in No order; an id not in the table returns every
        /// type.
        /// </summary>
        public WaitTableDataSet.Wait_WaitTableTypeDataTable GetDataByNotId(Guid id)
        {
            return GetData<WaitTableDataSet.Wait_WaitTableTypeDataTable>("select * from dbo.Wait_WaitTableType where Id <> @p0 order by No", id);
        }

        /// <summary>
        /// Matches on either field, so a type that shares only its Name with the candidate still
        /// counts; 0 means both are free.
        /// </summary>
        public int CountByNoOrName(string no, string name)
        {
            return Convert.ToInt32(Scalar("select count(*) from dbo.Wait_WaitTableType where No = @p0 or Name = @p1", no, name));
        }

        public int Update(WaitTableDataSet.Wait_WaitTableTypeDataTable table)
        {
            return Update(table, "Wait_WaitTableType");
        }

        /// <summary>
        /// Returns 0 for an id not in the table.
        /// </summary>
        public int Delete(Guid id)
        {
            return Execute("delete from dbo.Wait_WaitTableType where Id = @p0", id);
        }

        /// <summary>
        /// The number (column No of tableName) that follows current, at least length wide.
        /// </summary>
        public string GetNextNo(string tableName, int length, string current)
        {
            // Padding only widens: if NextNo gives "7" and length is 3 the result is "007", while
            // a longer number such as "1234" comes back whole.
            return NextNo(tableName, "No", current).PadLeft(length, '0');
        }
    }

    /// <summary>
    /// Queue tickets; WaitStatus 1 waiting, 2 seated, 4 cancelled in the app, 16 cancelled.
    /// </summary>
    public class Wait_WaitDetailsTableAdapter : TableAdapterBase
    {
        private WaitTableDataSet.Wait_WaitDetailsDataTable Where(string condition, params object[] values)
        {
            return GetData<WaitTableDataSet.Wait_WaitDetailsDataTable>("select * from dbo.Wait_WaitDetails where " + condition + " order by OccurTime", values);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetData()
        {
            // "where true" keeps every row, so this is the whole table across all days and
            // statuses.
            return Where("true");
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataById(Guid id)
        {
            return Where("id = @p0", id);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataByWaitTypeId(DateTime businessDate, Guid waitTypeId)
        {
            // The date is bound without its time, so a value at 14:30 matches the rows of that
            // same business day.
            return Where("BuessinessDate = @p0 and WaitTableTypeID = @p1", businessDate.Date, waitTypeId);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataByWaitStatus(DateTime businessDate, int waitStatus)
        {
            // An equality test, so one status value per call.
            return Where("BuessinessDate = @p0 and WaitStatus = @p1", businessDate.Date, waitStatus);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataByBusinessDate(DateTime businessDate)
        {
            return Where("BuessinessDate = @p0", businessDate.Date);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataToPrint(DateTime businessDate)
        {
            // Waiting tickets whose boolean IsNeedCallPrint column is true.
            return Where("BuessinessDate = @p0 and WaitStatus = 1 and IsNeedCallPrint", businessDate.Date);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetCalled(DateTime businessDate)
        {
            // Waiting tickets called at least once; GetNotCalled in the by-table adapter covers
            // CallTimes = 0.
            return Where("BuessinessDate = @p0 and WaitStatus = 1 and CallTimes > 0", businessDate.Date);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetPast(DateTime businessDate)
        {
            // Every ticket of the day that is no longer waiting, whatever its other status.
            return Where("BuessinessDate = @p0 and WaitStatus <> 1", businessDate.Date);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataByRandN(string randN, string waitNumber, string tel, DateTime businessDate)
        {
            // All four values must match, so a right number and phone with a wrong RandN finds
            // nothing.
            return Where("RandN = @p0 and WaitNumber = @p1 and Mobile = @p2 and BuessinessDate = @p3", randN, waitNumber, tel, businessDate.Date);
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable GetDataByTel(string tel)
        {
            // Across every business day and status, oldest first.
            return Where("Mobile = @p0", tel);
        }

        /// <summary>
        /// The waiting tickets of the type and day taken before the given one.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetBeforeSelf(DateTime businessDate, Guid waitTypeId, Guid waitId)
        {
            // The result's row count is the number of waiting tickets ahead of waitId; tickets
            // with the same OccurTime are not counted, and if waitId is not in the table the
            // subquery yields null, the comparison is never true and the result is empty.
            return Where("BuessinessDate = @p0 and WaitTableTypeID = @p1 and WaitStatus = 1 and OccurTime < (select OccurTime from dbo.Wait_WaitDetails where id = @p2)",
                businessDate.Date, waitTypeId, waitId);
        }

        /// <summary>
        /// The first topNo waiting tickets of the type and day taken on occurDate.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsDataTable GetTop(int topNo, DateTime businessDate, Guid waitTypeId, DateTime occurDate)
        {
            // Besides the business date, this filters OccurTime by calendar day (OccurTime::date)
            // and caps the rows with limit, so topNo 0 returns none.
            return GetData<WaitTableDataSet.Wait_WaitDetailsDataTable>("select * from dbo.Wait_WaitDetails where BuessinessDate = @p0 and WaitTableTypeID = @p1 "
                + "and WaitStatus = 1 and OccurTime::date = @p2 order by OccurTime limit @p3", businessDate.Date, waitTypeId, occurDate.Date, topNo);
        }

        /// <summary>
        /// The last number (prefix and digits) of the tickets that conditions (a where clause)
        /// selects, or null.
        /// </summary>
        public string GetLastWaitNo(string conditions)
        {
            // Sorting by length first puts longer numbers ahead within a prefix: with A9 and A10,
            // plain text order would pick A9, but A10 comes first. conditions is inserted as is,
            // so it must carry the where keyword itself, or be empty to cover every ticket.
            return (string)Scalar("select WaitNumber from dbo.Wait_WaitDetails " + conditions + " order by length(WaitNumber) desc, WaitNumber desc limit 1");
        }

        public WaitTableDataSet.Wait_WaitDetailsDataTable Delete(Guid id)
        {
            // "returning *" hands back the removed row, so the caller receives the deleted
            // ticket's data; an unknown id yields an empty table.
            return GetData<WaitTableDataSet.Wait_WaitDetailsDataTable>("delete from dbo.Wait_WaitDetails where id = @p0 returning *", id);
        }

        public int Update(WaitTableDataSet.Wait_WaitDetailsDataTable table)
        {
            return Update(table, "Wait_WaitDetails");
        }
    }

    public class Wait_V_WaitViewTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The waiting tickets of the type and day in queue order.
        /// </summary>
        public WaitTableDataSet.Wait_V_WaitViewDataTable GetData(DateTime businessDate, Guid waitTypeId)
        {
            return GetData<WaitTableDataSet.Wait_V_WaitViewDataTable>("select * from dbo.Wait_V_WaitView where BuessinessDate = @p0 and WaitTableTypeID = @p1 and WaitStatus = 1 order by WaitTypeNo, OccurTime",
                businessDate.Date, waitTypeId);
        }
    }

    /// <summary>
    /// Links between table types and dining tables, looked up from either side.
    /// </summary>
    public class Wait_WaitTableTypeIncludeTableTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetDataByWaitTypeId(Guid waitTypeId)
        {
            return GetData<WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable>("select * from dbo.Wait_WaitTableTypeIncludeTable where WaitTableTypeId = @p0", waitTypeId);
        }

        /// <summary>
        /// The link rows of one dining table, across every type it is linked to.
        /// </summary>
        public WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            return GetData<WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable>("select * from dbo.Wait_WaitTableTypeIncludeTable where DiningTableId = @p0", diningTableId);
        }

        public int Update(WaitTableDataSet.Wait_WaitTableTypeIncludeTableDataTable table)
        {
            return Update(table, "Wait_WaitTableTypeIncludeTable");
        }
    }

    public class Wait_V_TableTypeIncludeTableTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_V_TableTypeIncludeTableDataTable GetDataByWaitTypeId(Guid waitTypeId)
        {
            // The same links through the view, which supplies DiningTableNo for ordering.
            return GetData<WaitTableDataSet.Wait_V_TableTypeIncludeTableDataTable>("select * from dbo.Wait_V_TableTypeIncludeTable where WaitTableTypeId = @p0 order by DiningTableNo", waitTypeId);
        }
    }

    public class Wait_WaitTableTypeSettingTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_WaitTableTypeSettingDataTable GetDataByWaitTypeId(Guid waitTypeId)
        {
            return GetData<WaitTableDataSet.Wait_WaitTableTypeSettingDataTable>("select * from dbo.Wait_WaitTableTypeSetting where WaitTableTypeId = @p0", waitTypeId);
        }
    }

    /// <summary>
    /// Which queue ticket occupies which dining table.
    /// </summary>
    public class Wait_WaitOccupyTableTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_WaitOccupyTableDataTable GetDataByDiningTableId(Guid diningTableId)
        {
            return GetData<WaitTableDataSet.Wait_WaitOccupyTableDataTable>("select * from dbo.Wait_WaitOccupyTable where DiningTableId = @p0", diningTableId);
        }

        public int CountByWaitDetailId(Guid waitDetailId)
        {
            // A count above zero means the ticket already holds at least one table.
            return Convert.ToInt32(Scalar("select count(*) from dbo.Wait_WaitOccupyTable where WaitDetailId = @p0", waitDetailId));
        }

        public int DeleteByWaitDetailId(Guid waitDetailId)
        {
            // Frees every table the ticket holds in one statement and returns how many rows went.
            return Execute("delete from dbo.Wait_WaitOccupyTable where WaitDetailId = @p0", waitDetailId);
        }

        public int Update(WaitTableDataSet.Wait_WaitOccupyTableDataTable table)
        {
            return Update(table, "Wait_WaitOccupyTable");
        }
    }

    public class Wait_WaitDetails4ReportTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The tickets of the business days, of one period (BusinessHourNo) or of all (" ").
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetails4ReportDataTable GetData(DateTime beginDate, DateTime endDate, string businessHourNo)
        {
            // "trim(@p2) = ''" makes a blank or spaces-only businessHourNo select every period ("
            // " trims to empty), while a null one matches nothing. Both ends of between are
            // included, and the inner join leaves out tickets whose WaitTableTypeID has no type
            // row.
            return GetData<WaitTableDataSet.Wait_WaitDetails4ReportDataTable>("select d.BuessinessDate, d.BusinessHourNo, t.Name as WaitTypeName, d.WaitNumber, "
                + "d.PeopleNumber, d.Mobile, d.WaitStatus, d.OccurTime from dbo.Wait_WaitDetails d join dbo.Wait_WaitTableType t on t.Id = d.WaitTableTypeID "
                + "where d.BuessinessDate between @p0 and @p1 and (trim(@p2) = '' or d.BusinessHourNo = @p2) order by d.OccurTime", beginDate.Date, endDate.Date, businessHourNo);
        }
    }

    public class Meal_V_AllCustomerConsumeTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Consumption rows of one customer from the view.
        /// </summary>
        public WaitTableDataSet.Meal_V_AllCustomerConsumeDataTable GetDataByCustomerId(Guid customerId)
        {
            return GetData<WaitTableDataSet.Meal_V_AllCustomerConsumeDataTable>("select * from dbo.Meal_V_AllCustomerConsume where CustomerId = @p0", customerId);
        }
    }

    public class Wait_TablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The tables with no arrangement but a free one in the business date and period.
        /// </summary>
        public WaitTableDataSet.Wait_TablesDataTable GetFreeTables(DateTime businessDate, int businessHourId)
        {
            // A table counts as free when, for that date and period, it has no arrangement or only
            // arrangements with Status 1.
            return GetData<WaitTableDataSet.Wait_TablesDataTable>("select t.Id, t.DiningTableNo, t.DiningTableName from dbo.DiningTables t where not exists "
                + "(select 1 from dbo.Meal_ArrangedTables a where a.DiningTableId = t.Id and a.BusinessDate = @p0 and a.BusinessHourId = @p1 and a.Status <> 1) "
                + "order by t.DiningTableNo", businessDate.Date, businessHourId);
        }
    }

    public class Wait_WaitDetailsByTableDataTableTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The left joins keep a ticket that holds no table (DiningTableId and DiningTableNo are
        /// null) and repeat a ticket once for each table it holds.
        /// </summary>
        private const string Select = "select d.id as WaitDetailId, d.WaitNumber, o.DiningTableId, t.DiningTableNo, d.BuessinessDate, d.WaitStatus "
            + "from dbo.Wait_WaitDetails d left join dbo.Wait_WaitOccupyTable o on o.WaitDetailId = d.id left join dbo.DiningTables t on t.Id = o.DiningTableId ";

        /// <summary>
        /// The tickets holding a table.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTables()
        {
            // "o.Id is not null" keeps only the rows where the join found an occupation, across
            // all days, earliest taken first.
            return GetData<WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable>(Select + "where o.Id is not null order by o.OccupyTime");
        }

        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetSeatTables(DateTime businessDate)
        {
            return GetData<WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable>(Select + "where o.Id is not null and d.BuessinessDate = @p0 order by o.OccupyTime", businessDate.Date);
        }

        /// <summary>
        /// The tickets of the day never called and still waiting.
        /// </summary>
        public WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable GetNotCalled(DateTime businessDate)
        {
            // A ticket that holds no table appears once, with null table columns.
            return GetData<WaitTableDataSet.Wait_WaitDetailsByTableDataTableDataTable>(Select + "where d.BuessinessDate = @p0 and d.WaitStatus = 1 and d.CallTimes = 0 order by d.OccurTime", businessDate.Date);
        }
    }

    public class Wait_WaitTablesTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Each type in use with the number of its tickets waiting on the day.
        /// </summary>
        public WaitTableDataSet.Wait_WaitTablesDataTable GetData(DateTime businessDate)
        {
            // The ticket filters sit in the join, not the where clause, so a type with no ticket
            // waiting still appears, with WaitCount 0 because count(d.id) skips the join's null
            // rows. MinPeopleNumber is grouped only so the rows can be sorted by it, and ::int
            // turns the bigint count into an int.
            return GetData<WaitTableDataSet.Wait_WaitTablesDataTable>("select t.Id as WaitTableTypeId, t.Name, count(d.id)::int as WaitCount from dbo.Wait_WaitTableType t "
                + "left join dbo.Wait_WaitDetails d on d.WaitTableTypeID = t.Id and d.BuessinessDate = @p0 and d.WaitStatus = 1 where not t.IsStop "
                + "group by t.Id, t.Name, t.MinPeopleNumber order by t.MinPeopleNumber", businessDate.Date);
        }
    }

    public class Wait_WXTakeWaitBussinessHourTableAdapter : TableAdapterBase
    {
        public WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable GetData()
        {
            // Periods for taking queue tickets, in BeginTime order.
            return GetData<WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable>("select * from dbo.Wait_WXTakeWaitBussinessHour order by BeginTime");
        }

        public int Update(WaitTableDataSet.Wait_WXTakeWaitBussinessHourDataTable table)
        {
            return Update(table, "Wait_WXTakeWaitBussinessHour");
        }
    }
}

using System;
using System.Data.SqlClient;

namespace Obneza.HsHotelDAL.MealDAL.GJPDataSetTableAdapters
{
    /// <summary>
    /// The accounting package's own tables (Btype: its trading partners; atypecw: its ledger
    /// accounts) live in its SQL Server database (XmlConfigurationFileRW.GJPConnectionString),
    /// not in this program's; a connection that fails throws.
    /// </summary>
    public class BtypeTableAdapter
    {
        /// <summary>
        /// The partners whose code is above 99999 (the customers the package took over).
        /// </summary>
        public GJPDataSet.BtypeDataTable GetData()
        {
            GJPDataSet.BtypeDataTable table = new GJPDataSet.BtypeDataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter("select typeId, parid, UserCode, FullName from Btype where UserCode > '99999' order by UserCode", XmlConfigurationFileRW.GJPConnectionString))
            {
                adapter.Fill(table);
            }
            return table;
        }
    }

    public class atypecwTableAdapter
    {
        public GJPDataSet.atypecwDataTable GetData()
        {
            GJPDataSet.atypecwDataTable table = new GJPDataSet.atypecwDataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter("select typeId, parid, UserCode, FullName from atypecw order by UserCode", XmlConfigurationFileRW.GJPConnectionString))
            {
                adapter.Fill(table);
            }
            return table;
        }
    }

    /// <summary>
    /// The items mapped to the package's accounts; DataItemType is an EnumGJPDataType name,
    /// Direction "d" debit or "l" credit.
    /// </summary>
    public class GJPInterfaceSetTableAdapter : TableAdapterBase
    {
        public GJPDataSet.GJPInterfaceSetDataTable GetDataByDataItemType(string dataItemType)
        {
            return GetData<GJPDataSet.GJPInterfaceSetDataTable>("select * from dbo.GJPInterfaceSet where DataItemType = @p0 order by DataItem", dataItemType);
        }

        public GJPDataSet.GJPInterfaceSetDataTable GetDataByDataItem(string dataItem, string direction)
        {
            return GetData<GJPDataSet.GJPInterfaceSetDataTable>("select * from dbo.GJPInterfaceSet where DataItem = @p0 and Direction = @p1", dataItem, direction);
        }

        public int DeleteAll()
        {
            return Execute("delete from dbo.GJPInterfaceSet");
        }

        public int Update(GJPDataSet.GJPInterfaceSetDataTable table)
        {
            return Update(table, "GJPInterfaceSet");
        }
    }

    /// <summary>
    /// The customers, material classes, kitchens and suppliers mapped to the package's accounts;
    /// Type is an EnumGJPDetailTypecs name.
    /// </summary>
    public class GJPInterfaceSetDetailTableAdapter : TableAdapterBase
    {
        public GJPDataSet.GJPInterfaceSetDetailDataTable GetDataByType(string type)
        {
            return GetData<GJPDataSet.GJPInterfaceSetDetailDataTable>("select * from dbo.GJPInterfaceSetDetail where Type = @p0 order by No", type);
        }

        public int DeleteAll()
        {
            return Execute("delete from dbo.GJPInterfaceSetDetail");
        }

        public int Update(GJPDataSet.GJPInterfaceSetDetailDataTable table)
        {
            return Update(table, "GJPInterfaceSetDetail");
        }
    }

    /// <summary>
    /// The club cards' top-ups (CRM_ClubCardSavingLogs); an amount or comment left empty reads
    /// as 0 or "".
    /// </summary>
    public class ClubCardSavingLogsTableAdapter : TableAdapterBase
    {
        public GJPDataSet.ClubCardSavingLogsDataTable GetData()
        {
            return GetData<GJPDataSet.ClubCardSavingLogsDataTable>("select Id, OccurDateTime, AdjustmentValue, coalesce(PayAmount, 0) as PayAmount, "
                + "coalesce(SaveValue, 0) as SaveValue, coalesce(Comment, '') as Comment from dbo.CRM_ClubCardSavingLogs order by OccurDateTime");
        }
    }
}

using System;

namespace Obneza.HsHotelDAL.MealDAL.AreasManageDataSetTableAdapters
{
    public class DiningAreasTableAdapter : TableAdapterBase
    {
        public AreasManageDataSet.DiningAreasDataTable GetData()
        {
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select * from dbo.DiningAreas order by DiningAreaNo");
        }

        public AreasManageDataSet.DiningAreasDataTable GetDataById(Guid id)
        {
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select * from dbo.DiningAreas where Id = @p0", id);
        }

        /// <summary>
        /// The areas assigned to a cashier counter.
        /// </summary>
        public AreasManageDataSet.DiningAreasDataTable GetDataByCashierCounterId(Guid cashierCounterId)
        {
            return GetData<AreasManageDataSet.DiningAreasDataTable>("select a.* from dbo.DiningAreas a join dbo.CashierCounterDiningAreas c on c.DiningAreaId = a.Id "
                + "where c.CashierCounterId = @p0 order by a.DiningAreaNo", cashierCounterId);
        }

        public int DeleteById(Guid id)
        {
            return Execute("delete from dbo.DiningAreas where Id = @p0", id);
        }

        public int Update(AreasManageDataSet.DiningAreasDataTable table)
        {
            return Update(table, "DiningAreas");
        }

        public string GetNextNo(string current)
        {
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
    }
}

using System;

namespace Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters
{
    public class CustomersTableAdapter : TableAdapterBase
    {
        public CustomersRelationsDataSet.CustomersDataTable GetDataById(Guid id, bool isInActive)
        {
            return GetData<CustomersRelationsDataSet.CustomersDataTable>("select * from dbo.Customers where Id = @p0 and IsInActive = @p1", id, isInActive);
        }
    }

    public class CompaniesTableAdapter : TableAdapterBase
    {
        public CustomersRelationsDataSet.CompaniesDataTable GetDataById(Guid id)
        {
            return GetData<CustomersRelationsDataSet.CompaniesDataTable>("select * from dbo.Companies where Id = @p0", id);
        }
    }
}

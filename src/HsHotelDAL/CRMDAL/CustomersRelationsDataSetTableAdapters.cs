/*
 * Reads and writes customers, companies, temporary customers, the reserved-customer view and card
 * types through the shared base adapter. Reads are single parameterized selects; Update passes a
 * typed table together with its database table name, and GetNextNo hands numbering to NextNo with
 * the table and its number column.
 */
using System;

namespace Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters
{
    public class CustomersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Every customer by number; CustomerNo is their number (No).
        /// </summary>
        public CustomersRelationsDataSet.CustomersDataTable GetData()
        {
            // The alias copies No into a CustomerNo column that sits alongside No.
            return GetData<CustomersRelationsDataSet.CustomersDataTable>("select *, No as CustomerNo from dbo.Customers order by No");
        }

        public CustomersRelationsDataSet.CustomersDataTable GetDataById(Guid id, bool isInActive)
        {
            // Both the id and the IsInActive flag must match, so a customer whose flag differs
            // gives an empty table.
            return GetData<CustomersRelationsDataSet.CustomersDataTable>("select * from dbo.Customers where Id = @p0 and IsInActive = @p1", id, isInActive);
        }

        public CustomersRelationsDataSet.CustomersDataTable GetDataById(Guid id)
        {
            // Unlike the overload above, this ignores IsInActive.
            return GetData<CustomersRelationsDataSet.CustomersDataTable>("select * from dbo.Customers where Id = @p0", id);
        }

        /// <summary>
        /// The comment comes first and the id second; returns the rows changed, 0 for an unknown
        /// id.
        /// </summary>
        public int UpdateComment(string comment, Guid id)
        {
            return Execute("update dbo.Customers set Comment = @p0 where Id = @p1", comment, id);
        }
    }

    public class CompaniesTableAdapter : TableAdapterBase
    {
        public CustomersRelationsDataSet.CompaniesDataTable GetDataById(Guid id)
        {
            return GetData<CustomersRelationsDataSet.CompaniesDataTable>("select * from dbo.Companies where Id = @p0", id);
        }

        public int Update(CustomersRelationsDataSet.CompaniesDataTable table)
        {
            return Update(table, "Companies");
        }

        public string GetNextNo(string current)
        {
            // Companies are numbered on CompanyNo, while temporary customers are numbered on No.
            return NextNo("Companies", "CompanyNo", current);
        }
    }

    public class TempCustomersTableAdapter : TableAdapterBase
    {
        public CustomersRelationsDataSet.TempCustomersDataTable GetDataById(Guid id)
        {
            return GetData<CustomersRelationsDataSet.TempCustomersDataTable>("select * from dbo.TempCustomers where Id = @p0", id);
        }

        public int Update(CustomersRelationsDataSet.TempCustomersDataTable table)
        {
            return Update(table, "TempCustomers");
        }

        public string GetNextNo(string current)
        {
            return NextNo("TempCustomers", "No", current);
        }
    }

    public class V_ReservedCustomersTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// Customers, then temporary customers, whose mobile or telephone is the number.
        /// </summary>
        public CustomersRelationsDataSet.V_ReservedCustomersDataTable GetDataByTelephone(string telephone)
        {
            // The one value is compared with both columns, so a number stored as one person's
            // mobile and another's telephone returns both rows.
            return GetData<CustomersRelationsDataSet.V_ReservedCustomersDataTable>("select * from dbo.V_ReservedCustomers where Mobile = @p0 or Telephone = @p0", telephone);
        }
    }

    public class ClubCardTypesTableAdapter : TableAdapterBase
    {
        public CustomersRelationsDataSet.ClubCardTypesDataTable GetData()
        {
            // Card types come back in ClubCardTypeNo order.
            return GetData<CustomersRelationsDataSet.ClubCardTypesDataTable>("select * from dbo.ClubCardTypes order by ClubCardTypeNo");
        }

        public CustomersRelationsDataSet.ClubCardTypesDataTable GetDataById(Guid id)
        {
            return GetData<CustomersRelationsDataSet.ClubCardTypesDataTable>("select * from dbo.ClubCardTypes where Id = @p0", id);
        }
    }
}

using System;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;

namespace Obneza.CRM
{
    /// <summary>
    /// Customers, and the temporary customers that reservations create.
    /// </summary>
    public class Customer
    {
        public CustomersRelationsDataSet.CustomersDataTable GetCustomers()
        {
            return new CustomersTableAdapter().GetData();
        }

        public CustomersRelationsDataSet.CustomersRow GetACustomer(Guid id)
        {
            CustomersRelationsDataSet.CustomersDataTable table = new CustomersTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public CustomersRelationsDataSet.V_ReservedCustomersDataTable GetReservedCustomer(string telephone)
        {
            return new V_ReservedCustomersTableAdapter().GetDataByTelephone(telephone);
        }

        public CustomersRelationsDataSet.TempCustomersRow GetATempCustomer(Guid id)
        {
            CustomersRelationsDataSet.TempCustomersDataTable table = new TempCustomersTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public int Update(CustomersRelationsDataSet.TempCustomersRow row)
        {
            return new TempCustomersTableAdapter().Update((CustomersRelationsDataSet.TempCustomersDataTable)row.Table);
        }

        /// <summary>
        /// The number that follows no, or the highest temporary customer's when no is empty.
        /// </summary>
        public bool GetTempCustomerCurrentNo(ref string no, ref string message)
        {
            no = new TempCustomersTableAdapter().GetNextNo(no);
            return true;
        }

        /// <summary>
        /// The customer among the inactive ones (isInActive true) or the active ones; null when
        /// there is none.
        /// </summary>
        public CustomersRelationsDataSet.CustomersRow GetACustomer(Guid customerId, bool isInActive)
        {
            CustomersRelationsDataSet.CustomersDataTable customers = new Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters.CustomersTableAdapter().GetDataById(customerId, isInActive);
            return customers.Count > 0 ? customers[0] : null;
        }
    }
}

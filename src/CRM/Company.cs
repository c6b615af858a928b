/*
 * Reads and saves company records, opening a new CompaniesTableAdapter for each call, and hands
 * out the next company number.
 */
using System;
using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters;

namespace Obneza.CRM
{
    public class Company
    {
        public int Update(CustomersRelationsDataSet.CompaniesRow row)
        {
            // Update is given the row's whole table, so any other changed rows in that table are
            // written in the same call.
            return new CompaniesTableAdapter().Update((CustomersRelationsDataSet.CompaniesDataTable)row.Table);
        }

        /// <summary>
        /// The number that follows no, or the highest company's when no is empty.
        /// </summary>
        public bool GetCurrentNo(ref string no, ref string message)
        {
            no = new CompaniesTableAdapter().GetNextNo(no);
            // Returns true on every path and leaves message as it was.
            return true;
        }

        public CustomersRelationsDataSet.CompaniesRow GetACompany(Guid companyId)
        {
            CustomersRelationsDataSet.CompaniesDataTable companies = new Obneza.HsHotelDAL.CRMDAL.CustomersRelationsDataSetTableAdapters.CompaniesTableAdapter().GetDataById(companyId);
            // Null when no company has that id.
            return companies.Count > 0 ? companies[0] : null;
        }
    }
}

/*
 * Loads suppliers, either all at once or one by id, through a new SuppliersTableAdapter per call.
 */
using System;
using Obneza.HsHotelDAL.StockDAL;
using Obneza.HsHotelDAL.StockDAL.SupplierDataSetTableAdapters;

namespace Obneza.Stock
{
    /// <summary>
    /// The stock module's suppliers.
    /// </summary>
    public class Supplier
    {
        public SupplierDataSet.SuppliersDataTable GetSuppliers()
        {
            return new SuppliersTableAdapter().GetData();
        }

        /// <summary>
        /// The supplier, or null.
        /// </summary>
        public SupplierDataSet.SuppliersRow GetASupplier(Guid supplierId)
        {
            // An id matching no row yields an empty table, which is why Count is checked before
            // row 0 is taken.
            SupplierDataSet.SuppliersDataTable table = new SuppliersTableAdapter().GetDataById(supplierId);
            return table.Count == 0 ? null : table[0];
        }
    }
}

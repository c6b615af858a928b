using System;

namespace Obneza.HsHotelDAL.MealDAL.MealReportsDataSetTableAdapters
{
    public class V_BillsTableAdapter : TableAdapterBase
    {
        public MealReportsDataSet.V_BillsDataTable GetDataByBillId(Guid billId)
        {
            return GetData<MealReportsDataSet.V_BillsDataTable>("select * from dbo.V_Bills where Id = @p0", billId);
        }
    }
}

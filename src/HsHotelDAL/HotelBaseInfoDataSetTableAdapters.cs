namespace Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters
{
    public class PaymentMethodsTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.PaymentMethodsDataTable GetData()
        {
            return GetData<HotelBaseInfoDataSet.PaymentMethodsDataTable>("select * from dbo.PaymentMethods order by PaymentMethodNo");
        }
    }
}

namespace Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters
{
    public class PaymentMethodsTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.PaymentMethodsDataTable GetData()
        {
            return GetData<HotelBaseInfoDataSet.PaymentMethodsDataTable>("select * from dbo.PaymentMethods order by PaymentMethodNo");
        }
    }

    public class HotelBaseInfoTableAdapter : TableAdapterBase
    {
        public HotelBaseInfoDataSet.HotelBaseInfoDataTable GetData()
        {
            return GetData<HotelBaseInfoDataSet.HotelBaseInfoDataTable>("select * from dbo.HotelBaseInfo");
        }
    }
}

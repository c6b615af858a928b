namespace Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters
{
    public class V_ClubCardsTableAdapter : TableAdapterBase
    {
        public CRMBLLDataSet.V_ClubCardsDataTable GetDataByNo(string no)
        {
            return GetData<CRMBLLDataSet.V_ClubCardsDataTable>("select * from dbo.V_ClubCards where No = @p0", no);
        }
    }
}

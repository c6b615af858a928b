using Obneza.HsHotelDAL.CRMDAL;
using Obneza.HsHotelDAL.CRMDAL.CRMBLLDataSetTableAdapters;

namespace Obneza.CRM
{
    /// <summary>
    /// Club cards as the CRM centre keeps them (its tables are in this database).
    /// </summary>
    public class ClubCard
    {
        /// <summary>
        /// The card of this number with its live balance; null for none.
        /// </summary>
        public CRMBLLDataSet.V_ClubCardsRow GetAClubCardFromCenter(string clubCardNo)
        {
            CRMBLLDataSet.V_ClubCardsDataTable table = new V_ClubCardsTableAdapter().GetDataByNo(clubCardNo);
            return table.Count == 0 ? null : table[0];
        }
    }
}

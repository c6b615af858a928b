using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// The hotel's own details (name, manager, address, branch number).
    /// </summary>
    public class HotelBaseInfo
    {
        /// <summary>
        /// The hotel's row; null before it is entered.
        /// </summary>
        public HotelBaseInfoDataSet.HotelBaseInfoRow GetHotelBaseInfo()
        {
            HotelBaseInfoDataSet.HotelBaseInfoDataTable table = new HotelBaseInfoTableAdapter().GetData();
            return table.Rows.Count == 0 ? null : table[0];
        }
    }
}

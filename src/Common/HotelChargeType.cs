using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.HotelBaseInfoDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// The income (charge) types of the businesses.
    /// </summary>
    public class HotelChargeType
    {
        public HotelBaseInfoDataSet.V_AllBusinessChageTypesDataTable GetChargeTypes()
        {
            return new V_AllBusinessChageTypesTableAdapter().GetData();
        }
    }
}

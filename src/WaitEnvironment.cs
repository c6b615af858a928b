using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.CommonActionDataSetTableAdapters;

namespace Obneza.Meal
{
    /// <summary>
    /// The wait list's settings, ParamCode rows of Meal_EnvironmentSettings.
    /// </summary>
    public static class WaitEnvironment
    {
        /// <summary>
        /// The digits of a queue number after its prefix (WaitNumberLength); 3 when unset.
        /// </summary>
        public static int WaitNumberLength
        {
            get
            {
                CommonActionDataSet.Meal_EnvironmentSettingsRow row = new Meal_EnvironmentSettingsTableAdapter().GetData().FindByParamCode("WaitNumberLength");
                return row == null || row.IsParamValueNull() ? 3 : int.Parse(row.ParamValue);
            }
        }
    }
}

namespace Obneza.HsHotelDAL.MealDAL.MealBusinessBaseInfoDataSetTableAdapters
{
    public class Meal_EnvironmentSettingsTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The member service's signed XML address (the setting WshAddress); null when unset.
        /// </summary>
        public string GetWshAddress()
        {
            return (string)Scalar("select ParamValue from dbo.Meal_EnvironmentSettings where ParamCode = 'WshAddress'");
        }
    }
}

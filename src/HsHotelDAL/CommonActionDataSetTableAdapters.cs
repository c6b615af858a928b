namespace Obneza.HsHotelDAL.CommonActionDataSetTableAdapters
{
    public class Meal_EnvironmentSettingsTableAdapter : TableAdapterBase
    {
        public CommonActionDataSet.Meal_EnvironmentSettingsDataTable GetData()
        {
            return GetData<CommonActionDataSet.Meal_EnvironmentSettingsDataTable>("select * from dbo.Meal_EnvironmentSettings");
        }

        public int Update(CommonActionDataSet.Meal_EnvironmentSettingsDataTable table)
        {
            return Update(table, "Meal_EnvironmentSettings");
        }
    }
}

namespace Obneza.HsHotelDAL.CommonActionDataSetTableAdapters
{
    public class Meal_EmployeeActionPowersTableAdapter : TableAdapterBase
    {
        public long CountPower(string actionCode, string employeeNo)
        {
            return (long)Scalar("select count(*) from dbo.Meal_EmployeeActionPowers where ActionCode = @p0 and EmployeeNo = @p1", actionCode, employeeNo);
        }
    }
}

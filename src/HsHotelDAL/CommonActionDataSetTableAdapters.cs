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

namespace Obneza.HsHotelDAL.CommonActionDataSetTableAdapters
{
    public class OperateLogsTableAdapter : TableAdapterBase
    {
        public int Insert(string employeeNo, string moduleName, string operateName, string operateMessage, string computerName)
        {
            return Execute("insert into dbo.OperateLogs (Id, EmployeeNo, ModuleName, OperateName, OperateMessage, ComputerName, OperateTime) "
                + "values (gen_random_uuid(), @p0, @p1, @p2, @p3, @p4, localtimestamp)", employeeNo, moduleName, operateName, operateMessage, computerName);
        }
    }
}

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
    public class CommonTableAdapter : TableAdapterBase
    {
        /// <summary>
        /// The next number of the table (column No, unless columnName names another) that starts
        /// with prefix and has the length given: the highest one plus one ("2024010500007" follows
        /// "2024010500006"), the first one being prefix and 1. key gets the prefix.
        /// </summary>
        public static void GetCurrentNo(string prefix, string tableName, string columnName, byte length, ref string currentNo, ref string key)
        {
            string column = string.IsNullOrEmpty(columnName) ? "No" : columnName;
            CommonTableAdapter adapter = new CommonTableAdapter();
            string highest = (string)adapter.Scalar("select max(" + column + ") from " + tableName + " where " + column + " like @p0 and length(" + column + ") = @p1",
                prefix + "%", (int)length);
            currentNo = highest == null ? prefix + "1".PadLeft(length - prefix.Length, '0') : adapter.NextNo(tableName, column, highest);
            key = prefix;
        }
    }
}

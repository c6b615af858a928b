namespace Obneza.HsHotelDAL.EmployeeDataSetTableAdapters
{
    public class EmployeesTableAdapter : TableAdapterBase
    {
        public EmployeeDataSet.EmployeesDataTable GetDataByEmployeeNo(string employeeNo)
        {
            return GetData<EmployeeDataSet.EmployeesDataTable>("select * from dbo.Employees where EmployeeNo = @p0", employeeNo);
        }
    }
}

using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    public class Employee
    {
        /// <summary>
        /// The employees by number, those switched off too when isContainInActive.
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetEmployees(bool isContainInActive)
        {
            return new EmployeesTableAdapter().GetData(isContainInActive);
        }
    }
}

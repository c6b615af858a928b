using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    public class Employee
    {
        /// <summary>
        /// Every employee, those switched off too.
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetEmployees()
        {
            return GetEmployees(true);
        }

        /// <summary>
        /// The employees by number, those switched off too when isContainInActive.
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetEmployees(bool isContainInActive)
        {
            return new EmployeesTableAdapter().GetData(isContainInActive);
        }
    }
}

using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    public class Employee
    {
        /// <summary>
        /// The employees by number, those switched off too when isContainInActive.
        /// </summary>
        /// <summary>
        /// Every employee, those switched off too (a bill's orderers and approvers may have left).
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetEmployees()
        {
            return GetEmployees(true);
        }

        public EmployeeDataSet.EmployeesDataTable GetEmployees(bool isContainInActive)
        {
            return new EmployeesTableAdapter().GetData(isContainInActive);
        }
    }
}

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

        /// <summary>
        /// The employees' further details (their staff card numbers).
        /// </summary>
        public EmployeeDataSet.EmployeesExpandDataTable GetEmployeesExpands()
        {
            return new EmployeesExpandTableAdapter().GetData();
        }

        /// <summary>
        /// The employee when the (encrypted) password is theirs, else null.
        /// </summary>
        public EmployeeDataSet.EmployeesRow GetAnEmployee(System.Guid employeeId, string password)
        {
            EmployeeDataSet.EmployeesDataTable employees = new EmployeesTableAdapter().GetDataByIdAndPassword(employeeId, password);
            return employees.Count > 0 ? employees[0] : null;
        }
    }
}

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

        /// <summary>
        /// The employees in use.
        /// </summary>
        public EmployeeDataSet.EmployeesDataTable GetEmployees()
        {
            return GetEmployees(false);
        }

        public EmployeeDataSet.EmployeesRow GetAnEmployee(System.Guid id)
        {
            EmployeeDataSet.EmployeesDataTable table = new EmployeesTableAdapter().GetDataById(id);
            return table.Count == 0 ? null : table[0];
        }

        public EmployeeDataSet.EmployeesRow GetAnEmployee(string employeeNo)
        {
            EmployeeDataSet.EmployeesDataTable table = new EmployeesTableAdapter().GetDataByEmployeeNo(employeeNo);
            return table.Count == 0 ? null : table[0];
        }

        /// <summary>
        /// The employee when the password is his (an approver's check); null otherwise.
        /// </summary>
        public EmployeeDataSet.EmployeesRow GetAnEmployee(System.Guid id, string password)
        {
            EmployeeDataSet.EmployeesRow employee = GetAnEmployee(id);
            return employee != null && employee.Password == HotelPassword.EncryptPasswordDES(password ?? string.Empty) ? employee : null;
        }

        /// <summary>
        /// The approver of a dish's return, when the password is his; null otherwise.
        /// </summary>
        public EmployeeDataSet.EmployeesRow GetAReturnSaleApprover(System.Guid id, string password)
        {
            return GetAnEmployee(id, password);
        }
    }
}

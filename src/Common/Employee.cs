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
        /// The approver of a dish's return, when the (encrypted) password is his; null otherwise.
        /// </summary>
        public EmployeeDataSet.EmployeesRow GetAReturnSaleApprover(System.Guid id, string password)
        {
            return GetAnEmployee(id, password);
        }

        /// <summary>
        /// The employee holding the staff card with that number, or null.
        /// </summary>
        public EmployeeDataSet.EmployeesRow GetAnEmployeeByCardNo(string cardNo)
        {
            EmployeeDataSet.EmployeesDataTable table = new EmployeesTableAdapter().GetDataByCardNo(cardNo);
            return table.Count == 0 ? null : table[0];
        }
    }
}

/*
 * Logs an employee in by encrypting the typed password with HotelPassword and comparing it with
 * the stored form. Login and ChangePassword therefore must use the same encryption, or stored
 * passwords stop matching.
 */
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.EmployeeDataSetTableAdapters;

namespace Obneza.Common
{
    /// <summary>
    /// Checks an employee's number and password against the Employees table.
    /// </summary>
    public class Operator
    {
        public bool Login(string no, string password, ref EmployeeDataSet.EmployeesRow employee)
        {
            EmployeeDataSet.EmployeesDataTable employees = new EmployeesTableAdapter().GetDataByEmployeeNo(no);
            // Only the first row for the number is checked; an unknown number and a wrong password
            // both give false.
            if (employees.Count == 0 || employees[0].Password != HotelPassword.EncryptPasswordDES(password))
            {
                return false;
            }
            // employee is set only on success and left as passed otherwise, so callers must check
            // the result first.
            employee = employees[0];
            return true;
        }

        /// <summary>
        /// The actions the employee holds.
        /// </summary>
        public EmpowermentDataSet.ActionsDataTable GetActionsByOperator(string employeeNo)
        {
            return new Obneza.Empowerment.Empower().GetActions(employeeNo);
        }

        public bool LoginPDA(string no, string password, string PDAno, string apNo, ref EmployeeDataSet.EmployeesRow employee)
        {
            return Login(no, password, ref employee);
        }

        /// <summary>
        /// The employee's stored (encrypted) password, as approvals compare it.
        /// </summary>
        public string GetPassword(string employeeNo)
        {
            EmployeeDataSet.EmployeesDataTable employees = new EmployeesTableAdapter().GetDataByEmployeeNo(employeeNo);
            // null, not empty, when the number is unknown.
            return employees.Count == 0 ? null : employees[0].Password;
        }

        public bool ChangePassword(EmployeeDataSet.EmployeesRow employee, string newPassword)
        {
            // True only when the update reports exactly one row changed for the employee's Id.
            return new EmployeesTableAdapter().UpdatePassword(HotelPassword.EncryptPasswordDES(newPassword), employee.Id) == 1;
        }
    }
}

/*
 * Pairs an employee number with an employee name; the constructor stores both as given, with no
 * null or empty check, and both stay settable.
 */
namespace Obneza.Meal
{
    public class EmployeesInfo
    {

        /// <summary>
        /// 餐饮员工信息
        /// </summary>
        public EmployeesInfo(string employeeNo, string employeeName)
        {
            EmployeeNo = employeeNo;
            EmployeeName = employeeName;
        }

        /// <summary>
        /// 员工编号
        /// </summary>
        public string EmployeeNo { get; set; }

        /// <summary>
        /// 员工名
        /// </summary>
        public string EmployeeName { get; set; }
    }
}

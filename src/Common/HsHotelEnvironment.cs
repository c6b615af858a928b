using System;
using Obneza.HsHotelDAL;
using Obneza.HsHotelDAL.MealDAL;

namespace Obneza.Common
{
    /// <summary>
    /// The program's state: the operator logged in and the database server's clock.
    /// </summary>
    public static class HsHotelEnvironment
    {
        public static EmployeeDataSet.EmployeesRow CurrentOperator { get; set; }

        public static DateTime GetServerDatetime()
        {
            return (DateTime)DBHelper.ExecuteQuery("select localtimestamp").Rows[0][0];
        }
    }
}

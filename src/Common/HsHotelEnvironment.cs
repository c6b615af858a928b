using System;
using System.Drawing;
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

        /// <summary>
        /// The colour plan; only the default plan ("默认") exists here, and it sets no colours.
        /// </summary>
        public static readonly string ColorPlan = "默认";

        public static Color Color3;

        public static string ClientComputerName
        {
            get { return Environment.MachineName; }
        }

        private static DateTime? businessDate;

        /// <summary>
        /// The hotel's business date: by default the restaurant's.
        /// </summary>
        public static DateTime BusinessDate
        {
            get { return businessDate ?? Obneza.Meal.MealEnvironment.BusinessDate; }
            set { businessDate = value; }
        }

        public static DateTime GetServerDatetime()
        {
            return (DateTime)DBHelper.ExecuteQuery("select localtimestamp").Rows[0][0];
        }
    }
}

using System;
using System.Configuration;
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

        /// <summary>
        /// The version-licence check (IMS version permits such as "Meal_MealGetGift"). There is no
        /// licence here, so every permit is refused and the features behind it stay closed.
        /// </summary>
        public static bool CheckIMSVersionPermit(string permitCode)
        {
            return false;
        }

        private static HotelBaseInfoDataSet.HotelBaseInfoRow hotelBaseInfo;

        /// <summary>
        /// The hotel's own details, read once.
        /// </summary>
        public static HotelBaseInfoDataSet.HotelBaseInfoRow HotelBaseInfo
        {
            get
            {
                if (hotelBaseInfo == null)
                {
                    hotelBaseInfo = new HotelBaseInfo().GetHotelBaseInfo();
                }
                return hotelBaseInfo;
            }
            set { hotelBaseInfo = value; }
        }

        /// <summary>
        /// Whether the chat-app (cloud ordering and member) module is switched on: the setting
        /// IsRegionWeiXin.
        /// </summary>
        public static bool IsRegionWeiXin
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IsRegionWeiXin") == bool.TrueString; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IsRegionWeiXin", value.ToString()); }
        }

        /// <summary>
        /// What the data-transfer helper program last reported, as "name;time".
        /// </summary>
        public static string HelperCloudToken
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("HelperCloudToken"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("HelperCloudToken", value); }
        }

        /// <summary>
        /// The kitchen print server's host (appSettings "PrintServer" in the program's .config);
        /// empty when there is none.
        /// </summary>
        public static string PrintServer
        {
            get { return ConfigurationManager.AppSettings["PrintServer"] ?? string.Empty; }
        }
    }
}

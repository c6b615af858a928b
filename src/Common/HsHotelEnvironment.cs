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

        public static Color Color1;

        public static Color Color3;

        /// <summary>
        /// This computer (its host name) and its IP address.
        /// </summary>
        private static System.Net.IPHostEntry clientMachine;

        public static System.Net.IPHostEntry ClientMachine
        {
            get
            {
                if (clientMachine == null)
                {
                    try
                    {
                        clientMachine = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        // A host name that does not resolve: the name only.
                        clientMachine = new System.Net.IPHostEntry { HostName = System.Net.Dns.GetHostName(), AddressList = new System.Net.IPAddress[0] };
                    }
                }
                return clientMachine;
            }
        }

        public static string ClientIp
        {
            get
            {
                foreach (System.Net.IPAddress address in ClientMachine.AddressList)
                {
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return address.ToString();
                    }
                }
                return string.Empty;
            }
        }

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

        /// <summary>
        /// The current operator's permits: the ControlName of each action granted, with its
        /// comment (a limit, where the action has one).
        /// </summary>
        public static System.Collections.Generic.IDictionary<string, string> Permit
        {
            get { return CurrentOperator == null ? new System.Collections.Generic.Dictionary<string, string>() : GetPermit(CurrentOperator.Id); }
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
        /// The accounting export writes sign bills by trading partner (the setting IsCustomer4sign).
        /// </summary>
        public static bool IsCustomer4sign
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IsCustomer4sign") == bool.TrueString; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IsCustomer4sign", value.ToString()); }
        }

        /// <summary>
        /// The accounting export posts stock bills to each department's own account (the setting
        /// IsDept4Dept).
        /// </summary>
        public static bool IsDept4Dept
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IsDept4Dept") == bool.TrueString; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IsDept4Dept", value.ToString()); }
        }

        /// <summary>
        /// The accounting export posts what is owed to each supplier's own account (the setting
        /// IsSupplier4Dues).
        /// </summary>
        public static bool IsSupplier4Dues
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IsSupplier4Dues") == bool.TrueString; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IsSupplier4Dues", value.ToString()); }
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

        /// <summary>
        /// The Alipay (支付宝) payment address, the setting of that name.
        /// </summary>
        public static string ZHFBServerAddress
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("ZHFBServerAddress"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("ZHFBServerAddress", value); }
        }

        /// <summary>
        /// The merchant number at Alipay.
        /// </summary>
        public static string ZHFBCustomers
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("ZHFBCustomers"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("ZHFBCustomers", value); }
        }

        /// <summary>
        /// The WeChat Pay (微信支付) payment address.
        /// </summary>
        public static string WXZFServerAddress
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("WXZFServerAddress"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("WXZFServerAddress", value); }
        }

        /// <summary>
        /// The merchant number at WeChat Pay.
        /// </summary>
        public static string WXZFCustomers
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("WXZFCustomers"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("WXZFCustomers", value); }
        }

        /// <summary>
        /// The version of the payment calls: "V2", else V1.
        /// </summary>
        public static string ZFVersion
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("ZFVersion"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("ZFVersion", value); }
        }

        /// <summary>
        /// An employee's permissions, as Permit.
        /// </summary>
        public static System.Collections.Generic.IDictionary<string, string> GetPermit(Guid employeeId)
        {
            System.Collections.Generic.Dictionary<string, string> permit = new System.Collections.Generic.Dictionary<string, string>();
            EmployeeDataSet.EmployeesRow employee = new Employee().GetAnEmployee(employeeId);
            if (employee != null)
            {
                foreach (EmpowermentDataSet.ActionsRow action in new Obneza.Empowerment.Empower().GetActions(employee.EmployeeNo))
                {
                    permit[action.ControlName] = action.IsCommentNull() ? string.Empty : action.Comment;
                }
            }
            return permit;
        }

        /// <summary>
        /// This hotel's number in its chain (HotelBaseInfo.HotelNo).
        /// </summary>
        public static string HsHotelId
        {
            get { return HotelBaseInfo == null ? string.Empty : HotelBaseInfo.HotelNo; }
        }

        /// <summary>
        /// The IC cards' key (the setting IcCardPwd).
        /// </summary>
        public static string IcCardPwd
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IcCardPwd"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IcCardPwd", value); }
        }

        /// <summary>
        /// "1" when a card's data is checked before it is written (the setting CheckData4IcCard).
        /// </summary>
        public static string CheckData4IcCard
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("CheckData4IcCard"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("CheckData4IcCard", value); }
        }

        /// <summary>
        /// The IC-card reader model (for example "USB-RF").
        /// </summary>
        public static string IcCardReader
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("IcCardReader"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("IcCardReader", value); }
        }

        /// <summary>
        /// "1" when the card number is written in the card's data rather than read from its serial.
        /// </summary>
        public static string DataWriteInICCard
        {
            get { return Obneza.Meal.MealEnvironment.GetParamValue("DataWriteInICCard"); }
            set { Obneza.Meal.MealEnvironment.SetParamValue("DataWriteInICCard", value); }
        }

        /// <summary>
        /// The installation's place in a chain: the setting ChainType, UnDefined when unset.
        /// </summary>
        public static EnumChainType ChainType
        {
            get { EnumChainType value; return Enum.TryParse(Obneza.Meal.MealEnvironment.GetParamValue("ChainType"), out value) ? value : EnumChainType.UnDefined; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("ChainType", value.ToString()); }
        }

        /// <summary>
        /// The product's edition: the setting ProductionType, Meal when unset.
        /// </summary>
        public static EnumProductionType ProductionType
        {
            get { EnumProductionType value; return Enum.TryParse(Obneza.Meal.MealEnvironment.GetParamValue("ProductionType"), out value) ? value : EnumProductionType.Meal; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("ProductionType", value.ToString()); }
        }

        /// <summary>
        /// How dish data changed here reaches the chain's server: the setting FoodManage, NONE
        /// (not uploaded) when unset. In IMMEDIATELY mode a saved dish is logged for upload at once.
        /// </summary>
        public static EnumFoodsManage IsFoodManage
        {
            get { EnumFoodsManage value; return Enum.TryParse(Obneza.Meal.MealEnvironment.GetParamValue("FoodManage"), out value) ? value : EnumFoodsManage.NONE; }
            set { Obneza.Meal.MealEnvironment.SetParamValue("FoodManage", value.ToString()); }
        }
    }
}

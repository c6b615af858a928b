/*
 * Holds the settings for a mall platform interface as static string properties, each backed by one
 * key in the store behind IDBBelleza. Every get and set calls GetValue or SetValue with a key
 * equal to the property's name, so no value is cached in this class.
 */
namespace Obneza.Meal
{
    /// <summary>
    /// 商场提供接口用到的数据
    /// </summary>
    public class SyvaNix
    {
        /// <summary>
        /// One store instance is created when the class is first used and is shared by all
        /// properties. The properties hold no values of their own.
        /// </summary>
        private static IDBBelleza iDBBelleza = new DBBelleza();

        /// <summary>
        /// 店铺编号
        /// </summary>
        public static string StoreNo
        {
            // Each read is a separate call to the store, so code that needs the value several
            // times can read it once into a local.
            get { return iDBBelleza.GetValue("StoreNo"); }
            set { iDBBelleza.SetValue("StoreNo", value); }
        }

        /// <summary>
        /// 接口的url
        /// </summary>
        public static string ServiceAddress
        {
            get { return iDBBelleza.GetValue("ServiceAddress"); }
            set { iDBBelleza.SetValue("ServiceAddress", value); }
        }

        /// <summary>
        /// 商场ID
        /// </summary>
        public static string MallId
        {
            get { return iDBBelleza.GetValue("MallId"); }
            set { iDBBelleza.SetValue("MallId", value); }
        }

        /// <summary>
        /// 收银机的ID
        /// </summary>
        public static string TillId
        {
            get { return iDBBelleza.GetValue("TillId"); }
            set { iDBBelleza.SetValue("TillId", value); }
        }

        /// <summary>
        /// 平台分配的用户名
        /// </summary>
        public static string UserName
        {
            get { return iDBBelleza.GetValue("UserName"); }
            set { iDBBelleza.SetValue("UserName", value); }
        }

        /// <summary>
        /// 平台分配的密码
        /// </summary>
        public static string Password
        {
            // Values pass through as plain strings; this class neither encodes nor checks them
            // before storing.
            get { return iDBBelleza.GetValue("Password"); }
            set { iDBBelleza.SetValue("Password", value); }
        }

        /// <summary>
        /// 商场平台提供的ApiId
        /// </summary>
        public static string ApiId
        {
            get { return iDBBelleza.GetValue("ApiId"); }
            set { iDBBelleza.SetValue("ApiId", value); }
        }

        /// <summary>
        /// 调用方编号
        /// </summary>
        public static string AppPubID
        {
            get { return iDBBelleza.GetValue("AppPubID"); }
            set { iDBBelleza.SetValue("AppPubID", value); }
        }

        /// <summary>
        /// 渠道合作方编码
        /// </summary>
        public static string PartnerID
        {
            get { return iDBBelleza.GetValue("PartnerID"); }
            set { iDBBelleza.SetValue("PartnerID", value); }
        }

        /// <summary>
        /// 系统ID
        /// </summary>
        public static string SysID
        {
            get { return iDBBelleza.GetValue("SysID"); }
            set { iDBBelleza.SetValue("SysID", value); }
        }

        /// <summary>
        /// 子系统ID
        /// </summary>
        public static string AppSubID
        {
            get { return iDBBelleza.GetValue("AppSubID"); }
            set { iDBBelleza.SetValue("AppSubID", value); }
        }

        /// <summary>
        /// 签名KEY
        /// </summary>
        public static string SignKey
        {
            get { return iDBBelleza.GetValue("SignKey"); }
            set { iDBBelleza.SetValue("SignKey", value); }
        }

        /// <summary>
        /// 调用获取授权方法提供的token
        /// </summary>
        public static string Token
        {
            // Token has a setter like the others, so a value received later can be stored under
            // the same key and read back by later callers.
            get { return iDBBelleza.GetValue("Token"); }
            set { iDBBelleza.SetValue("Token", value); }
        }
    }
}
